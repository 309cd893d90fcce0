/*
 * Groups one string value with three lists of NSEEQTrade, BSEEQTrade and MCXEQTrade records; no
 * behaviour.
 */
using System;
using System.Collections.Generic;
using RMS.Trades;


namespace RMS.Masters
{
    public class PEAKCMTRADE
    {
        public String tt { get; set; }
        public List<NSEEQTrade> nt { get; set; }
        public List<BSEEQTrade> bt { get; set; }
        public List<MCXEQTrade> mt { get; set; }
    }
}
