/*
 * Checks that one trade line from each exchange segment is parsed and booked into the net position
 * of its client. Each test calls Day.Start, builds a trade object from one comma-separated line,
 * and reads the result from the static dictionaries in Variables. Equity segments are read from
 * cEQNETPosition and the others from cFONETPosition. Some tests read the parsed trade instead: its
 * signed quantity, or whether it stayed in cBSEEQTrade.
 */
using System;
using System.Globalization;
using System.Linq;
using RMS.Global;
using RMS.Masters;
using RMS.Trades;
using Xunit;

namespace RMS.Core.Tests
{
    public class TradeTests
    {
        /// <summary>
        /// Each row gives a segment, one trade line and the net quantity expected for client C001.
        /// A sell must come out negative: the NSEFO side 2 with 300 gives -300, and the BSEEQ side
        /// S with 10 gives -10. MCX and MCXFO get the same quantity field of 2, yet MCX expects 2
        /// and MCXFO expects 200.
        /// </summary>
        [Theory]
        [InlineData("NSEEQ", "1001,11,INFY,EQ,INFOSYS,RL,RL,1500.00,12345,1,1,10,1500.00,1,C001,TR1,N,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O1,,11 Dec 2026 09:59:00,111111111111", 10)]
        [InlineData("NSEFO", "2001,11,FUTSTK,INFY,31Dec2026,,XX,,,RL,,12345,1,2,300,1500.00,1,C001,S1,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O2,NIL,11 Dec 2026 09:59:00,111111111111", -300)]
        [InlineData("BSEEQ", "1,U1,500209,,150000,10,,,10:00:00,2026-12-11,C001,O3,,S,T3,CLIENT,,A,,2026-12-11 09:59:00,11,111111111111", -10)]
        [InlineData("MCX", "3001,11,,FUTCOM,GOLD,31Dec2026,,,,,,RL,N,U1,1,1,2,75000.00,1,C001,,,TM1,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O4,,,11 Dec 2026 09:59:00,,,,,111111111111", 2)]
        [InlineData("MCXFO", "3002,11,,FUTCOM,GOLD,31Dec2026,,,,,,RL,N,U1,1,1,2,75000.00,1,C001,,,TM1,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O4,,,11 Dec 2026 09:59:00,,,,,111111111111", 200)]
        [InlineData("BSEFO", "4001,2026-12-11 10:00:00,11,D,,,,,,,,,,,8000000,20,,870001,,,,,,,,,,,,,,U1,,O5,,C001,,,,,,C,,2026-12-11 09:59:00,", 20)]
        public void TradeLineBecomesNetPosition(string segment, string line, int netQty)
        {
            Day.Start();
            // The raw line goes through Day.Line before parsing, and the rows above are written in
            // that form.
            line = Day.Line(line);
            // Only the constructor is called; the test relies on it booking the trade into the
            // shared position dictionaries as a side effect.
            switch (segment)
            {
                case "NSEEQ": new NSEEQTrade(line); break;
                case "NSEFO": new NSEFOTrade(line); break;
                case "BSEEQ": new BSEEQTrade(line); break;
                case "MCX": new MCXTrade(line); break;
                case "MCXFO": new MCXFOTrade(line); break;
                case "BSEFO": new BSEFOTrade(line); break;
            }
            // Segments ending in EQ are summed from the equity dictionary and all others from the
            // F&O one. The sum runs over every position of C001 in that segment.
            int qty = segment.EndsWith("EQ")
                ? Variables.cEQNETPosition.Values.Where(p => p.Client == "C001" && p.Segment == segment).Sum(p => p.NetQty)
                : Variables.cFONETPosition.Values.Where(p => p.Client == "C001" && p.Segment == segment).Sum(p => p.NetQty);
            Assert.Equal(netQty, qty);
        }

        [Fact]
        public void BseEqSellWithPaddedSideIsBookedAsSell()
        {
            Day.Start();
            // The side field is "S " with a trailing space, and it must still book as a sell of
            // 10, giving -10. Client D001 keeps this position apart from the C001 rows.
            new BSEEQTrade(Day.Line("1,U1,500209,,150000,10,,,10:00:00,2026-12-11,D001,O7,,S ,T7,CLIENT,,A,,2026-12-11 09:59:00,11,111111111111"));
            Assert.Equal(-10, Variables.cEQNETPosition.Values.Where(p => p.Client == "D001" && p.Segment == "BSEEQ").Sum(p => p.NetQty));
        }

