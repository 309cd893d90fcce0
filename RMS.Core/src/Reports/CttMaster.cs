/*
 * Pairs an exchange code with a symbol, and the constructor stores both strings exactly as given.
 */
namespace RMS.Reports
{
    public class CttMaster
    {
        public string Exch { get; set; }
        public string CttSymbol { get; set; }

       public CttMaster(string exch,string symbol)
        {
            Exch = exch;
            CttSymbol = symbol;
        }
    }
}
