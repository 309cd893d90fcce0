/*
 * Event data naming the symbol, exchange and position type whose net quantity changed. IsNewRec is
 * not set by the constructor, so it starts false.
 */
using System;

namespace RMS.Reports
{
    public class NetQtyChangedArgs : EventArgs
    {
        public NetQtyChangedArgs(string sym, string ex, string ptype)
        {
            Symbol = sym;
            Exch = ex;
            Pos_type = ptype;
        }
        public string Symbol{ get; set; }
        public string Exch { get; set; }
        public string Pos_type { get; set; }
        public bool IsNewRec { get; set; }
    } 
}
