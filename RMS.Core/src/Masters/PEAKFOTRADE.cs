/*
 * Groups one string value with three lists of NSEFOTrade, BSEFOTrade and MCXFOTrade records; no
 * behaviour.
 */
using System;
using System.Collections.Generic;
using RMS.Trades;


namespace RMS.Masters
{
    public class PEAKFOTRADE
    {
        public String tt { get; set; }
        public List<NSEFOTrade> nt { get; set; }
        public List<BSEFOTrade> bt { get; set; }
        public List<MCXFOTrade> mt { get; set; }
    }
}