        /// <summary>
        /// Each line carries a side of "2 " with a trailing space and a quantity of 5, so every
        /// parser must return -5.
        /// </summary>
        [Theory]
        [InlineData("NSECOM", "6001,11,FUTCOM,GOLD,31Dec2026,,XX,,,RL,,12345,1,2 ,5,75000.00,1,C001,S1,,,10 Jan 2020 10:00:00,10 Jan 2020 10:00:00,O10,NIL,10 Jan 2020 09:59:00,111111111111")]
        [InlineData("MCXFO", "3003,11,,FUTCOM,GOLD,31Dec2026,,,,,,RL,N,U1,1,2 ,5,75000.00,1,C001,,,TM1,,10 Jan 2020 10:00:00,10 Jan 2020 10:00:00,O11,,,10 Jan 2020 09:59:00,,,,,111111111111")]
        [InlineData("DGCX", "7001,OB1,5,2000.00,0,10-Jan-2020 10:00:00,2 ,C001-CL,T1,,U1,,O12")]
        public void SellWithPaddedSideIsParsedAsSell(string segment, string line)
        {
            Day.Start();
            // DGCX is not among the day's segments, so its order-book master is not loaded.
            if (Variables.cDGCXRateorderbookid == null)
                Variables.cDGCXRateorderbookid = new System.Collections.Generic.Dictionary<string, RMS.Rate.DgcxRate>();
            // DGCX is built with a second argument, "DROPCOPY"; the other two take only the line.
            TradeBase trade = segment == "NSECOM" ? new NSECOMTrade(line) : segment == "MCXFO" ? new MCXFOTrade(line) : (TradeBase)new DGCXTrade(line, "DROPCOPY");
            Assert.Equal(-5, trade.Quantity);
        }

        [Fact]
        public void BseComFirstTradeBeforeItsRateIsLoadedBecomesNetPosition()
        {
            Day.Start();
            // The day has no BSECOM segment and no BSECOM contract rate; the trade needs the
            // segment, and its contract's rate is not loaded.
            Variables.cSegmentInfo.TryAdd("BSECOM", new SegmentInfo());
            try
            {
                // The trade and order times use today's date in dd-MMM-yyyy form, and the expiry
                // comes from Day.Expiry. This line is not passed through Day.Line.
                string day = DateTime.Today.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                new BSECOMTrade("5001,11,,FUTCOM,SILVER," + Day.Expiry.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + ",,,,,,,,U1,,1,3,90000.00,C,C001,,S1,TM1,," + day + "," + day + ",O9,,," + day + ",,,,,111111111111,");
            }
            finally
            {
                Variables.cSegmentInfo.TryRemove("BSECOM", out _);
            }
            // A buy of 3 must give a net of 3 in BSECOM, even though the contract's rate was not
            // loaded before the trade.
            Assert.Equal(3, Variables.cFONETPosition.Values.Where(p => p.Client == "C001" && p.Segment == "BSECOM").Sum(p => p.NetQty));
        }

        [Fact]
        public void BseEqLineWithShortOrderTimeIsNotKeptHalfBuilt()
        {
            Day.Start();
            // The order time field is 09:59:00 with no date. The trade must not stay in
            // cBSEEQTrade under the key 500209T8, which is the scrip code joined to the trade id
            // T8.
            new BSEEQTrade(Day.Line("1,U1,500209,,150000,10,,,10:00:00,2026-12-11,D001,O8,,B,T8,CLIENT,,A,,09:59:00,11,111111111111"));
            Assert.DoesNotContain(Variables.cBSEEQTrade, t => t.TradeNo == "500209T8");
        }

        [Fact]
        public void NseFoLineWithBlankOrderTimeBecomesNetPosition()
        {
            Day.Start();
            // The order time field before the final field is empty, and the sell of 300 must still
            // reach B001's net position as -300.
            new NSEFOTrade(Day.Line("2002,11,FUTSTK,INFY,31Dec2026,,XX,,,RL,,12345,1,2,300,1500.00,1,B001,S1,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O6,NIL,,111111111111"));
            Assert.Equal(-300, Variables.cFONETPosition.Values.Where(p => p.Client == "B001" && p.Segment == "NSEFO").Sum(p => p.NetQty));
        }
    }
}
