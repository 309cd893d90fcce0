/*
 * Keeps one client's net position in a single futures, options, currency or commodity contract,
 * with its buy, sell, day and brought-forward totals and its mark-to-market figures. The
 * constructors build a position from an exchange, peak, day-range or report row. They adjust price
 * and quantity from adjustment tables, look up the contract's rate object, remap segment and
 * client by clearing setting, and file the instance in a shared Variables dictionary. AddTrade
 * folds trades into the totals under a per-instance lock, and tagged rate objects push prices into
 * handlers that recompute MTM. OnTradeAdd attaches the position to a margin object keyed by
 * client, segment and symbol.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using RMS.Logs;
using RMS.Global;
using RMS.Rate;
using RMS.Masters;
using RMS.Trades;

namespace RMS.Reports
{
    /// <summary>
    /// Money fields hold unscaled values, and the public value and MTM getters multiply by
    /// RbiRefRate on every read. The constructors, AddTrade and the price handlers mix raw fields
    /// with these scaled properties. Swapping one for the other changes results whenever RbiRefRate
    /// is not 1.
    /// </summary>
    public class FONETPosition
    {
        #region Local Variables

        #region FEED and Mapping Class

        /// <summary>
        /// Out target for the cAdjContracts lookup on Segment+Symbol. TryGetValue resets it to null
        /// when no entry matches, so after a constructor it holds either this contract's entry or
        /// null.
        /// </summary>
        public Adj_contract adj;
        /// <summary>
        /// Out target for the cAdjsymbolClose lookup on Segment+Symbol. Like adj, it is null after
        /// a miss, and the symbol-close block rescales quantity, price and strike only on a hit.
        /// </summary>
        public Adj_Symbolclose sadj;
        /// <summary>
        /// Rate objects found by the constructors land in these fields, either directly as
        /// TryGetValue out targets or through the matching Tag method. Settype reads the NSEFO,
        /// BSEFO and MCXFO ones back, so they must stay set for as long as the position is
        /// reported.
        /// </summary>
        public RMS.Rate.NSEFORate _nseforate;
        /// <summary>
        /// Filled by the day-range constructor with the NSEFO future of the same underlying at
        /// Variables.CurrentExpiry. Its price reaches futererate through OnNSEFOfuterLtpChange once
        /// tagged.
        /// </summary>
        public RMS.Rate.NSEFORate _nseforatefut;
        public RMS.Rate.BSEFORate _bseforate;
        public RMS.Rate.MCXRate _mcxrate;
        public RMS.Rate.NCDEXRate _ncdexrate;
        public RMS.Rate.NSECDRate _nsecdrate;
        public RMS.Rate.MCXCDRate _mcxcdrate;
        public RMS.Rate.MCXFORate _mcxforate;
        public RMS.Rate.BSECDRate _bsecdrate;
        /// <summary>
        /// Cash-market rate of the underlying. DeliveryMargin, DeliveryMarginRate,
        /// PotentialDeliverable and LongIntheMoney return zero while it is null, and in this file
        /// only the day-range constructor's NSEFO path assigns it.
        /// </summary>
        public RMS.Rate.NSEEQRate _nseeqrate;
        public RMS.Rate.BSEEQRate _bseeqrate;
        public RMS.Rate.MCXEQRate _mcxeqrate;
        public RMS.Rate.DgcxRate _dgcxrate;
        public RMS.Rate.BSECOMRate _bsecomrate;
        public RMS.Rate.NSECOMRate _nsecomrate;

        #endregion

        private Dictionary<string, newstt> _newstt;
        string _sClient, _sSegment, _sInstrumentType, _sSymbol, _sOptionType;
        DateTime _dExpiryDate;
        double _nStrikePrice;
        /// <summary>
        /// Opening quantity that BfSellQty, BfBuyQty and the two premium properties match against
        /// the day's trades. A positive value is matched against day sells, a negative one against
        /// day buys.
        /// </summary>
        int _nBfQty;
        double _nBfRate;
        /// <summary>
        /// Raw brought-forward values. The getters scale them by RbiRefRate, and the currency and
        /// COM branches of AddTrade copy the raw buy and sell fields straight into them.
        /// </summary>
        double _nBfBuyValue, _nBfSellValue;
        /// <summary>
        /// Unit and Qty count different things by segment. For MCXFO, Unit adds the trade quantity
        /// and Qty adds it times LotSize. For MCX, DGCX, currency and COM, Qty adds the trade
        /// quantity and Unit adds it times LotSize. For NCDEX, Qty adds the quantity and Unit adds
        /// it divided by LotSize. NSEFO and BSEFO leave the Unit fields at zero.
        /// </summary>
        int _nBuyQty, _nBuyUnit;
        /// <summary>
        /// Cumulative raw buy value; MODI trades subtract from it and other trades add to it.
        /// </summary>
        double _nBuyValue;
        int _nSellQty, _nSellUnit;
        double _nSellValue;
        /// <summary>
        /// NetQty is BuyQty minus SellQty wherever totals are recomputed, so a positive value is a
        /// net long and a negative one a net short.
        /// </summary>
        int _nNetQty, _nNetUnit;
        /// <summary>
        /// Sell value minus buy value. A long position therefore carries a negative net value,
        /// which the NetQty * Ltp term of MTM offsets. For example, buying 50 at 100 gives -5000,
        /// and at an Ltp of 110 the MTM is 5500 - 5000 = 500.
        /// </summary>
        double _nNetValue;
        int _nDayBuyQty;
        double _nDayBuyValue;
        int _nDaySellQty;
        double _nDaySellValue;
        int _nDayNetQty;
        double _nDayNetValue;
        int _nDayBuyUnit, _nDaySellUnit, _nDayNetUnit;
        /// <summary>
        /// Raw MTM figures. MTM rounds and scales on read, and SpotMTM is written only by the
        /// equity price handlers.
        /// </summary>
        double _nMTM, _nSpotMTM;
        /// <summary>
        /// Last price of a related future. The day-range constructor sets it from the rate tables,
        /// and OnNSEFOfuterLtpChange keeps it current afterwards.
        /// </summary>
        double _futererate;
        int _Daystoexpire;
        /// <summary>
        /// Raw day and brought-forward-day MTM. DayMTM is day net quantity at Ltp plus day net
        /// value; BFDayMTM is BfSellQty at Ltp minus BfSellPremium.
        /// </summary>
        double _nDayMTM, _nBFDayMTM;
        /// <summary>
        /// _nPreLtp is the previous close from the rate object. It is the base of NetChange and,
        /// for exchange rows, the BfRate.
        /// </summary>
        double _nLtp, _nPreLtp, _nSpotLtp;
        double _NiftyMargin;
        double _nComultiplier;
        int _nLotSize;
        /// <summary>
        /// Decides where the position is filed and which margin table OnTradeAdd uses. The
        /// constructors set EXPOS, EXPEAK, DTRNG or REPORT, and OnTradeAdd also recognises PS03 and
        /// PEAK. Any other value, including null, falls to cMarginTable.
        /// </summary>
        public string PositionType;
        /// <summary>
        /// Percent change of Ltp over PreLtp. It is written only by the price handlers and
        /// AddTrade, because NetChange has no setter.
        /// </summary>
        double _nNetChange;
        double _nSTT;
        /// <summary>
        /// Direction marker written by FlagChange: D when the price fell, U when it rose, N when it
        /// was unchanged or when the marker was empty.
        /// </summary>
        string _sFlags;
        /// <summary>
        /// Per-unit charge rate from CalculateCharges. chargesapply multiplies it by day turnover.
        /// </summary>
        double _Charges;
        /// <summary>
        /// Stored delta. Zero is treated as unset, so Delta reads it as 1 for futures (FX) and 0
        /// for options.
        /// </summary>
        decimal _nDelta;
        double _ChagesApplicable;
        /// <summary>
        /// Set by the day-range constructor to that row's BuyQty.
        /// </summary>
        double _bfbuyqty;
        /// <summary>
        /// Dictionary key kept on the instance; only the day-range and report constructors build
        /// it.
        /// </summary>
        string _key;
        string _LastradeTime;
        decimal _Openintrest;
        decimal _DayHigh;
        decimal _DayLow;
        decimal _DayOpen;
        decimal _DayClose;
        decimal _TotalTradedVolume;
        /// <summary>
        /// A null value reads as INR, so only DGCX rows that find a rate entry carry another
        /// currency.
        /// </summary>
        string _SettlementCurrency;

        /// <summary>
        /// Zero means no factor was found, and ConverRate then reads as 1.
        /// </summary>
        double _ConverRate;

        /// <summary>
        /// Net Token Level Disable for margin Calucation
        /// </summary>
        string _TradingMCode;
        /// <summary>
        /// Lock taken only by AddTrade. It serialises trades on one position, but the price
        /// handlers in this file run without it.
        /// </summary>
        private readonly object clntlock1 = new object();
        /// <summary>
        /// Settlement date and number of a report row; both end the report key.
        /// </summary>
        DateTime _trnDate;
        int _settno;
        double _ExpiredValue;

        #endregion
        /// <summary>
        /// Collapses equivalent segments of different exchanges onto one segment, chosen per
        /// segment group by Variables.clg: CAP for the EQ segments, FO for the FO segments and CD
        /// for the currency segments. Client codes are remapped so that OWN on the BSE side and the
        /// configured member ids of the other exchanges stay equivalent. For example, with
        /// clg["FO"] = NSCCL, a BSEFO position for OWN becomes NSEFO under
        /// cSegmentInfo["NSEFO"].Memberid. A clearing value other than the three handled ones
        /// leaves segment and client unchanged.
        /// </summary>
        public void GetSegment()
        {
            // With no clearing map loaded, segment and client stay as read from the row.
            if (Variables.clg != null)
            {

                if (_sSegment == "MCXEQ" || _sSegment == "BSEEQ" || _sSegment == "NSEEQ")
                {
                    if (Variables.clg.ContainsKey("CAP"))
                    {
                        if ((Variables.clg.ContainsKey("CAP")) && Variables.clg["CAP"] == "NSCCL")
                        {
                            // The client is remapped only when the target segment is configured,
                            // but the segment itself switches to NSEEQ below either way.
                            if (Variables.cSegmentInfo.ContainsKey("NSEEQ"))
                            {
                                // BSE positions for OWN and MCX positions under the MCX member id
                                // take the NSE member id. Any other client code passes through
                                // unchanged.
                                if (_sSegment == "BSEEQ" && Client == "OWN")
                                {
                                    Client = Variables.cSegmentInfo["NSEEQ"].Memberid;
                                }
                                else if (_sSegment == "MCXEQ" && Client == Variables.cSegmentInfo["MCXEQ"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["NSEEQ"].Memberid;
                                }
                            }
                            _sSegment = "NSEEQ";
                        }
                        else if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "ICCL")
                        {
                            if (Variables.cSegmentInfo.ContainsKey("BSEEQ"))
                            {
                                // Moving onto BSE works the other way round: the NSE or MCX member
                                // id becomes OWN.
                                if (_sSegment == "NSEEQ" && Client == Variables.cSegmentInfo["NSEEQ"].Memberid)
                                {
                                    Client = "OWN";
                                }
                                else if (_sSegment == "MCXEQ" && Client == Variables.cSegmentInfo["MCXEQ"].Memberid)
                                {
                                    Client = "OWN";
                                }
                            }
                            _sSegment = "BSEEQ";
                        }
                        else if ((Variables.clg.ContainsKey("CAP")) && Variables.clg["CAP"] == "MSEI")
                        {
                            // For MSEI, the NSE and BSE member ids both become the MCX member id.
                            // On this equity branch the BSE side is matched on its member id, not
                            // on OWN.
                            if (Variables.cSegmentInfo.ContainsKey("MCXEQ"))
                            {
                                if (_sSegment == "NSEEQ" && Client == Variables.cSegmentInfo["NSEEQ"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["MCXEQ"].Memberid;
                                }
                                else if (_sSegment == "BSEEQ" && Client == Variables.cSegmentInfo["BSEEQ"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["MCXEQ"].Memberid;
                                }
                            }
                            _sSegment = "MCXEQ";
                        }
                    }
                }
                else if (_sSegment == "MCXFO" || _sSegment == "BSEFO" || _sSegment == "NSEFO")
                {
                    if (Variables.clg.ContainsKey("FO"))
                    {
                        if ((Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "NSCCL"))
                        {
                            // The BSE symbol is swapped for the NSE symbol of the first BSEFO
                            // token with the same Symbol. First throws when no token matches; the
                            // catch logs it and keeps the original symbol. An empty mapped symbol
                            // also keeps the original.
                            try
                            {
                                if (_sSegment == "BSEFO" && Variables.cBSEFORateToken != null)
                                {
                                    string nm = Variables.cBSEFORateToken.Values.First(x => x.Symbol == _sSymbol).NseSymbol;
                                    if (nm != string.Empty)
                                    {
                                        _sSymbol = nm;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog("Symbol map-  - nse " + ex);
                            }

                            // Client remapping for FO follows the equity rules: BSEFO's OWN and
                            // the MCXFO member id both become the NSEFO member id.
                            if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
                            {
                                if (_sSegment == "BSEFO" && Client == "OWN")
                                {
                                    Client = Variables.cSegmentInfo["NSEFO"].Memberid;
                                }
                                else if (_sSegment == "MCXFO" && Client == Variables.cSegmentInfo["MCXFO"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["NSEFO"].Memberid;
                                }
                            }
                            _sSegment = "NSEFO";
                        }
                        else if ((Variables.clg.ContainsKey("FO")) && Variables.clg["FO"] == "ICCL")
                        {
                            // The reverse symbol map takes BseSymbol from the first NSEFO token
                            // matching the symbol. It has the same throw-and-log behaviour as the
                            // NSE direction.
                            try
                            {
                                if (_sSegment == "NSEFO" && Variables.cNSEFORateToken != null)
                                {
                                    string nm = Variables.cNSEFORateToken.Values.First(x => x.Symbol == _sSymbol).BseSymbol;

                                    if (nm != string.Empty)
                                    {
                                        _sSymbol = nm;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog("Symbol map bse-  - " + ex);
                            }
                            // NSE and MCX member ids collapse onto OWN when BSEFO becomes the
                            // clearing segment.
                            if (Variables.cSegmentInfo.ContainsKey("BSEFO"))
                            {
                                if (_sSegment == "NSEFO" && Client == Variables.cSegmentInfo["NSEFO"].Memberid)
                                {
                                    Client = "OWN";
                                }
                                else if (_sSegment == "MCXFO" && Client == Variables.cSegmentInfo["MCXFO"].Memberid)
                                {
                                    Client = "OWN";
                                }
                            }
                            _sSegment = "BSEFO";
                        }
                        else if ((Variables.clg["FO"] == "MSEI"))
                        {
                            if (Variables.cSegmentInfo.ContainsKey("MCXFO"))
                            {
                                if (_sSegment == "NSEFO" && Client == Variables.cSegmentInfo["NSEFO"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["MCXFO"].Memberid;
                                }
                                else if (_sSegment == "BSEFO" && Client == "OWN")
                                {
                                    Client = Variables.cSegmentInfo["MCXFO"].Memberid;
                                }
                            }
                            _sSegment = "MCXFO";
                        }
                    }
                }
                else if (_sSegment == "MCXCD" || _sSegment == "BSECD" || _sSegment == "NSECD")
                {
                    // The currency group uses the CD key. Segment reads the same field as
                    // _sSegment, so these checks see the segment before it is overwritten below.
                    if (Variables.clg.ContainsKey("CD"))
                    {
                        if ((Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "NSCCL"))
                        {
                            if (Variables.cSegmentInfo.ContainsKey("NSECD"))
                            {
                                if (Segment == "BSECD" && Client == "OWN")
                                {
                                    Client = Variables.cSegmentInfo["NSECD"].Memberid;
                                }
                                else if (Segment == "MCXCD" && Client == Variables.cSegmentInfo["MCXCD"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["NSECD"].Memberid;
                                }
                            }
                            _sSegment = "NSECD";
                        }
                        else if ((Variables.clg.ContainsKey("CD")) && Variables.clg["CD"] == "ICCL")
                        {
                            if (Variables.cSegmentInfo.ContainsKey("BSECD"))
                            {
                                if (Segment == "NSECD" && Client == Variables.cSegmentInfo["NSECD"].Memberid)
                                {
                                    Client = "OWN";
                                }
                                else if (Segment == "MCXCD" && Client == Variables.cSegmentInfo["MCXCD"].Memberid)
                                {
                                    Client = "OWN";
                                }
                            }
                            _sSegment = "BSECD";
                        }
                        else if ((Variables.clg.ContainsKey("CD")) && Variables.clg["CD"] == "MSEI")
                        {
                            if (Variables.cSegmentInfo.ContainsKey("MCXCD"))
                            {
                                if (Segment == "NSECD" && Client == Variables.cSegmentInfo["NSECD"].Memberid)
                                {
                                    Client = Variables.cSegmentInfo["MCXCD"].Memberid;
                                }
                                else if (Segment == "BSECD" && Client == "OWN")
                                {
                                    Client = Variables.cSegmentInfo["MCXCD"].Memberid;
                                }
                            }
                            _sSegment = "MCXCD";
                        }
                    }
                }
            }
        }


        #region Constructor

        /// <summary>
        /// Leaves every field at its default and files the instance nowhere. PositionType stays
        /// null, which OnTradeAdd routes to cMarginTable.
        /// </summary>
        public FONETPosition()
        {
        }

        /// <summary>
        /// Builds an EXPOS position from one exchange position row. It adjusts the row's price and
        /// quantity, marks the contract at the previous close from its rate object, remaps segment
        /// and client, files the position in cFONETPositionExchange and, for NSEFO futures under
        /// cross margin, in cCrossNet. Any exception, such as a missing column or an unparsable
        /// date, is logged by the catch. Work done before the throw stays done, but a position that
        /// throws before filing is never filed or bound to margin.
        /// </summary>
        public FONETPosition(DataRow dr)
        {
            try
            {
                this.PositionType = "EXPOS";
                // Client is upper-cased before any dictionary key is built from it.
                this.Client = dr["ORGCLIENTID"].ToString().ToUpper();
                this.InstrumentType = dr["INSTRUMENT_TYPE"].ToString();
                this.Symbol = dr["SYMBOL"].ToString();
                // Convert.ToDateTime parses with the current culture. A failure jumps to the catch
                // before the position is filed.
                this.ExpiryDate = Convert.ToDateTime(dr["Expirydate"].ToString());
                this.OptionType = dr["OPTIONTYPE"].ToString();
                this.StrikePrice = Convert.ToDouble(dr["strikeprice"].ToString());
                this.Segment = dr["EXCHANGE"].ToString();
                // trn_qty is signed: a positive value is a long position and a negative one a
                // short, which decides the buy or sell side further down.
                this.NetQty = Convert.ToInt32(dr["trn_qty"]);
                this.Ltp = Convert.ToDouble(dr["tradeprice"].ToString());
                DgcxRate dgcxrate = null;
                // DGCX rows carry a token in FOSYMBOL. When the token is known, it supplies the
                // display symbol and the settlement currency used for ConverRate below.
                if (Variables.cDGCXRatetoken != null)
                {
                    if (this.Segment == "DGCX")
                    {
                        if (Variables.cDGCXRatetoken.TryGetValue(dr["FOSYMBOL"].ToString(), out dgcxrate))
                        {
                            this.Symbol = dgcxrate.Symbol;
                            this.SettlementCurrency = dgcxrate.SettleCurrency;
                        }
                    }
                }
                // Only DGCX contracts settled in a currency other than USD get a factor, read from
                // the currency+USD entry such as EURUSD. Otherwise ConverRate keeps reading 1.
                if (Variables.cConverRate != null)
                {
                    if (this.SettlementCurrency != "USD" && this.Segment == "DGCX" && Variables.cConverRate.ContainsKey(this.SettlementCurrency + "USD"))
                    {
                        this.ConverRate = Variables.cConverRate[this.SettlementCurrency + "USD"].Factor;

                    }
                }
                // The contract adjustment rescales only the price. Multiply divides Ltp by the
                // factor and Divide multiplies it, so a factor of 2 with Multiply turns 100 into
                // 50. A zero Ltp is left alone.
                if (Variables.cAdjContracts != null && Variables.cAdjContracts.TryGetValue(this.Segment + this.Symbol, out adj))
                {
                    if (adj.Adj_type == "Multiply")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                            {
                                this.Ltp = this.Ltp / (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)adj.AdjFactor;
                        }
                    }
                    else if (adj.Adj_type == "Divide")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                            {
                                this.Ltp = this.Ltp * (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)adj.AdjFactor;
                        }
                    }
                    else if (adj.Adj_type == "Subtract")
                    {
                        // Subtract and Add shift the price by the factor and apply to futures (FX)
                        // only. Options keep the row price.
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp - (double)adj.AdjFactor;
                        }
                    }
                    else if (adj.Adj_type == "Add")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp + (double)adj.AdjFactor;
                        }
                    }
                }
                // The symbol-close adjustment rescales the quantity in the opposite direction to
                // the price, so quantity * price stays the same. For options, the strike is also
                // rescaled and rounded through round5, as for a trade. Example: a factor of 2 with
                // Multiply turns 100 @ 50 into 200 @ 25.
                if (Variables.cAdjsymbolClose != null && Variables.cAdjsymbolClose.TryGetValue(this.Segment + this.Symbol, out sadj))
                {
                    if (sadj.Adj_type == "Multiply")
                    {
                        if (this.OptionType != "FX")
                        {
                            this.NetQty = (int)(this.NetQty * sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)sadj.AdjFactor;
                            this.StrikePrice = Myextention.round5(this.StrikePrice / (double)sadj.AdjFactor);
                        }
                        else
                        {
                            this.NetQty = (int)(this.NetQty * sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)sadj.AdjFactor;
                        }
                    }
                    else
                    {
                        if (this.OptionType != "FX")
                        {
                            this.NetQty = (int)(this.NetQty / sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)sadj.AdjFactor;
                            this.StrikePrice = Myextention.round5(this.StrikePrice * (double)sadj.AdjFactor);
                        }
                        else
                        {
                            this.NetQty = (int)(this.NetQty / sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)sadj.AdjFactor;
                        }
                    }
                }
                // Rate objects are keyed by InstrumentType, Symbol, expiry as ddMMyyyy, OptionType
                // and the strike with two decimals. For example, a 250 call on OPTSTK ABC gives
                // OPTSTKABC, the eight expiry digits, then CE250.00. The key is built after the
                // adjustments, so a rescaled strike must match the table's strike.
                if (Segment == "MCX")
                {
                    if (Variables.cMCXRateSymbol != null)
                    {
                        if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxrate))
                        {
                            this.Comultiplier = _mcxrate.Comultipler;
                            this.LotSize = _mcxrate.MktLot;
                            this.PreLtp = _mcxrate.PreclosePrice;
                            // On a hit the row price is replaced by the previous close. The
                            // adjusted row price survives only when no rate object is found.
                            this.Ltp = this.PreLtp;
                            // Tagging stores the rate object and subscribes OnMCXLtpChange, so
                            // later ticks recompute this position's MTM.
                            this.TagMCXRate(ref _mcxrate);
                        }
                    }
                }
                else if (Segment == "NSEFO")
                {
                    if (Variables.cNSEFORateSymbol != null)
                    {
                        // NSEFO rate objects supply only lot size and previous close. They have no
                        // Comultiplier, matching the plain quantity-times-price MTM used for the
                        // FO segments.
                        if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _nseforate))
                        {
                            this.LotSize = _nseforate.LotSize;
                            this.PreLtp = _nseforate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagNSEFORate(ref _nseforate);
                        }
                    }
                }
                else if (Segment == "BSEFO")
                {
                    if (Variables.cBSEFORateSymbol != null)
                    {
                        if (Variables.cBSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _bseforate))
                        {
                            this.LotSize = _bseforate.LotSize;
                            this.PreLtp = _bseforate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagBSEFORate(ref _bseforate);
                        }
                    }
                }
                else if (Segment == "NCDEX")
                {
                    if (Variables.cNCDEXRateSymbol != null)
                    {
                        if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _ncdexrate))
                        {
                            this.Comultiplier = _ncdexrate.Comultipler;
                            this.LotSize = _ncdexrate.MktLot;
                            this.PreLtp = _ncdexrate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagNCDEXRate(ref _ncdexrate);
                        }
                    }
                }
                else if (Segment == "NSECD")
                {
                    if (Variables.cNSECDRateSymbol != null)
                    {
                        // Currency contracts format the strike with four decimals, so 82.5 becomes
                        // 82.5000. The filing key below uses the same format for these segments.
                        if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _nsecdrate))
                        {
                            this.Comultiplier = _nsecdrate.Comultipler;
                            this.LotSize = _nsecdrate.MktLot;
                            this.PreLtp = _nsecdrate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagNSECDRate(ref _nsecdrate);
                        }
                    }
                }
                else if (Segment == "BSECD")
                {
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _bsecdrate))
                        {
                            this.Comultiplier = _bsecdrate.Comultipler;
                            this.LotSize = _bsecdrate.MktLot;
                            this.PreLtp = _bsecdrate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagBSECDRate(ref _bsecdrate);
                        }
                    }
                }
                else if (Segment == "MCXCD")
                {
                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                        {
                            this.Comultiplier = _mcxcdrate.Comultipler;
                            this.LotSize = _mcxcdrate.MktLot;
                            this.PreLtp = _mcxcdrate.PreclosePrice;
                            this.Ltp = this.PreLtp;
                            this.TagMCXCDRate(ref _mcxcdrate);
                        }
                    }
                }
                else if (Segment == "MCXFO")
                {
                    if (Variables.cMCXFORateSymbol != null)
                    {
                        if (Variables.cMCXFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxforate))
                        {
                            this.LotSize = _mcxforate.LotSize;
                            // MCXFO rows arrive with a quantity that is multiplied by LotSize
                            // here. With 3 on the row and a lot size of 100, NetQty becomes 300,
                            // the scale AddTrade keeps for MCXFO.
                            this.NetQty = this.NetQty * this.LotSize;
                            this.PreLtp = _mcxforate.PreclosePrice;
                            this.Ltp = PreLtp;
                            this.TagMCXFORate(ref _mcxforate);
                        }
                    }
                }
                else if (Segment == "BSECOM")
                {
                    if (Variables.cBSECOMRateSymbol != null)
                    {
                        if (Variables.cBSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _bsecomrate))
                        {
                            this.LotSize = _bsecomrate.MktLot;
                            this.Comultiplier = _bsecomrate.Comultipler;
                            this.PreLtp = _bsecomrate.PreclosePrice;
                            this.Ltp = this.PreLtp;

                            this.TagBSECOMRate(ref _bsecomrate);

                        }
                    }
                }
                else if (Segment == "NSECOM")
                {
                    if (Variables.cNSECOMRateSymbol != null)
                    {
                        if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _nsecomrate))
                        {
                            this.LotSize = _nsecomrate.MktLot;
                            this.Comultiplier = _nsecomrate.Comultipler;
                            this.PreLtp = _nsecomrate.PreclosePrice;
                            this.Ltp = this.PreLtp;

                            this.TagNSECOMRate(ref _nsecomrate);
                        }
                    }
                }

                // GetSegment runs after the rate lookup. The rate object is therefore found with
                // the exchange's own segment and symbol, while the filing key below uses the
                // remapped segment, client and symbol.
                GetSegment();

                if (PositionType == "EXPOS")
                {
                    this.PositionType = "EXPOS";
                    // An exchange position counts entirely as brought forward, marked at the
                    // previous close.
                    this.BfQty = this.NetQty;
                    this.BfRate = this.PreLtp;
                }

                // The signed quantity is split into one side at the current Ltp. For example,
                // NetQty -50 at 20 gives SellQty 50 and SellValue 1000, and a zero quantity leaves
                // both sides at zero.
                if (this.NetQty > 0)
                {
                    this.BuyQty = this.NetQty;
                    this.BuyValue = (this.NetQty * this.Ltp);
                }
                else if (this.NetQty < 0)
                {
                    this.SellQty = (int)Math.Abs(this.NetQty);
                    this.SellValue = (this.Ltp * Math.Abs(this.NetQty));
                }
                // Raw fields are used so that NetValue is sell minus buy before RbiRefRate
                // scaling.
                this.NetValue = this._nSellValue - this._nBuyValue;
                if (Variables.cFONETPositionExchange == null)
                {
                    Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }

                // Currency and COM positions are keyed with a four-decimal strike and every other
                // segment with two, the same split used for the rate keys.
                if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD" || Segment == "BSECOM" || Segment == "NSECOM")
                {
                    // TryAdd keeps the first position for a repeated key and ignores this one.
                    // This instance still goes on to OnTradeAdd and is bound to margin.
                    Variables.cFONETPositionExchange.TryAdd(Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, this);
                }
                else
                {
                    Variables.cFONETPositionExchange.TryAdd(Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, this);
                }

                #region Cross MAping handled
                // Cross-margin netting applies only to NSEFO futures when Variables.crossmargin is
                // Y. An InstrumentType shorter than three characters throws in Substring, and the
                // catch logs it after the position has already been filed.
                if (Segment == "NSEFO" && Variables.crossmargin == "Y" && InstrumentType.Substring(0, 3) == "FUT")
                {
                    CrossMarginNetpos cmn = null;
                    CrossMarginNetpos cmnpeer = null;
                    CrossMarginNetpos cmnpeer1 = null;

                    //Main Position

                    if (Variables.cCrossNet == null)
                    {
                        Variables.cCrossNet = new ConcurrentDictionary<string, CrossMarginNetpos>();
                    }
                    // The cross-net key has the same shape as the position key with a two-decimal
                    // strike, so one entry gathers every exchange row of the same contract and
                    // client.
                    Variables.cCrossNet.TryGetValue(Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out cmn);
                    if (cmn == null)
                    {
                        // A first row for this contract starts a main entry holding its quantity.
                        // Its ratio and priority come from the cross map below.
                        CreateCrossNetpos(ref cmn, this.NetQty, Symbol, InstrumentType, 0, 0);
                        // Each cCross row with this symbol as Fsymbol describes one leg of the
                        // cross group.
                        IEnumerable<CrossMarginMap> cs = (from x in Variables.cCross where x.Fsymbol == this.Symbol select x);
                        if (cs != null && cs.Count() > 0)
                        {
                            foreach (CrossMarginMap cm in cs)
                            {
                                if (cm.Fsymbol == cm.Dsymbol)
                                {
                                    //Main possition data
                                    cmn.Ratio = cm.Ratio;
                                    // The row whose Dsymbol equals its own Fsymbol describes the
                                    // main leg. Only this row, or the no-map branch, stores the
                                    // main entry in cCrossNet.
                                    cmn.Priority = cm.Priority;
                                    cmn.FSymbol = cm.Fsymbol;
                                    Variables.cCrossNet.TryAdd(Client + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, cmn);
                                    if (cmn.cpn == null)
                                    {
                                        cmn.cpn = new List<CrossMarginNetpos>();
                                    }
                                    // The main entry lists itself first in cpn, followed by its
                                    // peers.
                                    cmn.cpn.Add(cmn);
                                }
                                else
                                {
                                    //For all other secondary netpos
                                    CreateCrossNetpos(ref cmnpeer, 0, cm.Dsymbol, "FUTSTK", cm.Ratio, cm.Priority);
                                    // Each other leg gets a peer entry with zero quantity under a
                                    // FUTSTK key for its Dsymbol, carrying the leg's ratio and
                                    // priority.
                                    cmnpeer.Ratio = cm.Ratio;
                                    cmnpeer.FSymbol = cm.Fsymbol;
                                    cmnpeer.Priority = cm.Priority;
                                    // When another position already created that peer, the stored
                                    // one is linked instead of the new one. Both main entries then
                                    // share the same peer object.
                                    if (!Variables.cCrossNet.TryAdd(Client + "FUTSTK" + cm.Dsymbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, cmnpeer))
                                    {
                                        Variables.cCrossNet.TryGetValue(Client + "FUTSTK" + cm.Dsymbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, out cmnpeer1);
                                        if (cmnpeer1 != null)
                                        {
                                            cmn.cpn.Add(cmnpeer1);
                                        }
                                    }
                                    else
                                    {
                                        cmn.cpn.Add(cmnpeer);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A symbol with no cross map becomes a group of one: ratio 1, priority
                            // 6, and its own symbol as FSymbol.
                            cmn.Ratio = 1;
                            cmn.Priority = 6;
                            cmn.FSymbol = cmn.Symbol;
                            Variables.cCrossNet.TryAdd(Client + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, cmn);
                        }
                    }
                    else
                    {
                        // Later rows for the same contract and client only add their quantity to
                        // the existing main entry. Its peer list is not rebuilt.
                        cmn.Qty = cmn.Qty + this.NetQty;
                    }
                #endregion
                }
                // Binds the new position to its margin object, looked up or created in
                // cMarginTableExchange because PositionType is EXPOS.
                OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Builds an EXPEAK position from a peak row whose segment comes from Exch rather than a
        /// column. It follows the EXPOS steps, but the rate lookup only fills LotSize and
        /// Comultiplier. It neither replaces Ltp with the previous close nor subscribes to price
        /// changes, so the position stays valued at the row's adjusted price. It is filed in
        /// cPFONETPositionExchange, and OnTradeAdd uses cPeakExchangeMarginTable.
        /// </summary>
        public FONETPosition(DataRow dr, string Exch)
        {
            try
            {
                this.PositionType = "EXPEAK";
                this.Client = dr["ORGCLIENTID"].ToString().ToUpper();
                this.InstrumentType = dr["INSTRUMENT_TYPE"].ToString();
                this.Symbol = dr["SYMBOL"].ToString();
                this.ExpiryDate = Convert.ToDateTime(dr["Expirydate"].ToString());
                this.OptionType = dr["OPTIONTYPE"].ToString();
                this.StrikePrice = Convert.ToDouble(dr["strikeprice"].ToString());
                this.Segment = Exch;
                this.NetQty = Convert.ToInt32(dr["trn_qty"]);
                this.Ltp = Convert.ToDouble(dr["tradeprice"].ToString());
                DgcxRate dgcxrate = null;
                if (Variables.cDGCXRatetoken != null)
                {
                    if (this.Segment == "DGCX")
                    {
                        if (Variables.cDGCXRatetoken.TryGetValue(dr["FOSYMBOL"].ToString(), out dgcxrate))
                        {
                            this.Symbol = dgcxrate.Symbol;
                            this.SettlementCurrency = dgcxrate.SettleCurrency;
                        }
                    }
                }
                if (Variables.cConverRate != null)
                {
                    if (this.SettlementCurrency != "USD" && this.Segment == "DGCX" && Variables.cConverRate.ContainsKey(this.SettlementCurrency + "USD"))
                    {
                        this.ConverRate = Variables.cConverRate[this.SettlementCurrency + "USD"].Factor;

                    }
                }

                // The adjustment works as in the EXPOS constructor, except that only Multiply,
                // Divide and Subtract are handled here.
                if (Variables.cAdjContracts != null && Variables.cAdjContracts.TryGetValue(this.Segment + this.Symbol, out adj))
                {
                    if (adj.Adj_type == "Multiply")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                            {
                                this.Ltp = this.Ltp / (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)adj.AdjFactor;
                        }
                    }
                    else if (adj.Adj_type == "Divide")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                            {
                                this.Ltp = this.Ltp * (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)adj.AdjFactor;
                        }
                    }
                    else if (adj.Adj_type == "Subtract")
                    {
                        if (this.OptionType == "FX")
                        {
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp - (double)adj.AdjFactor;
                        }
                    }
                }
                if (Variables.cAdjsymbolClose != null && Variables.cAdjsymbolClose.TryGetValue(this.Segment + this.Symbol, out sadj))
                {
                    if (sadj.Adj_type == "Multiply")
                    {
                        if (this.OptionType != "FX")
                        {
                            this.NetQty = (int)(this.NetQty * sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)sadj.AdjFactor;
                            this.StrikePrice = Myextention.round5(this.StrikePrice / (double)sadj.AdjFactor);
                        }
                        else
                        {
                            this.NetQty = (int)(this.NetQty * sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp / (double)sadj.AdjFactor;
                        }
                    }
                    else
                    {
                        if (this.OptionType != "FX")
                        {
                            this.NetQty = (int)(this.NetQty / sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)sadj.AdjFactor;
                            this.StrikePrice = Myextention.round5(this.StrikePrice * (double)sadj.AdjFactor);
                        }
                        else
                        {
                            this.NetQty = (int)(this.NetQty / sadj.AdjFactor);
                            if (this.Ltp != 0)
                                this.Ltp = this.Ltp * (double)sadj.AdjFactor;
                        }
                    }
                }
                // BSECOM and NSECOM have no branch here, so their lot size and multiplier come
                // from the lazy cLotmultiplier fallback in the getters.
                if (Segment == "MCX")
                {
                    if (Variables.cMCXRateSymbol != null)
                    {
                        if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxrate))
                        {
                            this.Comultiplier = _mcxrate.Comultipler;
                            this.LotSize = _mcxrate.MktLot;
                        }
                    }
                }
                else if (Segment == "NSEFO")
                {
                    if (Variables.cNSEFORateSymbol != null)
                    {
                        if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _nseforate))
                        {
                            this.LotSize = _nseforate.LotSize;
                        }
                    }
                }
                else if (Segment == "BSEFO")
                {
                    if (Variables.cBSEFORateSymbol != null)
                    {
                        if (Variables.cBSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _bseforate))
                        {
                            this.LotSize = _bseforate.LotSize;
                        }
                    }
                }
                else if (Segment == "NCDEX")
                {
                    if (Variables.cNCDEXRateSymbol != null)
                    {
                        if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _ncdexrate))
                        {
                            this.Comultiplier = _ncdexrate.Comultipler;
                            this.LotSize = _ncdexrate.MktLot;
                        }
                    }
                }
                else if (Segment == "NSECD")
                {
                    if (Variables.cNSECDRateSymbol != null)
                    {
                        if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _nsecdrate))
                        {
                            this.Comultiplier = _nsecdrate.Comultipler;
                            this.LotSize = _nsecdrate.MktLot;
                        }
                    }
                }
                else if (Segment == "BSECD")
                {
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _bsecdrate))
                        {
                            this.Comultiplier = _bsecdrate.Comultipler;
                            this.LotSize = _bsecdrate.MktLot;
                        }
                    }
                }
                else if (Segment == "MCXCD")
                {
                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                        {
                            this.Comultiplier = _mcxcdrate.Comultipler;
                            this.LotSize = _mcxcdrate.MktLot;
                        }
                    }
                }
                else if (Segment == "MCXFO")
                {
                    if (Variables.cMCXFORateSymbol != null)
                    {
                        if (Variables.cMCXFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxforate))
                        {
                            this.LotSize = _mcxforate.LotSize;
                            // As for exchange rows, the MCXFO quantity is scaled by LotSize so
                            // that it matches the scale AddTrade keeps.
                            this.NetQty = this.NetQty * this.LotSize;
                        }
                    }
                }
                GetSegment();

                if (PositionType == "EXPEAK")
                {
                    this.PositionType = "EXPEAK";
                    this.BfQty = this.NetQty;
                    // The brought-forward rate is the row's trade price as read, before any
                    // adjustment.
                    this.BfRate = Convert.ToDouble(dr["tradeprice"].ToString());
                }

                if (this.NetQty > 0)
                {
                    this.BuyQty = this.NetQty;
                    this.BuyValue = (this.NetQty * this.Ltp);
                }
                else if (this.NetQty < 0)
                {
                    this.SellQty = (int)Math.Abs(this.NetQty);
                    this.SellValue = (this.Ltp * Math.Abs(this.NetQty));
                }
                this.NetValue = this._nSellValue - this._nBuyValue;
                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD" || Segment == "BSECOM" || Segment == "NSECOM")
                {
                    Variables.cPFONETPositionExchange.TryAdd(Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, this);
                }
                else
                {
                    // The same TryAdd rule applies: a repeated key keeps the first peak position,
                    // while this one is still bound to margin.
                    Variables.cPFONETPositionExchange.TryAdd(Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, this);
                }

                OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Calculated Position report for DTPositon
        /// </summary>
        public FONETPosition(DataRow dr, string sr, DateTime futrate)
        {
            // Builds a DTRNG position from a day-range row, or from a five-field string, for a
            // synthetic NSEFO contract. The position is marked at the live Ltp and, for NSEFO,
            // tagged to the underlying's spot and a related future. It is merged into
            // cFONETPositiondtrng, or into cFONETPositiondtrngback when sr is back. Positions with
            // the same key add their quantities, values and MTM into the first stored instance.
            try
            {
                string fsymbol = string.Empty;
                // A five-field sr is read as InstrumentType,Symbol,Expiry,OptionType,Strike and
                // gives an empty position for client TEMP001 on NSEFO. Any other sr, including
                // back, takes the contract from the row.
                if (sr.Split(',').Length == 5)
                {
                    string[] ary = sr.Split(',');
                    InstrumentType = ary[0];
                    Client = "TEMP001";
                    Symbol = ary[1];
                    ExpiryDate = Convert.ToDateTime(ary[2]);
                    // A synthetic contract that expired before the business date returns early, so
                    // it is neither filed nor tagged.
                    if (ExpiryDate.Date < Variables.BusinessDate.Date)
                    {
                        return;
                    }
                    OptionType = ary[3];
                    StrikePrice = Convert.ToDouble(ary[4]);
                    PositionType = "DTRNG";
                    Segment = "NSEFO";
                    BuyQty = 0;
                    SellQty = 0;
                    BuyValue = 0;
                    SellValue = 0;
                    NetQty = 0;
                    NetValue = 0;
                }
                else
                {
                    // Row-based ranges carry cumulative buy and sell quantities and values. NetQty
                    // and NetValue are derived from them, with a DBNull value read as zero.
                    PositionType = "DTRNG";
                    Client = dr["CLIENTCODE"].ToString();
                    InstrumentType = dr["INSTRUMENT_TYPE"].ToString();
                    Symbol = dr["SYMBOL"].ToString();
                    ExpiryDate = Convert.ToDateTime(dr["EXPIRYDATE"].ToString());
                    OptionType = dr["OPTIONTYPE"].ToString();
                    StrikePrice = Convert.ToDouble(dr["STRIKEPRICE"].ToString());
                    Segment = dr["SEGMENT"].ToString();
                    BuyQty = Convert.ToInt32(dr["BUYQTY"]);
                    SellQty = Convert.ToInt32(dr["SELLQTY"]);
                    BuyValue = Convert.ToDouble(dr["BUYVALUE"] == DBNull.Value ? 0 : dr["BUYVALUE"]);
                    SellValue = Convert.ToDouble(dr["SELLVALUE"] == DBNull.Value ? 0 : dr["SELLVALUE"]);
                    NetQty = BuyQty - SellQty;
                    this.NetValue = (this._nSellValue - this._nBuyValue);
                }

                // fsymbol is the rate key of the future matching an option at the futrate expiry.
                // OPT in the instrument type becomes FUT, so OPTIDX turns into FUTIDX. NSECD uses
                // a four-decimal strike and every other segment two.
                if (OptionType != "FX")
                {
                    if (Segment == "NSECD")
                    {
                        fsymbol = InstrumentType.Replace("OPT", "FUT") + Symbol + futrate.ToString("ddMMyyyy") + "FX0.0000";
                    }
                    else
                    {
                        fsymbol = InstrumentType.Replace("OPT", "FUT") + Symbol + futrate.ToString("ddMMyyyy") + "FX0.00";
                    }
                }
                if (this.Segment == "NSEFO")
                {
                    if (Variables.cNSEFORateSymbol != null)
                    {
                        // The live Ltp is used here, not the previous close as in the exchange
                        // constructors, so MTM reflects the current price.
                        if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _nseforate))
                        {
                            this.LotSize = _nseforate.LotSize;
                            this.Ltp = _nseforate.Ltp;
                            this.PreLtp = _nseforate.PreclosePrice;
                            this.Daystoexpire = _nseforate.Daystoexpire;
                            this.TagNSEFORate(ref _nseforate);

                            if (_nseforate != null)
                            {
                                // The spot comes from the NSEEQ rate keyed by symbol plus EQ.
                                // TagNSEEQRate keeps SpotLtp and SpotMTM current afterwards.
                                if (Variables.cNSEEQRateSymbol.TryGetValue(this.Symbol + "EQ", out _nseeqrate))
                                {
                                    this.TagNSEEQRate(ref _nseeqrate);
                                    this.SpotLtp = _nseeqrate.Ltp;
                                }


                            }
                            // The NSEFO future is taken at Variables.CurrentExpiry, not at
                            // futrate. Characters four to six of the instrument type pick FUTIDX
                            // or FUTSTK, so OPTSTK looks up FUTSTK with symbol, current expiry and
                            // FX0.00.
                            if (Variables.cNSEFORateSymbol.TryGetValue("FUT" + InstrumentType.Substring(3, 3) + this.Symbol + Variables.CurrentExpiry + "FX0.00", out _nseforatefut))
                            {

                                if (this.OptionType != "FX")
                                {
                                    this.TagNSEFOfuterRate(ref _nseforatefut);
                                    this.futererate = _nseforatefut.Ltp;
                                }


                            }
                        }
                        // MTM is NetQty at Ltp plus NetValue. For example, 100 bought for 5000 and
                        // quoted at 55 gives 5500 - 5000 = 500. When no rate object is found, Ltp
                        // is still zero and MTM equals NetValue.
                        this._nMTM = (this.NetQty * this.Ltp) + this.NetValue;
                    }

                }
                else if (this.Segment == "BSEFO")
                {
                    if (Variables.cBSEFORateSymbol != null)
                    {
                        if (Variables.cBSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _bseforate))
                        {
                            this.LotSize = _bseforate.LotSize;
                            this.Ltp = _bseforate.Ltp;
                            this.PreLtp = _bseforate.PreclosePrice;

                            this.TagBSEFORate(ref _bseforate);

                            // BSEFO and MCXFO find the underlying's cash rate through the option's
                            // AssetTokenNumber instead of a symbol key.
                            if (Variables.cBSEEQRateToken.TryGetValue(_bseforate.AssetTokenNumber, out _bseeqrate))
                            {
                                this.TagBSEEQRate(ref _bseeqrate);
                                this.SpotLtp = _bseeqrate.Ltp;
                            }

                            if (this.OptionType != "FX")
                            {
                                if (Variables.cBSEFORateSymbol.ContainsKey(fsymbol))
                                {
                                    this.futererate = RMS.Global.Variables.cBSEFORateSymbol[fsymbol].Ltp;
                                }
                            }


                        }
                        this._nMTM = (this.NetQty * this.Ltp) + this.NetValue;
                    }

                }
                else if (this.Segment == "MCXFO")
                {
                    {
                        if (Variables.cMCXFORateSymbol != null)
                        {
                            if (Variables.cMCXFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxforate))
                            {
                                this.LotSize = _mcxforate.LotSize;
                                this.Ltp = _mcxforate.Ltp;
                                this.PreLtp = _mcxforate.PreclosePrice;
                                this.TagMCXFORate(ref _mcxforate);

                                if (Variables.cMCXEQRateToken.TryGetValue(_mcxforate.AssetTokenNumber, out _mcxeqrate))
                                {
                                    this.TagMCXEQRate(ref _mcxeqrate);
                                    this.SpotLtp = _mcxeqrate.Ltp;
                                }



                                if (this.OptionType != "FX")
                                {
                                    if (Variables.cMCXFORateSymbol.ContainsKey(fsymbol))
                                    {
                                        this.futererate = RMS.Global.Variables.cMCXFORateSymbol[fsymbol].Ltp;
                                    }
                                }



                            }
                            this._nMTM = (this.NetQty * this.Ltp) + this.NetValue;
                        }
                    }
                }
                else if (this.Segment == "NCDEX")
                {
                    if (Variables.cNCDEXRateSymbol != null)
                    {
                        if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _ncdexrate))
                        {
                            this.Comultiplier = _ncdexrate.Comultipler;
                            this.LotSize = _ncdexrate.MktLot;
                            this.Ltp = _ncdexrate.Ltp;
                            this.PreLtp = _ncdexrate.PreclosePrice;
                            this.TagNCDEXRate(ref _ncdexrate);
                        }
                        // NCDEX MTM multiplies by Comultiplier but not LotSize, matching its
                        // unit-based quantities.
                        this._nMTM = ((this.NetQty * this.Ltp) * this.Comultiplier) + this.NetValue;
                    }
                }
                else if (this.Segment == "NSECD")
                {

                    if (Variables.cNSECDRateSymbol != null)
                    {
                        if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _nsecdrate))
                        {
                            this.Comultiplier = _nsecdrate.Comultipler;
                            this.LotSize = _nsecdrate.MktLot;
                            this.Ltp = _nsecdrate.Ltp;
                            this.PreLtp = _nsecdrate.PreclosePrice;
                            this.TagNSECDRate(ref _nsecdrate);
                        }
                        if (this.OptionType != "FX")
                        {
                            if (Variables.cNSECDRateSymbol.ContainsKey(fsymbol))
                            {
                                this.futererate = RMS.Global.Variables.cNSECDRateSymbol[fsymbol].Ltp;
                            }
                        }
                        // Currency MTM uses NetQty * Ltp * Comultiplier * LotSize, because
                        // currency quantities are kept unscaled by LotSize. For example, 2 at 83.1
                        // with lot size 1000 and multiplier 1 gives 166200 before NetValue is
                        // added.
                        this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                    }

                }
                else if (this.Segment == "MCXCD")
                {
                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                        {
                            this.Comultiplier = _mcxcdrate.Comultipler;
                            this.LotSize = _mcxcdrate.MktLot;
                            this.Ltp = _mcxcdrate.Ltp;
                            this.PreLtp = _mcxcdrate.PreclosePrice;
                            this.TagMCXCDRate(ref _mcxcdrate);
                        }
                        if (this.OptionType != "FX")
                        {
                            if (Variables.cMCXCDRateSymbol.ContainsKey(fsymbol))
                            {
                                this.futererate = RMS.Global.Variables.cMCXCDRateSymbol[fsymbol].Ltp;
                            }
                        }
                        this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                    }
                }
                else if (this.Segment == "BSECD")
                {
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _bsecdrate))
                        {
                            this.Comultiplier = _bsecdrate.Comultipler;
                            this.LotSize = _bsecdrate.MktLot;
                            this.Ltp = _bsecdrate.Ltp;
                            this.PreLtp = _bsecdrate.PreclosePrice;
                            this.TagBSECDRate(ref _bsecdrate);
                        }
                        if (this.OptionType != "FX")
                        {
                            if (Variables.cBSECDRateSymbol.ContainsKey(fsymbol))
                            {
                                this.futererate = RMS.Global.Variables.cBSECDRateSymbol[fsymbol].Ltp;
                            }
                        }
                        this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                    }

                }
                else if (this.Segment == "MCX")
                {
                    if (Variables.cMCXRateSymbol != null)
                    {
                        if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _mcxrate))
                        {
                            this.Comultiplier = _mcxrate.Comultipler;
                            this.LotSize = _mcxrate.MktLot;
                            // MCX rows stay in lots, as AddTrade keeps them, so the MTM formula
                            // multiplies by LotSize once.
                            this.Ltp = _mcxrate.Ltp;
                            this.PreLtp = _mcxrate.PreclosePrice;
                            this.TagMCXRate(ref _mcxrate);
                        }
                        this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this.NetValue;
                    }
                }
                // Segment and client are remapped only after MTM, so the rate lookups above use
                // the row's own segment.
                GetSegment();
                if (this.PositionType == "DTRNG")
                {
                    this.PositionType = "DTRNG";
                    // In this path bfbuyqty holds the row's buy quantity and BfQty its sell
                    // quantity. The brought-forward values copy the range values, and BfRate is
                    // the previous close.
                    bfbuyqty = BuyQty;
                    this.BfQty = this.SellQty;
                    this.BfBuyValue = this._nBuyValue;
                    this.BfSellValue = this._nSellValue;
                    this.BfRate = this.PreLtp;
                }

                // The key is built after GetSegment, so ranges from equivalent exchanges can merge
                // under one remapped segment and client.
                if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD" || Segment == "BSECOM" || Segment == "NSECOM")
                {
                    key = Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment;
                }
                else
                {
                    key = Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment;
                }

                if (Variables.cFONETPositiondtrngback == null)
                {
                    Variables.cFONETPositiondtrngback = new ConcurrentDictionary<string, FONETPosition>();
                }
                if (Variables.cFONETPositiondtrng == null)
                {
                    Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, FONETPosition>();
                }
                // back rows and all other rows accumulate in separate dictionaries built the same
                // way.
                if (sr == "back")
                {
                    if (!Variables.cFONETPositiondtrngback.ContainsKey(key))
                    {
                        Variables.cFONETPositiondtrngback.TryAdd(key, this);
                    }
                    else
                    {
                        // Merging adds this row into the stored instance, including raw values and
                        // MTM, while this instance is dropped. Because the check and the add are
                        // separate calls, concurrent constructors can still race between them.
                        Variables.cFONETPositiondtrngback[key].BuyQty += this.BuyQty;
                        Variables.cFONETPositiondtrngback[key].SellQty += this.SellQty;
                        Variables.cFONETPositiondtrngback[key]._nBuyValue += this._nBuyValue;
                        Variables.cFONETPositiondtrngback[key]._nSellValue += this._nSellValue;
                        Variables.cFONETPositiondtrngback[key].NetQty += this.NetQty;
                        Variables.cFONETPositiondtrngback[key]._nNetValue += this._nNetValue;
                        Variables.cFONETPositiondtrngback[key]._nMTM += this._nMTM;
                    }
                }
                else
                {
                    if (!Variables.cFONETPositiondtrng.ContainsKey(key))
                    {
                        Variables.cFONETPositiondtrng.TryAdd(key, this);
                    }
                    else
                    {
                        Variables.cFONETPositiondtrng[key].BuyQty += this.BuyQty;
                        Variables.cFONETPositiondtrng[key].SellQty += this.SellQty;
                        Variables.cFONETPositiondtrng[key]._nBuyValue += this._nBuyValue;
                        Variables.cFONETPositiondtrng[key]._nSellValue += this._nSellValue;
                        Variables.cFONETPositiondtrng[key].NetQty += this.NetQty;
                        Variables.cFONETPositiondtrng[key]._nNetValue += this._nNetValue;
                        Variables.cFONETPositiondtrng[key]._nMTM += this._nMTM;
                    }

                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Builds a REPORT position for client CLIENT on NSEFO from a settlement row. The SEGMENT
        /// column supplies the instrument type and SERIES the expiry. It files into
        /// cFONETPositiondtrngpratham, which is not created here and must exist beforehand. With no
        /// try block in this constructor, any exception, such as a failed conversion, reaches the
        /// caller.
        /// </summary>
        public FONETPosition(DataRow dr, string sr, DateTime futrate, string pratham)
        {
            this.PositionType = "REPORT";
            this.Settno = Convert.ToInt32(dr["SETTNO"]);
            this.TrnDate = Convert.ToDateTime(dr["TRN_DATE"].ToString());
            this.Client = "CLIENT";
            this.InstrumentType = dr["SEGMENT"].ToString();
            this.Symbol = dr["SYMBOL"].ToString();
            this.ExpiryDate = Convert.ToDateTime(dr["SERIES"].ToString());
            this.OptionType = dr["OPTY"].ToString();
            this.StrikePrice = Convert.ToDouble(dr["SP"].ToString());
            this.Segment = "NSEFO";
            this.BuyQty = Convert.ToInt32(dr["BUYQTY"]);
            this.SellQty = Convert.ToInt32(dr["SELLQTY"]);
            // Day buy and sell values take the row's BUYPRICE and SELLPRICE columns as given.
            this.DayBuyValue = Convert.ToDouble(dr["BUYPRICE"]);
            this.DaySellValue = Convert.ToDouble(dr["SELLPRICE"]);

            this.BuyValue = Convert.ToDouble(dr["BUYVALUE"] == DBNull.Value ? 0 : dr["BUYVALUE"]);
            this.SellValue = Convert.ToDouble(dr["SELLVALUE"] == DBNull.Value ? 0 : dr["SELLVALUE"]);

            this.NetQty = BuyQty - SellQty;
            this.NetValue = this.SellValue - this.BuyValue;
            // The report key adds the trade date and a three-digit settlement number to the
            // position key, so settlement 7 ends in 007. The same contract on different dates or
            // settlements is kept apart.
            this.key = Client + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment + TrnDate.ToString("ddMMyyyy") + Settno.ToString("000");
            if (this.Segment == "NSEFO")
            {
                if (Symbol == "NIFTY" || Symbol == "BANKNIFTY")
                {
                    Symbol = Symbol;
                }
                if (Variables.cNSEFORateSymbol != null)
                {
                    if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _nseforate))
                    {
                        this.LotSize = _nseforate.LotSize;
                        this.Ltp = _nseforate.Ltp;
                        this.PreLtp = _nseforate.PreclosePrice;
                        this.Daystoexpire = _nseforate.Daystoexpire;
                        this.TagNSEFORate(ref _nseforate);
                    }
                    // Without a rate object, Ltp stays zero and MTM is just NetValue.
                    this._nMTM = (this.NetQty * this.Ltp) + this.NetValue;
                }
            }
            // The first row for a key is kept; later duplicates are discarded rather than merged.
            if (!Variables.cFONETPositiondtrngpratham.ContainsKey(key))
            {
                Variables.cFONETPositiondtrngpratham.TryAdd(key, this);
            }
        }
        #endregion


        /// <summary>
        /// Creates a fresh cross-margin entry that copies client, option type, expiry, strike and
        /// segment from this position. Symbol, instrument type, quantity, ratio and priority come
        /// from the caller, and any object previously held in netpos is replaced.
        /// </summary>
        protected void CreateCrossNetpos(ref CrossMarginNetpos netpos, int qty, string symb, string instype, double ratio, int priorty)
        {
            netpos = new CrossMarginNetpos();

            netpos.Symbol = symb;
            netpos.ClientCode = this.Client;
            netpos.Qty = qty;
            netpos.InstrumentType = instype;
            netpos.OptionType = this.OptionType;
            netpos.ExpiryDate = this.ExpiryDate;
            netpos.StrikePrice = this.StrikePrice;
            netpos.Segment = this.Segment;
            netpos.Priority = priorty;
            netpos.Ratio = ratio;
        }

        #region Properties

        /// <summary>
        /// Setters of this shape return early on an equal value and otherwise just store it; no
        /// event is raised.
        /// </summary>
        public int Daystoexpire
        {
            get { return _Daystoexpire; }
            set
            {
                if (_Daystoexpire == value)
                {
                    return;
                }
                _Daystoexpire = value;
            }
        }
        public double futererate
        {
            get { return _futererate; }
            set
            {
                if (_futererate == value)
                {
                    return;
                }
                _futererate = value;
            }
        }
        public double SpotMTM
        {
            get { return _nSpotMTM; }
            set
            {
                if (_nSpotMTM == value)
                {
                    return;
                }
                _nSpotMTM = value;
            }
        }
        /// <summary>
        /// FO segments count quantities in units, so their factor is 1. Other segments multiply
        /// LotSize by Comultiplier, both filled lazily by their getters where the segment supports
        /// it.
        /// </summary>
        public double lotmulti
        {
            get
            {
                if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXFO")
                    return 1;
                else
                    return (LotSize * Comultiplier);
            }
        }
        /// <summary>
        /// With ANALYSIS on, non-FX NSEFO contracts read the margin per lot of the NIFTY future at
        /// CurrentExpiry from cFutureMarginRequirement. A missing table returns 0. Futures, other
        /// segments, a missing key or a null entry return the stored value.
        /// </summary>
        public double NiftyMargin
        {
            get
            {
                if (Variables.para["ANALYSIS"] == "Y")
                {
                    if (RMS.Global.Variables.cFutureMarginRequirement == null)
                        return 0;
                    if (OptionType != "FX" && Segment == "NSEFO")
                    {
                        if (Variables.cFutureMarginRequirement.ContainsKey("NSEFONIFTY" + Variables.CurrentExpiry + "FX0.00"))
                        {
                            if (RMS.Global.Variables.cFutureMarginRequirement["NSEFONIFTY" + Variables.CurrentExpiry + "FX0.00"] == null)
                            {
                                return this._NiftyMargin;
                            }
                            return RMS.Global.Variables.cFutureMarginRequirement["NSEFONIFTY" + Variables.CurrentExpiry + "FX0.00"].MarginPerlot;
                        }
                        else
                        {
                            return _NiftyMargin;
                        }
                    }
                    else
                    {
                        return _NiftyMargin;
                    }
                }
                else
                {
                    return _NiftyMargin;
                }

            }
            set
            {
                if (_NiftyMargin == value)
                {
                    return;
                }
                _NiftyMargin = value;
            }
        }
        /// <summary>
        /// Computed by RMS.Global.Functions.GetMargin on every read while ANALYSIS is Y; otherwise
        /// 0.
        /// </summary>
        public double MarginPerLot
        {
            get
            {
                if (Variables.para["ANALYSIS"] == "Y")
                {
                    return (double)RMS.Global.Functions.GetMargin(this);
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Index contracts read the index value from csymbolIndexData on every access and ignore
        /// the stored spot. These are NSEFO FUTIDX and any segment's OPTIDX or FUTIVX. An unknown
        /// symbol, or an exception that is caught and logged, gives 0.
        /// </summary>
        public double SpotLtp
        {
            get
            {
                double ltp = 0;
                if ((Segment == "NSEFO" && InstrumentType == "FUTIDX") || (InstrumentType == "OPTIDX" || InstrumentType == "FUTIVX"))
                {
                    try
                    {
                        if (RMS.Global.Variables.csymbolIndexData.ContainsKey(Symbol))
                        {
                            ltp = (double)RMS.Global.Variables.csymbolIndexData[Symbol].IndexValue;
                        }
                        else
                        {
                            ltp = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                        ltp = 0;
                    }
                    return ltp;
                }
                else
                {
                    return _nSpotLtp;
                }
            }
            // The setter always stores into _nSpotLtp, but for index contracts the getter never
            // returns it.
            set
            {
                if (this._nSpotLtp == value)
                {
                    return;
                }
                this._nSpotLtp = value;
            }
        }
        public DateTime TrnDate
        {
            get { return _trnDate; }
            set
            {
                if (_trnDate == value)
                {
                    return;
                }
                _trnDate = value;
            }
        }
        public int Settno
        {
            get { return _settno; }
            set
            {
                if (_settno == value)
                {
                    return;
                }
                _settno = value;
            }
        }
        /// <summary>
        /// Measures the MTM for a spot move of ASM percent upward. For CE and FX, the spot is
        /// raised to (1 + ASM/100) * SpotLtp. For example, ASM 10 and a spot of 200 give 220. A CE
        /// with strike 210 and NetQty 100 yields 100 * (220 - 210) = 1000 only when the raised spot
        /// exceeds the strike, and an FX position yields NetQty * (220 - Ltp). A segment missing
        /// from cSegmentInfo is caught and gives 0.
        /// </summary>
        public double AsmUp
        {
            get
            {
                double mtmasm = 0;
                double asmup = 0;
                try
                {
                    if (OptionType == "CE" || OptionType == "FX")
                    {
                        asmup = (1 + (RMS.Global.Variables.cSegmentInfo[Segment].ASM / 100)) * this.SpotLtp;
                        if (OptionType == "CE" && (asmup - StrikePrice) > 0)
                        {
                            mtmasm = this._nNetQty * (asmup - _nStrikePrice);
                        }
                        else if (OptionType == "FX")
                        {
                            mtmasm = this._nNetQty * (asmup - _nLtp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
                return mtmasm;
            }
        }
        /// <summary>
        /// The downward counterpart: PE and FX use (1 - ASM/100) * SpotLtp. With ASM 10 and a spot
        /// of 200 that is 180, so a PE with strike 190 and NetQty 100 gives 100 * (190 - 180) =
        /// 1000 when the strike is above the lowered spot.
        /// </summary>
        public double Asmdn
        {
            get
            {
                double mtmasm = 0;
                double asmdn = 0;
                try
                {
                    if (OptionType == "PE" || OptionType == "FX")
                    {
                        asmdn = (1 - (RMS.Global.Variables.cSegmentInfo[Segment].ASM / 100)) * this.SpotLtp;
                        if (OptionType == "PE" && (StrikePrice - asmdn > 0))
                        {
                            mtmasm = this._nNetQty * (_nStrikePrice - asmdn);
                        }
                        else if (OptionType == "FX")
                        {
                            mtmasm = this._nNetQty * (asmdn - _nLtp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
                return mtmasm;
            }
        }

        /// <summary>
        /// Net Token Level Disable for Margin Calculation
        /// </summary>
        public string TradingMCode
        {
            // A null or empty code reads as NOTM.
            get
            {
                if (_TradingMCode == null || _TradingMCode == string.Empty)
                    return "NOTM";
                else
                    return _TradingMCode;
            }
            set
            {
                if (_TradingMCode == value)
                {
                    return;
                }
                _TradingMCode = value;
            }
        }
        /// <summary>
        /// Zero reads as 1, so a DGCX contract without a conversion factor is valued unconverted.
        /// </summary>
        public double ConverRate
        {
            get
            {
                if (_ConverRate == 0)
                    return 1d;
                else
                    return _ConverRate;
            }
            set
            {
                if (_ConverRate == value)
                    return;
                _ConverRate = value;
            }
        }
        public string SettlementCurrency
        {
            get
            {
                if (_SettlementCurrency == null)
                    return "INR";
                else
                    return _SettlementCurrency;
            }
            set
            {
                if (_SettlementCurrency == value)
                {
                    return;
                }
                _SettlementCurrency = value;
            }
        }
        /// <summary>
        /// Open interest and the day high, low, open, close and traded volume below are written in
        /// this file only by OnNSEFOLtpChange.
        /// </summary>
        public decimal Openintrest
        {
            get { return _Openintrest; }
            set
            {
                if (_Openintrest == value)
                {
                    return;
                }
                _Openintrest = value;
            }
        }
        public decimal DayHigh
        {
            get { return _DayHigh; }
            set
            {
                if (_DayHigh == value)
                {
                    return;
                }
                _DayHigh = value;
            }
        }
        public decimal DayLow
        {
            get { return _DayLow; }
            set
            {
                if (_DayLow == value)
                {
                    return;
                }
                _DayLow = value;
            }
        }
        public decimal DayOpen
        {
            get { return _DayOpen; }
            set
            {
                if (_DayOpen == value)
                {
                    return;
                }
                _DayOpen = value;
            }
        }
        public decimal DayClose
        {
            get { return _DayClose; }
            set
            {
                if (_DayClose == value)
                {
                    return;
                }
                _DayClose = value;
            }
        }
        public decimal TotalTradedVolume
        {
            get { return _TotalTradedVolume; }
            set
            {
                if (_TotalTradedVolume == value)
                {
                    return;
                }
                _TotalTradedVolume = value;
            }
        }
        /// <summary>
        /// Like DayMTM and MTM, the getter scales by RbiRefRate and rounds to two decimals, while
        /// the setter stores the raw value.
        /// </summary>
        public double BFDayMTM
        {
            get { return Math.Round(_nBFDayMTM * this.RbiRefRate, 2); }
            set
            {
                if (_nBFDayMTM == value)
                {
                    return;
                }
                _nBFDayMTM = value;
            }
        }
        public string LastradeTime
        {
            get { return _LastradeTime; }
            set
            {
                if (_LastradeTime == value)
                {
                    return;
                }
                _LastradeTime = value;
            }
        }

        /// <summary>
        /// Only the day-range and report constructors assign it. Exchange and peak positions are
        /// filed under keys built inline, and their key stays null.
        /// </summary>
        public string key
        {
            get { return _key; }
            set
            {
                if (_key == value)
                {
                    return;
                }
                _key = value;
            }
        }
        public double bfbuyqty
        {
            get { return _bfbuyqty; }
            set
            {
                if (_bfbuyqty == value)
                {
                    return;
                }
                _bfbuyqty = value;
            }
        }
        /// <summary>
        /// Returns the constant 1; no greeks are computed here.
        /// </summary>
        public double compute_greeks()
        {
            return 1;
        }

        /// <summary>
        /// Sets Charges from cChargeMaster when the master is loaded and FOSPEED is N; otherwise
        /// Charges keeps its previous value. The client's own entry wins over the entry under the
        /// ZZZZZZ prefix, and with neither present Charges becomes 0. A missing FOSPEED key or any
        /// other exception is caught and logged.
        /// </summary>
        public void CalculateCharges()
        {
            try
            {
                ChargeMaster cm = null;
                if (Variables.cChargeMaster != null && Variables.para["FOSPEED"] == "N")
                {
                    // MCX and NCDEX look up client+segment even for futures, without the
                    // option-type suffix.
                    if (Segment == "MCX" || Segment == "NCDEX")
                    {
                        if (Variables.cChargeMaster.TryGetValue(Client + Segment, out cm))
                        {
                            // The master value is divided by 10000000 to get the rate chargesapply
                            // multiplies by turnover. A master value of 50 gives 0.000005, and a
                            // turnover of 1,000,000 then costs 5.
                            this.Charges = cm.Charges / 10000000;
                        }
                        else if (Variables.cChargeMaster.TryGetValue("ZZZZZZ" + Segment, out cm))
                        {
                            this.Charges = cm.Charges / 10000000;
                        }
                        else
                        {
                            this.Charges = 0;
                        }
                    }
                    else if (OptionType == "FX")
                    {
                        // Futures in the other segments look for a client+segment+FX entry, such
                        // as A1NSEFOFX for client A1, then fall back to the ZZZZZZ prefix.
                        if (Variables.cChargeMaster.TryGetValue(Client + Segment + OptionType, out cm))
                        {
                            this.Charges = cm.Charges / 10000000;
                        }
                        else if (Variables.cChargeMaster.TryGetValue("ZZZZZZ" + Segment + OptionType, out cm))
                        {
                            this.Charges = cm.Charges / 10000000;
                        }
                        else
                        {
                            this.Charges = 0;
                        }
                    }
                    else
                    {
                        if (Variables.cChargeMaster.TryGetValue(Client + Segment, out cm))
                        {
                            this.Charges = cm.Charges / 10000000;
                        }
                        else if (Variables.cChargeMaster.TryGetValue("ZZZZZZ" + Segment, out cm))
                        {
                            this.Charges = cm.Charges / 10000000;
                        }
                        else
                        {
                            this.Charges = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Runs at the end of each AddTrade. With FOSPEED N, the charge is (|DaySellValue| +
        /// |DayBuyValue|) * Charges rounded to two decimals: a turnover of 2,000,000 at 0.000005
        /// gives 10. Otherwise it is 0. Only day values count, so brought-forward trades carry no
        /// charge.
        /// </summary>
        private void chargesapply()
        {
            try
            {
                if (Variables.para["FOSPEED"] == "N")
                {
                    this._ChagesApplicable = Math.Round((Math.Abs(DaySellValue) + Math.Abs(DayBuyValue)) * this.Charges, 2);
                }
                else
                {
                    this._ChagesApplicable = 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// An unset delta of zero reads as 1 for futures and 0 for options.
        /// </summary>
        public decimal Delta
        {
            get
            {
                if (_nDelta == 0 && OptionType == "FX")
                {
                    return 1;
                }
                else if (_nDelta == 0 && OptionType != "FX")
                {
                    return 0;
                }
                else
                    return _nDelta;
            }
            set
            {
                if (_nDelta == value)
                {
                    return;
                }
                _nDelta = value;
            }
        }
        public double ChagesApplicable
        {
            get { return _ChagesApplicable; }
            set
            {
                if (_ChagesApplicable == value)
                {
                    return;
                }
                _ChagesApplicable = value;
            }
        }
        public double Charges
        {
            get { return _Charges; }
            set
            {
                if (_Charges == value)
                {
                    return;
                }
                _Charges = value;
            }
        }
        /// <summary>
        /// Weighted average of the day's buys and sells together, using scaled values. For example,
        /// 100 bought for 1000 and 50 sold for 600 give 1600 / 150 = 10.67. With no day trades the
        /// division is 0 / 0 and the result is NaN.
        /// </summary>
        public double Wap
        {
            get
            {
                return Math.Round((Math.Abs(DaySellValue) + Math.Abs(DayBuyValue)) / (Math.Abs(DaySellQty) + Math.Abs(DayBuyQty)), 2);
            }
        }
        /// <summary>
        /// Written by AddTrade from sttdel for options or sttjob for futures, times the absolute
        /// day sell value. It keeps its old value while there are no day sells.
        /// </summary>
        public double STT
        {
            get
            {
                return _nSTT;
            }
            set
            {
                if (_nSTT == value)
                {
                    return;
                }
                _nSTT = value;
            }
        }
        public int DayBuyUnit
        {
            get { return _nDayBuyUnit; }
            set
            {
                if (_nDayBuyUnit == value)
                {
                    return;
                }
                _nDayBuyUnit = value;
            }
        }
        public int DaySellUnit
        {
            get { return _nDaySellUnit; }
            set
            {
                if (_nDaySellUnit == value)
                {
                    return;
                }
                _nDaySellUnit = value;
            }
        }
        public int DayNetUnit
        {
            get { return _nDayNetUnit; }
            set
            {
                if (_nDayNetUnit == value)
                {
                    return;
                }
                _nDayNetUnit = value;
            }
        }
        public double DayMTM
        {
            // Scaled and rounded like MTM. A value assigned through the setter is stored raw, as
            // AddTrade does for NSECOM.
            get { return Math.Round(_nDayMTM * this.RbiRefRate, 2); }
            set
            {
                if (_nDayMTM == value)
                {
                    return;
                }
                _nDayMTM = value;
            }
        }
        /// <summary>
        /// Brought-forward values share the scaled-getter, raw-setter rule of the other value
        /// properties.
        /// </summary>
        public double BfBuyValue
        {
            get { return _nBfBuyValue * RbiRefRate; }
            set
            {
                if (_nBfBuyValue == value)
                {
                    return;
                }
                _nBfBuyValue = value;
            }
        }
        public double BfSellValue
        {
            get { return _nBfSellValue * this.RbiRefRate; }
            set
            {
                if (_nBfSellValue == value)
                {
                    return;
                }
                _nBfSellValue = value;
            }
        }

        /// <summary>
        /// Only FlagChange writes it. An empty string, as opposed to null, resets it to N without
        /// comparing prices.
        /// </summary>
        public string Flags
        {
            get
            {
                return _sFlags;
            }
            set
            {
                if (_sFlags == value)
                {
                    return;
                }
                _sFlags = value;
            }
        }

        /// <summary>
        /// Dictionary keys are built from Client, Segment and the contract fields when the position
        /// is filed. Changing them later, as GetSegment does before filing, does not move an entry
        /// that is already stored.
        /// </summary>
        public string Client
        {
            get { return _sClient; }
            set { _sClient = value; }
        }
        public string Segment
        {
            get { return _sSegment; }
            set { _sSegment = value; }
        }
        /// <summary>
        /// Vsf panel show the segment which user allowd
        /// </summary>
        public string Segment1
        {
            // Maps segments onto the group names used for client types 2 and 3. Type 2 puts the FO
            // and currency segments under EQFOCUR and MCX and NCDEX under COMM. Type 3 splits them
            // into EQFO, CURR and COMM. Every other case, including DGCX and the COM segments,
            // returns the raw segment.
            get
            {
                if (RMS.Global.Variables.ClientType == "2")
                {
                    if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXFO" || Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD")
                    {
                        return "EQFOCUR";
                    }
                }
                if (RMS.Global.Variables.ClientType == "2")
                {
                    if (Segment == "NCDEX" || Segment == "MCX")
                    {
                        return "COMM";
                    }
                }
                if (RMS.Global.Variables.ClientType == "3")
                {
                    if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXFO")
                    {
                        return "EQFO";
                    }
                }
                if (RMS.Global.Variables.ClientType == "3")
                {
                    if (Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD")
                    {
                        return "CURR";
                    }
                }
                if (RMS.Global.Variables.ClientType == "3")
                {
                    if (Segment == "NCDEX" || Segment == "MCX")
                    {
                        return "COMM";
                    }
                }

                return _sSegment;
            }
        }
        /// <summary>
        /// DGCX, BSECOM, NSECOM and the equity segments fall under OTHERS.
        /// </summary>
        public string Market
        {
            get
            {
                if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXFO")
                {
                    return "DERIVATIVE";
                }
                else if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD")
                {
                    return "CURRENCY";
                }
                else if (Segment == "MCX" || Segment == "NCDEX")
                {
                    return "COMMODITY";
                }
                else
                {
                    return "OTHERS";
                }
            }
        }
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set { _sInstrumentType = value; }
        }
        public string Symbol
        {
            get { return _sSymbol; }
            set { _sSymbol = value; }
        }
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set { _dExpiryDate = value; }
        }
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set { _nStrikePrice = value; }
        }
        public string OptionType
        {
            get { return _sOptionType; }
            set { _sOptionType = value; }
        }
        public int BuyQty
        {
            get { return _nBuyQty; }
            set { _nBuyQty = value; }
        }
        public int BfQty
        {
            get { return _nBfQty; }
            set
            {
                if (_nBfQty == value)
                {
                    return;
                }
                _nBfQty = value;
            }
        }
        public double BfRate
        {
            get { return _nBfRate; }
            set
            {
                if (_nBfRate == value)
                {
                    return;
                }
                _nBfRate = value;
            }
        }
        public int BuyUnit
        {
            get { return _nBuyUnit; }
            set { _nBuyUnit = value; }
        }
        /// <summary>
        /// The getter scales by RbiRefRate, but the setter stores the value as given. A compound
        /// assignment through the property, as in the NSEFO branch of AddTrade, therefore equals
        /// one on the raw field only while RbiRefRate is 1.
        /// </summary>
        public double BuyValue
        {
            get { return _nBuyValue * RbiRefRate; }
            set { _nBuyValue = value; }
        }
        public int SellQty
        {
            get { return _nSellQty; }
            set { _nSellQty = value; }
        }
        public int SellUnit
        {
            get { return _nSellUnit; }
            set { _nSellUnit = value; }
        }
        public double SellValue
        {
            get { return _nSellValue * this.RbiRefRate; }
            set { _nSellValue = value; }
        }
        public int NetQty
        {
            get { return _nNetQty; }
            set { _nNetQty = value; }
        }
        public int NetUnit
        {
            get { return _nNetUnit; }
            set { _nNetUnit = value; }
        }
        /// <summary>
        /// Net value follows the same rule, so NetValue = SellValue - BuyValue stores scaled
        /// figures in the raw field.
        /// </summary>
        public double NetValue
        {
            get { return _nNetValue * RbiRefRate; }
            set { _nNetValue = value; }
        }
        /// <summary>
        /// Reads are rounded to two decimals after scaling. The raw field keeps full precision for
        /// the handlers.
        /// </summary>
        public double MTM
        {
            get { return Math.Round(_nMTM * this.RbiRefRate, 2); }
            set { _nMTM = value; }
        }
        public double Ltp
        {
            get
            {
                return _nLtp;
            }
            set { _nLtp = value; }
        }
        public double PreLtp
        {
            get
            {
                return _nPreLtp;
            }
            set { _nPreLtp = value; }
        }
        /// <summary>
        /// For currency, MCX, NCDEX and COM segments, a zero multiplier is filled from
        /// cLotmultiplier under Segment+Symbol on first read, such as MCXXYZ, and falls back to 1.
        /// The getter writes the field. Other segments return the stored value, which may be 0.
        /// </summary>
        public double Comultiplier
        {
            get
            {
                if (_sSegment == "NSECD" || _sSegment == "BSECD" || _sSegment == "MCXCD" || _sSegment == "MCX" || _sSegment == "NCDEX"
                   || _sSegment == "NSECOM" || _sSegment == "BSECOM")
                {
                    if (this._nComultiplier == 0 && Variables.cLotmultiplier.ContainsKey(Segment + Symbol))
                    {
                        this._nComultiplier = Variables.cLotmultiplier[Segment + Symbol].Comultiplier;
                    }
                    if (this._nComultiplier == 0)
                        _nComultiplier = 1;
                }
                return _nComultiplier;
            }
            set
            {
                _nComultiplier = value;
            }
        }
        /// <summary>
        /// Lot size follows the same lazy rule, using Mktlot from cLotmultiplier and a floor of 1,
        /// for the same segments. FO segments return the stored value as set by the constructors.
        /// </summary>
        public int LotSize
        {
            get
            {
                if (_sSegment == "NSECD" || _sSegment == "BSECD" || _sSegment == "MCXCD" || _sSegment == "MCX" || _sSegment == "NCDEX"
                    || _sSegment == "NSECOM" || _sSegment == "BSECOM")
                {
                    if (this._nLotSize == 0 && Variables.cLotmultiplier.ContainsKey(Segment + Symbol))
                    {
                        this._nLotSize = Variables.cLotmultiplier[Segment + Symbol].Mktlot;
                    }
                    if (this._nLotSize == 0)
                        _nLotSize = 1;
                }

                return _nLotSize;
            }
            set { _nLotSize = value; }
        }
        /// <summary>
        /// Read-only; kept current by AddTrade and the price handlers as the percent move from
        /// PreLtp.
        /// </summary>
        public double NetChange
        {
            get { return _nNetChange; }
        }
        public int DayBuyQty
        {
            get { return _nDayBuyQty; }
            set
            {
                if (_nDayBuyQty == value)
                {
                    return;
                }
                _nDayBuyQty = value;
            }
        }
        public double DayBuyValue
        {
            get { return _nDayBuyValue * RbiRefRate; }
            set
            {
                if (_nDayBuyValue == value)
                {
                    return;
                }
                _nDayBuyValue = value;
            }
        }
        public int DaySellQty
        {
            get { return _nDaySellQty; }
            set
            {
                if (_nDaySellQty == value)
                {
                    return;
                }
                _nDaySellQty = value;
            }
        }
        public double DaySellValue
        {
            get { return _nDaySellValue * this.RbiRefRate; }
            set
            {
                if (_nDaySellValue == value)
                {
                    return;
                }
                _nDaySellValue = value;
            }
        }
        public int DayNetQty
        {
            get { return _nDayNetQty; }
            set
            {
                if (_nDayNetQty == value)
                {
                    return;
                }
                _nDayNetQty = value;
            }
        }
        public double DayNetValue
        {
            get { return _nDayNetValue * RbiRefRate; }
            set
            {
                if (_nDayNetValue == value)
                {
                    return;
                }
                _nDayNetValue = value;
            }
        }
        /// <summary>
        /// The absolute gap between scaled NetValue and rounded MTM. For example, NetValue -5000
        /// with MTM 500 gives 5500.
        /// </summary>
        public double Exposure
        {
            get { return Math.Abs(this.NetValue - this.MTM); }
        }

        /// <summary>
        /// Computed on every read by Functions.refrate from the current segment and symbol, so a
        /// segment remap changes the factor every scaled getter uses.
        /// </summary>
        public double RbiRefRate
        {
            get { return Functions.refrate(_sSegment, _sSymbol); }
        }
        /// <summary>
        /// Premium of the day sells that close a long opening quantity, from raw day values, for
        /// options only. If the sells do not exceed BfQty, all of the day sell value counts.
        /// Otherwise only BfQty at the average sell rate counts: with BfQty 100 and 150 sold for
        /// 1500, that is 100 * 10 = 1000.
        /// </summary>
        public double BfSellPremium
        {
            get
            {
                if (BfQty > 0 && DaySellQty > 0 && OptionType != "FX")
                {
                    if (BfQty - DaySellQty >= 0)
                    {
                        return _nDaySellValue;
                    }
                    else
                    {
                        return BfQty * (_nDaySellValue / DaySellQty);
                    }
                }
                else return 0;
            }
        }
        /// <summary>
        /// For a short opening quantity, day buys that cover it fully count only |BfQty| at the
        /// average buy rate: BfQty -100 and 150 bought for 1500 give 1000. Buys that fall short
        /// count their whole value.
        /// </summary>
        public double BfBuyPremium
        {
            get
            {
                if (BfQty < 0 && DayBuyQty > 0 && OptionType != "FX")
                {
                    if (BfQty + DayBuyQty >= 0)
                    {
                        return Math.Abs(BfQty * (_nDayBuyValue / DayBuyQty));
                    }
                    else
                        return _nDayBuyValue;
                }
                else return 0;
            }
        }
        /// <summary>
        /// The opening long quantity closed by day sells, the smaller of BfQty and DaySellQty, for
        /// futures and options alike. BfQty 100 with 60 sold gives 60.
        /// </summary>
        public double BfSellQty
        {
            get
            {
                if (BfQty > 0 && DaySellQty > 0)
                {
                    if (BfQty - DaySellQty >= 0)
                    {
                        return DaySellQty;
                    }
                    else
                    {
                        return BfQty;
                    }
                }
                else return 0;
            }
        }
        /// <summary>
        /// The opening short quantity covered by day buys, the smaller of |BfQty| and DayBuyQty.
        /// BfQty -100 with 130 bought gives 100.
        /// </summary>
        public double BfBuyQty
        {
            get
            {
                if (BfQty < 0 && DayBuyQty > 0)
                {
                    if (BfQty + DayBuyQty >= 0)
                    {
                        return Math.Abs(BfQty);
                    }
                    else
                    {
                        return DayBuyQty;
                    }
                }
                else return 0;
            }
        }
        /// <summary>
        /// The expiry bucket compares the expiry's year and month with CurrentExpiry's (current,
        /// +1, +2, otherwise 3-LM), so a December base month makes January and February of the
        /// next year the next and far months. An empty CurrentExpiry gives "NOM".
        /// </summary>
        public string MonthExpiry
        {
            get
            {
                if (RMS.Global.Variables.CurrentExpiry != null && RMS.Global.Variables.CurrentExpiry != string.Empty)
                {
                    if (ExpiryDate.ToString("yyyyMM") == DateTime.ParseExact(RMS.Global.Variables.CurrentExpiry, "ddMMyyyy", CultureInfo.InvariantCulture).ToString("yyyyMM"))
                        return "0-CM";
                    else if (ExpiryDate.ToString("yyyyMM") == DateTime.ParseExact(RMS.Global.Variables.CurrentExpiry, "ddMMyyyy", CultureInfo.InvariantCulture).AddMonths(1).ToString("yyyyMM"))
                        return "1-NM";
                    else if (ExpiryDate.ToString("yyyyMM") == DateTime.ParseExact(RMS.Global.Variables.CurrentExpiry, "ddMMyyyy", CultureInfo.InvariantCulture).AddMonths(2).ToString("yyyyMM"))
                        return "2-FM";
                    else
                        return "3-LM";
                }
                else
                    return "NOM";
            }
        }
        /// <summary>
        /// Settlement type from the tagged FO rate object, defaulting to C when the segment has
        /// none. The delivery properties below act only on P.
        /// </summary>
        public string Settype
        {
            get
            {
                string sett = "C";
                try
                {
                    if (Segment == "NSEFO" && _nseforate != null)
                    {
                        sett = _nseforate.SettType;
                    }
                    else if (Segment == "BSEFO" && _bseforate != null)
                    {
                        sett = _bseforate.SettType;
                    }
                    else if (Segment == "MCXFO" && _mcxforate != null)
                    {
                        sett = _mcxforate.SettType;
                    }
                    else sett = "C";
                }
                catch (Exception ex)
                {
                    RMS.Logs.LogWriter.Log(ex);
                }
                return sett;
            }
        }
        /// <summary>
        /// Margin on long stock options that end in the money on the expiry listed in dlmarginrate
        /// for the business date. It is StrikePrice * NetQty * VarRate * dmrate / 100. For example,
        /// strike 500, quantity 1000, VarRate 20 and dmrate 25 give 500 * 1000 * 5 = 2,500,000.
        /// Calls count when the cash Ltp is above the strike, puts when it is below. Any other case
        /// gives 0.
        /// </summary>
        public double DeliveryMargin
        {
            get
            {
                double dmrate = 0d;
                if (_nseeqrate == null) return 0d;
                try
                {
                    if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "CE" && this.Settype == "P" && RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this._nseeqrate.Ltp - this.StrikePrice) > 0)
                            {
                                dmrate = this.StrikePrice * this.NetQty * (this._nseeqrate.VarRate * RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].dmrate / 100);

                            }
                        }
                    }
                    else if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "PE" && this.Settype == "P" &&
                     RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this.StrikePrice - this._nseeqrate.Ltp) > 0)
                            {
                                dmrate = this.StrikePrice * this.NetQty * (this._nseeqrate.VarRate * RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].dmrate / 100);
                            }
                        }
                    }
                    else
                        dmrate = 0d;
                }
                catch (Exception ex)
                {
                    RMS.Logs.LogWriter.Log(ex);
                }
                return dmrate;
            }
        }
        /// <summary>
        /// The same gates as DeliveryMargin, returning only VarRate * dmrate / 100 without strike
        /// and quantity; VarRate 20 and dmrate 25 give 5.
        /// </summary>
        public double DeliveryMarginRate
        {
            get
            {
                double dmrate = 0d;
                if (_nseeqrate == null) return 0d;
                try
                {
                    if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "CE" && this.Settype == "P" && RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this._nseeqrate.Ltp - this.StrikePrice) > 0)
                            {
                                dmrate = this._nseeqrate.VarRate * RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].dmrate / 100;

                            }
                        }
                    }
                    else if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "PE" && this.Settype == "P" &&
                     RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this.StrikePrice - this._nseeqrate.Ltp) > 0)
                            {
                                dmrate = this._nseeqrate.VarRate * RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].dmrate / 100;
                            }
                        }
                    }
                    else
                        dmrate = 0d;
                }
                catch (Exception ex)
                {
                    RMS.Logs.LogWriter.Log(ex);
                }
                return dmrate;
            }
        }
        /// <summary>
        /// Stock contracts expiring on the listed date that would settle physically. Futures return
        /// NetQty with its sign, in-the-money calls return NetQty, and in-the-money puts return
        /// -NetQty, so a long put of 500 gives -500. Unlike DeliveryMargin, short options count
        /// here as well.
        /// </summary>
        public int PotentialDeliverable
        {
            get
            {
                int qty = 0;
                if (_nseeqrate == null) return 0;
                try
                {
                    if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && OptionType == "FX" && this.Settype == "P" &&
                        RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            qty = this.NetQty;
                        }
                    }
                    else if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && OptionType == "CE" && this.Settype == "P" &&
                        RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this._nseeqrate.Ltp - this.StrikePrice) > 0)
                            {
                                qty = this.NetQty;
                            }
                        }
                    }
                    else if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && OptionType == "PE" && this.Settype == "P" &&
                    RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this.StrikePrice - this._nseeqrate.Ltp) > 0)
                            {
                                qty = this.NetQty * -1;
                            }
                        }
                    }
                    else
                        qty = 0;
                }
                catch (Exception ex)
                {
                    RMS.Logs.LogWriter.Log(ex);
                }
                return qty;
            }
        }

        /// <summary>
        /// Counts only long in-the-money options, calls above the strike and puts below it,
        /// expiring on the listed date, and returns their NetQty.
        /// </summary>
        public int LongIntheMoney
        {
            get
            {
                int qty = 0;
                if (_nseeqrate == null) return 0;
                try
                {
                    if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "CE" && this.Settype == "P" && RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this._nseeqrate.Ltp - this.StrikePrice) > 0)
                            {
                                qty = this.NetQty;

                            }
                        }
                    }
                    else if (Segment == "NSEFO" && InstrumentType.Substring(3, 3) == "STK" && NetQty > 0 && OptionType == "PE" && this.Settype == "P" &&
                     RMS.Global.Variables.dlmarginrate.ContainsKey(RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")))
                    {

                        if (RMS.Global.Variables.dlmarginrate[RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy")].EXPDATE.Date == this.ExpiryDate.Date)
                        {
                            if ((this.StrikePrice - this._nseeqrate.Ltp) > 0)
                            {
                                qty = this.NetQty;
                            }
                        }
                    }
                    else
                        qty = 0;
                }
                catch (Exception ex)
                {
                    RMS.Logs.LogWriter.Log(ex);
                }
                return qty;
            }
        }
        /// <summary>
        /// Compares the old and new price. Callers must invoke it before assigning the new Ltp, as
        /// every price handler does.
        /// </summary>
        private void FlagChange(double nPreMTM, double nCurMTM)
        {
            if (Flags == string.Empty)
            {
                this.Flags = "N";
                return;
            }
            try
            {
                if (nPreMTM > nCurMTM)
                {
                    this.Flags = "D";
                }
                else if (nPreMTM < nCurMTM)
                {
                    this.Flags = "U";
                }
                else
                {
                    this.Flags = "N";
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        #endregion

        #region Event Arguments

        #region RATE BINDING
        /// <summary>
        /// Each Tag method stores the rate object and adds this position's handler to its price
        /// event. Nothing here removes the handler, so tagging the same rate twice runs the handler
        /// twice per tick.
        /// </summary>
        public void TagBSEFORate(ref RMS.Rate.BSEFORate rate)
        {
            try
            {
                if (rate != null)
                {
                    _bseforate = rate;
                    _bseforate.LTPChangeHandler += new RMS.Rate.BSEFOLTPChangeEventHandler(this.OnBSEFOLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagNSEFORate(ref RMS.Rate.NSEFORate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nseforate = rate;
                    _nseforate.LTPChangeHandler += new RMS.Rate.NSEFOLTPChangeEventHandler(this.OnNSEFOLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Subscribes OnNSEFOfuterLtpChange, so price changes of the related future update
        /// futererate only. The object is stored in _nseforate.
        /// </summary>
        public void TagNSEFOfuterRate(ref RMS.Rate.NSEFORate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nseforate = rate;
                    _nseforate.LTPChangeHandler += new RMS.Rate.NSEFOLTPChangeEventHandler(this.OnNSEFOfuterLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Only records the future's price; no MTM depends on it here.
        /// </summary>
        public void OnNSEFOfuterLtpChange(object sender, NSEFOLTPChangeEventArgs e)
        {
            try
            {
                this.futererate = e.LTP;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void TagBSEEQRate(ref RMS.Rate.BSEEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _bseeqrate = rate;
                    _bseeqrate.LTPChangeHandler += new RMS.Rate.BSEEQLTPChangeEventHandler(this.OnBSEEQLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagNSEEQRate(ref RMS.Rate.NSEEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nseeqrate = rate;
                    _nseeqrate.LTPChangeHandler += new RMS.Rate.NSEEQLTPChangeEventHandler(this.OnNSEEQLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagMCXEQRate(ref RMS.Rate.MCXEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _mcxeqrate = rate;
                    _mcxeqrate.LTPChangeHandler += new RMS.Rate.MCXEQLTPChangeEventHandler(this.OnMCXEQLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagMCXRate(ref RMS.Rate.MCXRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _mcxrate = rate;
                    _mcxrate.LTPChangeHandler += new RMS.Rate.MCXLTPChangeEventHandler(this.OnMCXLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// MCX positions keep quantities unscaled by lot size, so MTM, day MTM and
        /// brought-forward-day MTM all multiply by Comultiplier and LotSize. For example, 2 at 500
        /// with multiplier 10 and lot 1 gives 10000 plus NetValue.
        /// </summary>
        public void OnMCXLtpChange(object sender, MCXLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + DayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                // NetChange is ((PreLtp - Ltp) / PreLtp) * -100, the percent move. PreLtp 200 and
                // Ltp 210 give 5, and the value is skipped while PreLtp is 0.
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void TagNCDEXRate(ref RMS.Rate.NCDEXRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _ncdexrate = rate;
                    _ncdexrate.LTPChangeHandler += new RMS.Rate.NCDEXLTPChangeEventHandler(this.OnncdexLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// NCDEX quantities are already units, so LotSize is left out of every MTM term.
        /// </summary>
        public void OnncdexLtpChange(object sender, NCDEXLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier) + NetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier) + DayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagNSECDRate(ref RMS.Rate.NSECDRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nsecdrate = rate;
                    _nsecdrate.LTPChangeHandler += new RMS.Rate.NSECDLTPChangeEventHandler(this.OnNSECDLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Currency handlers add the raw net values, matching the raw fields AddTrade maintains for
        /// these segments.
        /// </summary>
        public void OnNSECDLtpChange(object sender, NSECDLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void TagMCXCDRate(ref RMS.Rate.MCXCDRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _mcxcdrate = rate;
                    _mcxcdrate.LTPChangeHandler += new RMS.Rate.MCXCDLTPChangeEventHandler(this.OnMCXCDLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void TagDGCXRate(ref RMS.Rate.DgcxRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _dgcxrate = rate;
                    _dgcxrate.LTPChangeHandler += new RMS.Rate.DGCXLTPChangeEventHandler(this.onDGCXLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// DGCX uses the full lot-size-and-multiplier formula with the scaled net values.
        /// </summary>
        void onDGCXLtpChange(object sender, RMS.Rate.DGCXLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + DayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void TagBSECDRate(ref RMS.Rate.BSECDRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _bsecdrate = rate;
                    _bsecdrate.LTPChangeHandler += new RMS.Rate.BSECDLTPChangeEventHandler(this.OnBSECDLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagBSECOMRate(ref RMS.Rate.BSECOMRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _bsecomrate = rate;
                    _bsecomrate.LTPChangeHandler += new RMS.Rate.BSECOMLTPChangeEventHandler(this.OnBSECOMLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagNSECOMRate(ref RMS.Rate.NSECOMRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nsecomrate = rate;
                    _nsecomrate.LTPChangeHandler += new RMS.Rate.NSECOMLTPChangeEventHandler(this.OnNSECOMLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// The COM segments share the currency formula with raw net values.
        /// </summary>
        public void OnBSECOMLtpChange(object sender, BSECOMLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void OnNSECOMLtpChange(object sender, NSECOMLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void TagMCXFORate(ref RMS.Rate.MCXFORate rate)
        {
            try
            {
                if (rate != null)
                {
                    _mcxforate = rate;
                    _mcxforate.LTPChangeHandler += new RMS.Rate.MCXFOLTPChangeEventHandler(this.OnMCXFOLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }


        public void OnMCXCDLtpChange(object sender, MCXCDLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void OnBSECDLtpChange(object sender, BSECDLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// MCXFO quantities are already multiplied by LotSize, so MTM is quantity times price, as
        /// for NSEFO and BSEFO.
        /// </summary>
        public void OnMCXFOLtpChange(object sender, MCXFOLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nMTM = (NetQty * Ltp) + NetValue;
                _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        public void OnBSEFOLtpChange(object sender, BSEFOLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                _nMTM = (NetQty * Ltp) + NetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Day and brought-forward-day MTM come before the total MTM. None of the three depends on
        /// another, so the order does not change the results.
        /// </summary>
        public void OnNSEFOLtpChange(object sender, NSEFOLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(this._nLtp, e.LTP);
                this.Ltp = e.LTP;
                _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
                _nMTM = (NetQty * Ltp) + NetValue;
                if (PreLtp != 0)
                {
                    _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                }
                // The NSEFO feed also carries open interest and day OHLC and volume, copied for
                // display. The other segments' handlers do not set these.
                this.Openintrest = e.Openintrest;
                this.DayClose = e.DayClose;
                this.DayHigh = e.DayHigh;
                this.DayLow = e.DayLow;
                this.DayOpen = e.DayOpen;
                this.TotalTradedVolume = (decimal)e.TotalTradedVolume;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// SpotMTM reads SpotLtp back through the getter, so for index contracts it uses the index
        /// value rather than e.LTP.
        /// </summary>
        public void OnNSEEQLtpChange(object sender, NSEEQLTPChangeEventArgs e)
        {
            try
            {
                this.SpotLtp = e.LTP;
                this._nSpotMTM = (NetQty * SpotLtp) + NetValue;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void OnMCXEQLtpChange(object sender, MCXEQLTPChangeEventArgs e)
        {
            try
            {
                this.SpotLtp = e.LTP;
                this._nSpotMTM = (NetQty * SpotLtp) + NetValue;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public void OnBSEEQLtpChange(object sender, BSEEQLTPChangeEventArgs e)
        {
            try
            {
                this.SpotLtp = e.LTP;
                this._nSpotMTM = (NetQty * SpotLtp) + NetValue;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// setmtm re-marks from an externally supplied price. NSECD, BSECD and MCXCD prices are divided
        /// by RbiRefRate first, so they are in contract currency like a feed Ltp.
        /// </summary>
        public void setmtm(double ltp)
        {
            if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD")
            {
                Ltp = ltp / RbiRefRate;
            }
            else
            {
                Ltp = ltp;
            }

            // The FO segments use quantity * price. Currency, MCX and commodity segments add the
            // Comultiplier and, where a segment quotes per lot, the LotSize. NCDEX, whose quantities
            // are units, omits LotSize.
            if (this.Segment == "NSEFO")
            {
                this._nMTM = (this.NetQty * this.Ltp) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
            }
            else if (this.Segment == "BSEFO")
            {
                this._nMTM = (this.NetQty * this.Ltp) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
            }
            else if (this.Segment == "MCXFO")
            {
                this._nMTM = (this.NetQty * this.Ltp) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
            }
            else if (this.Segment == "BSECD")
            {
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
            }
            else if (this.Segment == "NSECD")
            {
                if (this.Symbol == "GBPUSD")
                {
                    this.Symbol = "GBPUSD";
                }
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
            }
            else if (this.Segment == "MCXCD")
            {
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
            }
            else if(this.Segment == "MCX")
            {
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
            }
            else if (this.Segment == "NCDEX")
            {
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier) - BfSellPremium;
            }
            else if (this.Segment == "DGCX")
            {
                // DGCX is the last branch. BSECOM, NSECOM and any other segment get only the new
                // Ltp and keep their previous MTM figures.
                this._nMTM = (this.NetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nNetValue;
                this._nDayMTM = (this.DayNetQty * this.Ltp * this.Comultiplier * this.LotSize) + this._nDayNetValue;
                _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
            }
        }

        #endregion

        /// <summary>
        /// Folds one trade into the totals. sSegment chooses the trade type, and obj must be that
        /// type, or the cast throws and the catch logs it. A positive quantity is a buy and a
        /// negative one a sell; zero changes nothing. A trade marked MODI subtracts instead of
        /// adds. PS03 trades set the brought-forward fields instead of the day ones. Net figures
        /// and MTM are then recomputed at the current Ltp, and OnTradeAdd is raised.
        /// </summary>
        public void AddTrade(object obj, string sSegment)
        {
            // Only trades for the same position wait on each other; different positions update in
            // parallel.
            lock (clntlock1)
            {
                NSEFOTrade nsefoTrd = null;
                BSEFOTrade bsefoTrd = null;
                MCXTrade mcxTrd = null;
                NCDEXTrade ncdexTrd = null;
                NSECDTrade nsecdTrd = null;
                MCXCDTrade mcxcdTrd = null;
                BSECDTrade bsecdTrd = null;
                MCXFOTrade mcxfoTrd = null;
                DGCXTrade dgcxTrd = null;
                NSECOMTrade nsecomTrd = null;
                BSECOMTrade bsecomTrd = null;

                try
                {
                    if (sSegment == "NSEFO")
                    {
                        nsefoTrd = (NSEFOTrade)obj;
                        // MODI reverses an earlier trade by subtracting its quantity and value
                        // from the side given by the sign.
                        if (nsefoTrd.Modify == "MODI")
                        {
                            if (nsefoTrd.Quantity > 0)
                            {
                                BuyQty -= nsefoTrd.Quantity;
                                BuyValue -= nsefoTrd.Quantity * nsefoTrd.MarketRate;
                            }
                            else if (nsefoTrd.Quantity < 0)
                            {
                                SellQty -= Math.Abs(nsefoTrd.Quantity);
                                SellValue -= nsefoTrd.MarketRate * Math.Abs(nsefoTrd.Quantity);
                            }
                        }
                        else
                        {
                            if (nsefoTrd.Quantity > 0)
                            {
                                BuyQty += nsefoTrd.Quantity;
                                BuyValue += nsefoTrd.Quantity * nsefoTrd.MarketRate;
                            }
                            else if (nsefoTrd.Quantity < 0)
                            {
                                SellQty += Math.Abs(nsefoTrd.Quantity);
                                SellValue += Math.Abs(nsefoTrd.Quantity) * nsefoTrd.MarketRate;
                            }
                        }
                        // Net quantity and value are rebuilt from the cumulative sides, so
                        // repeated trades never drift from BuyQty - SellQty.
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        // AddTrade does not change Ltp, so NetChange is only refreshed against the
                        // existing price.
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }

                        // A PS03 trade copies the new totals into the brought-forward fields and
                        // leaves the day counters untouched. BfRate becomes PreLtp when
                        // NetPositionAvgRate is off. When NetPositionAvgRate and
                        // NetOpPositionAvgRate are both on, only futures get PreLtp. In every
                        // other case BfRate keeps its value.
                        if (nsefoTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            // Day counters follow the same add or reverse rule as the totals, but
                            // only for trades that are not PS03.
                            if (nsefoTrd.Modify == "MODI")
                            {
                                if (nsefoTrd.Quantity > 0)
                                {
                                    DayBuyQty -= nsefoTrd.Quantity;
                                    DayBuyValue -= nsefoTrd.Quantity * nsefoTrd.MarketRate;
                                }
                                else if (nsefoTrd.Quantity < 0)
                                {
                                    DaySellQty -= Math.Abs(nsefoTrd.Quantity);
                                    DaySellValue -= Math.Abs(nsefoTrd.Quantity) * nsefoTrd.MarketRate;
                                }
                            }
                            else
                            {
                                if (nsefoTrd.Quantity > 0)
                                {
                                    DayBuyQty += nsefoTrd.Quantity;
                                    DayBuyValue += nsefoTrd.Quantity * nsefoTrd.MarketRate;
                                }
                                else if (nsefoTrd.Quantity < 0)
                                {
                                    DaySellQty += Math.Abs(nsefoTrd.Quantity);
                                    DaySellValue += Math.Abs(nsefoTrd.Quantity) * nsefoTrd.MarketRate;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;
                        }

                        // All three MTM figures are recomputed after every trade, so a PS03 load
                        // also refreshes day MTM from unchanged day counters.
                        _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
                        _nMTM = (NetQty * Ltp) + NetValue;

                        // If cSegmentInfo lacks the segment, the lookup throws after the totals
                        // are updated. The catch then skips OnTradeAdd and chargesapply for this
                        // trade.
                        if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["NSEFO"].sttdel * Math.Abs(this.DaySellValue);
                        }
                        else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["NSEFO"].sttjob * Math.Abs(this.DaySellValue);
                        }


                        // The trade is passed by reference in the event arguments so subscribers
                        // can see it.
                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "BSEFO")
                    {
                        // BSEFO follows the NSEFO steps exactly, reading STT rates from its own
                        // segment entry.
                        bsefoTrd = (BSEFOTrade)obj;
                        if (bsefoTrd.Modify == "MODI")
                        {
                            if (bsefoTrd.Quantity > 0)
                            {
                                BuyQty -= bsefoTrd.Quantity;
                                BuyValue -= bsefoTrd.Quantity * bsefoTrd.MarketRate;
                            }
                            else if (bsefoTrd.Quantity < 0)
                            {
                                SellQty -= Math.Abs(bsefoTrd.Quantity);
                                SellValue -= bsefoTrd.MarketRate * Math.Abs(bsefoTrd.Quantity);
                            }
                        }
                        else
                        {
                            if (bsefoTrd.Quantity > 0)
                            {
                                BuyQty += bsefoTrd.Quantity;
                                BuyValue += bsefoTrd.Quantity * bsefoTrd.MarketRate;
                            }
                            else if (bsefoTrd.Quantity < 0)
                            {
                                SellQty += Math.Abs(bsefoTrd.Quantity);
                                SellValue += Math.Abs(bsefoTrd.Quantity) * bsefoTrd.MarketRate;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }

                        if (bsefoTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (bsefoTrd.Modify == "MODI")
                            {
                                if (bsefoTrd.Quantity > 0)
                                {
                                    DayBuyQty -= bsefoTrd.Quantity;
                                    DayBuyValue -= bsefoTrd.Quantity * bsefoTrd.MarketRate;
                                }
                                else if (bsefoTrd.Quantity < 0)
                                {
                                    DaySellQty -= Math.Abs(bsefoTrd.Quantity);
                                    DaySellValue -= Math.Abs(bsefoTrd.Quantity) * bsefoTrd.MarketRate;
                                }
                            }
                            else
                            {
                                if (bsefoTrd.Quantity > 0)
                                {
                                    DayBuyQty += bsefoTrd.Quantity;
                                    DayBuyValue += bsefoTrd.Quantity * bsefoTrd.MarketRate;
                                }
                                else if (bsefoTrd.Quantity < 0)
                                {
                                    DaySellQty += Math.Abs(bsefoTrd.Quantity);
                                    DaySellValue += Math.Abs(bsefoTrd.Quantity) * bsefoTrd.MarketRate;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;
                        }

                        _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;
                        _nMTM = (NetQty * Ltp) + NetValue;

                        if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["BSEFO"].sttdel * Math.Abs(this.DaySellValue);
                        }
                        else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["BSEFO"].sttjob * Math.Abs(this.DaySellValue);
                        }

                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "MCXFO")
                    {
                        // MCXFO trade quantities are scaled by LotSize into Qty and value. For
                        // example, 2 bought at 50 with lot size 100 give BuyUnit 2, BuyQty 200 and
                        // BuyValue 10000. MTM can then use quantity times price.
                        mcxfoTrd = (MCXFOTrade)obj;
                        if (mcxfoTrd.Modify == "MODI")
                        {
                            if (mcxfoTrd.Quantity > 0)
                            {
                                BuyUnit -= mcxfoTrd.Quantity;
                                BuyQty -= (mcxfoTrd.Quantity * LotSize);
                                BuyValue -= (mcxfoTrd.Quantity * LotSize * mcxfoTrd.MarketRate);
                            }
                            else if (mcxfoTrd.Quantity < 0)
                            {
                                SellUnit -= Math.Abs(mcxfoTrd.Quantity);
                                SellQty -= Math.Abs(mcxfoTrd.Quantity) * LotSize;
                                SellValue -= (Math.Abs(mcxfoTrd.Quantity) * LotSize * mcxfoTrd.MarketRate);
                            }
                        }
                        else
                        {
                            if (mcxfoTrd.Quantity > 0)
                            {
                                BuyUnit += mcxfoTrd.Quantity;
                                BuyQty += (mcxfoTrd.Quantity * LotSize);
                                BuyValue += (mcxfoTrd.Quantity * LotSize * mcxfoTrd.MarketRate);
                            }
                            else if (mcxfoTrd.Quantity < 0)
                            {
                                SellUnit += Math.Abs(mcxfoTrd.Quantity);
                                SellQty += (Math.Abs(mcxfoTrd.Quantity) * LotSize);
                                SellValue += (Math.Abs(mcxfoTrd.Quantity) * LotSize * mcxfoTrd.MarketRate);
                            }
                        }
                        NetUnit = BuyUnit - SellUnit;
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }

                        if (mcxfoTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (mcxfoTrd.Modify == "MODI")
                            {
                                if (mcxfoTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= mcxfoTrd.Quantity;
                                    DayBuyQty -= (mcxfoTrd.Quantity * LotSize);
                                    DayBuyValue -= (mcxfoTrd.Quantity * LotSize * mcxfoTrd.MarketRate);
                                }
                                else if (mcxfoTrd.Quantity < 0)
                                {
                                    DaySellUnit -= Math.Abs(mcxfoTrd.Quantity);
                                    DaySellQty -= (Math.Abs(mcxfoTrd.Quantity) * LotSize);
                                    DaySellValue -= (Math.Abs(mcxfoTrd.Quantity) * LotSize * mcxfoTrd.MarketRate);
                                }
                            }
                            else
                            {
                                if (mcxfoTrd.Quantity > 0)
                                {
                                    DayBuyUnit += mcxfoTrd.Quantity;
                                    DayBuyQty += (mcxfoTrd.Quantity * LotSize);
                                    DayBuyValue += (mcxfoTrd.Quantity * LotSize * mcxfoTrd.MarketRate);
                                }
                                else if (mcxfoTrd.Quantity < 0)
                                {
                                    DaySellUnit += Math.Abs(mcxfoTrd.Quantity);
                                    DaySellQty += (Math.Abs(mcxfoTrd.Quantity) * LotSize);
                                    DaySellValue += (Math.Abs(mcxfoTrd.Quantity) * LotSize * mcxfoTrd.MarketRate);
                                }
                            }

                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;
                        }

                        _nMTM = (NetQty * Ltp) + NetValue;
                        _nDayMTM = (DayNetQty * Ltp) + DayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp) - BfSellPremium;

                        if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["MCXFO"].sttdel * Math.Abs(this.DaySellValue);
                        }
                        else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                        {
                            this.STT = Variables.cSegmentInfo["MCXFO"].sttjob * Math.Abs(this.DaySellValue);
                        }

                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "MCX")
                    {
                        // MCX keeps the trade quantity in Qty and puts quantity times LotSize in
                        // Unit. Value includes Comultiplier and LotSize, so 3 bought at 400 with
                        // lot 10 and multiplier 1 give BuyQty 3, BuyUnit 30 and BuyValue 12000.
                        mcxTrd = (MCXTrade)obj;
                        if (mcxTrd.Modify == "MODI")
                        {
                            if (mcxTrd.Quantity > 0)
                            {
                                BuyUnit -= (mcxTrd.Quantity * LotSize);
                                BuyQty -= mcxTrd.Quantity;
                                BuyValue -= (mcxTrd.Quantity * mcxTrd.MarketRate * Comultiplier * LotSize);
                            }
                            else if (mcxTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(mcxTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(mcxTrd.Quantity);
                                SellValue -= (Math.Abs(mcxTrd.Quantity) * mcxTrd.MarketRate * Comultiplier * LotSize);
                            }
                        }
                        else
                        {
                            if (mcxTrd.Quantity > 0)
                            {
                                BuyUnit += (mcxTrd.Quantity * LotSize);
                                BuyQty += mcxTrd.Quantity;
                                BuyValue += (mcxTrd.Quantity * mcxTrd.MarketRate * Comultiplier * LotSize);
                            }
                            else if (mcxTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(mcxTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(mcxTrd.Quantity);
                                SellValue += (Math.Abs(mcxTrd.Quantity) * mcxTrd.MarketRate * Comultiplier * LotSize);
                            }
                        }
                        NetUnit = BuyUnit - SellUnit;
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }

                        if (mcxTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (mcxTrd.Modify == "MODI")
                            {
                                if (mcxTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (mcxTrd.Quantity * LotSize);
                                    DayBuyQty -= mcxTrd.Quantity;
                                    DayBuyValue -= (mcxTrd.Quantity * mcxTrd.MarketRate * Comultiplier * LotSize);
                                }
                                else if (mcxTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(mcxTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(mcxTrd.Quantity);
                                    DaySellValue -= (Math.Abs(mcxTrd.Quantity) * mcxTrd.MarketRate * Comultiplier * LotSize);
                                }
                            }
                            else
                            {
                                if (mcxTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (mcxTrd.Quantity * LotSize);
                                    DayBuyQty += mcxTrd.Quantity;
                                    DayBuyValue += (mcxTrd.Quantity * mcxTrd.MarketRate * Comultiplier * LotSize);
                                }
                                else if (mcxTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(mcxTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(mcxTrd.Quantity);
                                    DaySellValue += (Math.Abs(mcxTrd.Quantity) * mcxTrd.MarketRate * Comultiplier * LotSize);
                                }
                            }

                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;

                            _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + DayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }

                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + DayNetValue;

                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;

                        // MCX, NCDEX and the COM segments charge STT only for symbols in
                        // cCttMaster. For any other symbol STT is reset to 0.
                        if (Variables.cCttMaster != null && Variables.cCttMaster.ContainsKey(Segment + Symbol))
                        {
                            if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["MCX"].sttdel * Math.Abs(this.DaySellValue);
                            }
                            else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["MCX"].sttjob * Math.Abs(this.DaySellValue);
                            }
                        }
                        else { this.STT = 0; }
                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "NCDEX")
                    {
                        // NCDEX trade quantities are units. Unit is quantity divided by LotSize in
                        // integer arithmetic, so 25 with lot 10 adds 2 and the remainder is
                        // dropped.
                        ncdexTrd = (NCDEXTrade)obj;
                        if (ncdexTrd.Modify == "MODI")
                        {
                            if (ncdexTrd.Quantity > 0)
                            {
                                BuyUnit -= (ncdexTrd.Quantity / LotSize);
                                BuyQty -= ncdexTrd.Quantity;
                                BuyValue -= ncdexTrd.Quantity * ncdexTrd.MarketRate * Comultiplier;
                            }
                            else if (ncdexTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(ncdexTrd.Quantity) / LotSize);
                                SellQty -= Math.Abs(ncdexTrd.Quantity);
                                SellValue -= (Math.Abs(ncdexTrd.Quantity) * ncdexTrd.MarketRate * Comultiplier);
                            }
                        }
                        else
                        {
                            if (ncdexTrd.Quantity > 0)
                            {
                                BuyUnit += (ncdexTrd.Quantity / LotSize);
                                BuyQty += ncdexTrd.Quantity;
                                BuyValue += (ncdexTrd.Quantity * ncdexTrd.MarketRate * Comultiplier);
                            }
                            else if (ncdexTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(ncdexTrd.Quantity) / LotSize);
                                SellQty += Math.Abs(ncdexTrd.Quantity);
                                SellValue += Math.Abs(ncdexTrd.Quantity) * ncdexTrd.MarketRate * Comultiplier;
                            }
                        }
                        NetUnit = BuyUnit - SellUnit;
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier) + NetValue;
                        if (ncdexTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (ncdexTrd.Modify == "MODI")
                            {
                                if (ncdexTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (ncdexTrd.Quantity / LotSize);
                                    DayBuyQty -= ncdexTrd.Quantity;
                                    DayBuyValue -= ncdexTrd.Quantity * ncdexTrd.MarketRate * Comultiplier;
                                }
                                else if (ncdexTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(ncdexTrd.Quantity) / LotSize);
                                    DaySellQty -= Math.Abs(ncdexTrd.Quantity);
                                    DaySellValue -= (Math.Abs(ncdexTrd.Quantity) * ncdexTrd.MarketRate * Comultiplier);
                                }
                            }
                            else
                            {
                                if (ncdexTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (ncdexTrd.Quantity / LotSize);
                                    DayBuyQty += ncdexTrd.Quantity;
                                    DayBuyValue += (ncdexTrd.Quantity * ncdexTrd.MarketRate * Comultiplier);
                                }
                                else if (ncdexTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(ncdexTrd.Quantity) / LotSize);
                                    DaySellQty += Math.Abs(ncdexTrd.Quantity);
                                    DaySellValue += (Math.Abs(ncdexTrd.Quantity) * ncdexTrd.MarketRate * Comultiplier);
                                }
                            }
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;
                            _nDayMTM = (DayNetQty * Ltp * Comultiplier) + DayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier) - BfSellPremium;
                        }


                        _nMTM = (NetQty * Ltp * Comultiplier) + NetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier) + DayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier) - BfSellPremium;

                        if (Variables.cCttMaster != null && Variables.cCttMaster.ContainsKey(Segment + Symbol))
                        {
                            if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["NCDEX"].sttdel * Math.Abs(this.DaySellValue);
                            }
                            else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["NCDEX"].sttjob * Math.Abs(this.DaySellValue);
                            }
                        }
                        else { this.STT = 0; }


                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "NSECD")
                    {
                        // Currency segments update the raw value fields directly, so their totals
                        // stay unscaled whatever RbiRefRate is. MTM adds raw NetValue to quantity
                        // * Ltp * Comultiplier * LotSize.
                        nsecdTrd = (NSECDTrade)obj;

                        if (nsecdTrd.Modify == "MODI")
                        {
                            if (nsecdTrd.Quantity > 0)
                            {
                                BuyUnit -= (nsecdTrd.Quantity * LotSize);
                                BuyQty -= nsecdTrd.Quantity;
                                _nBuyValue -= nsecdTrd.Quantity * nsecdTrd.MarketRate * Comultiplier * LotSize;
                            }
                            else if (nsecdTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(nsecdTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(nsecdTrd.Quantity);
                                _nSellValue -= (Math.Abs(nsecdTrd.Quantity) * nsecdTrd.MarketRate * Comultiplier * LotSize);
                            }
                        }
                        else
                        {
                            if (nsecdTrd.Quantity > 0)
                            {
                                BuyUnit += (nsecdTrd.Quantity * LotSize);
                                BuyQty += nsecdTrd.Quantity;
                                _nBuyValue += nsecdTrd.Quantity * nsecdTrd.MarketRate * Comultiplier * LotSize;
                            }
                            else if (nsecdTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(nsecdTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(nsecdTrd.Quantity);
                                _nSellValue += (Math.Abs(nsecdTrd.Quantity) * nsecdTrd.MarketRate * Comultiplier * LotSize);
                            }
                        }
                        NetUnit = BuyUnit - SellUnit;
                        NetQty = BuyQty - SellQty;
                        _nNetValue = (_nSellValue - _nBuyValue);
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        // The brought-forward values are copied from the raw fields, unlike the FO
                        // segments, which copy scaled properties.
                        if (nsecdTrd.TrnSource == "PS03")
                        {
                            this._nBfBuyValue = this._nBuyValue;
                            this._nBfSellValue = this._nSellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (nsecdTrd.Modify == "MODI")
                            {
                                if (nsecdTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (nsecdTrd.Quantity * LotSize);
                                    DayBuyQty -= nsecdTrd.Quantity;
                                    _nDayBuyValue -= nsecdTrd.Quantity * nsecdTrd.MarketRate * Comultiplier * LotSize;
                                }
                                else if (nsecdTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(nsecdTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(nsecdTrd.Quantity);
                                    _nDaySellValue -= (Math.Abs(nsecdTrd.Quantity) * nsecdTrd.MarketRate * Comultiplier * LotSize);
                                }
                            }
                            else
                            {
                                if (nsecdTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (nsecdTrd.Quantity * LotSize);
                                    DayBuyQty += nsecdTrd.Quantity;
                                    _nDayBuyValue += nsecdTrd.Quantity * nsecdTrd.MarketRate * Comultiplier * LotSize;
                                }
                                else if (nsecdTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(nsecdTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(nsecdTrd.Quantity);
                                    _nDaySellValue += (Math.Abs(nsecdTrd.Quantity) * nsecdTrd.MarketRate * Comultiplier * LotSize);
                                }
                            }
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            DayNetQty = DayBuyQty - DaySellQty;
                            _nDayNetValue = (_nDaySellValue - _nDayBuyValue);
                            _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }


                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "MCXCD")
                    {
                        // MCXCD follows the NSECD rules with raw fields and lot-size scaling in
                        // value and MTM.
                        mcxcdTrd = (MCXCDTrade)obj;
                        if (mcxcdTrd.Modify == "MODI")
                        {
                            if (mcxcdTrd.Quantity > 0)
                            {
                                BuyUnit -= (mcxcdTrd.Quantity * LotSize);
                                BuyQty -= mcxcdTrd.Quantity;
                                _nBuyValue -= mcxcdTrd.Quantity * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (mcxcdTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(mcxcdTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(mcxcdTrd.Quantity);
                                _nSellValue -= Math.Abs(mcxcdTrd.Quantity) * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        else
                        {
                            if (mcxcdTrd.Quantity > 0)
                            {
                                BuyUnit += (mcxcdTrd.Quantity * LotSize);
                                BuyQty += mcxcdTrd.Quantity;
                                _nBuyValue += mcxcdTrd.Quantity * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (mcxcdTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(mcxcdTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(mcxcdTrd.Quantity);
                                _nSellValue += Math.Abs(mcxcdTrd.Quantity) * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        _nNetValue = (_nSellValue - _nBuyValue);
                        NetUnit = BuyUnit - SellUnit;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        if (mcxcdTrd.TrnSource == "PS03")
                        {
                            this._nBfBuyValue = this._nBuyValue;
                            this._nBfSellValue = this._nSellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (mcxcdTrd.Modify == "MODI")
                            {
                                if (mcxcdTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (mcxcdTrd.Quantity * LotSize);
                                    DayBuyQty -= mcxcdTrd.Quantity;
                                    _nDayBuyValue -= mcxcdTrd.Quantity * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (mcxcdTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(mcxcdTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(mcxcdTrd.Quantity);
                                    _nDaySellValue -= Math.Abs(mcxcdTrd.Quantity) * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            else
                            {
                                if (mcxcdTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (mcxcdTrd.Quantity * LotSize);
                                    DayBuyQty += mcxcdTrd.Quantity;
                                    _nDayBuyValue += mcxcdTrd.Quantity * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (mcxcdTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(mcxcdTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(mcxcdTrd.Quantity);
                                    _nDaySellValue += Math.Abs(mcxcdTrd.Quantity) * mcxcdTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            _nDayNetValue = (_nDaySellValue - _nDayBuyValue);
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }

                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "BSECD")
                    {
                        // BSECD follows the same raw-field rules.
                        bsecdTrd = (BSECDTrade)obj;
                        if (bsecdTrd.Symbol == "EURUSD")
                        {
                            bsecdTrd.Symbol = "EURUSD";
                        }
                        if (bsecdTrd.Modify == "MODI")
                        {
                            if (bsecdTrd.Quantity > 0)
                            {
                                BuyUnit -= (bsecdTrd.Quantity * LotSize);
                                BuyQty -= bsecdTrd.Quantity;
                                _nBuyValue -= bsecdTrd.Quantity * bsecdTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (bsecdTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(bsecdTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(bsecdTrd.Quantity);
                                _nSellValue -= Math.Abs(bsecdTrd.Quantity) * bsecdTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        else
                        {
                            if (bsecdTrd.Quantity > 0)
                            {
                                BuyUnit += (bsecdTrd.Quantity * LotSize);
                                BuyQty += bsecdTrd.Quantity;
                                _nBuyValue += bsecdTrd.Quantity * bsecdTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (bsecdTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(bsecdTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(bsecdTrd.Quantity);
                                _nSellValue += Math.Abs(bsecdTrd.Quantity) * bsecdTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        _nNetValue = (_nSellValue - _nBuyValue);
                        NetUnit = BuyUnit - SellUnit;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        if (bsecdTrd.TrnSource == "PS03")
                        {
                            this._nBfBuyValue = this._nBuyValue;
                            this._nBfSellValue = this._nSellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (bsecdTrd.Modify == "MODI")
                            {
                                if (bsecdTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (bsecdTrd.Quantity * LotSize);
                                    DayBuyQty -= bsecdTrd.Quantity;
                                    _nDayBuyValue -= bsecdTrd.Quantity * bsecdTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (bsecdTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(bsecdTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(bsecdTrd.Quantity);
                                    _nDaySellValue -= Math.Abs(bsecdTrd.Quantity) * bsecdTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            else
                            {
                                if (bsecdTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (bsecdTrd.Quantity * LotSize);
                                    DayBuyQty += bsecdTrd.Quantity;
                                    _nDayBuyValue += bsecdTrd.Quantity * bsecdTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (bsecdTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(bsecdTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(bsecdTrd.Quantity);
                                    _nDaySellValue += Math.Abs(bsecdTrd.Quantity) * bsecdTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            _nDayNetValue = (_nDaySellValue - _nDayBuyValue);
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            _nDayMTM = (DayNetUnit * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }

                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        this.OnTradeAdd(new TradeAddEventArgs(this.Segment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "DGCX")
                    {
                        // DGCX uses the scaled properties. On a PS03 trade BfRate is set to PreLtp
                        // only when NetPositionAvgRate is off; there is no futures-only case here.
                        dgcxTrd = (DGCXTrade)obj;
                        if (dgcxTrd.Modify == "MODI")
                        {
                            if (dgcxTrd.Quantity > 0)
                            {
                                BuyUnit -= (dgcxTrd.Quantity * LotSize);
                                BuyQty -= dgcxTrd.Quantity;
                                BuyValue -= dgcxTrd.Quantity * dgcxTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (dgcxTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(dgcxTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(dgcxTrd.Quantity);
                                SellValue -= Math.Abs(dgcxTrd.Quantity) * dgcxTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        else
                        {
                            if (dgcxTrd.Quantity > 0)
                            {
                                BuyUnit += (dgcxTrd.Quantity * LotSize);
                                BuyQty += dgcxTrd.Quantity;
                                BuyValue += dgcxTrd.Quantity * dgcxTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (dgcxTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(dgcxTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(dgcxTrd.Quantity);
                                SellValue += Math.Abs(dgcxTrd.Quantity) * dgcxTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        NetValue = (SellValue - BuyValue);
                        NetUnit = BuyUnit - SellUnit;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                        if (dgcxTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                        }
                        else
                        {

                            if (dgcxTrd.Modify == "MODI")
                            {
                                if (dgcxTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (dgcxTrd.Quantity * LotSize);
                                    DayBuyQty -= dgcxTrd.Quantity;
                                    DayBuyValue -= dgcxTrd.Quantity * dgcxTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (dgcxTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(dgcxTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(dgcxTrd.Quantity);
                                    DaySellValue -= Math.Abs(dgcxTrd.Quantity) * dgcxTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            else
                            {
                                if (dgcxTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (dgcxTrd.Quantity * LotSize);
                                    DayBuyQty += dgcxTrd.Quantity;
                                    DayBuyValue += dgcxTrd.Quantity * dgcxTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (dgcxTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(dgcxTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(dgcxTrd.Quantity);
                                    DaySellValue += Math.Abs(dgcxTrd.Quantity) * dgcxTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }

                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - DayBuyValue;
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            _nDayMTM = (DayNetUnit * Ltp * Comultiplier * LotSize) + DayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }

                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + DayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        // The event carries sSegment rather than the position's Segment field.
                        this.OnTradeAdd(new TradeAddEventArgs(sSegment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "BSECOM")
                    {
                        // BSECOM updates values through the scaled properties and recomputes
                        // NetValue from the raw fields.
                        bsecomTrd = (BSECOMTrade)obj;
                        if (bsecomTrd.Modify == "MODI")
                        {
                            if (bsecomTrd.Quantity > 0)
                            {
                                BuyUnit -= (bsecomTrd.Quantity * LotSize);
                                BuyQty -= bsecomTrd.Quantity;
                                BuyValue -= bsecomTrd.Quantity * bsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (bsecomTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(bsecomTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(bsecomTrd.Quantity);
                                SellValue -= Math.Abs(bsecomTrd.Quantity) * bsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        else
                        {
                            if (bsecomTrd.Quantity > 0)
                            {
                                BuyUnit += (bsecomTrd.Quantity * LotSize);
                                BuyQty += bsecomTrd.Quantity;
                                BuyValue += bsecomTrd.Quantity * bsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (bsecomTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(bsecomTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(bsecomTrd.Quantity);
                                SellValue += Math.Abs(bsecomTrd.Quantity) * bsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        _nNetValue = (_nSellValue - _nBuyValue);
                        NetUnit = BuyUnit - SellUnit;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        if (bsecomTrd.TrnSource == "PS03")
                        {
                            this._nBfBuyValue = this._nBuyValue;
                            this._nBfSellValue = this._nSellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (bsecomTrd.Modify == "MODI")
                            {
                                if (bsecomTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (bsecomTrd.Quantity * LotSize);
                                    DayBuyQty -= bsecomTrd.Quantity;
                                    DayBuyValue -= bsecomTrd.Quantity * bsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (bsecomTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(bsecomTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(bsecomTrd.Quantity);
                                    DaySellValue -= Math.Abs(bsecomTrd.Quantity) * bsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            else
                            {
                                if (bsecomTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (bsecomTrd.Quantity * LotSize);
                                    DayBuyQty += bsecomTrd.Quantity;
                                    DayBuyValue += bsecomTrd.Quantity * bsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (bsecomTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(bsecomTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(bsecomTrd.Quantity);
                                    DaySellValue += Math.Abs(bsecomTrd.Quantity) * bsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            _nDayNetValue = (_nDaySellValue - _nDayBuyValue);
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            _nDayMTM = (DayNetUnit * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                            _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }

                        _nMTM = (NetQty * Ltp * Comultiplier * LotSize) + _nNetValue;
                        _nDayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + _nDayNetValue;
                        _nBFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        if (Variables.cCttMaster != null && Variables.cCttMaster.ContainsKey(Segment + Symbol))
                        {
                            if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["BSECOM"].sttdel * Math.Abs(this.DaySellValue);
                            }
                            else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["BSECOM"].sttjob * Math.Abs(this.DaySellValue);
                            }
                        }
                        else { this.STT = 0; }

                        this.OnTradeAdd(new TradeAddEventArgs(sSegment, this.PositionType, ref obj));
                    }
                    else if (sSegment == "NSECOM")
                    {
                        // NSECOM writes MTM, DayMTM and BFDayMTM through their setters, which
                        // store the values raw like the direct field writes elsewhere.
                        nsecomTrd = (NSECOMTrade)obj;
                        if (nsecomTrd.Modify == "MODI")
                        {
                            if (nsecomTrd.Quantity > 0)
                            {
                                BuyUnit -= (nsecomTrd.Quantity * LotSize);
                                BuyQty -= nsecomTrd.Quantity;
                                BuyValue -= nsecomTrd.Quantity * nsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (nsecomTrd.Quantity < 0)
                            {
                                SellUnit -= (Math.Abs(nsecomTrd.Quantity) * LotSize);
                                SellQty -= Math.Abs(nsecomTrd.Quantity);
                                SellValue -= Math.Abs(nsecomTrd.Quantity) * nsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        else
                        {
                            if (nsecomTrd.Quantity > 0)
                            {
                                BuyUnit += (nsecomTrd.Quantity * LotSize);
                                BuyQty += nsecomTrd.Quantity;
                                BuyValue += nsecomTrd.Quantity * nsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                            else if (nsecomTrd.Quantity < 0)
                            {
                                SellUnit += (Math.Abs(nsecomTrd.Quantity) * LotSize);
                                SellQty += Math.Abs(nsecomTrd.Quantity);
                                SellValue += Math.Abs(nsecomTrd.Quantity) * nsecomTrd.MarketRate * LotSize * Comultiplier;
                            }
                        }
                        NetQty = BuyQty - SellQty;
                        NetValue = (_nSellValue - BuyValue);
                        NetUnit = BuyUnit - SellUnit;
                        if (PreLtp != 0)
                        {
                            _nNetChange = (((this.PreLtp - Ltp) / PreLtp) * -100);
                        }
                        this.MTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;
                        if (nsecomTrd.TrnSource == "PS03")
                        {
                            this.BfBuyValue = this.BuyValue;
                            this.BfSellValue = this.SellValue;
                            this.BfQty = this.NetQty;
                            if (!RMS.Global.Variables.NetPositionAvgRate)
                            {
                                this.BfRate = PreLtp;
                            }
                            else
                            {
                                if (RMS.Global.Variables.NetPositionAvgRate && RMS.Global.Variables.NetOpPositionAvgRate)
                                {
                                    if (this.OptionType == "FX")
                                    {
                                        this.BfRate = PreLtp;
                                    }
                                }
                            }
                        }
                        else
                        {

                            if (nsecomTrd.Modify == "MODI")
                            {
                                if (nsecomTrd.Quantity > 0)
                                {
                                    DayBuyUnit -= (nsecomTrd.Quantity * LotSize);
                                    DayBuyQty -= nsecomTrd.Quantity;
                                    DayBuyValue -= nsecomTrd.Quantity * nsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (nsecomTrd.Quantity < 0)
                                {
                                    DaySellUnit -= (Math.Abs(nsecomTrd.Quantity) * LotSize);
                                    DaySellQty -= Math.Abs(nsecomTrd.Quantity);
                                    DaySellValue -= Math.Abs(nsecomTrd.Quantity) * nsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            else
                            {
                                if (nsecomTrd.Quantity > 0)
                                {
                                    DayBuyUnit += (nsecomTrd.Quantity * LotSize);
                                    DayBuyQty += nsecomTrd.Quantity;
                                    DayBuyValue += nsecomTrd.Quantity * nsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                                else if (nsecomTrd.Quantity < 0)
                                {
                                    DaySellUnit += (Math.Abs(nsecomTrd.Quantity) * LotSize);
                                    DaySellQty += Math.Abs(nsecomTrd.Quantity);
                                    DaySellValue += Math.Abs(nsecomTrd.Quantity) * nsecomTrd.MarketRate * LotSize * Comultiplier;
                                }
                            }
                            DayNetQty = DayBuyQty - DaySellQty;
                            DayNetValue = DaySellValue - _nDayBuyValue;
                            DayNetUnit = DayBuyUnit - DaySellUnit;
                            this.DayMTM = (DayNetUnit * Ltp * Comultiplier * LotSize) + DayNetValue;
                            this.BFDayMTM = (BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium;
                        }
                        this.MTM = (NetQty * Ltp * Comultiplier * LotSize) + NetValue;

                        this.DayMTM = (DayNetQty * Ltp * Comultiplier * LotSize) + (DayNetValue);
                        this.BFDayMTM = ((BfSellQty * Ltp * Comultiplier * LotSize) - BfSellPremium);
                        if (Variables.cCttMaster != null && Variables.cCttMaster.ContainsKey(Segment + Symbol))
                        {
                            if (this.OptionType != "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["NSECOM"].sttdel * Math.Abs(this.DaySellValue);
                            }
                            else if (this.OptionType == "FX" && Math.Abs(this.DaySellQty) > 0)
                            {
                                this.STT = Variables.cSegmentInfo["NSECOM"].sttjob * Math.Abs(this.DaySellValue);
                            }
                        }
                        else { this.STT = 0; }
                        this.OnTradeAdd(new TradeAddEventArgs(sSegment, this.PositionType, ref obj));
                    }
                    // Charges are re-applied after any branch, including an unrecognised segment,
                    // but not after a trade that threw.
                    chargesapply();
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
            }
        }


        /// <summary>
        /// Raises MTMChangeHandler when someone has subscribed; there is nothing to call when no
        /// handler is attached.
        /// </summary>
        protected void OnMTMChange(MTMChangeEventArgs e)
        {
            if (MTMChangeHandler != null)
            {
                MTMChangeHandler(this, e);
            }
        }
        /************** Modification Done and FO Margin Class called for product wise Margin calculation **************/
        protected void OnTradeAdd(TradeAddEventArgs e)
        {
            // Finds or creates the FOMargin for Client+Segment+Symbol in the table chosen by
            // PositionType. A new FOMargin is built with IsNewMargin true and this position. For
            // example, client A1 trading NSEFO NIFTY uses key A1NSEFONIFTY, so every contract of
            // one symbol shares one margin object. Then it either binds the position directly or
            // hands the event to subscribers.
            FOMargin fomargin = null;
            FONETPosition position = null;
            position = this;
            bool IsNewMargin = false;
            try
            {
                // PS03 positions use cBFMarginTable, EXPOS cMarginTableExchange, EXPEAK
                // cPeakExchangeMarginTable and PEAK cPeakMarginTable. Each table is created on
                // first use.
                if (PositionType == "PS03")
                {
                    if (Variables.cBFMarginTable == null)
                    {
                        Variables.cBFMarginTable = new ConcurrentDictionary<string, FOMargin>();
                    }
                    // A margin object already in the table is reused as is. Only a new one
                    // receives this position through its constructor.
                    if (!Variables.cBFMarginTable.TryGetValue(Client + Segment + Symbol, out fomargin))
                    {
                        IsNewMargin = true;
                        fomargin = new FOMargin(Client, Symbol, Segment, IsNewMargin, ref position);
                        Variables.cBFMarginTable.TryAdd(Client + Segment + Symbol, fomargin);
                    }
                    else
                    {
                        IsNewMargin = false;
                    }
                }
                else if (PositionType == "EXPOS")
                {
                    if (Variables.cMarginTableExchange == null)
                    {
                        Variables.cMarginTableExchange = new ConcurrentDictionary<string, FOMargin>();
                    }
                    if (!Variables.cMarginTableExchange.TryGetValue(Client + Segment + Symbol, out fomargin))
                    {
                        IsNewMargin = true;
                        fomargin = new FOMargin(Client, Symbol, Segment, IsNewMargin, ref position);
                        Variables.cMarginTableExchange.TryAdd(Client + Segment + Symbol, fomargin);
                    }
                    else
                    {
                        IsNewMargin = false;
                    }

                }
                else if (PositionType == "EXPEAK")
                {
                    if (Variables.cPeakExchangeMarginTable == null)
                    {
                        Variables.cPeakExchangeMarginTable = new ConcurrentDictionary<string, FOMargin>();
                    }
                    if (!Variables.cPeakExchangeMarginTable.TryGetValue(Client + Segment + Symbol, out fomargin))
                    {
                        IsNewMargin = true;
                        fomargin = new FOMargin(Client, Symbol, Segment, IsNewMargin, ref position);
                        Variables.cPeakExchangeMarginTable.TryAdd(Client + Segment + Symbol, fomargin);
                    }
                    else
                    {
                        IsNewMargin = false;
                    }
                }
                else if (PositionType == "PEAK")
                {
                    if (Variables.cPeakMarginTable == null)
                    {
                        Variables.cPeakMarginTable = new ConcurrentDictionary<string, FOMargin>();
                    }
                    if (!Variables.cPeakMarginTable.TryGetValue(Client + Segment + Symbol, out fomargin))
                    {
                        IsNewMargin = true;
                        fomargin = new FOMargin(Client, Symbol, Segment, IsNewMargin, ref position);
                        Variables.cPeakMarginTable.TryAdd(Client + Segment + Symbol, fomargin);
                    }
                    else
                    {
                        IsNewMargin = false;
                    }
                }
                else
                {

                    // Every other position type, including DTRNG, REPORT and null, shares
                    // cMarginTable.
                    if (Variables.cMarginTable == null)
                    {
                        Variables.cMarginTable = new ConcurrentDictionary<string, FOMargin>();
                    }

                    Variables.cMarginTable.TryGetValue(Client + Segment + Symbol, out fomargin);
                    if (fomargin == null)
                    {
                        position = this;
                        IsNewMargin = true;
                        fomargin = new FOMargin(Client, Symbol, Segment, IsNewMargin, ref position);
                        Variables.cMarginTable.TryAdd(Client + Segment + Symbol, fomargin);
                    }
                    else
                    {
                        IsNewMargin = false;
                    }
                }

                // For DGCX, the conversion factor is refreshed on every trade and pushed onto the
                // margin object, so margin follows the current settlement-currency-to-USD factor.
                // With no conversion table loaded, the factor is left as it is, as the constructors
                // do, and the margin binding below still runs.
                if (Segment == "DGCX")
                {
                    if (SettlementCurrency != "USD" && Variables.cConverRate != null && Variables.cConverRate.ContainsKey(this.SettlementCurrency + "USD"))
                    {
                        this.ConverRate = Variables.cConverRate[this.SettlementCurrency + "USD"].Factor;
                        fomargin.ConFactor = this.ConverRate;
                    }
                }

                // Without subscribers, the position is bound to its margin object here. Calls from
                // the constructors reach margin this way unless a handler has already been
                // attached.
                if (TradeAddHandler == null && fomargin != null)
                {
                    e.IsNewMargin = false;
                    fomargin.BindPostionForMarginCalculation(ref position);
                }
                // With subscribers attached, binding is left to them; the event is raised with
                // IsNewMargin cleared.
                if (TradeAddHandler != null)
                {
                    e.IsNewMargin = false;
                    TradeAddHandler(this, e);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        #endregion
        public delegate void MTMChangeEventHandler(object sender, MTMChangeEventArgs e);
        /// <summary>
        /// Raised by OnMTMChange with this position as sender.
        /// </summary>
        public event MTMChangeEventHandler MTMChangeHandler;
        public delegate void TradeAddEventHandler(object sender, TradeAddEventArgs e);
        /// <summary>
        /// When this has subscribers, OnTradeAdd raises it instead of binding margin itself.
        /// </summary>
        public event TradeAddEventHandler TradeAddHandler;
    }
}
