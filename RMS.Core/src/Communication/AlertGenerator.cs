/*
 * Aggregates one segment's margin and position figures from the shared `Variables` dictionaries
 * into this object. It then runs the enabled exchange alert rules against it and emails an HTML
 * summary when a rule first matches. `calculatefo` or `calculateEQ` fills the numeric properties
 * and optionally refreshes cross-margin offsets, then calls `GenerateAlert`. `GenerateAlert`
 * evaluates each rule's Dynamic LINQ `Expression` and `ResetExpression` over the `cExchangeAlert`
 * entries for the same segment and type. The per-instance `alerts` map keeps a rule from firing
 * again until its reset expression matches. `ValidateExpression` checks rule text against a sample
 * instance, and `Getcmd`/`Getcmdeq` turn the computed figures into SQL insert text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using RMS.Logs;
using RMS.Global;
using RMS.Communication;
using RMS.Reports;
using System.Collections.Concurrent;
using System.Configuration;

namespace RMS.Communication
{
    /// <summary>
    /// Dynamic LINQ rule strings are parsed against this type, so its public property names are the
    /// vocabulary alert expressions can use.
    /// </summary>
    public class AlertGenerator
    {
        /// <summary>
        /// Raised rules keyed by rule id plus `Segment`; an entry stays until the rule's reset
        /// expression matches, which stops the same rule re-sending on every recalculation.
        /// `Segment_Type` is not part of the key.
        /// </summary>
        private Dictionary<string, alertsgenerated> alerts = new Dictionary<string, alertsgenerated>();

        /// <summary>
        /// Holds the sample instance that `ValidateExpression` builds on its first call; later
        /// calls reuse it.
        /// </summary>
        public Dictionary<string, AlertGenerator> exalt;
        public AlertGenerator()
        {

        }
        /// <summary>
        /// Copies the segment's deposit figures from `Variables.cSegmentInfo`; if the lookup fails,
        /// the error is logged and the deposit fields stay at zero.
        /// </summary>
        public AlertGenerator(string segment, string segment_type)
        {
            try
            {
                this.Segment = segment;
                this.Segment_Type = segment_type;
                this.Deposit = Variables.cSegmentInfo[segment].ExchangeDeposit;
                this.Deposit_NonCash = Variables.cSegmentInfo[segment].Deposit_NonCash;
                this.EFFECTIVE_COLLETERAL = Variables.cSegmentInfo[segment].Effective_Deposit;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Returns "Verified" when `exp` parses as a Dynamic LINQ predicate over `AlertGenerator`,
        /// otherwise the parser's exception message.
        /// </summary>
        public string ValidateExpression(string exp)
        {
            string Result = "";
            try
            {
                // The first call builds the sample and always parses `exp`. Later calls skip an
                // empty string and return "" without parsing.
                if (exalt == null)
                {
                    exalt = new Dictionary<string, AlertGenerator>();
                    // Every numeric field is set to 100 so the sample can stand in for real data
                    // in any expression that names these fields.
                    AlertGenerator ago = new AlertGenerator();
                    ago.Segment = "NSEFO";
                    ago.Segment_Type = "FO";
                    ago.AdditionalMrgin = 100;  // additional margin
                    ago.cashMtm = 100; // cashmtm 
                    ago.CashNetValue = 100; //cash prev net value
                    ago.Deposit = 100;// segwis deposit 
                    ago.Deposit_NonCash = 100;// segmwis  non cash
                    ago.EFFECTIVE_COLLETERAL = 100;
                    ago.ExposureMargin = 100; // elm used
                    ago.foMtm = 100; // fo mtm
                    ago.InitialMarginUsed = 100; // span 
                    ago.PreimiumBuy = 100; // pre premium
                    ago.PremiumSale = 100;
                    ago.SpecialMargin = 100; // splmargin
                    ago.VarMarginUsed = 100;// var
                    // The key is `Segment + Segment_Type`, giving "NSEFOFO" for this sample.
                    exalt.Add(ago.Segment + ago.Segment_Type, ago);
                    try
                    {
                        // `Where(string)` parses the predicate when it is called, so a syntax or
                        // unknown-member error throws here even though `result` is never
                        // enumerated.
                        var result = exalt.Values.AsQueryable().Where(exp);
                        Result = "Verified";
                    }
                    catch (Exception ex)
                    {
                        Result = ex.Message;
                    }
                }
                else if (exp != string.Empty)
                {
                    try
                    {
                        var result = exalt.Values.AsQueryable().Where(exp);
                        Result = "Verified";
                    }
                    catch (Exception ex)
                    {
                        Result = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return Result;
        }
        
        /// <summary>
        /// `Expression` is used as the mail body; `GenerateAlert` passes the HTML table here.
        /// Errors are logged and not rethrown, so a failed send does not stop alert processing.
        /// </summary>
        void sendsmtpalert(string subject, string Expression)
        {
            try
            {
                // With no configured recipients, no mail is sent and no sender is created.
                if (Variables.ToMailids == "")
                    return;
                if (Variables.cEmailSender == null)
                    Variables.cEmailSender = new EmailSender();
                MAPI mapi = new MAPI64();
                // Each comma-separated piece is added untrimmed, so "a@x,b@y" gives two
                // recipients.
                foreach (var To in Variables.ToMailids.Split(','))
                {
                    mapi.AddRecipientTo(To);
                }
                mapi.strBody = Expression;
                mapi.strSubject = subject;
                Variables.cEmailSender.SendEmail(mapi);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// The three backing fields below are written directly by `calculatefo` and `calculateEQ`,
        /// including on other instances held in `Variables.cExchangeAlert`.
        /// </summary>
        private decimal _offsetposspan;
        public decimal CrossBenifitSpan
        {
            get { return _offsetposspan; }
            set
            {
                if (_offsetposspan != value)
                {
                   _offsetposspan = value;
                }
            }
        }
        private decimal _offsetposexp;
        public decimal CrossBenifitexp
        {
            get { return _offsetposexp; }
            set
            {
                if (_offsetposexp != value)
                {
                    _offsetposexp = value;
                }
            }
        }
        private decimal _offsetVar;
        public decimal CroffsetVar
        {
            get { return _offsetVar; }
            set
            {
                if (_offsetVar != value)
                {
                    _offsetVar = value;
                }
            }
        }

        
        /// <summary>
        /// Recomputes the F&amp;O figures for `e.sSegment` from the shared margin and net-position
        /// tables, updates cross-margin offsets when configured, then evaluates the alert rules.
        /// Any exception is logged rather than thrown.
        /// </summary>
        public void calculatefo(Reports.ExchangeAlertEventArg e)
        {
            this.Segment = e.sSegment;
            this.Segment_Type = e.segment_Type;
            try
            {
                // The shared tables are created empty when missing, so the sums below yield zero
                // instead of failing.
                if (Variables.cMarginTableExchange == null) Variables.cMarginTableExchange = new ConcurrentDictionary<string, FOMargin>();
                if (Variables.cFONETPosition == null) Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();

                // Margin rows are grouped by segment, client and symbol and their margin
                // components summed, giving one `MarginReport` per client-symbol pair.
                var sPerMarginx = Variables.cMarginTableExchange.Where(x => x.Value.Segment == e.sSegment).
                                    GroupBy(ml => new { ml.Value.Segment, ml.Value.ClientCode, ml.Value.Symbol }).
                                     Select(g1 => new
                                     {
                                         ClientCode = g1.Key.ClientCode,
                                         Segment = g1.Key.Segment,
                                         Symbol = g1.Key.Symbol,
                                         ExposureMargin = g1.Sum(ml => ml.Value.ExposureMargin),
                                         SpanMargin = g1.Sum(ml => ml.Value.SpanMargin),
                                         AddLongMargin = g1.Sum(ml => ml.Value.AddLongMargin),
                                         AddShortMargin = g1.Sum(ml => ml.Value.AddShortMargin),
                                         SplLongMargin = g1.Sum(ml => ml.Value.SplLongMargin),
                                         SplShortMargin = g1.Sum(ml => ml.Value.SplShortMargin),
                                         Nov = g1.Sum(ml => ml.Value.NOV)
                                     }).ToList();
                List<MarginReport> sPerMargin = sPerMarginx.Select(g1 => new MarginReport()
                {
                    ClientCode = g1.ClientCode,
                    Segment = g1.Segment,
                    Symbol = g1.Symbol,
                    ExposureMargin = g1.ExposureMargin,
                    SpanMargin = g1.SpanMargin,
                    AddLongMargin = g1.AddLongMargin,
                    AddShortMargin = g1.AddShortMargin,
                    SplLongMargin = g1.SplLongMargin,
                    SplShortMargin = g1.SplShortMargin,
                    Nov = g1.Nov
                }).ToList();

                var sPerfo = Variables.cFONETPosition.Values.Where(x => x.Segment == e.sSegment);
                // For the listed segments, span is reduced by NOV and `FoDeliveryMargin` is set.
                // Other segments set additional and special margins instead. A property not
                // assigned in the chosen branch keeps the value from an earlier call.
                if (e.sSegment == "NSEFO" || e.sSegment == "BSEFO" || e.sSegment == "MCXFO" || e.sSegment == "NSECD" || e.sSegment == "BSECD" || e.sSegment == "MCXCD") 
                {
                    // Span net of NOV is floored at zero: span 500 with NOV 700 gives 0, while
                    // span 500 with NOV 200 gives 300.
                    InitialMarginUsed = sPerMargin.Sum(x => x.SpanMargin - x.Nov) > 0 ? sPerMargin.Sum(x => x.SpanMargin - x.Nov) : 0;
                    ExposureMargin = sPerMargin.Sum(x => x.ExposureMargin);
                    // MTM counts only positions whose `OptionType` is "FX", while the buy and sell
                    // premiums below count only the other positions.
                    foMtm = (decimal)sPerfo.Sum(x => x.OptionType == "FX" ? x.MTM : 0);
                    PreimiumBuy = (decimal)sPerfo.Sum(em3 => em3.OptionType != "FX" ? em3.DayBuyValue : 0);
                    PremiumSale = (decimal)sPerfo.Sum(em3 => em3.OptionType != "FX" ? em3.DaySellValue : 0);
                    FoDeliveryMargin = (decimal)sPerfo.Sum(x => x.DeliveryMargin);
                }
                else
                {
                    InitialMarginUsed = sPerMargin.Sum(x => x.SpanMargin);
                    ExposureMargin = sPerMargin.Sum(x => x.ExposureMargin);
                    foMtm = (decimal)sPerfo.Sum(x => x.OptionType == "FX" ? x.MTM : 0);
                    PreimiumBuy = (decimal)sPerfo.Sum(em3 => em3.OptionType != "FX" ? em3.DayBuyValue : 0);
                    PremiumSale = (decimal)sPerfo.Sum(em3 => em3.OptionType != "FX" ? em3.DaySellValue : 0);
                    AdditionalMrgin = sPerMargin.Sum(em => em.AddLongMargin + em.AddShortMargin);
                    SpecialMargin = sPerMargin.Sum(em => em.SplLongMargin + em.SplShortMargin);
                }
                #region Cross Margin Calculation
                try
                {
                    // Runs only for NSEFO when both cross-margin switches are "Y". `calculateEQ`
                    // handles the same work when CALCALERT is "N", so the configuration decides
                    // which of the two methods refreshes these offsets.
                    if (Variables.crossmargin == "Y" && this.Segment == "NSEFO" && ConfigurationManager.AppSettings["CALCALERT"] == "Y")
                    {
                        if (Variables.cFONETPositionExchange == null) Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                        // Produces the distinct client codes with exchange positions in this
                        // segment.
                        var query = Variables.cFONETPositionExchange.Where(x => x.Value.Segment == this.Segment).GroupBy(ml => ml.Value.Client).Select(g1 => g1.Key.ToString()).ToList();
                       
                        foreach (var item in query) 
                        {
                            if (Variables.cCrossMargin == null) Variables.cCrossMargin = new ConcurrentDictionary<string, CrossMargin>();
                            if (item != null)
                            {
                                CrossMargin _cm;
                                // Existing per-client `CrossMargin` objects are recalculated in
                                // place; new ones are calculated first and then stored for later
                                // passes.
                                if (Variables.cCrossMargin.TryGetValue(item, out _cm))
                                {
                                    _cm.calc("EXCHANGE");
                                }
                                else
                                {
                                    _cm = new CrossMargin(item, e.sSegment);
                                    _cm.calc("EXCHANGE");
                                    Variables.cCrossMargin.TryAdd(item, _cm);
                                }
                            }
                        }
                        // The totals cover every stored `CrossMargin` for the segment, including
                        // clients no longer in this pass's position list.
                        _offsetposspan = Variables.cCrossMargin.Values.Where(x => x.Segment == e.sSegment).Sum(x => x.CrMarginSpan);
                        _offsetposexp = Variables.cCrossMargin.Values.Where(x => x.Segment == e.sSegment).Sum(x => x.CrMarginExp);
                        _offsetVar = Variables.cCrossMargin.Values.Where(x => x.Segment == e.sSegment).Sum(x => x.CrVarMargin);
                        //cash segment
                        if (Variables.cExchangeAlert.ContainsKey("NSEEQEQ"))
                        {
                            // The equity-side instance receives the VaR offset so its message and
                            // rules can include the benefit.
                            Variables.cExchangeAlert["NSEEQEQ"].CroffsetVar = _offsetVar;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
                #endregion
                #region MCX Cross Margin Calcuation
                try
                {
                    // The MCX block refreshes only the span offset. It has its own try, so a
                    // failure here is logged and alert evaluation still runs.
                    if (Variables.para["MCXCROSS"] == "Y" && this.Segment == "MCX")
                    {
                        if (Variables.cFONETPositionExchange == null) Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                        var query = Variables.cFONETPositionExchange.Where(x => x.Value.Segment == Segment).GroupBy(ml => ml.Value.Client).Select(g1 => g1.Key.ToString()).ToList();
                        foreach (var item in query)
                        {
                            if (Variables.cMcxCrossMargin == null) Variables.cMcxCrossMargin = new ConcurrentDictionary<string, McxCrossMargin>();
                            McxCrossMargin _cm;
                            if (Variables.cMcxCrossMargin.TryGetValue(item, out _cm))
                            {
                                _cm.calc("EXCHANGE");
                            }
                            else
                            {
                                _cm = new McxCrossMargin(item, e.sSegment);
                                _cm.calc("EXCHANGE");
                                Variables.cMcxCrossMargin.TryAdd(item, _cm);
                            }
                        }
                        _offsetposspan = Variables.cMcxCrossMargin.Values.Where(x => x.Segment == e.sSegment).Sum(x => x.CrMarginSpan);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
                finally
                {
                    sPerMargin = null;
                }
                #endregion
                // Rules are evaluated only after the offsets above are refreshed, because
                // expressions and the mail text read them.
                GenerateAlert();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }

        /// <summary>
        /// Builds an insert for the NSEFO figures, with both SEGMENT and CLIENT set to "NSEFO".
        /// Values are quoted strings in column order: ELM benefit, span benefit, VaR benefit, span,
        /// exposure, delivery, deposit.
        /// </summary>
        public string Getcmd()
        {
            // `Math.Round(x, 2)` uses banker's rounding by default, so 2.345 becomes 2.34 and
            // 2.355 becomes 2.36.
            string values = "'" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "','NSEFO','NSEFO','" + DateTime.Now.ToString("HH:mm:ss")
                + "','" + Math.Round(CrossBenifitexp, 2).ToString()
                + "','" + Math.Round(CrossBenifitSpan, 2).ToString()
                + "','" + Math.Round(CroffsetVar, 2).ToString()
                + "','" + Math.Round(InitialMarginUsed, 2).ToString()
                + "','" + Math.Round(ExposureMargin, 2).ToString()
                + "','" + Math.Round(FoDeliveryMargin, 2).ToString()
                + "','" + Math.Round(Deposit, 2).ToString() + "'";
            return "INSERT INTO RMSC_CROSSBENIFIT(BDATE,SEGMENT,CLIENT,LASTTRADETIME,EXPBENIFIT,INITBENIFIT,VARBENIFIT,SPAN,EXPOSURE,DELIVERY,DEPOSIT) VALUES(" + values + ")";
        }

        /// <summary>
        /// Equity version of `Getcmd`: exposure and span benefits, exposure and delivery are
        /// written as '0', and the SPAN column carries `VarMarginUsed`.
        /// </summary>
        public string Getcmdeq()
        {
            string values = "'" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "','NSEEQ','NSEEQ','" + DateTime.Now.ToString("HH:mm:ss")
                + "','0','0','" + Math.Round(CroffsetVar, 2).ToString()
                + "','" + Math.Round(VarMarginUsed, 2).ToString()
                + "','0','0','" + Math.Round(Deposit, 2).ToString() + "'";
            return "INSERT INTO RMSC_CROSSBENIFIT(BDATE,SEGMENT,CLIENT,LASTTRADETIME,EXPBENIFIT,INITBENIFIT,VARBENIFIT,SPAN,EXPOSURE,DELIVERY,DEPOSIT) VALUES(" + values + ")";
        }

        #region Properties
        public string Segment { get; set; }
        public string Segment_Type { get; set; }
        public decimal Deposit { get; set; }
        public decimal Deposit_NonCash { get; set; }
        public decimal EFFECTIVE_COLLETERAL { get; set; }
        public decimal InitialMarginUsed { get; set; }
        public decimal VarMarginUsed { get; set; }
        public decimal InitialMarginUsedPer { get; set; }
        public decimal ExposureMarginUsedPer { get; set; }
        public decimal ExposureMargin { get; set; }
        public decimal AdditionalMrgin { get; set; }
        public decimal SpecialMargin { get; set; }
        public decimal TenderMargin { get; set; }
        public decimal cashMtm { get; set; }
        public decimal foMtm { get; set; }
        public decimal PreimiumBuy { get; set; }
        public decimal PremiumSale { get; set; }

        public decimal CashNetValue { get; set; }
        public decimal Remposspan { get; set; }
        public decimal Remposexp { get; set; }

        public decimal FoDeliveryMargin { get; set; }
        #endregion
        /// <summary>
        /// Sums VaR margin, net value and MTM over equity net positions of `e.sSegment`, optionally
        /// refreshes the NSE cross-margin offsets, then evaluates the alert rules.
        /// </summary>
        public void calculateEQ(Reports.ExchangeAlertEventArg e)
        {
            this.Segment = e.sSegment;
            this.Segment_Type = e.segment_Type;
            try
            {
                if (Variables.cEQNETPosition == null) Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                
                var cEQNETPositionClient = Variables.cEQNETPosition.Values.Where(x=>x.Segment == e.sSegment).ToList();
                VarMarginUsed = (decimal)cEQNETPositionClient.Sum(em4 => em4.VarMargin);
                CashNetValue = (decimal)cEQNETPositionClient.Sum(em4 => em4.NetValue);
                cashMtm = (decimal)cEQNETPositionClient.Sum(em4 => em4.MTM);

                #region Cross margin Calculation
                try
                {
                    // Runs only when CALCALERT is "N", the counterpart of the condition in
                    // `calculatefo`. Clients are taken from NSEFO positions even though this
                    // instance is NSEEQ.
                    if (Variables.crossmargin == "Y" && ConfigurationManager.AppSettings["CALCALERT"] == "N" && this.Segment == "NSEEQ")
                    {
                        if (Variables.cFONETPositionExchange == null) Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                        var query = Variables.cFONETPositionExchange.Where(x => x.Value.Segment == "NSEFO").GroupBy(ml => ml.Value.Client).Select(g1 => g1.Key.ToString()).ToList();
                        foreach (var item in query)
                        {
                            if (Variables.cCrossMargin == null) Variables.cCrossMargin = new ConcurrentDictionary<string, CrossMargin>();
                            if (item != null)
                            {
                                CrossMargin _cm;
                                if (Variables.cCrossMargin.TryGetValue(item, out _cm))
                                {
                                    _cm.calc("EXCHANGE");
                                }
                                else
                                {
                                    // Unlike `calculatefo`, the new object is stored before its
                                    // first calculation.
                                    _cm = new CrossMargin(item, "NSEFO");
                                    Variables.cCrossMargin.TryAdd(item, _cm);
                                    _cm.calc("EXCHANGE");
                                }
                            }
                        }
                        // The sums are filtered on "NSEFO" because every `CrossMargin` built in
                        // this block is created for that segment.
                        _offsetposspan = Variables.cCrossMargin.Values.Where(x => x.Segment == "NSEFO").Sum(x => x.CrMarginSpan);
                        _offsetposexp = Variables.cCrossMargin.Values.Where(x => x.Segment == "NSEFO").Sum(x => x.CrMarginExp);
                        _offsetVar = Variables.cCrossMargin.Values.Where(x => x.Segment == "NSEFO").Sum(x => x.CrVarMargin);

                        // The refreshed offsets are pushed into the FO instance and the VaR offset
                        // into the EQ instance, so both segments' rules and messages see the same
                        // figures.
                        if (Variables.cExchangeAlert.ContainsKey("NSEFOFO"))
                        {
                            Variables.cExchangeAlert["NSEFOFO"]._offsetVar = _offsetVar;
                            Variables.cExchangeAlert["NSEFOFO"]._offsetposspan = _offsetposspan;
                            Variables.cExchangeAlert["NSEFOFO"]._offsetposexp = _offsetposexp;
                        }
                        if (Variables.cExchangeAlert.ContainsKey("NSEEQEQ"))
                        {
                            Variables.cExchangeAlert["NSEEQEQ"]._offsetVar = _offsetVar;
                        }
                    
                    }

                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
                #endregion
                GenerateAlert();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Builds the HTML table rows for the alert mail. "n0" formats whole numbers with group
        /// separators. FO segments are checked first, so the NSEEQ branch applies only when
        /// `Segment_Type` is not "FO".
        /// </summary>
        public string Message
        {
            get
            {
                string MessageText = string.Empty;
                if (Segment_Type == "FO")
                { 
                    if (Segment =="DGCX")
                    {
                        MessageText = "<tr><td><b>Deposit for the segment</b></td><td align='right'>" + Deposit.ToString("n0") + "</td></tr>" + "<tr><td><b>Initial Margin</b></td><td align='right'>" + InitialMarginUsed.ToString("n0") + "</td></tr>";
                      
                        // A loss raises the margin charge: deposit 1000, initial 300, MTM -50
                        // gives 1000 - (300 - (-50)) = 650. A profit is shown but not added.
                        if (foMtm < 0)
                        {
                            MessageText = MessageText + "<tr><td><b>Variable Margin</b></td><td align='right'>" + (foMtm).ToString("n0") + "</td></tr>";
                            MessageText = MessageText + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - (InitialMarginUsed - foMtm)).ToString("n0") + "</td></tr>";
                        }
                        else
                        {
                            MessageText = MessageText + "<tr><td><b>Variable Margin</b></td><td align='right'>" + (foMtm).ToString("n0") + "</td></tr>";
                            MessageText = MessageText + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - (InitialMarginUsed )).ToString("n0") + "</td></tr>";
                        }
                       
                    }
                   
                    else if (Segment == "NSEFO")
                    {
                        // Available = deposit minus span plus ELM, net of both cross benefits:
                        // 1000 - (200 + 500 - (100 + 50)) = 450.
                        MessageText = "<tr><td><b>Deposit for the segment</b></td><td align='right'>" + Deposit.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>Span Margin Used</b></td><td align='right'>" + InitialMarginUsed.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>ELM Used</b></td><td align='right'>" + ExposureMargin.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>Cross Margin Benefit(Span Margin) </b></td><td align='right'>" + (CrossBenifitSpan).ToString("n0") + "</td></tr>"
                            + "<tr><td><b>Cross Margin Benefit(ELM ) </b></td><td align='right'>" + (CrossBenifitexp).ToString("n0") + "</td></tr>"
                             + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - (ExposureMargin + InitialMarginUsed - (CrossBenifitSpan + CrossBenifitexp))).ToString("n0") + "</td></tr>";
                    }
                    else
                    {
                        MessageText = "<tr><td><b>Deposit for the segment</b></td><td align='right'>" + Deposit.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>Span Margin Used</b></td><td align='right'>" + InitialMarginUsed.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>ELM Used</b></td><td align='right'>" + ExposureMargin.ToString("n0") + "</td></tr>"
                            + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - (ExposureMargin + InitialMarginUsed)).ToString("n0") + "</td></tr>";
                    }
                }
                else if (Segment == "NSEEQ")
                {
                    // Available adds back the VaR cross benefit: deposit 1000, VaR 400, offset 100
                    // gives 700.
                    MessageText = "<tr><td><b>Deposit for the segment</b></td><td align='right'>" + Deposit.ToString("n0") + "</td></tr>" + "<tr><td><b>Var Margin Used</b></td><td align='right'>" + VarMarginUsed.ToString("n0") + "</td></tr>" + "<tr><td><b>Cross Margin Benefit(Var Margin)</b></td><td align='right'>" + CroffsetVar.ToString("n0") + "</td></tr>" + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - (VarMarginUsed - CroffsetVar)).ToString("n0") + "</td></tr>";
                }
                else
                {
                    // Other segments show deposit minus VaR margin only.
                    MessageText = "<tr><td><b>Deposit for the segment</b></td><td align='right'>" + Deposit.ToString("n0") + "</td></tr>" + "<tr><td><b>Var Margin Used</b></td><td align='right'>" + VarMarginUsed.ToString("n0") + "</td></tr>" + "<tr><td><b>Available margin for the segment</b></td><td align='right'>" + ((Deposit) - VarMarginUsed).ToString("n0") + "</td></tr>";
                }
                return MessageText;
            }
        }
        /// <summary>
        /// Evaluates each enabled "Exchange Alert" rule against the `cExchangeAlert` entries for
        /// this segment and type. A rule fires once, is recorded and mailed, then stays silent
        /// until its reset expression matches.
        /// </summary>
        private void GenerateAlert()
        {

            // Wraps the `Message` rows so the mail body is a bordered HTML table.
            string table = "<html><head><style>table, th, td {border: 1px solid green;border-collapse: collapse;}</style></head><body><table style='width:80%'>";
            String CloseTable = "</table></body></html>";
            try
            {
                if (Variables.CAlertList == null) Variables.CAlertList = new List<AlertGenerate>();

                // Alert types are compared after upper-casing both sides, so any letter case of
                // "Exchange Alert" matches.
                var fnoList = Variables.CAlert.Where(x => x.Value.Alerttype.ToUpper() == "Exchange Alert".ToUpper() && x.Value.Enabled).
                                        Select(al => new alertsgenerated()
                                        {
                                            id = al.Value.Alertid,
                                            Expression = al.Value.AlertExpression,
                                            ResetExpression=al.Value.ResetExpression,
                                            Message = al.Value.Message
                                        }).ToList();

                foreach (var item in fnoList.ToList())
                {
                    // The reset check runs before the trigger check, so a rule whose reset and
                    // trigger are both true is cleared and raised again in the same pass.
                    if (alerts.ContainsKey(item.id.ToString() + Segment))
                    {
                        var cEXAlert = Variables.cExchangeAlert.Values.Where(x => x.Segment == Segment && x.Segment_Type == Segment_Type).AsQueryable();

                        // ResetExpression is parsed by Dynamic LINQ against AlertGenerator fields;
                        // a bad expression throws here and is logged, and the remaining rules
                        // still run for this pass.
                        try
                        {
                            if (cEXAlert.Where(item.ResetExpression).Count() > 0)
                            {
                                alerts.Remove(item.id.ToString() + Segment);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteLog(this, ex);
                        }
                    }
                    // Rules are matched against the shared instances in `cExchangeAlert`, not this
                    // object, so they see whatever values those entries currently hold.
                    var cAlert = Variables.cExchangeAlert.Values.Where(x => x.Segment == Segment && x.Segment_Type == Segment_Type).AsQueryable();

                    // A bad `Expression` throws to the outer catch, which ends this pass and skips
                    // the remaining rules.
                    if (cAlert.Where(item.Expression).Count() > 0)
                    {
                        AlertGenerate _ag = new AlertGenerate();
                        // Ids count up from the list size: with 4 alerts already listed, this one
                        // gets 5.
                        _ag.alertid = Variables.CAlertList.Count + 1;
                        _ag.AlertTime = DateTime.Now;
                        _ag.Clientcd = Segment + " " + Segment_Type;
                        _ag.Expression = item.Expression;
                        _ag.Alerttype = "Exchange Alert".ToUpper();
                        // An alert is listed and mailed only when its key is absent, so a matching
                        // rule stays silent until its reset expression removes the key.
                        if (!alerts.ContainsKey(item.id.ToString() + Segment))
                        {
                            item.Sended = false;
                            alerts.Add(item.id.ToString() + Segment, item);
                            alertsgenerated al = null;
                            if (alerts.TryGetValue(item.id.ToString() + Segment, out al) && !al.Sended)
                            {
                                al.Sended = true;

                                Variables.CAlertList.Add(_ag);

                                // The text before the first '#' becomes the subject: "Margin
                                // breach#extra" yields "NSEFO Margin breach" followed by the long
                                // date.
                                if (item.Message.Contains('#'))
                                {
                                    sendsmtpalert(Segment.ToString() + " " + item.Message.Split('#')[0] + " " + DateTime.Now.ToLongDateString(), table + Message + CloseTable);
                                }
                                else
                                {
                                    sendsmtpalert(Segment.ToString() + " " + item.Message + " " + DateTime.Now.ToLongDateString(), table + Message + CloseTable);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
    }

}
