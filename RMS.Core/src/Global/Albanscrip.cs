namespace RMS.Global
{
    /// <summary>
    /// One client's open position in a scrip under F&amp;O ban, per segment.
    /// </summary>
    public class Albanscrip
    {
        public string Clientcd { get; set; }
        public string Name { get; set; }
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public int BfOpenPosition { get; set; }
        public int OpenPosition { get; set; }
        public int NetPosition { get; set; }
    }
}
