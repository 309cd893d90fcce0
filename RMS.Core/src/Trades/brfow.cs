/*
 * Pairs an exchange name with a DataRow in settable properties. The constructor only stores them,
 * so the row is shared by reference rather than copied.
 */
using RMS.Global;
using RMS.Logs;
using System.Data;
using System.Collections.Concurrent;


namespace RMS.Trades
{
    public class brfow
    {
        public brfow(string Ex, DataRow rw)
        {
            Exch = Ex;
            dr = rw;
        }
        public string Exch
        {
            get;
            set;
        }
        public DataRow dr
        {
            get;
            set;
        }
    }
}
