/*
 * Extends TradeBase with F&O contract fields (expiry, strike, option type, lot size, multiplier)
 * and margin figures. PS03Position fills the inherited trade fields from a PS03 position row and
 * builds a contract key. It maps that key through the DGCX token table, rewrites client codes when
 * para["CM"] is "Y", applies the contract and symbol-close adjustment tables, and then calls
 * GetSegment. The CreateNewNetPosition methods copy the resulting fields into a new FONETPosition,
 * so PS03Position must run first if the net position is to carry adjusted values. The cross-margin
 * helpers combine caller-supplied values with this trade's option type, strike and segment.
 */
using System;
using System.Data;
 
using RMS.Rate;
using RMS.Logs;
using RMS.Global;
using RMS.Reports;
namespace RMS.Trades
{
    /// <summary>
    /// Every property here is a plain get/set over its backing field, with no validation or derived
    /// values.
    /// </summary>
    public class FOTradeBase : TradeBase
    {
        DateTime _dExpiryDate;
        Double _nStrikePrice;
        String _sOptionType;
        Double _LotSize;
        Double _CoMultiplier;

        /// <summary>
        /// The margin figures start at 0 and nothing in this class computes them, so they stay 0
        /// until a caller sets them.
        /// </summary>
        decimal _SpanMargin = 0;
        decimal _ExposureMargin = 0;
        decimal _AddLongMargin = 0;
        decimal _AddShortMargin = 0;
        decimal _SplLongMargin = 0;
        decimal _SplShortMargin = 0;
        /// <summary>
        /// PS03Position overwrites these through the out parameters of its table lookups, so after
        /// that call they hold whatever those lookups returned for this trade's Segment plus
        /// Symbol.
        /// </summary>
        public Adj_contract adj;
        public Adj_Symbolclose sadj;
        public decimal SpanMargin
        {
            get { return _SpanMargin; }
            set { _SpanMargin = value; }
        }
        public decimal ExposureMargin
        {
            get { return _ExposureMargin; }
            set { _ExposureMargin = value; }
        }
        public decimal AddLongMargin
        {
            get { return _AddLongMargin; }
            set { _AddLongMargin = value; }
        }
        public decimal AddShortMargin
        {
            get { return _AddShortMargin; }
            set { _AddShortMargin = value; }
        }
        public decimal SplLongMargin
        {
            get { return _SplLongMargin; }
            set { _SplLongMargin = value; }
        }
        public decimal SplShortMargin
        {
            get { return _SplShortMargin; }
            set { _SplShortMargin = value; }
        }

        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set { _dExpiryDate = value; }
        }

        public Double StrikePrice
        {
            get { return _nStrikePrice; }
            set { _nStrikePrice = value; }
        }
        public String OptionType
        {
            get { return _sOptionType; }
            set { _sOptionType = value; }
        }
        public Double LotSize
        {
            get { return _LotSize; }
            set { _LotSize = value; }
        }
        public Double CoMultiplier
        {
            get { return _CoMultiplier; }
            set { _CoMultiplier = value; }
        }

