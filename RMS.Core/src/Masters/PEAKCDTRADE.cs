/*
 * Groups one string value with three lists of NSECDTrade, BSECDTrade and MCXCDTrade records; no
 * behaviour.
 */
using System;
using System.Collections.Generic;
using RMS.Trades;

namespace RMS.Masters
{
    public class PEAKCDTRADE
    {
        public String tt { get; set; }
        public List<NSECDTrade> nt { get; set; }
        public List<BSECDTrade> bt { get; set; }
        public List<MCXCDTrade> mt { get; set; }
    }
}
