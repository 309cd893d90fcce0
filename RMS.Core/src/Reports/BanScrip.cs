/*
 * Holds one exchange and symbol pair under a short identifier.
 */
namespace RMS.Reports
{
    public class BanScrip
    {
        public short ID { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
    }
}