        protected void PS03Position(DataRow dr)
        {
            Segment = dr["EXCHANGE"].ToString();
            TradeStatus = dr["TRADESTATUS"].ToString();
            InstrumentType = dr["INSTRUMENT_TYPE"].ToString();
            FOSymbol = dr["FOSYMBOL"].ToString();
            ExpiryDate = Convert.ToDateTime(dr["Expirydate"].ToString());
            StrikePrice = Convert.ToDouble(dr["strikeprice"].ToString());
            OptionType = dr["OPTIONTYPE"].ToString();
            Quantity = Convert.ToInt32(dr["trn_qty"]);
            MarketRate = Convert.ToDouble(dr["tradeprice"].ToString());
            // ClientCode and OrgClientCode both start as the upper-cased ORGCLIENTID. Only the CM
            // branch below can make them differ from that value.
            OrgClientCode = dr["ORGCLIENTID"].ToString().ToUpper();
            ClientCode = dr["ORGCLIENTID"].ToString().ToUpper();
            // TrnSource is fixed to "PS03" here, so the TrnSource == "PS03" conditions in the
            // adjustment lookups below are always met within this method.
            TrnSource = "PS03";
            // UserID comes from the TRN_SOURCE column, and every price, quantity and strike
            // adjustment below applies only when that column holds "PS03".
            UserID = dr["TRN_SOURCE"].ToString();
            Pro = dr["PRO_CLIENT"].ToString();
            Symbol = dr["SYMBOL"].ToString();
            OtherSymbol = Symbol;
            // For non-FX rows the key is rebuilt from its parts. For example, symbol ABC, option
            // CE and strike 1500 give "ABCO-" + expiry as yyyyMMdd + "-CE-1500.00". FX rows keep
            // the row's FOSYMBOL trimmed, replacing the untrimmed copy taken earlier.
            if (OptionType != "FX")
            {
                FOSymbol = Symbol + "O-" + ExpiryDate.ToString("yyyyMMdd") + "-" + OptionType + "-" + StrikePrice.ToString("0.00");
            }
            else
            {
                FOSymbol = dr["FOSYMBOL"].ToString().Trim();
            }


            DgcxRate lDgcx;

            // The exact key is tried first and then the key with "-CA" appended. Only the second
            // match also replaces FOSymbol with the entry's Token. If neither matches, Symbol and
            // FOSymbol stay as built.
            if (Variables.cDGCXRatetoken != null && Variables.cDGCXRatetoken.TryGetValue(FOSymbol, out lDgcx))
            {
                Symbol = lDgcx.Symbol;
            }
            else if (Variables.cDGCXRatetoken != null && Variables.cDGCXRatetoken.TryGetValue(FOSymbol + "-CA", out lDgcx))
            {
                Symbol = lDgcx.Symbol;
                FOSymbol = lDgcx.Token;
            }

            // In CM mode client codes are rewritten against TMID. If TMID differs from the client,
            // "INST" becomes the TMID, Pro "3" is left alone, and anything else becomes
            // "TMID-client" with Settlerid set to TMID. If they are equal and at most 5
            // characters, for example "T1", the result is "T1-T1". Otherwise Pro becomes "1".
            if(Variables.para["CM"] == "Y")
            {
                TmCode = dr["TMID"].ToString();
                if(TmCode != OrgClientCode)
                {
                    if(ClientCode == "INST")
                    {
                        OrgClientCode = TmCode;
                        ClientCode = TmCode;
                    }
                    else if(Pro == "3")
                    {
                        Pro = "3";
                    }
                    else
                    {
                        OrgClientCode = TmCode + "-" + OrgClientCode;
                        ClientCode = OrgClientCode;
                        Settlerid = TmCode;
                    }
                }
                else if(TmCode != null && TmCode.Length <= 5 && TmCode == OrgClientCode)
                {
                    OrgClientCode = TmCode + "-" + OrgClientCode;
                    ClientCode = OrgClientCode;
                    Settlerid = TmCode;
                }
                else
                {
                    Pro = "1";
                }
            }
            // The lookup key is Segment + Symbol after the DGCX mapping, and the entry must also
            // match both fields. "Multiply" divides the rate and any other Adj_type multiplies it.
            // For example, rate 200 with factor 2 gives 100 under "Multiply" and 400 otherwise. FX
            // and non-FX branches behave the same, and a zero rate is left unchanged.
            if(Variables.cAdjContracts != null)
            {
                if (Variables.cAdjContracts.TryGetValue(Segment + Symbol, out adj) && TrnSource == "PS03" && Symbol == adj.Symbol && Segment == adj.Segment)
                {
                    if (adj.Adj_type == "Multiply")
                    {
                        if (OptionType == "FX")
                        {
                            if (UserID == "PS03" && MarketRate != 0)
                            {
                                MarketRate /= (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (UserID == "PS03" && MarketRate != 0)
                            {
                                MarketRate /= (double)adj.AdjFactor;
                            }
                        }
                    }
                    else
                    {
                        if (OptionType == "FX")
                        {
                            if (UserID == "PS03" && MarketRate != 0)
                            {
                                MarketRate *= (double)adj.AdjFactor;
                            }
                        }
                        else
                        {
                            if (UserID == "PS03" && MarketRate != 0)
                            {
                                MarketRate *= (double)adj.AdjFactor;
                            }
                        }
                    }
                }
            }
            // This runs after the contract adjustment, so a trade matched in both tables has its
            // rate scaled twice. Outside CM mode it also renames Symbol to ToSymbol, scales
            // Quantity, and rescales the strike for non-FX rows. In CM mode only the rate changes.
            if (Variables.cAdjsymbolClose != null)
            {
                if (Variables.cAdjsymbolClose.TryGetValue(Segment + Symbol, out sadj) && TrnSource == "PS03" && Symbol == sadj.Symbol && Segment == sadj.Segment)
                {
                    if (sadj.Adj_type == "Multiply")
                    {
                        if (OptionType == "FX")
                        {
                            if (UserID == "PS03")
                            {
                                if (Variables.para["CM"] != "Y")
                                {
                                    Symbol = sadj.ToSymbol;
                                    // For example, with "Multiply" and factor 2, quantity 50
                                    // becomes 100, a non-FX strike of 1000 becomes 500, and rate
                                    // 20 becomes 10.
                                    Quantity = (int)(Quantity * sadj.AdjFactor);
                                    if (MarketRate != 0)
                                    {
                                        MarketRate /= (double)sadj.AdjFactor;
                                    }
                                }
                                else
                                {
                                    if (MarketRate != 0)
                                    {
                                        MarketRate /= (double)sadj.AdjFactor;
                                    }
                                }

                            }
                        }
                        else
                        {
                            if (UserID == "PS03")
                            {
                                if (Variables.para["CM"] != "Y")
                                {
                                    Symbol = sadj.ToSymbol;
                                    Quantity = (int)(Quantity * sadj.AdjFactor);
                                    // Symbol has already been replaced with ToSymbol at this
                                    // point, so the adjusted strike belongs to the new symbol.
                                    // round5 is applied to the quotient before storing.
                                    StrikePrice = (StrikePrice / (double)sadj.AdjFactor).round5();
                                    if (MarketRate != 0)
                                    {
                                        MarketRate /= (double)sadj.AdjFactor;
                                    }
                                }
                                else
                                {
                                    if (MarketRate != 0)
                                    {
                                        MarketRate /= (double)sadj.AdjFactor;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (OptionType == "FX")
                        {
                            if (UserID == "PS03")
                            {
                                if (Variables.para["CM"] != "Y")
                                {
                                    Symbol = sadj.ToSymbol;
                                    // The cast to int truncates, so quantity 5 with factor 2
                                    // becomes 2 and not 3.
                                    Quantity = (int)(Quantity / sadj.AdjFactor);
                                    if (MarketRate != 0)
                                    {
                                        MarketRate *= (double)sadj.AdjFactor;
                                    }
                                }
                                else
                                {
                                    if (MarketRate != 0)
                                    {
                                        MarketRate *= (double)sadj.AdjFactor;
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (UserID == "PS03")
                            {
                                if (Variables.para["CM"] != "Y")
                                {
                                    Symbol = sadj.ToSymbol;
                                    Quantity = (int)(Quantity / sadj.AdjFactor);
                                    StrikePrice = (StrikePrice * (double)sadj.AdjFactor).round5();
                                    if (MarketRate != 0)
                                    {
                                        MarketRate *= (double)sadj.AdjFactor;
                                    }
                                }
                                else
                                {
                                    if (MarketRate != 0)
                                    {
                                        MarketRate *= (double)sadj.AdjFactor;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // GetSegment is called only after every rewrite of Symbol, Segment and FOSymbol, so it
            // sees their final values.
            GetSegment();
        }

        /// <summary>
        /// Replaces the caller's reference with a new FONETPosition keyed by ClientCode. Any
        /// exception is logged and swallowed, so the caller can receive a partly filled position.
        /// </summary>
        protected void CreateNewNetPosition(ref FONETPosition netpos)
        {
            try
            {
                netpos = new FONETPosition();

                netpos.Client = ClientCode;
                netpos.InstrumentType = InstrumentType;
                netpos.Symbol = Symbol;
                netpos.ExpiryDate = ExpiryDate;
                netpos.OptionType = OptionType;
                netpos.StrikePrice = StrikePrice;
                netpos.Segment = Segment;
                //If trade source is PS03 then it is a PS03 Client

                if (TrnSource == "PS03")
                {
                    netpos.PositionType = "PS03";
                    // Brought-forward quantity and rate are taken from the trade only for PS03
                    // positions. Normal positions leave them at whatever FONETPosition defaults
                    // to.
                    netpos.BfQty = Quantity;
                    netpos.BfRate = MarketRate;
                }
                else
                    netpos.PositionType = "NORMAL";
                // CalculateCharges runs before the rate-master lookups below, so it sees only the
                // fields assigned above and not LotSize, PreLtp or Ltp.
                netpos.CalculateCharges();

                
                // Falls back to "Temp" only when ClientCode was null. An empty client code passes
                // through unchanged.
                if(netpos.Client == null)
                {
                    netpos.Client = "Temp";
                }

                // Only these three symbols use the BSE rate master. The symbol is replaced by a
                // short index code in the key, which is InstrumentType + code + expiry as ddMMyyyy
                // + OptionType + strike with two decimals. For example, BANKEX maps to "BKX".
                if (Symbol == "SENSEX" || Symbol == "BANKEX" || Symbol == "SENSEX50")
                {
                    if (Variables.cBSEFORateSymbol != null)
                    {
                        BSEFORate cBSEFORate;
                        string Indextype = string.Empty;

                        if (Symbol == "SENSEX")
                            Indextype = "BSX";

                        if (Symbol == "BANKEX")
                            Indextype = "BKX";

                        if (Symbol == "SENSEX50")
                            Indextype = "SX50";

                        if (Variables.cBSEFORateSymbol.TryGetValue(netpos.InstrumentType + Indextype + netpos.ExpiryDate.ToString("ddMMyyyy") + netpos.OptionType + netpos.StrikePrice.ToString("0.00"), out cBSEFORate))
                        {
                            netpos.LotSize = cBSEFORate.LotSize;
                            netpos.PreLtp = cBSEFORate.PreclosePrice;
                            // Both Ltp and PreLtp take the previous close here, whereas the MCX
                            // branch takes Ltp from the live price.
                            netpos.Ltp = cBSEFORate.PreclosePrice;
                            // MarketRate is overwritten with the previous close only after BfRate
                            // has been copied, so BfRate keeps the trade's own rate.
                            if (TrnSource == "PS03")
                                MarketRate = cBSEFORate.PreclosePrice;
                            netpos.TagBSEFORate(ref cBSEFORate);
                        }
                    } 
                }
                // MCX F&O contracts take lot size and prices from the MCX F&O rate master.
                if (Segment == "MCXFO" && Variables.cMCXFORateSymbol != null)
                {
                    MCXFORate cMCXFORate;
                    // Unlike the BSE key, this one uses the symbol itself, with the same expiry
                    // and strike formatting. A miss leaves LotSize and prices untouched.
                    if (Variables.cMCXFORateSymbol.TryGetValue(netpos.InstrumentType + netpos.Symbol + netpos.ExpiryDate.ToString("ddMMyyyy") + netpos.OptionType + netpos.StrikePrice.ToString("0.00"), out cMCXFORate))
                    {
                        netpos.LotSize = cMCXFORate.LotSize;
                        netpos.PreLtp = cMCXFORate.PreclosePrice;
                        netpos.Ltp = cMCXFORate.Ltp;
                        netpos.TagMCXFORate(ref cMCXFORate);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Keys the position by OrgClientCode rather than ClientCode and tags it "EXPOS". It sets
        /// no brought-forward values, runs no charge calculation and does no rate-master lookup.
        /// </summary>
        protected void CreateNewNetPositionEx(ref FONETPosition netpos)
        {
            try
            {
                netpos = new FONETPosition();

                netpos.Client = OrgClientCode;
                netpos.InstrumentType = InstrumentType;
                netpos.Symbol = Symbol;
                netpos.ExpiryDate = ExpiryDate;
                netpos.OptionType = OptionType;
                netpos.StrikePrice = StrikePrice;
                netpos.Segment = Segment;
                netpos.PositionType = "EXPOS";
           }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }  
        /// <summary>
        /// Same field copy as the EXPOS variant but keyed by ClientCode and tagged "DTRNG". It sets
        /// no brought-forward values and runs no charge calculation.
        /// </summary>
        protected void CreateNewNetPositiondtrng(ref FONETPosition netpos)
        {
            try
            {
                netpos = new FONETPosition();
                
                netpos.Client = ClientCode;
                netpos.InstrumentType = InstrumentType;
                netpos.Symbol = Symbol;
                netpos.ExpiryDate = ExpiryDate;
                netpos.OptionType = OptionType;
                netpos.StrikePrice = StrikePrice;
                netpos.Segment = Segment;
                netpos.PositionType = "DTRNG";
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Symbol, instrument type, quantity, ratio, priority and client come from the caller,
        /// while option type, expiry, strike and segment come from this trade. Exceptions
        /// propagate, since there is no catch.
        /// </summary>
        protected void CreateCrossNetpos(ref CrossMarginNetpos netpos,int qty, string symb,string instype, double ratio , int priorty , string clnt)
        {
            netpos = new CrossMarginNetpos();
            netpos.Symbol = symb;
            netpos.ClientCode = clnt;
            netpos.Qty = qty;
            netpos.InstrumentType = instype;
            netpos.OptionType = OptionType;
            netpos.ExpiryDate = ExpiryDate;
            netpos.StrikePrice = StrikePrice;
            netpos.Segment = Segment;
            netpos.Priority = priorty;
            netpos.Ratio = ratio;
        }
        /// <summary>
        /// Differs from CreateCrossNetpos in taking expiry from the exp argument instead of
        /// ExpiryDate. It also takes an integer ratio and sets mktlot and multiplier.
        /// </summary>
        protected void CreateCrossNetposMcx(ref mcxCrossMarginNetpos netpos, int qty, string symb, string instype, int ratio, int priorty, string clnt , int mktlot ,double multi,DateTime exp)
        {
            netpos = new mcxCrossMarginNetpos();
            netpos.Symbol = symb;
            netpos.ClientCode = clnt;
            netpos.Qty = qty;
            netpos.InstrumentType = instype;
            netpos.OptionType = OptionType;
            netpos.ExpiryDate = exp;
            netpos.StrikePrice = StrikePrice;
            netpos.Segment = Segment;
            netpos.Priority = priorty;
            netpos.Ratio = ratio;
            netpos.mktlot = mktlot;
            netpos.multiplier = multi;
        }
    }
}
