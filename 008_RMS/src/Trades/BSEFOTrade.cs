using System.Data;
using System.Collections.Generic;
using RMS.Global;

namespace RMS.Trades
{
    /// <summary>
    /// A BSE F&amp;O trade: a line of the F&amp;O trade-file layout NSEFOTrade reads, posted under
    /// segment BSEFO.
    /// </summary>
    public class BSEFOTrade : NSEFOTrade
    {
        public BSEFOTrade()
        {
        }

        public BSEFOTrade(DataRow dr) : base(dr)
        {
        }

        public BSEFOTrade(string sTrade) : base(sTrade)
        {
        }

        protected override string FOSegment { get { return "BSEFO"; } }

        protected override void Keep()
        {
            if (Variables.cBSEFOTrade == null)
                Variables.cBSEFOTrade = new List<BSEFOTrade>();
            Variables.cBSEFOTrade.Add(this);
        }
    }
}
