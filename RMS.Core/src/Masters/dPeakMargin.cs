/*
 * Plain data record of peak and least margin figures for a segment and client, dated by pdate,
 * with no behaviour of its own. Most names match properties of PeakMarginClient and
 * PeakMarginSegment.
 */
using System;


namespace RMS.Masters
{
    public class dPeakMargin
    {
        public DateTime pdate {get;set;}

        public String Segment { get; set; }
        public String Client { get; set; }
        public String LastTradeTime { get; set; }
        public String PeakMarginTradeTime { get; set; }
        public double PeakMargin { get; set; }
        public double CurrentMargin { get; set; }
        public double PeakExpMargin { get; set; }
        public double CurExpMargin { get; set; }
        public double PeakSpanMargin { get; set; }
        public double CurrSpanMargin { get; set; }

        public String TradeTimePeakExp { get; set; }
        public String TradeTimePeakSpan { get; set; }


        public double LeastMargin { get; set; }
        public double LeastExpMargin { get; set; }
        public double LeastSpanMargin { get; set; }



        public String TradeTimeLeast { get; set; }
        public String TradeTimeLeastExp { get; set; }
        public String TradeTimeLeastSpan { get; set; }


        public double Deposit { get; set; }
        public double Collatral { get; set; }
        /// <summary>
        /// OtherMargin and TradeTimepeakother differ in name from PeakOtherMargin and
        /// TradeTimePeakOtherMargin in the peak classes. LastTradeTime and PeakMarginTradeTime
        /// likewise differ from TradeTime and TradeTimePeak.
        /// </summary>
        public double OtherMargin { get; set; }
        public double CurrOtherMargin { get; set; }
        public String TradeTimepeakother { get; set; }
    }
}
