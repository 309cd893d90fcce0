/*
 * Drives the margin, position and peak-tracking code through its shared static state. Each case
 * fills Variables tables, a risk parameter file, trades or database rows, runs the calculation
 * under test, then reads the result from the returned map or from global dictionaries keyed by
 * client, segment and symbol. Most cases call Day.Start first and build inputs whose expected
 * values are worked out by hand in the assertions. Cases that replace a global (reference rates,
 * conversion rates, DGCX rate maps, an applied-margin parameter) save it first and put it back in
 * a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using RMS.DataAccess;
using RMS.Global;
using RMS.Masters;
using RMS.Masters.RPF;
using RMS.Reports;
using RMS.Trades;
using Xunit;

namespace RMS.Core.Tests
{
    /// <summary>
    /// The cases that use the SPAN document write Span to nsefo.spn under RMS_HOME and load it as
    /// the NSEFO risk parameter file before calculating, so the file is rewritten on every such
    /// run.
    /// </summary>
    public class MarginTests
    {
        // A SPAN risk parameter file with one underlying and its future: price 1500 and
        // 16 scenario losses per unit for a long position, the worst being 150.
        const string Ra = "<ra><r>1</r><a>0</a><a>0</a><a>50</a><a>-50</a><a>50</a><a>-50</a><a>100</a><a>-100</a><a>100</a><a>-100</a><a>150</a><a>-150</a><a>150</a><a>-150</a><a>60</a><a>-60</a><d>1</d></ra>";
        // Its 1500 call, priced 20, loses up to 30 per unit held long.
        const string OptRa = "<ra><r>1</r><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><a>30</a><a>-20</a><d>0.5</d></ra>";
        /// <summary>
        /// Day.Expiry is written as yyyyMMdd into the future's and the option series' pe elements,
        /// so the loaded contracts share the expiry that the positions below take from Day.Expiry;
        /// all three portfolios use pfCode INFY.
        /// </summary>
        static readonly string Span = "<spanFile><pointInTime><clearingOrg><exchange>"
            + "<phyPf><pfCode>INFY</pfCode><phy><p>1500</p>" + Ra + "</phy></phyPf>"
            + "<futPf><pfCode>INFY</pfCode><fut><p>1500</p><pe>" + Day.Expiry.ToString("yyyyMMdd") + "</pe>" + Ra + "</fut></futPf>"
            + "<oopPf><pfCode>INFY</pfCode><series><pe>" + Day.Expiry.ToString("yyyyMMdd") + "</pe><opt><k>1500</k><p>20</p><o>C</o>" + OptRa + "</opt></series></oopPf>"
            + "</exchange></clearingOrg></pointInTime></spanFile>";

        [Fact]
        public void FutureMarginFromSpanFile()
        {
            Day.Start();
            string file = Path.Combine(Variables.RMS_HOME, "nsefo.spn");
            File.WriteAllText(file, Span);
            Functions.LoadRiskParamFile("NSEFO", file);
            var pos = new FONETPosition { Client = "C001", Segment = "NSEFO", Symbol = "INFY", InstrumentType = "FUTSTK", ExpiryDate = Day.Expiry, OptionType = "FX", NetQty = 300 };

            // Calculate returns margins keyed by client, segment and symbol joined together, here
            // C001 + NSEFO + INFY.
            MarginCalculater m = new MarginCalculater().Calculate(new List<FONETPosition> { pos })["C001NSEFOINFY"];

            // 300 units long at a worst scenario loss of 150 gives a span of 45000; exposure is
            // expected as 300 * 1500 * 0.035 = 15750.
            Assert.Equal(300 * 150m, m.SpanMargin);
            Assert.Equal(300 * 1500 * 0.035m, m.ExposureMargin);
        }

        [Fact]
        public void LongOptionsOnlySpanIsCappedAtNetOptionValue()
        {
            Day.Start();
            string file = Path.Combine(Variables.RMS_HOME, "nsefo.spn");
            File.WriteAllText(file, Span);
            Functions.LoadRiskParamFile("NSEFO", file);
            // The client's INFY group holds this long call and nothing else, so the option-value
            // cap applies; strike 1500 matches the series' k element.
            var call = new FONETPosition { Client = "L001", Segment = "NSEFO", Symbol = "INFY", InstrumentType = "OPTSTK", ExpiryDate = Day.Expiry, OptionType = "CE", StrikePrice = 1500, NetQty = 100 };

            MarginCalculater m = new MarginCalculater().Calculate(new List<FONETPosition> { call })["L001NSEFOINFY"];

            // The scan loss is 100 * 30, but a long call can lose no more than its value, 100 * 20.
            Assert.Equal(100 * 20m, m.SpanMargin);
        }

        [Fact]
        public void McxFutureWithoutItsExpiryMarginRowTakesTheSymbolsRow()
        {
            Day.Start();
            // SILVERX has a margin row (ELM long 5%) for next month only; the position expires this month.
            var rpf = new RPFMaster("SILVERX");
            // The hand-built risk file has a future price of 1000 for the current expiry only,
            // registered under MCX; the outer dictionary is created when no file has been loaded
            // yet.
            rpf.cFutureInfo[Day.Expiry.Date] = new FutureInfo { Price = 1000, ExpiryDate = Day.Expiry.Date };
            if (Variables.cRiskParamFile == null) Variables.cRiskParamFile = new ConcurrentDictionary<string, Dictionary<string, RPFMaster>>();
            Variables.cRiskParamFile.GetOrAdd("MCX", _ => new Dictionary<string, RPFMaster>())["SILVERX"] = rpf;
            if (!Variables.cMarginParam.ContainsKey("MCX")) Variables.cMarginParam["MCX"] = new Dictionary<string, MarginParameters>();
            // Margin rows are keyed by symbol plus expiry as ddMMyyyy, and this key is one month
            // past the position's expiry; the expected exposure, 2 * 1000 * 0.05 = 100, uses this
            // row's nElm_long of 5.
            Variables.cMarginParam["MCX"]["SILVERX" + Day.Expiry.AddMonths(1).ToString("ddMMyyyy")] = new MarginParameters { sSYMBOL = "SILVERX", nElm_long = 5 };
            var fut = new FONETPosition { Client = "E001", Segment = "MCX", Symbol = "SILVERX", InstrumentType = "FUTCOM", ExpiryDate = Day.Expiry, OptionType = "FX", NetQty = 2, LotSize = 1, Comultiplier = 1 };

            MarginCalculater m = new MarginCalculater().Calculate(new List<FONETPosition> { fut })["E001MCXSILVERX"];

            Assert.Equal(2 * 1000 * 0.05m, m.ExposureMargin);
        }

        [Fact]
        public void ExchangePositionWithOnlyASymbolCloseAdjustmentIsRescaledAndRegistered()
        {
            Day.Start();
            // SPLT splits 1:2 (Multiply by 2); it has no contract adjustment.
            var adj = new DataTable();
            // Adj_Symbolclose is built from a DataRow with these column names; the factor is
            // passed as the text "2", with type Multiply and an effective date of today.
            adj.Columns.Add("EFDATE", typeof(DateTime));
            foreach (string c in new[] { "SEGMENT", "SYMBOL", "TOSYMBOL", "ADJFACTOR", "ADJ_TYPE" })
                adj.Columns.Add(c);
            new Adj_Symbolclose(adj.Rows.Add(DateTime.Today, "NSEFO", "SPLT", "SPLT", "2", "Multiply"));
            var row = new DataTable();
            row.Columns.Add("Expirydate", typeof(DateTime));
            foreach (string c in new[] { "ORGCLIENTID", "INSTRUMENT_TYPE", "SYMBOL", "OPTIONTYPE", "strikeprice", "EXCHANGE", "trn_qty", "tradeprice" })
                row.Columns.Add(c);

            // The DataRow constructor is expected to register the position in
            // cFONETPositionExchange, where it is looked up by client, instrument type, symbol,
            // expiry as ddMMyyyy, option type, strike to two decimals and exchange; the rescaled
            // strike therefore reads 500.00.
            new FONETPosition(row.Rows.Add(Day.Expiry, "A001", "OPTSTK", "SPLT", "CE", "1000", "NSEFO", "100", "50"));

            // 100 calls at strike 1000 become 200 at strike 500.
            FONETPosition pos = Variables.cFONETPositionExchange["A001OPTSTKSPLT" + Day.Expiry.ToString("ddMMyyyy") + "CE500.00NSEFO"];
            Assert.Equal(200, pos.NetQty);
        }

        [Fact]
        public void McxFoSellTradeAddsToSellUnitsAndItsModificationTakesItBack()
        {
            Day.Start();
            // LotSize is 100. The sell of -2 is expected to appear unchanged as NetUnit and
            // DayNetUnit, while the brought-forward check further down expects LotSize applied, 2
            // * 100.
            var pos = new FONETPosition { Client = "U001", Segment = "MCXFO", Symbol = "GOLD", InstrumentType = "FUTCOM", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 100 };
            var sell = new MCXFOTrade { Quantity = -2, MarketRate = 75000 };

            pos.AddTrade(sell, "MCXFO");
            Assert.Equal(-2, pos.NetUnit);
            Assert.Equal(-2, pos.DayNetUnit);

            // A modification is fed in by setting Modify to MODI and adding the same trade object
            // again; it is expected to cancel the first add and bring SellValue and DaySellUnit
            // back to 0.
            sell.Modify = "MODI";
            pos.AddTrade(sell, "MCXFO");
            Assert.Equal(0, pos.SellValue);
            Assert.Equal(0, pos.DaySellUnit);

            // A brought-forward buy of 2 lots is 200 brought forward, as NetQty already counts LotSize.
            pos.AddTrade(new MCXFOTrade { Quantity = 2, MarketRate = 75000, TrnSource = "PS03" }, "MCXFO");
            Assert.Equal(200, pos.BfQty);
        }

        [Fact]
        public void BullionIndexOffsetLeavesOutBaseMetals()
        {
            // Short 3 bullion index units against 5 gold and 2 silver, and 1 copper beside them.
            var index = new mcxCrossMarginNetpos { Symbol = "MCXBULLDEX", Qty = -3, mktlot = 1, multiplier = 1, Ratio = 1, cpn = new System.Collections.Concurrent.ConcurrentDictionary<string, mcxCrossMarginNetpos>() };
            foreach (var leg in new[] { ("GOLD", 5), ("SILVER", 2), ("COPPER", 1) })
                index.cpn[leg.Item1] = new mcxCrossMarginNetpos { Symbol = leg.Item1, Qty = leg.Item2, mktlot = 1, multiplier = 1, Ratio = 1 };

            // The offset is the smallest of the index's 3 short units and the gold and silver legs
            // (5 and 2), which gives 2. If COPPER's single unit were counted, the offset could not
            // exceed 1.
            Assert.Equal(2, index.offsetunit);
        }

        [Fact]
        public void IntradaySpanRecordKeepsTheLatestSpanAtANewHigh()
        {
            // Each construction updates the record held in cMarginAnalisys under segment plus
            // client, NSEFOMM01. The second call sets a new span high of 150, and the record is
            // expected to take that call's span and exposure as well.
            new MaxMinMarginIntraday("NSEFO", "MM01", 100, 10);
            new MaxMinMarginIntraday("NSEFO", "MM01", 150, 20);

            MaxMinMarginIntraday m = Variables.cMarginAnalisys["NSEFOMM01"];
            Assert.Equal(150, m.MaxSpanMargin);
            Assert.Equal(150, m.SpanMargin);
            Assert.Equal(20, m.ExposureMargin);
        }

        [Fact]
        public void ClientAndSegmentPeakTimeIsTheTimeOfTheTradeThatRaisedIt()
        {
            Day.Start();
            // Client peaks are keyed segment then client (NSEFOPT01), segment peaks by the given
            // name; the 11:00:00 call raises each peak from 100 to 200, so its time is the
            // expected one.
            new PeakMarginClient("PT01", "NSEFO", "10:00:00", 100);
            new PeakMarginClient("PT01", "NSEFO", "11:00:00", 200);
            new PeakMarginSegment("PTSEG", "10:00:00", 100);
            new PeakMarginSegment("PTSEG", "11:00:00", 200);

            Assert.Equal("11:00:00", Variables.cPeakMarginClient["NSEFOPT01"].TradeTimePeak);
            Assert.Equal("11:00:00", Variables.cPeakMarginSegment["PTSEG"].TradeTimePeak);
        }

        [Fact]
        public void McxPeakRunKeepsMcxFoClientPeak()
        {
            Day.Start();
            // The record is filed under MCXFO, yet the MCX peak run is expected to leave its peak
            // of 500 in place.
            new PeakMarginClient("PK01", "MCXFO", "10:00:00", 500);

            Functions.GetCalculatepeakmargin("MCX");

            Assert.Equal(500, Variables.cPeakMarginClient["MCXFOPK01"].PeakMargin);
        }

        [Fact]
        public void BseScripWithZeroMemberMarginKeepsItsAppliedVarRate()
        {
            Day.Start();
            // A BSE cash scrip whose NSE margin row (by ISIN) has VAR 12 + ELM 3.5 and no member margin.
            oraaccess.ExcuteCommand("insert into RMSC_SPANBSERATE(TOKEN, SCRIPCD, SYMBOL, ISINCODE, LTP, ACTIVE, GROUPCD) values (500999, '500999', 'ZMV', 'INE999Z01011', 100, 'A', 'A')");
            oraaccess.ExcuteCommand("insert into RMSC_VARMARG_NSE(SYMBOL, SERIES, ISIN, VARMARGIN, ADHOCMARGIN, FILLER1) values ('ZMV', 'EQ', 'INE999Z01011', 12, 3.5, 0)");
            // APPLIEDMARGINEQ is forced to Y only for the load and restored in finally, even if
            // loading throws.
            string applied = Variables.para["APPLIEDMARGINEQ"];
            Variables.para["APPLIEDMARGINEQ"] = "Y";
            try { Functions.LoadBSEEQRate(); }
            finally { Variables.para["APPLIEDMARGINEQ"] = applied; }

            // The expected VarRate of 15.5 is VAR 12 plus ELM 3.5, read back by the scrip's token
            // 500999.
            Assert.Equal(15.5, Variables.cBSEEQRateToken[500999].VarRate);
        }

        [Fact]
        public void PositionFileReadsAShortOrLargeNetQuantity()
        {
            // The one np template is formatted twice, giving a short net of -300 and a long net of
            // 1200 inside the same ccPort.
            const string Np = "<np><exch>NSE</exch><pfCode>INFY</pfCode><pfType>FUT</pfType><pe>20250130</pe><net>{0}</net></np>";
            string xml = "<posFile><fileFormat>4.00</fileFormat><created>20250105</created><pointInTime><date>20250105</date><isSetl>0</isSetl>"
                + "<portfolio><firm>F1</firm><acctId>A1</acctId><ecPort><ec>NSE</ec><ccPort><cc>NSE</cc>"
                + string.Format(Np, -300) + string.Format(Np, 1200)
                + "</ccPort></ecPort></portfolio></pointInTime></posFile>";

            // XmlSerializer maps the element names onto the posFile classes, and the repeated np
            // elements come back as an array in document order.
            var file = (posFile)new System.Xml.Serialization.XmlSerializer(typeof(posFile)).Deserialize(new StringReader(xml));

            posFilePointInTimePortfolioEcPortCcPortNP[] np = file.pointInTime.portfolio.ecPort.ccPort.np;
            Assert.Equal(-300, np[0].net);
            Assert.Equal(1200, np[1].net);
        }

        [Fact]
        public void PeakMarginLeastKeepsAZeroMargin()
        {
            Day.Start();
            // The client's margin, span and exposure go 5, 0, 3; the segment's margin goes 0, 5, 3.
            new PeakMarginClient("LZ01", "NSEFO", "10:00:00", 5, 5, 5);
            new PeakMarginClient("LZ01", "NSEFO", "11:00:00", 0, 0, 0);
            new PeakMarginClient("LZ01", "NSEFO", "12:00:00", 3, 3, 3);
            // The segment's zero comes first, at 10:00:00, so the later 5 and 3 must leave both
            // its least margin and its time unchanged.
            new PeakMarginSegment("LZSEG", "10:00:00", 0);
            new PeakMarginSegment("LZSEG", "11:00:00", 5);
            new PeakMarginSegment("LZSEG", "12:00:00", 3);

            PeakMarginClient c = Variables.cPeakMarginClient["NSEFOLZ01"];
            Assert.Equal(0, c.LeastMargin);
            Assert.Equal(0, c.LeastSpanMargin);
            Assert.Equal(0, c.LeastExpMargin);
            Assert.Equal("11:00:00", c.TradeTimeLeast);
            Assert.Equal(0, Variables.cPeakMarginSegment["LZSEG"].LeastMargin);
            Assert.Equal("10:00:00", Variables.cPeakMarginSegment["LZSEG"].TradeTimeLeast);
        }

        [Fact]
        public void CurrencyAndCommodityModificationTakesTheTradeBack()
        {
            Day.Start();
            // Each factory builds a fresh trade of that segment's type for a signed quantity, so
            // one loop runs the same steps for all five segments.
            var trades = new Dictionary<string, Func<int, FOTradeBase>>
            {
                { "MCXCD", q => new MCXCDTrade { Quantity = q, MarketRate = 83 } },
                { "BSECD", q => new BSECDTrade { Quantity = q, MarketRate = 83 } },
                { "DGCX", q => new DGCXTrade { Quantity = q, MarketRate = 83 } },
                { "BSECOM", q => new BSECOMTrade { Quantity = q, MarketRate = 83 } },
                { "NSECOM", q => new NSECOMTrade { Quantity = q, MarketRate = 83 } },
            };
            foreach (var seg in trades)
            {
                // A new position is made for each segment, so totals from one iteration do not
                // carry into the next.
                var pos = new FONETPosition { Client = "MD01", Segment = seg.Key, Symbol = "USDINR", InstrumentType = "FUTCUR", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 1000, Comultiplier = 1 };
                FOTradeBase buy = seg.Value(2), sell = seg.Value(-1);
                pos.AddTrade(buy, seg.Key);
                pos.AddTrade(sell, seg.Key);

                // Modifying both trades takes them back out of the totals and the day figures.
                buy.Modify = "MODI";
                sell.Modify = "MODI";
                pos.AddTrade(buy, seg.Key);
                pos.AddTrade(sell, seg.Key);

                // Assert.True with a message is used so that a failure names the segment whose
                // totals did not return to zero.
                Assert.True(0 == pos.BuyQty && 0 == pos.SellQty && 0 == pos.NetQty && 0 == pos.BuyUnit && 0 == pos.SellUnit, seg.Key + " quantities");
                Assert.True(0 == pos.BuyValue && 0 == pos.SellValue && 0 == pos.DayBuyValue && 0 == pos.DaySellValue, seg.Key + " values");
            }
        }

        [Fact]
        public void SpanPriceMarksCurrencyAndDgcxPositionsAsTheirTradesValueThem()
        {
            Day.Start();
            // The reference-rate table is replaced by one holding only USD at 83 and pushed in
            // with updateRbirefrate; the saved table is put back in finally.
            var rates = Variables.cRbirefrate;
            Variables.cRbirefrate = new ConcurrentDictionary<string, RMS.Rate.rbirate>();
            Variables.cRbirefrate.TryAdd("USD", new RMS.Rate.rbirate(1, DateTime.Today, 83));
            Functions.updateRbirefrate();
            try
            {
                // EURUSD 2 lots of 1000 bought at 1.1 and priced 1.2 by the span file in rupees.
                var eur = new FONETPosition { Client = "SM01", Segment = "MCXCD", Symbol = "EURUSD", InstrumentType = "FUTCUR", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 1000, Comultiplier = 1 };
                eur.AddTrade(new MCXCDTrade { Quantity = 2, MarketRate = 1.1 }, "MCXCD");
                // setmtm receives the span price in rupees, 1.2 * 83. 2000 units (2 lots of 1000)
                // moving 0.1 USD each make 200 USD, which is 16600 rupees, or 200 * 83.
                eur.setmtm(1.2 * 83);
                Assert.Equal(200 * 83, eur.MTM, 6);

                // DGOLD 2 lots of 10 bought at 2000 and priced 2010.
                var gold = new FONETPosition { Client = "SM01", Segment = "DGCX", Symbol = "DGOLD", InstrumentType = "FUTCOM", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 10, Comultiplier = 1, SettlementCurrency = "USD" };
                gold.AddTrade(new DGCXTrade { Quantity = 2, MarketRate = 2000 }, "DGCX");
                // Here the price is in the contract's own terms: 20 units (2 lots of 10) gaining
                // 10 each give 200, with no 83 applied even though SettlementCurrency is USD.
                gold.setmtm(2010);
                Assert.Equal(200, gold.MTM, 6);
            }
            finally
            {
                // updateRbirefrate is run against an empty table, and only then is the saved
                // dictionary reattached; it is not run again on the saved one.
                Variables.cRbirefrate = new ConcurrentDictionary<string, RMS.Rate.rbirate>();
                Functions.updateRbirefrate();
                Variables.cRbirefrate = rates;
            }
        }

        [Fact]
        public void CurrencyBroughtForwardValueIsScaledByTheReferenceRateOnce()
        {
            Day.Start();
            var rates = Variables.cRbirefrate;
            Variables.cRbirefrate = new ConcurrentDictionary<string, RMS.Rate.rbirate>();
            Variables.cRbirefrate.TryAdd("USD", new RMS.Rate.rbirate(1, DateTime.Today, 83));
            Functions.updateRbirefrate();
            try
            {
                // TrnSource PS03 makes every trade brought forward, so the buy of 2 lots and the
                // sell of 1 lot fall into BfBuyValue and BfSellValue.
                var trades = new Dictionary<string, Func<int, FOTradeBase>>
                {
                    { "NSECD", q => new NSECDTrade { Quantity = q, MarketRate = 1.1, TrnSource = "PS03" } },
                    { "MCXCD", q => new MCXCDTrade { Quantity = q, MarketRate = 1.1, TrnSource = "PS03" } },
                    { "BSECD", q => new BSECDTrade { Quantity = q, MarketRate = 1.1, TrnSource = "PS03" } },
                };
                foreach (var seg in trades)
                {
                    // EURUSD is quoted in USD: 2 lots of 1000 bought at 1.1 are 2200 USD, 182600 at 83.
                    var pos = new FONETPosition { Client = "BF01", Segment = seg.Key, Symbol = "EURUSD", InstrumentType = "FUTCUR", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 1000, Comultiplier = 1 };
                    pos.AddTrade(seg.Value(2), seg.Key);
                    pos.AddTrade(seg.Value(-1), seg.Key);
                    Assert.Equal(182600, pos.BfBuyValue, 6);
                    // The 1 lot sold at 1.1 is 1100 USD, which is 91300 rupees; applying 83 a
                    // second time would give 7578900.
                    Assert.Equal(91300, pos.BfSellValue, 6);
                }

                // The exchange's position of 2 EURUSD at 1.09 is worth 2.18 dollars, 180.94 rupees.
                var row = new DataTable();
                row.Columns.Add("Expirydate", typeof(DateTime));
                foreach (string c in new[] { "ORGCLIENTID", "INSTRUMENT_TYPE", "SYMBOL", "OPTIONTYPE", "strikeprice", "EXCHANGE", "trn_qty", "tradeprice" })
                    row.Columns.Add(c);
                // No lot size is applied to this row, so 2 * 1.09 = 2.18 is the dollar value.
                // NetValue is negative for the bought position, -180.94, where a second scaling by
                // 83 would give -15018.02.
                Assert.Equal(-180.94, new FONETPosition(row.Rows.Add(Day.Expiry, "BF03", "FUTCUR", "EURUSD", "FX", "0", "NSECD", "2", "1.09")).NetValue, 6);
            }
            finally
            {
                Variables.cRbirefrate = new ConcurrentDictionary<string, RMS.Rate.rbirate>();
                Functions.updateRbirefrate();
                Variables.cRbirefrate = rates;
            }
        }

        [Fact]
        public void NcdexBroughtForwardOptionSoldTodayIsMarkedInUnits()
        {
            Day.Start();
            // NCDEX quantities are units: 20 brought forward, 10 of them sold today at the Ltp.
            var pos = new FONETPosition { Client = "BF02", Segment = "NCDEX", Symbol = "GUARSEED", InstrumentType = "OPTFUT", ExpiryDate = Day.Expiry, OptionType = "CE", StrikePrice = 5000, LotSize = 10, Comultiplier = 1, Ltp = 100 };
            pos.AddTrade(new NCDEXTrade { Quantity = 20, MarketRate = 90, TrnSource = "PS03" }, "NCDEX");
            pos.AddTrade(new NCDEXTrade { Quantity = -10, MarketRate = 100 }, "NCDEX");
            Assert.Equal(10, pos.BfSellQty);
            Assert.Equal(0, pos.BFDayMTM);
        }

        [Fact]
        public void DgcxTradeWithoutAConversionTableStillReachesItsMargin()
        {
            Day.Start();
            // The conversion table and both DGCX rate maps are saved before being replaced and are
            // restored in finally.
            var conv = Variables.cConverRate;
            var (books, tokens) = (Variables.cDGCXRateorderbookid, Variables.cDGCXRatetoken);
            // With cConverRate null, the buy is still expected to create the margin-table entry
            // DG01DGCXDGOLD with a non-null evrg.
            Variables.cConverRate = null;
            try
            {
                var pos = new FONETPosition { Client = "DG01", Segment = "DGCX", Symbol = "DGOLD", InstrumentType = "FUTCOM", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 1, Comultiplier = 1, SettlementCurrency = "INR" };
                pos.AddTrade(new DGCXTrade { Quantity = 1, MarketRate = 2000 }, "DGCX");
                Assert.NotNull(Variables.cMarginTable["DG01DGCXDGOLD"].evrg);

                // A drop-copy trade of a contract settled in INR is booked as well.
                Variables.cSegmentInfo.TryAdd("DGCX", new SegmentInfo());
                var rate = new RMS.Rate.DgcxRate { Token = "DG9", OrderBookid = "OB9", Symbol = "DINR", InstrumentType = "FUTCUR", OptionType = "FX", ExpiryDate = Day.Expiry, MktLot = 1, Comultipler = 1, SettleCurrency = "INR", FormonthToken = "", NearmonthToken = "" };
                // The same rate object can be found by order book id OB9, which the drop-copy line
                // carries, and by token DG9.
                Variables.cDGCXRateorderbookid = new Dictionary<string, RMS.Rate.DgcxRate> { { "OB9", rate } };
                Variables.cDGCXRatetoken = new Dictionary<string, RMS.Rate.DgcxRate> { { "DG9", rate } };
                new DGCXTrade("7009,OB9,3,83.10,0," + DateTime.Today.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + ",1,DG02-CL,T1,,U9,,O19", "DROPCOPY");
                // Net quantity is summed over every DGCX DINR position, so the check does not
                // depend on the key the drop-copy trade was booked under.
                Assert.Equal(3, Variables.cFONETPosition.Values.Where(p => p.Symbol == "DINR" && p.Segment == "DGCX").Sum(p => p.NetQty));
            }
            finally
            {
                Variables.cConverRate = conv;
                Variables.cSegmentInfo.TryRemove("DGCX", out _);
                (Variables.cDGCXRateorderbookid, Variables.cDGCXRatetoken) = (books, tokens);
            }
        }

        /// <summary>
        /// Builds one MCX FX leg for the current expiry with mktlot and multiplier 1 and the given
        /// Ratio, and registers it in cMcxCrossNet under client, type, symbol, expiry as ddMMyyyy,
        /// FX0.00 and MCX. The dictionary is created on first use. The index leg must be registered
        /// through this too, before RemainUnits runs.
        /// </summary>
        static mcxCrossMarginNetpos CrossLeg(string client, string type, string symbol, int qty, int ratio)
        {
            var leg = new mcxCrossMarginNetpos { ClientCode = client, InstrumentType = type, Symbol = symbol, ExpiryDate = Day.Expiry.Date, OptionType = "FX", Segment = "MCX", Qty = qty, mktlot = 1, multiplier = 1, Ratio = ratio, cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpos>() };
            if (Variables.cMcxCrossNet == null) Variables.cMcxCrossNet = new ConcurrentDictionary<string, mcxCrossMarginNetpos>();
            Variables.cMcxCrossNet[client + type + symbol + Day.Expiry.ToString("ddMMyyyy") + "FX0.00MCX"] = leg;
            return leg;
        }

        /// <summary>
        /// Attaches each (symbol, qty, ratio) leg to the index's cpn as an FUTCOM leg, where a
        /// repeated symbol replaces the earlier one. It then runs the client-level cross margin and
        /// returns the RemainUnit left per symbol after offsetting.
        /// </summary>
        static Dictionary<string, int> RemainUnits(string client, mcxCrossMarginNetpos index, params (string, int, int)[] legs)
        {
            foreach (var l in legs)
                index.cpn[l.Item1] = CrossLeg(client, "FUTCOM", l.Item1, l.Item2, l.Item3);
            // McxCrossMargin is built for the client on MCX, and calc runs at CLIENT level; each
            // mcxCrossMarginNetpostemp in cm.pos supplies one symbol's RemainUnit.
            var cm = new McxCrossMargin(client, "MCX");
            cm.calc("CLIENT");
            var remain = new Dictionary<string, int>();
            foreach (mcxCrossMarginNetpostemp p in cm.pos.Values)
                remain[p.Symbol] = p.RemainUnit;
            return remain;
        }

        [Fact]
        public void MetalIndexOffsetReachesTheUnderlyingsThatSpanReads()
        {
            Day.Start();
            // Short 2 metal index units against 5 of each base metal; copper counts 2 units per index unit.
            var index = CrossLeg("MX01", "FUTIDX", "MCXMETLDEX", -2, 1);
            // Copper holds 10 units at ratio 2, so the 2 index units take 4 and leave 6. Each
            // other metal at ratio 1 gives up 2 of its 5 and keeps 3, and the index is used up
            // entirely.
            Dictionary<string, int> remain = RemainUnits("MX01", index, ("ALUMINIUM", 5, 1), ("COPPER", 10, 2), ("LEAD", 5, 1), ("NICKEL", 5, 1), ("ZINC", 5, 1));

            Assert.Equal(0, remain["MCXMETLDEX"]);
            Assert.Equal(3, remain["ALUMINIUM"]);
            Assert.Equal(6, remain["COPPER"]);
            Assert.Equal(3, remain["ZINC"]);
        }

        [Fact]
        public void BullionIndexOffsetTakesTheSameUnitsOffEveryLeg()
        {
            Day.Start();
            // Short 3 bullion index units against 5 gold and 2 silver: 2 units offset on each side.
            var index = CrossLeg("BX01", "FUTIDX", "MCXBULLDEX", -3, 1);
            // The zero GOLDM and SILVERM legs do not hold the offset at 0. With an offset of 2,
            // the index ends at -3 + 2 = -1, gold at 5 - 2 = 3 and silver at 2 - 2 = 0.
            Dictionary<string, int> remain = RemainUnits("BX01", index, ("GOLD", 5, 1), ("GOLDM", 0, 1), ("SILVER", 2, 1), ("SILVERM", 0, 1));

            Assert.Equal(-1, remain["MCXBULLDEX"]);
            Assert.Equal(3, remain["GOLD"]);
            Assert.Equal(0, remain["SILVER"]);
        }

        [Theory]
        [InlineData(4)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        public void FuturePriceRiskPairsTheWorstScenarioWithItsOppositeMove(int worst)
        {
            Day.Start();
            // Scenarios pair as the same price move with the other volatility move: 0-1, 2-3, ..., 12-13.
            string symbol = "PAIR" + worst;
            var rpf = new RPFMaster(symbol) { InterTire = DateTime.MaxValue };
            var fut = new FutureInfo { Price = 1000, ExpiryDate = Day.Expiry.Date };
            // worst ^ 1 flips the lowest bit to find the partner scenario: 4 pairs with 5, 6 with
            // 7, 7 with 6 and 8 with 9. The partner gets a loss of 40.
            fut.cScanArray.Array[worst] = 100;
            fut.cScanArray.Array[worst ^ 1] = 40;
            rpf.cFutureInfo[Day.Expiry.Date] = fut;
            if (Variables.cRiskParamFile == null) Variables.cRiskParamFile = new ConcurrentDictionary<string, Dictionary<string, RPFMaster>>();
            Variables.cRiskParamFile.GetOrAdd("MCX", _ => new Dictionary<string, RPFMaster>())[symbol] = rpf;
            var pos = new FONETPosition { Client = "FP01", Segment = "MCX", Symbol = symbol, InstrumentType = "FUTCOM", ExpiryDate = Day.Expiry, OptionType = "FX", LotSize = 1, Comultiplier = 1 };
            // A bought lot reaches the live margin too, which reads the client's positions.
            Variables.cFONETPosition[symbol] = pos;
            pos.AddTrade(new MCXTrade { Quantity = 1, MarketRate = 1000 }, "MCX");

            MarginCalculater m = new MarginCalculater().Calculate(new List<FONETPosition> { pos })["FP01MCX" + symbol];

            // The expected price risk is (100 + 40) / 2 = 70, the average of the worst scenario
            // and its partner, both in the returned margin and in the live cMarginTable entry.
            Assert.Equal((100 + 40) / 2m, m.FuturePriceRisk);
            Assert.Equal((100 + 40) / 2m, Variables.cMarginTable["FP01MCX" + symbol].FuturePriceRisk);
        }
    }
}
