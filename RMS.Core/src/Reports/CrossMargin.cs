/*
 * Computes one client's cross-margin benefit for one segment. Createpos copies the client's net
 * positions and cash-equity holdings from shared global dictionaries into pos, CalculateOfsett
 * matches the legs of each linked group into offset quantities, and CalFutstk offsets stock
 * futures against opposite cash holdings. The margin pass then prices offset and remaining
 * quantities through MarginCalculater, joins them per symbol with the stored margin table, and
 * reduces the totals into CrMarginSpan, CrMarginExp and CrVarMargin. Every step reads and changes
 * the same pos objects, so the calls must run in that order; calc runs the whole chain under a
 * per-instance lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using RMS.Global;
using RMS.Logs;




namespace RMS.Reports
{
    public class CrossMargin
    {
        /// <summary>
        /// Results of the last run, read through the public properties; a run that throws before
        /// assigning them leaves the previous run's values in place.
        /// </summary>
        decimal _CrMarginSpan;
        decimal _CrMarginExp;
        decimal _CrVarMargin;
        /// <summary>
        /// Intermediate sums assigned only by CalculateCross and CalculateCrossTeam while reducing
        /// crosssymbolp.
        /// </summary>
        decimal TotalSpanMargin = 0;
        decimal TotaloffSpanMargin = 0;
        decimal TotalRemSpanMargin = 0;
        string _ClientCode;
        string _Segment;

        /// <summary>
        /// Working set rebuilt by Createpos on each run, keyed by segment, client, instrument type,
        /// symbol, expiry as ddMMMyyyy and option type concatenated; the offset passes write
        /// FutOffsetQty and related values straight into these objects.
        /// </summary>
        public Dictionary<string, CrossMarginTemp> pos;
        /// <summary>
        /// Cash-equity holdings of the client; each pos entry whose Symbol matches points at the
        /// first holding found, so several positions of one symbol share one CashUsedQty.
        /// </summary>
        public List<EqPosTemp> Eqps;
        /// <summary>
        /// crosssymbol holds margins priced from list1 (offset quantities), crosssymbolr those from
        /// list2 (remaining quantities), and crosssymbolp the per-symbol join of both with the
        /// stored margin table.
        /// </summary>
        public List<Crossymbol> crosssymbol;
        public List<Crossymbol> crosssymbolr;
        public List<Crossymbol> crosssymbolt;
        public List<Crossymbol_old> crosssymbolp;
        public List<FONETPosition> list1;
        public List<FONETPosition> list2;
        public List<FONETPosition> list3;
        /// <summary>
        /// Per client, segment and symbol variable-margin rows whose VarMargin values are summed
        /// into CrVarMargin.
        /// </summary>
        public List<VarMarginCross> Crossvar;

        /// <summary>
        /// Taken only by calc, so it serializes calc calls on one instance; calling CalculateCross
        /// or CalculateCrossTeam directly does not take it.
        /// </summary>
        private object crosslock = new object();


        public CrossMargin() { }

        /// <summary>
        /// Client and segment filter every read of the global dictionaries; the parameterless
        /// constructor leaves them null until the properties are set.
        /// </summary>
        public CrossMargin(string Client,string segment)
        {
            _ClientCode = Client;
            _Segment = segment;
        }
        public string ClientCode
        { 
            get { return _ClientCode; }
            set { _ClientCode = value; }    
        }
        public string Segment
        {
            get { return _Segment; }
            set { _Segment = value; }
        }

        public decimal CrMarginSpan
        {
            get{ return _CrMarginSpan; }
            set { _CrMarginSpan = value; }
        }

        public decimal CrMarginExp
        {
            get { return _CrMarginExp; }
            set { _CrMarginExp = value; }
        }

        public decimal CrVarMargin
        {
            get { return _CrVarMargin; }
            set { _CrVarMargin = value; }
        }

        /// <summary>
        /// Runs the full chain against exchange-side data and leaves the results in the three
        /// margin properties.
        /// </summary>
        public void CalculateCross()
        {
            try
            {
                Createpos();

                // Groups with lower Preority, then earlier expiry, are processed first, and only
                // Preority below 6 drives an offset pass; order matters because a leg object can
                // sit in several groups' lists and each pass overwrites its offset fields.
                foreach (CrossMarginTemp p1 in pos.Values.Where(x=>x.ClientCode == _ClientCode).OrderBy(x=>x.Preority).ThenBy(x => x.ExpiryDate).Where(x=>x.Preority < 6))
                {
                    // isneg is taken from the driving entry's Qty, while CalculateOfsett sizes
                    // legs from their BalanceQty.
                    CalculateOfsett(p1.FSymbol, p1.ExpiryDate, p1.Qty.IsNegative());
                }

                // Stock-future offsets against cash run after the pair offsets, which have already
                // written into the same objects and holdings.
                CalFutstk();

                CalculateMargin();

                

                if (crosssymbolp != null)
                {
                    // Each figure is summed over this client's per-symbol rows built by
                    // CalculateMargin.
                    TotalSpanMargin = crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMarginTot);
                    TotalRemSpanMargin = crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMarginREM);
                    TotaloffSpanMargin =crosssymbolp.Where(x => x.Client == _ClientCode).Sum( x => x.SpanMarginOFF);
                    // Only a quarter of the offset margin is credited: with SpanMarginTot 1000,
                    // SpanMarginOFF 400 and SpanMarginREM 500, the span result is 1000 - (100 +
                    // 500) = 400.
                    _CrMarginSpan = TotalSpanMargin - ((TotaloffSpanMargin * 0.25M) + TotalRemSpanMargin);

                    // Exposure follows the same formula as span, using the exposure columns.
                    _CrMarginExp = crosssymbolp.Where(x=>x.Client == _ClientCode).Sum(x => x.ExpMarginTot) - ((crosssymbolp.Where(x => x.Client == _ClientCode).Sum( x => x.ExpMarginOFF) * 0.25M) + (crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.ExpMarginREM)));

                }
                else
                {
                    _CrMarginSpan = 0;
                    _CrMarginExp = 0;
                }

                // When offset and remaining margins exceed the table total the difference is
                // negative, and it is clamped so neither result goes below zero.
                if (_CrMarginSpan < 0)
                {
                    _CrMarginSpan = 0;
                }

                if (_CrMarginExp < 0)
                {
                    _CrMarginExp = 0;
                }
                if (Crossvar != null)
                {
                    _CrVarMargin = Crossvar.Sum(x=>x.VarMargin);
                }
                else
                {
                    _CrVarMargin = 0;
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; fields assigned before the failure keep
                // their new values and the rest keep those of the previous run.
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Dispatches under crosslock: the exact string TEAM selects the team variant, and any
        /// other value, including null, runs the exchange variant.
        /// </summary>
        public void calc(string e)
        {
            lock (crosslock)
            {
                if (e == "TEAM")
                {
                    CalculateCrossTeam();

                }
                else
                {
                    CalculateCross();
                }
            }
        }


        /// <summary>
        /// Same chain as CalculateCross, but CalculateMarginTeam prices against cFONETPosition and
        /// cMarginTable instead of their Exchange counterparts.
        /// </summary>
        public void CalculateCrossTeam()
        {
            try
            {
                Createpos();






                foreach (CrossMarginTemp p1 in pos.Values.Where(x => x.ClientCode == _ClientCode).OrderBy(x => x.Preority).ThenBy(x=>x.ExpiryDate).Where(x => x.Preority < 6))
                {
                       
                    CalculateOfsett(p1.FSymbol, p1.ExpiryDate,p1.Qty.IsNegative());
                }

                CalFutstk();

                CalculateMarginTeam();

                if (crosssymbolp != null)
                {
                    TotalSpanMargin = crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMarginTot);
                    TotalRemSpanMargin = crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMarginREM);
                    // The off-span sum has no client filter here, but crosssymbolp only ever holds
                    // rows built from this client's pos entries.
                    TotaloffSpanMargin = crosssymbolp.Sum(x => x.SpanMarginOFF);
                    _CrMarginSpan = TotalSpanMargin - ((TotaloffSpanMargin * 0.25M) + TotalRemSpanMargin);

                    _CrMarginExp = crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.ExpMarginTot) - ((crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.ExpMarginOFF) * 0.25M) + (crosssymbolp.Where(x => x.Client == _ClientCode).Sum(x => x.ExpMarginREM)));

                }
                else
                {
                    _CrMarginSpan = 0;
                    _CrMarginExp = 0;
                }

                if (_CrMarginSpan < 0)
                {
                    _CrMarginSpan = 0;
                }

                if (_CrMarginExp < 0)
                {
                    _CrMarginExp = 0;
                }
                if (Crossvar != null)
                {
                    _CrVarMargin = Crossvar.Sum(x => x.VarMargin);
                }
                else
                {
                    _CrVarMargin = 0;
                }

            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Offsets stock futures against cash holdings in the opposite direction by the smaller
        /// absolute quantity. With FutBalanceQty -50 and CashBalance 80, FutOffsetQty grows by -50
        /// and CashUsedQty by 50; with FutBalanceQty 100 and CashBalance -30, FutOffsetQty grows by
        /// 30 and CashUsedQty by -30.
        /// </summary>
        private void CalFutstk()
        {
            double csh = 0;
            double fsh = 0;
            // Only entries with a linked holding, both balances nonzero and differing Sign()
            // values qualify; sorting by symbol then expiry fixes the order in which entries
            // sharing one holding add to its CashUsedQty.
            foreach (CrossMarginTemp p in pos.Values.Where(t2 => t2.InstrumentType == "FUTSTK" &&
               t2.ClientCode == _ClientCode && t2.FutBalanceQty != 0 &&
               t2.eqpos != null && t2.CashBalance != 0 && !(t2.FutBalanceQty.Sign() == t2.CashBalance.Sign())).OrderBy(x => x.Symbol).ThenBy(x => x.ExpiryDate))
            {
                csh = p.CashBalance;

                fsh = p.FutBalanceQty;

                if (Math.Abs(p.FutBalanceQty) <= Math.Abs(p.CashBalance))
                {
                    p.FutOffsetQty = p.FutOffsetQty + fsh;
                    if (p.eqpos != null)
                    {
                        p.eqpos.CashUsedQty = p.eqpos.CashUsedQty + fsh * -1;
                    }
                }
                else
                {
                    p.FutOffsetQty = p.FutOffsetQty + (csh * -1);
                    if (p.eqpos != null)
                    {
                        p.eqpos.CashUsedQty = p.eqpos.CashUsedQty + csh;
                    }
                }

                csh = 0;

                fsh = 0;
            }
        }

        /// <summary>
        /// Finds the client's entries for the given FSymbol and expiry and, for each with more than
        /// two linked legs, sizes an offset for every leg. BalanceQty divided by Ratio gives
        /// MinRatio1, with signs flipped so legs opposite to the fsymbol leg come out positive; the
        /// smallest value becomes the common multiple, and the group is offset only when it is
        /// above zero.
        /// </summary>
        private void CalculateOfsett(string fsymbol, DateTime Expdate, bool isneg)
        {
            // The filter is deferred, so both loops below re-run it over pos; expiry is compared
            // by date part only.
            IEnumerable<CrossMarginTemp> ctemp = pos.Values.Where(x => { if (x.FSymbol == fsymbol) { if (x.ExpiryDate.Date == Expdate.Date) { return x.ClientCode == _ClientCode; } } return false; });

            double minimum = 0;

            try
            {
                foreach (CrossMarginTemp p in ctemp)
                {
                    if (p.list != null && p.list.Count > 2)
                    {
                        // Example with isneg false and three legs: the fsymbol leg with BalanceQty
                        // 100 and Ratio 1 gives 100, a leg with -300 and Ratio 2 gives 150, and a
                        // leg with -120 and Ratio 1 gives 120, so the minimum is 100.
                        foreach (CrossMarginTemp t in p.list)
                        {
                            if (isneg)
                            {
                                if (fsymbol == t.Symbol)
                                {
                                    t.MinRatio1 = ((t.BalanceQty / t.Ratio) * -1);
                                }
                                else
                                {
                                    t.MinRatio1 = t.BalanceQty / t.Ratio;
                                }
                            }
                            else
                            {
                                if (fsymbol == t.Symbol)
                                {
                                    t.MinRatio1 = (t.BalanceQty / t.Ratio);
                                }
                                else
                                {
                                    t.MinRatio1 = ((t.BalanceQty / t.Ratio) * -1);
                                }
                            }

                        }
                    }

                }


                foreach (CrossMarginTemp p in ctemp)
                {
                    if (p.list != null && p.list.Count > 2)
                    {
                       minimum = p.list.Min(x => x.MinRatio1);
                    }

                    // A zero or negative minimum means some leg has no balance or points the same
                    // way as the fsymbol leg, and then no leg of the group is touched.
                    if (minimum > 0)
                    {
                        if (p.list != null && p.list.Count > 2)
                        {
                            foreach (CrossMarginTemp t in p.list)
                            {
                                t.MinRatio = minimum;

                                // Every leg gets Ratio times the shared minimum, carrying
                                // BalanceQty's Sign(), rounded with Math.Round's default banker's
                                // rounding; in the example the legs get 100, -200 and -100.
                                t.OffsetQty = Math.Round(t.Ratio * t.MinRatio * t.BalanceQty.Sign(), 0);


                                // When the futures quantity points the same way as the offset, the
                                // futures leg covers at most its own size and any excess goes to
                                // the linked holding in the direction of CashQty's Sign(): Qty 150
                                // against OffsetQty 200 gives FutOffsetQty 150 and adds 50 times
                                // that sign to CashUsedQty.
                                if (t.Qty.Sign() == t.OffsetQty.Sign())
                                {

                                    if (Math.Abs(t.Qty) >= Math.Abs(t.OffsetQty))
                                    {
                                        t.FutOffsetQty = t.OffsetQty;
                                    }
                                    else
                                    {
                                        t.FutOffsetQty = t.Qty;

                                        if (t.eqpos != null)
                                        {
                                            t.eqpos.CashUsedQty = t.eqpos.CashUsedQty + ((Math.Abs(t.OffsetQty) - Math.Abs(t.FutOffsetQty)) * t.CashQty.Sign());
                                        }

                                    }
                                }
                                else
                                {
                                    // An opposite or zero futures quantity takes none of the
                                    // offset; the whole OffsetQty is added to the linked holding,
                                    // if there is one.
                                    t.FutOffsetQty = 0;

                                    if (t.eqpos != null)
                                    {
                                        t.eqpos.CashUsedQty = t.eqpos.CashUsedQty + t.OffsetQty;
                                    }
                                }


                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Rebuilds Eqps and pos from scratch for this client: holdings come from cCrossNetEq
        /// entries in segment NSEEQ, positions from cCrossNet entries in this instance's segment. A
        /// missing global dictionary is created empty and stored back in Global.Variables.
        /// </summary>
        private void Createpos()
        {

            if (Eqps == null)
            {
                Eqps = new List<EqPosTemp>();
            }
            else
            {
                Eqps.Clear();
            }


            if (Global.Variables.cCrossNetEq == null)
            {
                Global.Variables.cCrossNetEq = new ConcurrentDictionary<string, EqNetPosCross>();
            }

            foreach (EqNetPosCross p in Global.Variables.cCrossNetEq.Values.Where(x => x.ClientCode == _ClientCode && x.Segment == "NSEEQ"))
            {
                EqPosTemp e = new EqPosTemp();
                e.ClientCode = p.ClientCode;
                e.Segment = p.Segment;
                e.Symbol = p.Symbol;
                e.CashNetQty = p.NetQty;
                e.NetValue = p.NetValue;
                Eqps.Add(e);
            }

            if (Global.Variables.cCrossNet == null)
            {
                Global.Variables.cCrossNet = new ConcurrentDictionary<string, CrossMarginNetpos>();
            }

            if (pos == null)
            {
                pos = new Dictionary<string, CrossMarginTemp>();
            }
            else
            {
                pos.Clear();
            }

            foreach (CrossMarginNetpos p in Global.Variables.cCrossNet.Values.Where(x => x.ClientCode == _ClientCode  && x.Segment == _Segment))
            {
                CrossMarginTemp ct = new CrossMarginTemp();
                ct.ClientCode = p.ClientCode;
                ct.ExpiryDate = p.ExpiryDate;
                ct.InstrumentType = p.InstrumentType;
                ct.OptionType = p.OptionType;
                ct.Qty = p.Qty;
                ct.FSymbol = p.FSymbol;
                ct.Segment = p.Segment;
                ct.StrikePrice = p.StrikePrice;
                ct.Symbol = p.Symbol;
                ct.Ratio = p.Ratio;
                ct.Preority = p.Priority;


                // Linking by Symbol alone ties every instrument type and expiry of that symbol to
                // the same holding object.
                if (Eqps.Exists(x => x.Symbol == ct.Symbol))
                {
                    ct.eqpos = Eqps.Find(x => x.Symbol == ct.Symbol);
                }

                // The key joins its parts with no separator; an entry already present under the
                // key is kept and the new one is not added to pos.
                if (!pos.ContainsKey(ct.Segment + ct.ClientCode + ct.InstrumentType + ct.Symbol + ct.ExpiryDate.Date.ToString("ddMMMyyyy") + ct.OptionType) && ct.ClientCode == _ClientCode)
                {
                    pos.Add(ct.Segment + ct.ClientCode + ct.InstrumentType + ct.Symbol + ct.ExpiryDate.Date.ToString("ddMMMyyyy") + ct.OptionType, ct);
                }

                // Child positions from cpn form the parent's list; a child already in pos is
                // reused rather than copied, so offsets written through one group's list are seen
                // by every group sharing that leg and by pos itself.
                if (p.cpn != null)
                {
                    if (ct.list == null)
                    {
                        ct.list = new List<CrossMarginTemp>();
                    }

                    foreach (CrossMarginNetpos sp in p.cpn)
                    {
                        CrossMarginTemp ct1 = new CrossMarginTemp();
                        ct1.ClientCode = sp.ClientCode;
                        ct1.ExpiryDate = sp.ExpiryDate;
                        ct1.InstrumentType = sp.InstrumentType;
                        ct1.OptionType = sp.OptionType;
                        ct1.Qty = sp.Qty;
                        ct1.FSymbol = sp.FSymbol;
                        ct1.Segment = sp.Segment;
                        ct1.StrikePrice = sp.StrikePrice;
                        ct1.Symbol = sp.Symbol;
                        ct1.Preority = sp.Priority;
                        ct1.Ratio = sp.Ratio;
                        if (Eqps.Exists(x => x.Symbol == ct1.Symbol))
                        {
                            ct1.eqpos = Eqps.Find(x => x.Symbol == ct1.Symbol);
                        }

                        if (!pos.ContainsKey(ct1.Segment + ct1.ClientCode + ct1.InstrumentType + ct1.Symbol + ct1.ExpiryDate.Date.ToString("ddMMMyyyy") + ct1.OptionType) && ct1.ClientCode == _ClientCode)
                        {
                            pos.Add(ct1.Segment + ct1.ClientCode + ct1.InstrumentType + ct1.Symbol + ct1.ExpiryDate.Date.ToString("ddMMMyyyy") + ct1.OptionType, ct1);
                            ct.list.Add(ct1);
                        }
                        else
                        {
                            // If the child is not in pos because it belongs to another client,
                            // this lookup throws and the caller's catch logs the failure.
                            ct.list.Add(pos[ct1.Segment + ct1.ClientCode + ct1.InstrumentType + ct1.Symbol + ct1.ExpiryDate.Date.ToString("ddMMMyyyy") + ct1.OptionType]);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Four stages, each in its own try so a failure is logged without stopping the next:
        /// margin on offset quantities, margin on remaining quantities, the per-symbol join, and
        /// the variable-margin grouping. A stage that fails after clearing its list leaves that
        /// list empty.
        /// </summary>
        private void CalculateMargin()
        {
            try
            {

                if (list1 != null)
                {
                    list1.Clear();
                }

                // The cast to int truncates toward zero, so an offset of 12.7 is priced as 12.
                list1 = pos.Values.Where(x => x.FutOffsetQty != 0 
                && x.ClientCode == _ClientCode).Select(np => new FONETPosition()
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = (int)np.FutOffsetQty,
                    OptionType = np.OptionType,
                }).ToList();

                MarginCalculater mc = new MarginCalculater();

                if (crosssymbol != null)
                {
                    crosssymbol.Clear();
                }

                // With no offset quantities MarginCalculater is not called, and crosssymbol stays
                // cleared, or null on the first run.
                if (list1 != null && list1.Count > 0)
                {
                    crosssymbol = mc.Calculate(list1).Select(ml =>  new Crossymbol() { Client = ml.Value.client, Symbol = ml.Value.Symbol, ExposureMargin = ml.Value.ExposureMargin, SpanMargin = ml.Value.SpanMargin, nov = ml.Value.NOV }).ToList();
                }
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }


            try
            {
                // Remaining futures quantities are priced together with the client's exchange-side
                // net positions, leaving out option type FX and zero quantities.
                var cvn = pos.Values.Where(x => x.FutBalanceQty != 0 && x.ClientCode == _ClientCode).ToList().Select(np =>
                new FONETPosition
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = (int)np.FutBalanceQty,
                    OptionType = np.OptionType
                }).ToList();


                var cvm = Global.Variables.cFONETPositionExchange.Values.Where(x => x.OptionType != "FX" && x.NetQty != 0 && x.Client == _ClientCode).Select(np =>
                new FONETPosition
                {
                    Client = np.Client,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = np.NetQty,
                    OptionType = np.OptionType
                }).ToList();



                if (list2 != null)
                {
                    list2.Clear();
                }
                // Union removes duplicates using FONETPosition's default equality.
                list2 = cvn.Union(cvm).ToList();

                MarginCalculater mcx = new MarginCalculater();

                if (crosssymbolr != null)
                {
                    crosssymbolr.Clear();
                }

                if (list2 != null && list2.Count > 0)
                {

                    crosssymbolr = mcx.Calculate(list2).Select(ml => new Crossymbol() { Client = ml.Value.client, Symbol = ml.Value.Symbol, ExposureMargin = ml.Value.ExposureMargin, SpanMargin = ml.Value.SpanMargin, nov = ml.Value.NOV }).ToList();

                }

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }



            try
            {
                if (crosssymbolp != null)
                {
                    crosssymbolp.Clear();
                }                

                // One row per distinct client and symbol in pos; symbols with no offset or
                // remaining margin still get a row, with zero sums from the empty groups.
                var pos1 = pos.Values.Where(x => x.ClientCode == _ClientCode).Select(np => new { ClientCode = np.ClientCode, Symbol = np.Symbol }).Distinct().ToList();

                // Three group joins on client and symbol: OFF sums come from crosssymbol, REM and
                // NOVREM from crosssymbolr, TOT and NOVTOT from cMarginTableExchange. If
                // crosssymbol or crosssymbolr is null here the call throws and is logged, leaving
                // crosssymbolp cleared or null.
                crosssymbolp = pos1.GroupJoin(crosssymbol.Where(x => x.Symbol != null && x.Client != null), np => new { ClientCode = np.ClientCode, Symbol = np.Symbol }, p1 => new { ClientCode = p1.Client, Symbol = p1.Symbol }, (np, p11) => new { np, p11 })
                    .GroupJoin(crosssymbolr.Where(x => x.Symbol != null && x.Client != null), a => new { ClientCode = a.np.ClientCode, Symbol = a.np.Symbol }, r1 => new { ClientCode = r1.Client, Symbol = r1.Symbol }, (a, r11) => new { a, r11 })
                    .GroupJoin(Global.Variables.cMarginTableExchange.Values.Where(x => x.ClientCode != null && x.Symbol != null && x.ClientCode == _ClientCode), a => new { ClientCode = a.a.np.ClientCode, Symbol = a.a.np.Symbol }, t1 => new { ClientCode = t1.ClientCode, Symbol = t1.Symbol }, (a, t11) => new Crossymbol_old
                    {
                        Client = a.a.np.ClientCode,
                        Symbol = a.a.np.Symbol,
                        ExpMarginOFF = a.a.p11.Sum(p => p.ExposureMargin),
                        SpanMarginOFF = a.a.p11.Sum(p => p.SpanMargin),
                        ExpMarginTot = t11.Sum(t => t.ExposureMargin),
                        SpanMarginTot = t11.Sum(t => t.SpanMargin),
                        SpanMarginREM = a.r11.Sum(r => r.SpanMargin),
                        ExpMarginREM = a.r11.Sum(r => r.ExposureMargin),
                        NOVREM = a.r11.Sum(r => r.nov),
                        NOVTOT = t11.Sum(t => t.NOV),

                    }).ToList();

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }


            try
            {
                if (Crossvar != null)
                {
                    Crossvar.Clear();
                }

                // Entries with nonzero CashOffsetQty are grouped by client, segment and symbol,
                // and each group takes its smallest CashOffsetQty and smallest Rate.
                Crossvar = pos.Values.Where(x => x.CashOffsetQty != 0 && x.ClientCode == _ClientCode).GroupBy(np => new { ClientCode = np.ClientCode, Segment = np.Segment, Symbol = np.Symbol }).Select(gs =>
                new VarMarginCross(
                    gs.Key.ClientCode,
                    gs.Key.Segment,
                    gs.Key.Symbol,
                    gs.Min(x => x.CashOffsetQty),
                    gs.Min(x => x.Rate)
                )).ToList();


            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Mirrors CalculateMargin against cFONETPosition and cMarginTable, writes a marker from
        /// #1# to #4# before each logged exception, and only runs the join when pos, crosssymbol
        /// and crosssymbolr all have rows.
        /// </summary>
        private void CalculateMarginTeam()
        {
            try
            {

                if (list1 != null)
                {
                    list1.Clear();
                }

                list1 = pos.Values.Where(x => x.FutOffsetQty != 0 && x.ClientCode == _ClientCode).Select(np => new FONETPosition()
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = (int)np.FutOffsetQty,
                    OptionType = np.OptionType,
                }).ToList();

                MarginCalculater mc = new MarginCalculater();

                if (crosssymbol != null)
                {
                    crosssymbol.Clear();
                }

                if (list1 != null && list1.Count > 0)
                {
                    // Offset margins carry nov 0 here, so NOV on offset rows is never taken from
                    // the calculator in the team variant.
                    crosssymbol = mc.Calculate(list1).Select(ml => new Crossymbol() { Client = ml.Value.client, Symbol = ml.Value.Symbol, ExposureMargin = ml.Value.ExposureMargin, SpanMargin = ml.Value.SpanMargin, nov = 0 }).ToList();
                }
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog("#1#");
                Logs.LogWriter.Log(ex);
            }


            try
            {
                if (list2 != null)
                {
                    list2.Clear();
                }

                var cvn = pos.Values.Where(x => x.FutBalanceQty != 0 && x.ClientCode == _ClientCode).ToList().Select(np =>
                new FONETPosition
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = (int)np.FutBalanceQty,
                    OptionType = np.OptionType
                }).ToList();


                var cvm = Global.Variables.cFONETPosition.Values.Where(x => x.Client == _ClientCode && x.OptionType != "FX" && x.NetQty != 0).Select(np =>
                new FONETPosition
                {
                    Client = np.Client,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    NetQty = np.NetQty,
                    OptionType = np.OptionType
                }).ToList();



     
                list2 = cvn.Union(cvm).ToList();

                MarginCalculater mcx = new MarginCalculater();

                if (crosssymbolr != null)
                {
                    crosssymbolr.Clear();
                }

                if (list2 != null && list2.Count > 0)
                {

                    crosssymbolr = mcx.Calculate(list2).Select(ml => new Crossymbol() { Client = ml.Value.client, Symbol = ml.Value.Symbol, ExposureMargin = ml.Value.ExposureMargin, SpanMargin = ml.Value.SpanMargin, nov = ml.Value.NOV }).ToList();

                }

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog("#2#");
                Logs.LogWriter.Log(ex);
            }



            try
            {
                if (crosssymbolp != null)
                {
                    crosssymbolp.Clear();
                }

                var pos1 = pos.Values.Where(x=>x.ClientCode == _ClientCode && x.Symbol != null && x.ClientCode != null).Select(np => new { ClientCode = np.ClientCode, Symbol = np.Symbol }).Distinct().ToList();

                // When this guard fails, crosssymbolp stays cleared, or null on a first run, and
                // CalculateCrossTeam's span and exposure results come out zero.
                if (pos1 != null && crosssymbol != null && crosssymbolr != null && pos1.Count > 0 && crosssymbol.Count > 0 && crosssymbolr.Count > 0)
                {

                    crosssymbolp = pos1.GroupJoin(crosssymbol.Where(x => x.Symbol != null && x.Client != null), np => new { ClientCode = np.ClientCode, Symbol = np.Symbol }, p1 => new { ClientCode = p1.Client, Symbol = p1.Symbol }, (np, p11) => new { np, p11 })
                    .GroupJoin(crosssymbolr.Where(x => x.Symbol != null && x.Client != null), a => new { ClientCode = a.np.ClientCode, Symbol = a.np.Symbol }, r1 => new { ClientCode = r1.Client, Symbol = r1.Symbol }, (a, r11) => new { a, r11 })
                    .GroupJoin(Global.Variables.cMarginTable.Values.Where(x => x.ClientCode == this.ClientCode && x.ClientCode != null && x.Symbol != null), a => new { ClientCode = a.a.np.ClientCode, Symbol = a.a.np.Symbol }, t1 => new { ClientCode = t1.ClientCode, Symbol = t1.Symbol }, (a, t11) => new Crossymbol_old
                    {
                        Client = a.a.np.ClientCode,
                        Symbol = a.a.np.Symbol,
                        ExpMarginOFF = a.a.p11.Sum(p => p.ExposureMargin),
                        SpanMarginOFF = a.a.p11.Sum(p => p.SpanMargin),
                        ExpMarginTot = t11.Sum(t => t.ExposureMargin),
                        SpanMarginTot = t11.Sum(t => t.SpanMargin),
                        SpanMarginREM = a.r11.Sum(r => r.SpanMargin),
                        ExpMarginREM = a.r11.Sum(r => r.ExposureMargin),
                        NOVREM = a.r11.Sum(r => r.nov),
                        NOVTOT = t11.Sum(t => t.NOV),

                    }).ToList();

                }

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog("#3#");
                Logs.LogWriter.Log(ex);
            }


            try
            {
                if (Crossvar != null)
                {
                    Crossvar.Clear();
                }

                // Unlike CalculateMargin, entries with a null client, segment or symbol are
                // filtered out before grouping.
                Crossvar = pos.Values.Where(x => x.CashOffsetQty != 0 && x.ClientCode != null && x.Symbol != null && x.Segment != null && x.ClientCode == _ClientCode).GroupBy(np => new { ClientCode = np.ClientCode, Segment = np.Segment, Symbol = np.Symbol }).Select(gs =>
                new VarMarginCross(
                    gs.Key.ClientCode,
                    gs.Key.Segment,
                    gs.Key.Symbol,
                    gs.Min(x => x.CashOffsetQty),
                    gs.Min(x => x.Rate)
                )).ToList();


            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog("#4#");
                Logs.LogWriter.Log(ex);
            }
        }
    }
}
