/*
 * Builds and keeps up to date one client's equity position in one security and segment, stored in
 * shared dictionaries under the key Client + ISINCode + Segment. Three of the constructors load a
 * position from a holdings row, a trade-totals row or a caret-separated record. Each looks for a
 * rate object in the global rate tables, copies prices and margin rates from it, and subscribes
 * the position to that rate's change events through the Tag methods. Rate events then move Ltp,
 * NetChange, Flags, VarRate and VarMargin. AddTrade folds each trade into the buy, sell and net
 * totals and recomputes margin, Stt and charges under a per-instance lock. Figures such as MTM,
 * PoaValue, MarginCredit, Wap and Exposure are worked out by their getters from the stored fields
 * each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RMS.Logs;
 
namespace RMS.Reports
{
    #region Margin
   /// <summary>
   /// One client's position in one security within one segment. Instances are stored as values in
   /// shared dictionaries keyed by Client + ISINCode + Segment. On the holdings and text-record
   /// paths, a later input with the same key is summed into the stored object instead of replacing
   /// it, so one object can stand for several input rows.
   /// </summary>
   public class EQNETPosition
    {
        #region Declaration
        /// <summary>
        /// Rate objects this position follows. The constructors that take arguments start each one
        /// as a new empty rate. The Tag methods replace it with the shared rate from the global
        /// tables and subscribe to that rate's events. The parameterless constructor leaves all
        /// three null.
        /// </summary>
        public RMS.Rate.NSEEQRate _nseeqrate;
          public RMS.Rate.BSEEQRate _bseeqrate;
          public RMS.Rate.MCXEQRate _mcxeqrate;
        private Dictionary<string, RMS.Reports.newstt> _newstt;
        private string _sClient;
         private string _postype;
        private string _sSegment;
        private string _sISINCode;
        private string _sISINName;
        private string _sGroup;
        /// <summary>
        /// Buy and sell totals are moved only by AddTrade and the trade-totals constructor.
        /// Quantities are kept as positive counts on both sides, and the side is taken from the
        /// sign of the trade's Quantity.
        /// </summary>
        private int _nBuyQty;
        private double _nBuyValue;
        private int _nSellQty;
        private double _nSellValue;
        /// <summary>
        /// Net figures follow two sign rules. On the trade path NetQty = BuyQty - SellQty and
        /// NetValue = SellValue - BuyValue, so buying 100 at 50 gives NetQty 100 and NetValue
        /// -5000. The holdings constructor instead sets NetValue = NetQty × price, which gives
        /// +5000 for the same lot. MTM tells the two apart through postype.
        /// </summary>
        private int _nNetQty;
        private double _nNetValue;
        private double _nVarMargin;
        /// <summary>
        /// Written by the constructors, AddTrade and the Ltp handlers. The MTM getter does not
        /// return this field; it works out its figure from NetQty, Ltp and NetValue.
        /// </summary>
        private double _nMTM;
        private double _nLtp;
        private double _nPreLtp;
        /// <summary>
        /// Percent move of Ltp against PreLtp. It has no setter and changes only in the Ltp
        /// handlers and AddTrade.
        /// </summary>
        private double _nNetChange;
        private double _nVarRate;
        private double _nStt;
        /// <summary>
        /// Direction marker that FlagChange sets to "U", "D" or "N"; it starts null.
        /// </summary>
        private string _sFlags;
        /// <summary>
        /// Per-unit charge rate found by CalculateCharges; chargesapply multiplies it by gross
        /// turnover to fill _ChagesApplicable.
        /// </summary>
        private double _Charges;
        private double _ChagesApplicable;
        /// <summary>
        /// The text-record constructor adds quantity and value here on an existing cEQNETPosition
        /// entry. Exposure combines BfQty with NetQty.
        /// </summary>
        private int _nBfQty;
        private double _nBfValue;

        /// <summary>
        /// Copied from the matched rate by the holdings constructor, which also uses the band
        /// midpoint as a fallback price.
        /// </summary>
        private double _LowerPriceBand;
        private double _UpperPriceBand;

        /// <summary>
        /// Holding quantities read from the holdings row. When a row merges into an existing entry,
        /// they are summed into that entry. PoaValue and MarginCredit weigh them against a short
        /// NetQty.
        /// </summary>
        private int _Ben_Holding;
        private int _Poa_dpholding;
        private int _NonPoa_dpholding;
        private int _PayoutPending;
        private int _Limit;
        private double _MemberVar;

        /// <summary>
        /// Chosen by the holdings constructor from the rate's MemVar or VarRate, depending on the
        /// MEMBERVAR parameter; Pledgeable reads it.
        /// </summary>
        private double _MemVarRate;
        private string _Gsm;
        private double _PoaValue;

        private int _unpaid_hold;
        private double _MarginCredit;
        private string _SetType;
        
#endregion

        #region Constructors and Destructors
        /// <summary>
        /// Leaves every field at its default: strings and the three rate fields are null, numbers
        /// are zero, and nothing is added to any shared dictionary.
        /// </summary>
        public EQNETPosition()
        {
        }

        /// <summary>
        /// Per-instance lock taken by AddTrade, so two trades for the same position cannot
        /// interleave their updates of the buy, sell and net totals. The rate event handlers and
        /// property setters do not take it.
        /// </summary>
        object clntlock = new object();

        /// <summary>
        /// Loads a holdings row. After parsing the quantities it searches for a rate in a fixed
        /// order: by symbol and series for "NSEEQ" rows, by numeric token for "BSEEQ" rows, then by
        /// ISIN, then by symbol and series for "MCXEQ". When a rate is found, price, value, margin
        /// rates and bands come from it, and the position is merged into or added to cEQHolding.
        /// When none is found, flag stays false and the object is not stored.
        /// </summary>
        public EQNETPosition(DataRow dr)
        {
            try
            {
                // Set true by whichever lookup succeeds. It gates the merge or add at the end, so
                // a row with no matching rate leaves cEQHolding untouched.
                bool flag = false;

                // Created on first use, so holdings can be loaded before anything else has set up
                // the shared table.
                if (Global.Variables.cEQHolding == null)
                {
                    Global.Variables.cEQHolding = new Dictionary<string, EQNETPosition>();
                }
                Client = dr["CLIENTCD"].ToString();
                Segment = dr["SEGMENT"].ToString();
                // On failure TryParse already leaves 0 in the out field, so these branches restate
                // zero for any blank or non-numeric column. A DBNull column converts to an empty
                // string and ends up here too.
                if (!int.TryParse(dr["QTY"].ToString(), out _nNetQty))
                {
                    NetQty = 0;
                }
                if (!int.TryParse(dr["BEN_HOLDING"].ToString(), out _Ben_Holding))
                {
                    Ben_Holding = 0;
                }
                if (!int.TryParse(dr["POA_DPHOLDING"].ToString(), out _Poa_dpholding))
                {
                    Poa_dpholding = 0;
                }
                if (!int.TryParse(dr["NONPOA_DPHOLDING"].ToString(), out _NonPoa_dpholding))
                {
                    NonPoa_dpholding = 0;
                }

                // POP fills PayoutPending. It is kept apart from NetQty and is summed into a
                // merged entry along with the holding columns.
                if (!int.TryParse(dr["POP"].ToString(), out _PayoutPending))
                {
                    _PayoutPending = 0;
                    NetQty += _PayoutPending;
                }
                if (!int.TryParse(dr["UNPAID_HOLD"].ToString(), out _unpaid_hold))
                {
                    _unpaid_hold = 0;
                }
                _nMTM = 0;

                // A blank symbol falls back to ISINCode, which is still unset at this point, so
                // the getter supplies "ISINNOTFOUND" as the name.
                ISINName = dr["SYMBOL"].ToString().Trim();
                if (ISINName == string.Empty || ISINName.Trim() == "")
                {
                    ISINName = ISINCode;
                }
                _bseeqrate = new RMS.Rate.BSEEQRate();
                _mcxeqrate = new RMS.Rate.MCXEQRate();
                _nseeqrate = new RMS.Rate.NSEEQRate();
                // Marks the position as built from holdings. The MTM getter subtracts NetValue for
                // "HL" because NetValue here is the positive cost of a long holding. Group "YES"
                // matches none of the group codes AddTrade tests, so trades added later use the
                // split between sttjob and sttdel.
                _postype = "HL";
                Group = "YES";

                // Rows of segment "NSEEQ" are matched by symbol plus series. Only if both series
                // forms miss does the chain try the row's BSESYMBOL as a numeric token.
                if (RMS.Global.Variables.cNSEEQRateSymbol != null && dr["SEGMENT"].ToString() == "NSEEQ")
                {
                    string seriesOpp = string.Empty;
                    // Gives the other of the two series used as a fallback: "EQ" pairs with "BE"
                    // and the reverse. For symbol ABC with series EQ the keys tried are "ABCEQ"
                    // then "ABCBE". Any other series leaves seriesOpp empty, so the fallback key
                    // is the bare symbol.
                    if (dr["SERIES"].ToString().Trim() == "EQ") seriesOpp = "BE"; else if (dr["SERIES"].ToString().Trim() == "BE") seriesOpp = "EQ";

                    RMS.Rate.NSEEQRate nseeqrate = null;

                    if (!flag && Global.Variables.cNSEEQRateSymbol.TryGetValue(ISINName + dr["SERIES"].ToString().Trim(), out nseeqrate))
                    {
                        // Tagging comes before the fields are copied, so this object is subscribed
                        // to the rate's events even if it is later merged into an existing entry
                        // and not stored itself.
                        TagNSEEQRate(ref nseeqrate);
                        // Price fallback: with no previous close and the PRICE parameter set to
                        // "Y", both Ltp and PreLtp take the band midpoint, so bands 90 and 110
                        // give 100. Otherwise both take PreclosePrice, which may be 0.
                        if (nseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                        {
                            Ltp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                            PreLtp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                        }
                        else
                        {
                            Ltp = nseeqrate.PreclosePrice;
                            PreLtp = nseeqrate.PreclosePrice;
                        }
                        // Both writes give NetQty × price because Ltp and PreLtp were just set
                        // equal: 100 shares at 50 give NetValue 5000.
                        NetValue = Ltp * NetQty;
                        NetValue = NetQty * PreLtp;
                        ISINCode = nseeqrate.ISINCode;

                        // Only a still-blank name is replaced. A name already defaulted to
                        // "ISINNOTFOUND" above is not empty and stays.
                        if (ISINName == string.Empty || ISINName.Trim() == "")
                        {
                            ISINName = ISINCode;
                        }
                        VarRate = nseeqrate.VarRate;
                        // With MEMBERVAR "Y", MemVarRate takes the rate's MemVar. Otherwise
                        // VarRate is reused, and Pledgeable then follows VarRate.
                        if (Global.Variables.para["MEMBERVAR"] == "Y")
                        {
                            MemVarRate = nseeqrate.MemVar;
                        }
                        else
                        {
                            MemVarRate = nseeqrate.VarRate;
                        }
                        LowerPriceBand = nseeqrate.LowerPriceBand;
                        UpperPriceBand = nseeqrate.UpperPriceBand;
                        _Gsm = nseeqrate.GsmCat;
                        flag = true;
                    }
                    else if (!flag && Global.Variables.cNSEEQRateSymbol.TryGetValue(ISINName + seriesOpp, out nseeqrate))
                    {
                        // Reached only when the exact-series key misses. It copies the same fields
                        // from the rate of the other series.
                        TagNSEEQRate(ref nseeqrate);
                        if (nseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                        {
                            Ltp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                            PreLtp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                        }
                        else
                        {
                            Ltp = nseeqrate.PreclosePrice;
                            PreLtp = nseeqrate.PreclosePrice;
                        }
                        NetValue = Ltp * NetQty;
                        NetValue = NetQty * PreLtp;
                        ISINCode = nseeqrate.ISINCode;

                        if (ISINName == string.Empty || ISINName.Trim() == "")
                        {
                            ISINName = ISINCode;
                        }
                        VarRate = nseeqrate.VarRate;
                        if (Global.Variables.para["MEMBERVAR"] == "Y")
                        {
                            MemVarRate = nseeqrate.MemVar;
                        }
                        else
                        {
                            MemVarRate = nseeqrate.VarRate;
                        }
                        LowerPriceBand = nseeqrate.LowerPriceBand;
                        UpperPriceBand = nseeqrate.UpperPriceBand;
                        _Gsm = nseeqrate.GsmCat;
                        flag = true;
                    }

                    else if (Global.Variables.cBSEEQRateToken != null && dr["BSESYMBOL"].ToString().Length > 2)
                    {
                        // Reached only when both symbol lookups miss. A BSESYMBOL that is longer
                        // than two characters and numeric is used as a token into cBSEEQRateToken.
                        // On a hit the row is relabelled "BSEEQ" and takes its name from that
                        // rate, so the key uses "BSEEQ" unless GetSegment remaps it.
                        RMS.Rate.BSEEQRate bseeqrate = null;

                        int i = 0;

                        // TryParse guards the int.Parse calls below, so a non-numeric code skips
                        // the lookup instead of throwing.
                        if (int.TryParse(dr["BSESYMBOL"].ToString().Trim(), out i))
                        {
                            if (!flag && Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(dr["BSESYMBOL"].ToString().Trim()), out bseeqrate))
                            {
                                bseeqrate = Global.Variables.cBSEEQRateToken[int.Parse(dr["BSESYMBOL"].ToString().Trim())];
                                TagBSEEQRate(ref bseeqrate);
                                if (bseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                                {
                                    Ltp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                                    PreLtp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                                }
                                else
                                {
                                    Ltp = bseeqrate.PreclosePrice;
                                    PreLtp = bseeqrate.PreclosePrice;
                                }
                                // NetValue again ends as NetQty × PreLtp. Segment is overwritten
                                // before the key is built, so the key reflects the table that
                                // matched.
                                NetValue = PreLtp * NetQty;
                                Segment = "BSEEQ";
                                ISINName = bseeqrate.ISINName;
                                NetValue = NetQty * PreLtp;
                                ISINCode = bseeqrate.ISINCode;
                                if (ISINName == string.Empty || ISINName.Trim() == "")
                                {
                                    ISINName = ISINCode;
                                }
                                VarRate = bseeqrate.VarRate;
                                if (Global.Variables.para["MEMBERVAR"] == "Y")
                                {
                                    MemVarRate = bseeqrate.MemVar;
                                }
                                else
                                {
                                    MemVarRate = bseeqrate.VarRate;
                                }
                                LowerPriceBand = bseeqrate.LowerPriceBand;
                                UpperPriceBand = bseeqrate.UpperPriceBand;
                                _Gsm = bseeqrate.GsmCat;
                                flag = true;
                            }
                        }
                    }
                }
                else if (RMS.Global.Variables.cBSEEQRateToken != null && Segment == "BSEEQ")
                {
                    // Rows of segment "BSEEQ" carry a numeric token in SYMBOL. Only a non-numeric
                    // SYMBOL sends the chain to NSESYMBOL plus NSESERIES in the symbol table. A
                    // numeric token missing from cBSEEQRateToken ends the search with no rate.
                    RMS.Rate.BSEEQRate bseeqrate = null;
                    int i = 0;

                    if (int.TryParse(ISINName, out i))
                    {
                        if (!flag && Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(ISINName), out bseeqrate))
                        {
                            bseeqrate = Global.Variables.cBSEEQRateToken[int.Parse(ISINName)];
                            TagBSEEQRate(ref bseeqrate);
                            if (bseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                            {
                                Ltp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                                PreLtp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                            }
                            else
                            {
                                Ltp = bseeqrate.PreclosePrice;
                                PreLtp = bseeqrate.PreclosePrice;
                            }
                            NetValue = PreLtp * NetQty;
                            Segment = "BSEEQ";
                            ISINName = bseeqrate.ISINName;
                            NetValue = NetQty * PreLtp;
                            ISINCode = bseeqrate.ISINCode;
                            if (ISINName == string.Empty || ISINName.Trim() == "")
                            {
                                ISINName = ISINCode;
                            }
                            VarRate = bseeqrate.VarRate;
                            if (Global.Variables.para["MEMBERVAR"] == "Y")
                            {
                                MemVarRate = bseeqrate.MemVar;
                            }
                            else
                            {
                                MemVarRate = bseeqrate.VarRate;
                            }
                            LowerPriceBand = bseeqrate.LowerPriceBand;
                            UpperPriceBand = bseeqrate.UpperPriceBand;
                            _Gsm = bseeqrate.GsmCat;
                            flag = true;
                        }
                    }
                    else if (RMS.Global.Variables.cNSEEQRateSymbol != null && dr["NSESYMBOL"].ToString().Length > 2)
                    {
                        // A match here fills price and rates from the symbol table but leaves
                        // Segment as "BSEEQ", so the position is still keyed under that segment.
                        RMS.Rate.NSEEQRate nseeqrate = null;
                        if (!flag && Global.Variables.cNSEEQRateSymbol.TryGetValue(dr["NSESYMBOL"].ToString() + dr["NSESERIES"].ToString().Trim(), out nseeqrate))
                        {
                            TagNSEEQRate(ref nseeqrate);
                            if (nseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                            {
                                Ltp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                                PreLtp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                            }
                            else
                            {
                                Ltp = nseeqrate.PreclosePrice;
                                PreLtp = nseeqrate.PreclosePrice;
                            }
                            NetValue = Ltp * NetQty;
                            NetValue = NetQty * PreLtp;
                            ISINCode = nseeqrate.ISINCode;

                            if (ISINName == string.Empty || ISINName.Trim() == "")
                            {
                                ISINName = ISINCode;
                            }
                            VarRate = nseeqrate.VarRate;
                            if (Global.Variables.para["MEMBERVAR"] == "Y")
                            {
                                MemVarRate = nseeqrate.MemVar;
                            }
                            else
                            {
                                MemVarRate = nseeqrate.VarRate;
                            }

                            LowerPriceBand = nseeqrate.LowerPriceBand;
                            UpperPriceBand = nseeqrate.UpperPriceBand;
                            _Gsm = nseeqrate.GsmCat;
                            flag = true;
                        }
                    }
                }
                else if (RMS.Global.Variables.cNSEEQRateIsin != null && dr["ISINCODE"].ToString() != "NOISIN")
                {
                    // Rows of any other segment are matched by ISINCODE, skipping the "NOISIN"
                    // placeholder. Because this is an else-if on the table being present, a miss
                    // here does not fall through to the next branch. The next branch's ISIN table
                    // is used only when this table is null or the code is "NOISIN".
                    RMS.Rate.NSEEQRate nseeqrate = null;

                    if (!flag && Global.Variables.cNSEEQRateIsin.TryGetValue(dr["ISINCODE"].ToString(), out nseeqrate))
                    {
                        TagNSEEQRate(ref nseeqrate);
                        if (nseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                        {
                            Ltp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                            PreLtp = (nseeqrate.LowerPriceBand + nseeqrate.UpperPriceBand) / 2;
                        }
                        else
                        {
                            Ltp = nseeqrate.PreclosePrice;
                            PreLtp = nseeqrate.PreclosePrice;
                        }
                        NetValue = Ltp * NetQty;
                        NetValue = NetQty * PreLtp;
                        ISINCode = nseeqrate.ISINCode;
                        if (ISINName == string.Empty || ISINName.Trim() == "")
                        {
                            ISINName = ISINCode;
                        }
                        VarRate = nseeqrate.VarRate;
                        if (Global.Variables.para["MEMBERVAR"] == "Y")
                        {
                            MemVarRate = nseeqrate.MemVar;
                        }
                        else
                        {
                            MemVarRate = nseeqrate.VarRate;
                        }

                        LowerPriceBand = nseeqrate.LowerPriceBand;
                        UpperPriceBand = nseeqrate.UpperPriceBand;
                        _Gsm = nseeqrate.GsmCat;
                        flag = true;
                    }
                }
                else if (RMS.Global.Variables.cBSEEQRateIsin != null && dr["ISINCODE"].ToString() != "NOISIN")
                {
                    // On a hit the row is relabelled "BSEEQ" and renamed from the rate, as in the
                    // token branches.
                    RMS.Rate.BSEEQRate bseeqrate = null;
                    if (!flag && Global.Variables.cBSEEQRateIsin.TryGetValue(dr["ISINCODE"].ToString(), out bseeqrate))
                    {
                        TagBSEEQRate(ref bseeqrate);
                        if (bseeqrate.PreclosePrice == 0 && Global.Variables.para["PRICE"] == "Y")
                        {
                            Ltp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                            PreLtp = (bseeqrate.LowerPriceBand + bseeqrate.UpperPriceBand) / 2;
                        }
                        else
                        {
                            Ltp = bseeqrate.PreclosePrice;
                            PreLtp = bseeqrate.PreclosePrice;
                        }
                        NetValue = PreLtp * NetQty;
                        Segment = "BSEEQ";
                        ISINName = bseeqrate.ISINName;
                        NetValue = NetQty * PreLtp;
                        ISINCode = bseeqrate.ISINCode;
                        if (ISINName == string.Empty || ISINName.Trim() == "")
                        {
                            ISINName = ISINCode;
                        }
                        VarRate = bseeqrate.VarRate;
                        if (Global.Variables.para["MEMBERVAR"] == "Y")
                        {
                            MemVarRate = bseeqrate.MemVar;
                        }
                        else
                        {
                            MemVarRate = bseeqrate.VarRate;
                        }
                        LowerPriceBand = bseeqrate.LowerPriceBand;
                        UpperPriceBand = bseeqrate.UpperPriceBand;
                        _Gsm = bseeqrate.GsmCat;
                        flag = true;
                    }
                }
                else if (RMS.Global.Variables.cMCXEQRateSymbol != null && Segment == "MCXEQ")
                {
                    // Reached only when neither ISIN branch was entered. A "MCXEQ" row with a real
                    // ISINCODE and a loaded cNSEEQRateIsin therefore goes to the ISIN branch
                    // instead.
                    RMS.Rate.MCXEQRate mcxeqrate = null;
                    if (!flag && Global.Variables.cMCXEQRateSymbol.TryGetValue(ISINName + dr["SERIES"].ToString().Trim(), out mcxeqrate))
                    {
                        TagMCXEQRate(ref mcxeqrate);
                        // NetValue has not been set on this path, so the test passes for a new
                        // object. Ltp comes from the rate's Ltp while NetValue uses PreclosePrice.
                        // No bands or margin rate are copied, which leaves VarRate at 0 and the
                        // margin at 0.
                        if (NetValue == 0)
                        {
                            NetValue = mcxeqrate.PreclosePrice * NetQty;
                            Ltp = mcxeqrate.Ltp;
                            PreLtp = mcxeqrate.PreclosePrice;
                            _Gsm = mcxeqrate.GsmCat;
                            flag = true;
                        }
                    }
                }

                // Alert marking runs whether or not a rate was found. It needs the final segment's
                // AlertReq to be "Y" and the NOTTRADEDCLIENT parameter to be "Y". The client
                // master record is then flagged if its email or mobile is anything but a single
                // space and SMSREQ is "Y".
                if (RMS.Global.Variables.cSegmentInfo.ContainsKey(Segment) && RMS.Global.Variables.cSegmentInfo[Segment].AlertReq == "Y")
                {
                    if (Global.Variables.para["NOTTRADEDCLIENT"] == "Y")
                    {
                        Masters.ClientDetail clnt = null;
                        if (RMS.Global.Variables.cClientMaster.TryGetValue(Client, out clnt))
                        {
                            if (clnt.EmailID != " " || clnt.Mobile != " ")
                            {
                                if (clnt.SMSREQ == "Y" && !clnt.alert)
                                {
                                    clnt.alert = true;
                                }
                            }
                        }
                    }
                }
                // Must run before the key is built. It can move all three equity segments onto
                // one, so positions from different segments then merge under the same key.
                GetSegment();
                // Merge path: an entry with the same key absorbs this row. Value is added at this
                // row's Ltp, and the stored entry's own VarRate and Ltp are used for its margin
                // and MTM.
                if (RMS.Global.Variables.cEQHolding.ContainsKey(Client + ISINCode + Segment) & flag)
                {
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetValue += NetQty * Ltp;
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetQty += NetQty;

                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].Poa_dpholding += Poa_dpholding;
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NonPoa_dpholding += NonPoa_dpholding;
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].Ben_Holding += Ben_Holding;
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].PayoutPending += PayoutPending;
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].Unpaid_hold += Unpaid_hold;

                    if (RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetQty != 0)
                    {
                        // VarMargin is the absolute net value times VarRate percent, rounded to 2
                        // places: net value 5000 at VarRate 20 gives 1000. A merged quantity of
                        // zero resets it to 0.
                        RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].VarMargin = Math.Abs(Math.Round((Math.Abs(RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetValue) * (RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].VarRate / 100)), 2));
                    }
                    else
                    {
                        RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].VarMargin = 0;
                    }
                    RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment]._nMTM = RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetQty * RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].Ltp + RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetValue;
                }
                else
                {
                    if(flag)
                    {
                        if (NetQty != 0)
                        {
                            VarMargin = Math.Abs(Math.Round((Math.Abs(NetValue) * (VarRate / 100)), 2));
                        }
                        else
                        {
                            VarMargin = 0;
                        }
                        _nMTM = NetQty * Ltp + NetValue;
                        // First row for this key: this object itself becomes the stored entry, so
                        // later rows and rate events update it in place.
                        RMS.Global.Variables.cEQHolding.Add(Client + ISINCode + Segment,this);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged and swallowed. The caller still gets a partly filled
                // object, and a merge that fails midway leaves the stored entry with only some
                // fields summed.
                LogWriter.WriteLog(this, exc);

            }
        }

        /// <summary>
        /// Loads a row of trade totals into cEQNETPositiondtrngback. Buy, sell and net figures come
        /// straight from the row. The rate table for the row's segment supplies ISINCode, Ltp,
        /// VarRate and _Gsm and is tagged for events. Unlike the holdings path, a second row with
        /// the same key is not merged; the first stored object is kept.
        /// </summary>
        public EQNETPosition(DataRow dr,string sr)
        {
            try
            {
                // Created on first use. Because it is a concurrent dictionary, TryAdd below
                // returns false instead of throwing when the key is already present.
                if (RMS.Global.Variables.cEQNETPositiondtrngback == null)
                {

                    RMS.Global.Variables.cEQNETPositiondtrngback = new System.Collections.Concurrent.ConcurrentDictionary<string, EQNETPosition>();
                }

                Client = dr["trn_clientcd"].ToString();
                Segment = dr["exchange"].ToString();

                if (!double.TryParse(dr["netvalue"].ToString(), out _nNetValue))
                {
                    NetValue = 0;
                }
                if (!int.TryParse(dr["netqty"].ToString(), out _nNetQty))
                {
                    NetQty = 0;
                }

                // Convert throws on blank or non-numeric text, unlike the TryParse calls above.
                // The catch then logs the error, and the position is never added because the add
                // comes last.
                SellValue = Convert.ToDouble(dr["sellvalue"].ToString());
                SellQty = Convert.ToInt32(dr["sellqty"].ToString());
                BuyQty = Convert.ToInt32(dr["buyqty"].ToString());
                BuyValue = Convert.ToDouble(dr["buyvalue"].ToString());
                _nMTM = 0;

                // SYMBOL is not trimmed here, so the symbol plus series keys below include any
                // padding in the column.
                ISINName = dr["SYMBOL"].ToString();

                _bseeqrate = new RMS.Rate.BSEEQRate();
                _mcxeqrate = new RMS.Rate.MCXEQRate();
                _nseeqrate = new RMS.Rate.NSEEQRate();

                Group = "YES";
                // The "BE" key is tried first, whatever the row's series. If that entry exists but
                // is not Active, nothing is copied and no other series is tried. The other keys
                // are used only when there is no "BE" entry at all.
                if (RMS.Global.Variables.cNSEEQRateSymbol != null && Segment == "NSEEQ")
                {
                    RMS.Rate.NSEEQRate nseeqrate = null;
                    if (Global.Variables.cNSEEQRateSymbol.TryGetValue(ISINName + "BE", out nseeqrate))
                    {
                        if (nseeqrate.Active == true)
                        {
                            TagNSEEQRate(ref nseeqrate);
                            ISINCode = nseeqrate.ISINCode;
                            Ltp = nseeqrate.Ltp;
                            VarRate = nseeqrate.VarRate;
                            _nMTM = NetQty * Ltp + NetValue;
                        }
                    }
                    else if (dr["SERIES"].ToString().Trim() == "EQ")
                    {
                        // Without a "BE" entry, an "EQ" row tries symbol plus "EQ", and a row of
                        // any other series tries symbol plus that series.
                        if (Global.Variables.cNSEEQRateSymbol.TryGetValue(ISINName + "EQ", out nseeqrate))
                        {
                            TagNSEEQRate(ref nseeqrate);
                            ISINCode = nseeqrate.ISINCode;
                            Ltp = nseeqrate.Ltp;
                            VarRate = nseeqrate.VarRate;
                            _nMTM = NetQty * Ltp + NetValue;
                        }
                    }
                    else if (Global.Variables.cNSEEQRateSymbol.TryGetValue(ISINName + dr["SERIES"].ToString().Trim(), out nseeqrate))
                    {
                        TagNSEEQRate(ref nseeqrate);
                        ISINCode = nseeqrate.ISINCode;
                        Ltp = nseeqrate.Ltp;
                        VarRate = nseeqrate.VarRate;
                        _nMTM = NetQty * Ltp + NetValue;
                    }

                    // nseeqrate can be the inactive "BE" rate here, so _Gsm is copied even when no
                    // price was.
                    if (nseeqrate != null)
                    {
                        _Gsm = nseeqrate.GsmCat;
                    }

                }
                // Segment can equal only one of the three strings, so at most one of these
                // separate checks applies. int.Parse throws for a non-numeric SYMBOL; the catch
                // logs it and the row is not stored.
                if (RMS.Global.Variables.cBSEEQRateToken != null && Segment == "BSEEQ")
                {
                    RMS.Rate.BSEEQRate bseeqrate = null;
                    if (Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(dr["SYMBOL"].ToString().Trim()), out bseeqrate))
                    {
                        bseeqrate = Global.Variables.cBSEEQRateToken[int.Parse(dr["SYMBOL"].ToString().Trim())];
                        TagBSEEQRate(ref bseeqrate);
                        ISINCode = bseeqrate.ISINCode;
                        Ltp = bseeqrate.Ltp;
                        VarRate = bseeqrate.VarRate;
                        _nMTM = NetQty * Ltp + NetValue;
                        _Gsm = bseeqrate.GsmCat;
                    }
                }
                if (RMS.Global.Variables.cMCXEQRateSymbol != null && Segment == "MCXEQ")
                {
                    RMS.Rate.MCXEQRate mcxeqrate = null;
                    if (Global.Variables.cMCXEQRateSymbol.TryGetValue(ISINName + dr["SERIES"].ToString().Trim(), out mcxeqrate))
                    {
                        TagMCXEQRate(ref mcxeqrate);
                        ISINCode = mcxeqrate.ISINCode;
                        Ltp = mcxeqrate.Ltp;
                        VarRate = mcxeqrate.VarRate;
                        _nMTM = NetQty * Ltp + NetValue;
                        _Gsm = mcxeqrate.GsmCat;
                    }
                }

                // When no rate matched, ISINCode reads "ISINNOTFOUND". Unmatched rows for one
                // client and segment therefore share a key, and only the first is kept.
                if(!RMS.Global.Variables.cEQNETPositiondtrngback.ContainsKey(Client + ISINCode + Segment))
                {
                    RMS.Global.Variables.cEQNETPositiondtrngback.TryAdd(Client + ISINCode + Segment, this);
                }
            }
            catch (Exception exc)
            { LogWriter.WriteLog(this, exc); }
        }
        /// <summary>
        /// Loads a caret-separated record. Field 1 gives the direction, 2 the client, 3 and 4 two
        /// quantities, 5 and 6 symbol and series, 7 a numeric token and 9 the ISIN. The first table
        /// holding the record's symbol plus series or token decides Segment. The position is merged
        /// into cEQHolding, and its quantity and value also go into BfQty and BfValue of a
        /// cEQNETPosition entry with the same key.
        /// </summary>
        public EQNETPosition(string dr)
        {
            // Split runs before the try, so an exception here reaches the caller instead of being
            // logged.
            string[] strarr = dr.Split('^');

            try
            {
                _bseeqrate = new RMS.Rate.BSEEQRate();
                _mcxeqrate = new RMS.Rate.MCXEQRate();
                _nseeqrate = new RMS.Rate.NSEEQRate();

                if (Global.Variables.cEQHolding == null)
                {
                    Global.Variables.cEQHolding = new Dictionary<string, EQNETPosition>();
                }

                Client = strarr[2].ToString();
                // Direction sets the order of subtraction. With fields 3 = 10 and 4 = 4, "I" gives
                // NetQty 6 and "D" gives -6; any other value leaves NetQty 0.
                if (strarr[1].ToString() == "I")
                {
                    NetQty = (Convert.ToInt32(strarr[3].ToString()) - Convert.ToInt32(strarr[4].ToString()));
                }
                else if (strarr[1].ToString() == "D")
                {
                    NetQty = (Convert.ToInt32(strarr[4].ToString()) - Convert.ToInt32(strarr[3].ToString()));
                }
                // Lookup order is cNSEEQRateSymbol, then cBSEEQRateToken, then cMCXEQRateSymbol.
                // When the first lookup misses, a non-numeric field 7 makes Convert.ToInt32 throw,
                // and the record is only logged.
                if (RMS.Global.Variables.cNSEEQRateSymbol.ContainsKey(strarr[5].ToString() + strarr[6].ToString()))
                {
                    Segment = "NSEEQ";
                    RMS.Rate.NSEEQRate nseeqrate = null;
                    RMS.Global.Variables.cNSEEQRateSymbol.TryGetValue(strarr[5].ToString() + strarr[6].ToString(), out nseeqrate);
                    _nMTM = 0;
                    Ltp = nseeqrate.Ltp;
                    ISINCode = strarr[9].ToString();
                    ISINName = nseeqrate.Symbol;
                    PreLtp = nseeqrate.PreclosePrice;
                    VarRate = nseeqrate.VarRate;
                    // Fields are read from the rate before tagging. NetValue uses the current Ltp
                    // rather than PreclosePrice and is positive for a long quantity.
                    NetValue = NetQty * Ltp;
                    TagNSEEQRate(ref nseeqrate);
                    _Gsm = nseeqrate.GsmCat;

                }
                else if (RMS.Global.Variables.cBSEEQRateToken.ContainsKey(Convert.ToInt32(strarr[7].ToString())))
                {
                    Segment = "BSEEQ";
                    RMS.Rate.BSEEQRate bseeqrate = null;
                    if (RMS.Global.Variables.cBSEEQRateToken.TryGetValue(Convert.ToInt32(strarr[7].ToString()), out bseeqrate))
                    {
                        bseeqrate = RMS.Global.Variables.cBSEEQRateToken[Convert.ToInt32(strarr[7].ToString())];
                    }
                    _nMTM = 0;
                    Ltp = bseeqrate.Ltp;
                    ISINCode = strarr[9].ToString();
                    ISINName = bseeqrate.ISINName;
                    PreLtp = bseeqrate.PreclosePrice;
                    VarRate = bseeqrate.VarRate;
                    NetValue = NetQty * Ltp;
                    TagBSEEQRate(ref bseeqrate);

                    _Gsm = bseeqrate.GsmCat;

                }
                else if (RMS.Global.Variables.cMCXEQRateSymbol.ContainsKey(strarr[5].ToString() + strarr[6].ToString()))
                {
                    Segment = "MCXEQ";
                    RMS.Rate.MCXEQRate mcxeqrate = null;
                    RMS.Global.Variables.cMCXEQRateSymbol.TryGetValue(strarr[5].ToString() + strarr[6].ToString(), out mcxeqrate);
                    _nMTM = 0;
                    Ltp = mcxeqrate.Ltp;
                    ISINCode = strarr[9].ToString();
                    ISINName = mcxeqrate.Symbol;
                    PreLtp = mcxeqrate.PreclosePrice;
                    VarRate = mcxeqrate.VarRate;
                    NetValue = NetQty * Ltp;
                    TagMCXEQRate(ref mcxeqrate);

                    _Gsm = mcxeqrate.GsmCat;
                }

                // On a key match only value and quantity are summed into the holding entry.
                // Holding columns and margin are not recomputed on this path.
                if (Segment != "")
                {
                    if (RMS.Global.Variables.cEQHolding.ContainsKey(Client + ISINCode + Segment))
                    {
                        RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetValue += NetQty * Ltp;
                        RMS.Global.Variables.cEQHolding[Client + ISINCode + Segment].NetQty += NetQty;
                    }
                    else
                    {
                        RMS.Global.Variables.cEQHolding.Add(Client + ISINCode + Segment, this);
                    }
                    // The same quantity and value also feed BfQty and BfValue of the matching
                    // cEQNETPosition entry if one exists; no entry is created there.
                    if (RMS.Global.Variables.cEQNETPosition.ContainsKey(Client + ISINCode + Segment))
                    {
                        RMS.Global.Variables.cEQNETPosition[Client + ISINCode + Segment].BfQty += NetQty;
                        RMS.Global.Variables.cEQNETPosition[Client + ISINCode + Segment].BfValue += NetQty * Ltp;
                    }
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLog(this, exc);
            }


        }
        #endregion

        #region Events
        /// <summary>
        /// Signature for MTMChangeHandler; subscribers receive this position as sender.
        /// </summary>
        public delegate void MTMChangeEventHandler(object sender, MTMChangeEventArgs e);
        public event MTMChangeEventHandler MTMChangeHandler;
        #endregion

        #region Functions
        /// <summary>
        /// Called by the holdings constructor before its key is built. For a segment that is
        /// already one of the three equity segments, a "CAP" entry in clg moves it to the segment
        /// paired with that value, so all three collapse onto one. An unknown value, a missing
        /// entry or a null clg leaves Segment unchanged.
        /// </summary>
        public void GetSegment()
        {
            if (RMS.Global.Variables.clg != null)
            {
                if (_sSegment == "MCXEQ" || _sSegment == "BSEEQ" || _sSegment == "NSEEQ")
                {
                    if (RMS.Global.Variables.clg.ContainsKey("CAP"))
                    {
                        if (RMS.Global.Variables.clg.ContainsKey("CAP") && RMS.Global.Variables.clg["CAP"] == "NSCCL")
                        {
                            _sSegment = "NSEEQ";
                        }
                        else if (RMS.Global.Variables.clg.ContainsKey("CAP") && RMS.Global.Variables.clg["CAP"] == "ICCL")
                        {
                            _sSegment = "BSEEQ";
                        }
                        else if (RMS.Global.Variables.clg.ContainsKey("CAP") && RMS.Global.Variables.clg["CAP"] == "MSEI")
                        {
                            _sSegment = "MCXEQ";
                        }
                    }
                }
            }
        }

        public int Unpaid_hold
        {
            get
            {
                return _unpaid_hold;
            }
            set
            {
                _unpaid_hold = value;
            }
        }

        /// <summary>
        /// Only an empty string reads as "N/A". A null _Gsm, as after the parameterless constructor
        /// or when no rate was found, comes back as null.
        /// </summary>
        public string Gsm
        {
            get
            {
                if (_Gsm == string.Empty)
                {
                    return "N/A";
                }
                return _Gsm;
            }
            set
            {
                if (_Gsm == value)
                {
                    return;
                }
                _Gsm = value;
            }
        }

        /// <summary>
        /// Worked out on each read for short positions only. When NetQty is below 0 and
        /// Poa_dpholding is positive, a holding that covers the whole short returns NetValue;
        /// otherwise the value is prorated by the per-unit value. NetQty -100, NetValue 5000 and a
        /// holding of 40 give 40 × 50 = 2000, and a holding of 150 gives 5000. Long or flat
        /// positions give 0.
        /// </summary>
        public double PoaValue
        {
            get
            {
                if (_nNetQty < 0 && _Poa_dpholding > 0 && ((_Poa_dpholding + _nNetQty) >= 0))
                {
                    return _nNetValue;
                }
                else if (_nNetQty < 0 && _Poa_dpholding > 0 && ((_Poa_dpholding + _nNetQty) < 0))
                {
                    return _Poa_dpholding * Math.Abs(_nNetValue / _nNetQty);
                }
                return 0;
            }
            set
            {
                _PoaValue = value;
            }
        }

        /// <summary>
        /// Same shape as PoaValue, but over both holding kinds and on VarMargin. NetQty -100,
        /// VarMargin 1000 and holdings of 30 + 20 give 50 × 10 = 500; combined holdings of 100 or
        /// more give the full 1000.
        /// </summary>
        public double MarginCredit
        {
            get
            {
                if (_nNetQty < 0 && (_Poa_dpholding + _NonPoa_dpholding) > 0 && ((_Poa_dpholding + _NonPoa_dpholding + _nNetQty) >= 0))
                {
                    return VarMargin;
                }
                else if (_nNetQty < 0 && (_Poa_dpholding + _NonPoa_dpholding) > 0 && ((_NonPoa_dpholding + _Poa_dpholding + _nNetQty) < 0))
                {
                    return (_NonPoa_dpholding + _Poa_dpholding) * Math.Abs(VarMargin / _nNetQty);
                }
                return 0;
            }
            set
            {
                _MarginCredit = value;
            }
        }

        /// <summary>
        /// A member margin rate of exactly 0 or 100 reads as "N"; any other value reads "Y".
        /// </summary>
        public string Pledgeable
        {
            get
            {
                if (MemVarRate == 0 || MemVarRate == 100)
                {
                    return "N";
                }
                return "Y";
            }
        }

        /// <summary>
        /// Only the holdings constructor sets "HL". Positions never given a type read as "PS",
        /// which selects the trade-path formula in MTM.
        /// </summary>
        public string postype
        {
            get
            {
                if (_postype == null || _postype == string.Empty)
                {
                    return "PS";
                }
                return _postype;
            }
            set
            {
                if (_postype == value)
                {
                    return;
                }
                _postype = value;
            }
        }
        public double MemVarRate
        {
            get
            {
                return _MemVarRate;
            }
            set
            {
                if (_MemVarRate == value)
                {
                    return;
                }
                _MemVarRate = value;
            }
        }

        public double MemberVar
        {
            get
            {
                return _MemberVar;
            }
            set
            {
                if (_MemberVar == value)
                {
                    return;
                }
                _MemberVar = value;
            }
        }

        /// <summary>
        /// The ISIN check comes first, so "ILLIQUID" wins over "FNO". The name is then checked
        /// against the "NSEFO" entry of cMarginParam.
        /// </summary>
        public string Status
        {
            get
            {
                if (RMS.Global.Variables.cIlliquiedIsin.ContainsKey(ISINCode))
                {
                    return "ILLIQUID";
                }
                else
                {
                    if (RMS.Global.Variables.cMarginParam["NSEFO"].ContainsKey(ISINName))
                    {
                        return "FNO";
                    }
                    else
                    {
                        return "NORMAL";
                    }
                }
            }
        }
        public double LowerPriceBand
        {
            get
            {
                return _LowerPriceBand;
            }
            set
            {
                if (_LowerPriceBand == value)
                {
                    return;
                }
                _LowerPriceBand = value;
            }
        }

        public double UpperPriceBand
        {
            get
            {
                return _UpperPriceBand;
            }
            set
            {
                if (_UpperPriceBand == value)
                {
                    return;
                }
                _UpperPriceBand = value;
            }
        }

        public int BfQty
        {
            get
            {
                return _nBfQty;
            }
            set
            {
                if (_nBfQty == value)
                {
                    return;
                }
                _nBfQty = value;
            }
        }

        public double BfValue
        {
            get
            {
                return _nBfValue;
            }
            set
            {
                if (_nBfValue == value)
                {
                    return;
                }
                _nBfValue = value;
            }
        }

        /// <summary>
        /// Looks up the charge row for this client and segment, then the "ZZZZZZ" row for the
        /// segment, and otherwise uses 0. The value found is divided by 10,000,000. AddTrade
        /// applies Charges through chargesapply without calling this method, so Charges stays 0
        /// until this runs.
        /// </summary>
        public void CalculateCharges()
        {
            try
            {
                if (RMS.Global.Variables.cChargeMaster != null)
                {
                    Masters.ChargeMaster ch = null;
                    if (Global.Variables.cChargeMaster.TryGetValue(Client + Segment, out ch))
                    {
                       this.Charges = ch.Charges/ 10000000;
                    }
                    else
                    {
                        if (Global.Variables.cChargeMaster.TryGetValue("ZZZZZZ" + Segment, out ch))
                        {
                            this.Charges = ch.Charges/10000000;
                        }
                        else
                        {
                            Charges = 0;
                        }
                    }                    
                }
            }
            catch (Exception exc)
            {
                LogWriter.Log(exc);
            }
        }
        /// <summary>
        /// Charges apply to gross turnover: buy value 600,000 plus sell value 400,000 at a Charges
        /// of 0.00003 gives 30. AddTrade calls it after each trade.
        /// </summary>
        private void chargesapply()
        {
            try
            {
                _ChagesApplicable = Math.Round((Math.Abs(SellValue) + Math.Abs(BuyValue)) * Charges, 2);
            }
            catch (Exception exc)
            {
                LogWriter.Log(exc);
            }
        }
        public double ChagesApplicable
        {
            get
            {
                return _ChagesApplicable;
            }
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
            get
            {
                return _Charges;
            }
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
        /// Average price across both sides: buying 100 at 50 and selling 50 at 54 gives (5000 +
        /// 2700) / 150 = 51.33. With no traded quantity the division is 0.0 / 0, which yields NaN
        /// rather than throwing.
        /// </summary>
        public double Wap
        {
            get
            {
                return Math.Round((Math.Abs(SellValue) + Math.Abs(BuyValue)) / (Math.Abs(SellQty) + Math.Abs(BuyQty)), 2);
            }
        }

        public string Group
        {
            get
            {
                return _sGroup;
            }
            set
            {
                if (_sGroup == value)
                {
                    return;
                }
                _sGroup = value;
            }
        }

        public double Stt
        {
            get
            {
                return _nStt;
            }
            set
            {
                if (_nStt == value)
                {
                    return;
                }
                _nStt = value;
            }
        }

        /// <summary>
        /// Copied from the rate at load time and replaced by VAR events. AddTrade and the merge use
        /// whatever value is current.
        /// </summary>
        public double VarRate
        {
            get
            {
                return _nVarRate;
            }
            set
            {
                if (_nVarRate == value)
                {
                    return;
                }
                _nVarRate = value;
            }
        }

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

        public string Client
        {
            get
            {
                return _sClient;
            }
            set
            {
                 _sClient = value;
            }
        }

        public string Segment
        {
            get
            {
                return _sSegment;
            }
            set
            {
                 _sSegment = value;
            }
        }
        /// <summary>
        /// A ClientType of "2" or "3" reports a combined segment name instead of the position's own
        /// segment.
        /// </summary>
        public string Segment1
        {
            get
            {
                if (RMS.Global.Variables.ClientType == "2")
                {
                    return "EQFOCUR";
                }
                else if (RMS.Global.Variables.ClientType == "3")
                {
                    return "EQFO";
                }
                return _sSegment;
            }
        }

        /// <summary>
        /// A null or empty code reads as "ISINNOTFOUND". Keys are built through this getter, so
        /// positions without an ISIN for the same client and segment share one key.
        /// </summary>
        public string ISINCode
        {
            get
            {
                if (_sISINCode == string.Empty || _sISINCode == null)
                {
                    return "ISINNOTFOUND";
                }
                return _sISINCode;
            }
            set
            {
                _sISINCode = value;
            }
        }

        public string ISINName
        {
            get
            {
                return _sISINName;
            }
            set
            {
                _sISINName = value;
            }
        }

        public int BuyQty
        {
            get
            {
                return _nBuyQty;
            }
            set
            {
                _nBuyQty = value;
            }
        }

        /// <summary>
        /// The getter rounds, so each += or -= in AddTrade starts from the rounded total, and
        /// running values are rounded again on every trade. SellValue, NetValue and VarMargin round
        /// the same way.
        /// </summary>
        public double BuyValue
        {
            get
            {
                return Math.Round(_nBuyValue, 2);
            }
            set
            {
                _nBuyValue = value;
            }
        }

        public int SellQty
        {
            get
            {
                return _nSellQty;
            }
            set
            {
                _nSellQty = value;
            }
        }

        public double SellValue
        {
            get
            {
                return Math.Round(_nSellValue, 2);
            }
            set
            {
                _nSellValue = value;
            }
        }

        public int NetQty
        {
            get
            {
                return _nNetQty;
            }
            set
            {
                _nNetQty = value;
            }
        }

        public double NetValue
        {
            get
            {
                return Math.Round(_nNetValue, 2);
            }
            set
            {
                _nNetValue = value;
            }
        }

        public double VarMargin
        {
            get
            {
                return Math.Round(_nVarMargin, 2);
            }
            set
            {
                _nVarMargin = value;
            }
        }

        /// <summary>
        /// Two sign rules apply. For "HL" positions NetValue is the cost of the holding and is
        /// subtracted, so 100 held at 50 with Ltp 52 gives 5200 - 5000 = 200. For trade positions
        /// NetValue is sell minus buy, so buying 100 at 50 stores -5000, and 5200 + (-5000) also
        /// gives 200.
        /// </summary>
        public double MTM
        {
            get
            {
                if (postype == "HL")
                {
                    return Math.Round(_nNetQty * _nLtp - _nNetValue, 2);
                }
                return Math.Round((_nNetQty * _nLtp) + _nNetValue,2);
            }
            set
            {
                _nMTM = value;
            }
        }

        public double Ltp
        {
            get
            {
                return _nLtp;
            }
            set
            {
                _nLtp = value;
            }
        }

        public double NetChange
        {
            get
            {
                return _nNetChange;
            }
        }

        public double PreLtp
        {
            get
            {
                return _nPreLtp;
            }
            set
            {
                _nPreLtp = value;
            }
        }

        public int Ben_Holding
        {
            get
            {
                return _Ben_Holding;
            }
            set
            {
                if (_Ben_Holding == value)
                {
                    return;
                }
                _Ben_Holding = value;
            }
        }

        public int Poa_dpholding
        {
            get
            {
                return _Poa_dpholding;
            }
            set
            {
                if (_Poa_dpholding == value)
                {
                    return;
                }
                _Poa_dpholding = value;
            }
        }

        public int NonPoa_dpholding
        {
            get
            {
                return _NonPoa_dpholding;
            }
            set
            {
                if (_NonPoa_dpholding == value)
                {
                    return;
                }
                _NonPoa_dpholding = value;
            }
        }

        public int PayoutPending
        {
            get
            {
                return _PayoutPending;
            }
            set
            {
                if (_PayoutPending == value)
                {
                    return;
                }
                _PayoutPending = value;
            }
        }

        /// <summary>
        /// Uses the combined quantity of BfQty and NetQty: BfQty 20 with NetQty -50 gives 30 × Ltp.
        /// </summary>
        public double Exposure
        {
            get
            {
                return (Math.Abs(BfQty + NetQty) * Ltp);
            }
        }

        public string Market
        {
            get
            {
                return "EQUITY";
            }
        }

        public int Limit
        {
            get
            {
                return _Limit;
            }
            set
            {
                if (_Limit == value)
                {
                    return;
                }
                _Limit = value;
            }
        }

        public string SetType
        {
            get
            {
                return _SetType;
            }
            set
            {
                _SetType = value;
            }
        }

        /// <summary>
        /// Callers pass the previous and the new Ltp: a fall gives "D", a rise gives "U" and no
        /// change gives "N". Flags starts null rather than empty, so the first call already
        /// compares prices.
        /// </summary>
        private void FlagChange(double nPreMTM, double nCurMTM)
        {
            try
            {
                if (Flags == string.Empty)
                {
                    Flags = "N";
                }
                else if (nPreMTM > nCurMTM)
                {
                    Flags = "D";
                }
                else if (nPreMTM < nCurMTM)
                {
                    Flags = "U";
                }
                else
                {
                    Flags = "N";
                }
            }
            catch (Exception exc)
            {

                LogWriter.Log(exc);
            }
        }

        /// <summary>
        /// Stores the shared rate and subscribes both handlers. Each call adds another
        /// subscription, so tagging the same rate twice on one object makes its handlers run twice
        /// per event. A null rate leaves the current one in place.
        /// </summary>
        public void TagNSEEQRate(ref RMS.Rate.NSEEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _nseeqrate = rate;
                    _nseeqrate.LTPChangeHandler += new RMS.Rate.NSEEQLTPChangeEventHandler(OnNSEEQLtpChange);
                    _nseeqrate.VARChangeHandler += new RMS.Rate.NSEEQVARChangeEventHandler(OnNSEEQVarChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Subscribes only to the Ltp event, so on these positions VarRate changes only when a
        /// constructor copies it.
        /// </summary>
        public void TagMCXEQRate(ref RMS.Rate.MCXEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _mcxeqrate = rate;
                    _mcxeqrate.LTPChangeHandler += new RMS.Rate.MCXEQLTPChangeEventHandler(OnMCXEQLtpChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Subscribes to both the Ltp and VAR events of the shared rate; repeated calls stack
        /// subscriptions, as in TagNSEEQRate.
        /// </summary>
        public void TagBSEEQRate(ref RMS.Rate.BSEEQRate rate)
        {
            try
            {
                if (rate != null)
                {
                    _bseeqrate = rate;
                    _bseeqrate.LTPChangeHandler += new RMS.Rate.BSEEQLTPChangeEventHandler(OnBSEEQLtpChange);
                    _bseeqrate.VARChangeHandler += new RMS.Rate.BSEEQVARChangeEventHandler(OnBSEEQVarChange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// FlagChange must see the old Ltp, so it runs before Ltp is replaced. NetChange is the
        /// percent rise over PreLtp: PreLtp 50 and a new Ltp of 52 give ((50 - 52) / 50) × -100 =
        /// 4. With PreLtp 0 the previous NetChange is kept.
        /// </summary>
        public void OnNSEEQLtpChange(object sender, RMS.Rate.NSEEQLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(Ltp, e.LTP);
                Ltp = e.LTP;
                _nMTM = NetQty * Ltp + NetValue;

                if (PreLtp != 0)
                {
                    _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// The event's LTP field carries the new rate percentage. Margin is recomputed on absolute
        /// net value, including for series whose margin AddTrade bases on gross turnover.
        /// </summary>
        public void OnNSEEQVarChange(object sender, RMS.Rate.NSEEQVARChangeEventArgs e)
        {
            try
            {
                VarRate = e.LTP;
                if (NetQty != 0)
                {
                    VarMargin = Math.Abs(Math.Round((Math.Abs(NetValue) * (VarRate / 100)), 2));
                }
                else
                {
                    VarMargin = 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Same update as OnNSEEQLtpChange, driven by the tagged MCXEQ rate.
        /// </summary>
        public void OnMCXEQLtpChange(object sender, RMS.Rate.MCXEQLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(Ltp, e.LTP);
                Ltp = e.LTP;
                _nMTM = NetQty * Ltp + NetValue;

                if (PreLtp != 0)
                {
                    _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }


        /// <summary>
        /// Same update as OnNSEEQLtpChange, driven by the tagged BSEEQ rate.
        /// </summary>
        public void OnBSEEQLtpChange(object sender, RMS.Rate.BSEEQLTPChangeEventArgs e)
        {
            try
            {
                FlagChange(Ltp, e.LTP);
                Ltp = e.LTP;
                _nMTM = NetQty * Ltp + NetValue;

                if (PreLtp != 0)
                {
                    _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Same as OnNSEEQVarChange, driven by the tagged BSEEQ rate.
        /// </summary>
        public void OnBSEEQVarChange(object sender, RMS.Rate.BSEEQVARChangeEventArgs e)
        {
            try
            {
                VarRate = e.LTP;
                if (NetQty != 0)
                {
                    VarMargin = Math.Abs(Math.Round((Math.Abs(NetValue) * (VarRate / 100)), 2));
                }
                else
                {
                    VarMargin = 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }

        }

        /// <summary>
        /// Folds one trade into the totals, and sSegment picks the trade type that obj is cast to.
        /// A wrong type throws InvalidCastException, which is logged. Only TrnSource "NORMAL" moves
        /// quantities, values, margin, Stt and NetChange; alert marking and chargesapply run on
        /// every call. Modify "MODI" subtracts the trade's quantity and value, the reverse of
        /// adding the same trade.
        /// </summary>
        public void AddTrade(object obj, string sSegment)
        {

            RMS.Trades.NSEEQTrade nsetrd = null;
            RMS.Trades.BSEEQTrade bsetrd = null;
            RMS.Trades.MCXEQTrade trd = null;
            try
            {
                lock (clntlock)
                {
                    if (sSegment == "NSEEQ")
                    {
                        nsetrd = (RMS.Trades.NSEEQTrade)obj;
                        if (nsetrd.TrnSource == "NORMAL")
                        {
                            // A "MODI" buy of 10 at 100 lowers BuyQty by 10 and BuyValue by 1000.
                            // A sell is taken off the sell side by its absolute quantity.
                            if (nsetrd.Modify == "MODI")
                            {
                                if (nsetrd.Quantity > 0)
                                {
                                    BuyQty -= nsetrd.Quantity;
                                    BuyValue -= nsetrd.Quantity * nsetrd.MarketRate;
                                }
                                else if (nsetrd.Quantity < 0)//sell
                                {
                                    SellQty -= Math.Abs(nsetrd.Quantity);
                                    SellValue -= nsetrd.MarketRate * Math.Abs(nsetrd.Quantity);
                                }
                            }
                            else
                            {
                                if (nsetrd.Quantity > 0)
                                {
                                    BuyQty += nsetrd.Quantity;
                                    BuyValue += nsetrd.Quantity * nsetrd.MarketRate;
                                }
                                else if (nsetrd.Quantity < 0)//sell
                                {
                                    SellQty += Math.Abs(nsetrd.Quantity);
                                    SellValue += nsetrd.MarketRate * Math.Abs(nsetrd.Quantity);
                                }
                            }

                            // Net figures are rebuilt from the totals on every trade: buying 100
                            // at 50 and selling 40 at 55 gives NetQty 60 and NetValue 2200 - 5000
                            // = -2800.
                            NetQty = BuyQty - SellQty;
                            NetValue = SellValue - BuyValue;
                            _nMTM = NetQty * Ltp + NetValue;

                            // Series "BE" is margined on gross turnover rather than net value:
                            // buys of 5000 and sells of 3000 at VarRate 20 give 1600, where the
                            // net rule would give 400. Other series with a flat NetQty carry no
                            // margin.
                            if (nsetrd.Series == "BE")
                            {
                                VarMargin = Math.Abs(Math.Round((Math.Abs(BuyValue) + Math.Abs(SellValue)) * (VarRate / 100), 2));
                            }
                            else if (NetQty != 0 && nsetrd.Series != "BE")
                            {
                                VarMargin = Math.Abs(Math.Round((Math.Abs(NetValue) * (VarRate / 100)), 2));
                            }

                            else
                            {
                                VarMargin = 0;
                            }
                            // Quantity matched on both sides is charged at sttjob and the
                            // unmatched remainder at sttdel, both at Wap. Buying 100 and selling
                            // 60 at Wap 50 gives 50 × sttjob × 60 plus 50 × sttdel × 40.
                            if (Group != "BE")
                            {
                                if (BuyQty <= SellQty)
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["NSEEQ"].sttjob * Math.Abs(BuyQty);
                                }
                                else
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["NSEEQ"].sttjob * Math.Abs(SellQty);
                                }
                                if (NetQty != 0)
                                {
                                    _nStt += Wap * RMS.Global.Variables.cSegmentInfo["NSEEQ"].sttdel * Math.Abs(NetQty);
                                }
                            }
                            else
                            {
                                // For group "BE" all traded quantity is taxed at the delivery
                                // rate. This replaces the existing tax.
                                _nStt = Wap * RMS.Global.Variables.cSegmentInfo["NSEEQ"].sttdel * (Math.Abs(SellQty) + Math.Abs(BuyQty));
                            }
                            // Unlike the Ltp handlers, a zero PreLtp resets NetChange to 0.
                            if (PreLtp != 0)
                            {
                                _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                            }
                            else
                            {
                                _nNetChange = 0;
                            }
                        }

                        // cSegmentInfo is indexed here with the position's own Segment, not with
                        // sSegment.
                        if (RMS.Global.Variables.cSegmentInfo[Segment].AlertReq == "Y")
                        {
                            if (nsetrd.clnt.EmailID != " " || nsetrd.clnt.Mobile != " ")
                            {
                                if (nsetrd.clnt.SMSREQ == "Y" && nsetrd.clnt.alert == false)
                                {
                                    nsetrd.clnt.alert = true;
                                }
                            }
                        }
                    }
                    else if (sSegment == "BSEEQ")
                    {
                        bsetrd = (RMS.Trades.BSEEQTrade)obj;
                        if (bsetrd.TrnSource == "NORMAL")
                        {
                            if (bsetrd.Modify == "MODI")
                            {
                                if (bsetrd.Quantity > 0)//Buy
                                {
                                    BuyQty -= bsetrd.Quantity;
                                    BuyValue -= bsetrd.Quantity * bsetrd.MarketRate;
                                }
                                else if (bsetrd.Quantity < 0)//sell
                                {
                                    SellQty -= Math.Abs(bsetrd.Quantity);
                                    SellValue -= bsetrd.MarketRate * Math.Abs(bsetrd.Quantity);
                                }
                            }
                            else
                            {
                                if (bsetrd.Quantity > 0)//Buy
                                {
                                    BuyQty += bsetrd.Quantity;
                                    BuyValue += bsetrd.Quantity * bsetrd.MarketRate;
                                }
                                else if (bsetrd.Quantity < 0)//sell
                                {
                                    SellQty += Math.Abs(bsetrd.Quantity);
                                    SellValue += bsetrd.MarketRate * Math.Abs(bsetrd.Quantity);

                                }
                            }
                            NetQty = BuyQty - SellQty;
                            NetValue = SellValue - BuyValue;
                            _nMTM = NetQty * Ltp + NetValue;

                            // For series "BE", "T", "Z", "ZT" and "XT", BSEEQ margins on gross
                            // turnover. All other series use absolute net value, or 0 when NetQty
                            // is flat.
                            if (bsetrd.Series == "BE" || bsetrd.Series == "T" || bsetrd.Series == "Z" || bsetrd.Series == "ZT" || bsetrd.Series == "XT")
                            {
                                VarMargin = Math.Abs(Math.Round((Math.Abs(BuyValue) + Math.Abs(SellValue)) * (VarRate / 100), 2));
                            }
                            else
                            {
                               
                                if (NetQty != 0)
                                {
                                    if (bsetrd.Series != "BE" || bsetrd.Series != "T" || bsetrd.Series != "Z" || bsetrd.Series != "ZT" || bsetrd.Series != "XT")
                                    {
                                        VarMargin = Math.Abs(Math.Round((Math.Abs(NetValue) * (VarRate / 100)), 2));
                                    }
                                   
                                }
                                else
                                {
                                    VarMargin = 0;
                                }
                            }

                            // Groups "T", "TS" and "Z", compared after trimming and upper-casing,
                            // charge all traded quantity at sttdel. Other groups split as in the
                            // NSEEQ branch, and positions from the constructors carry Group "YES",
                            // so they take the split.
                            if (Group.Trim().ToUpper() != "T" && Group.Trim().ToUpper() != "TS" && Group.Trim().ToUpper() != "Z")
                            {
                                if (BuyQty <= SellQty)
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["BSEEQ"].sttjob * Math.Abs(BuyQty);
                                }
                                else
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["BSEEQ"].sttjob * Math.Abs(SellQty);
                                }
                                if (NetQty != 0)
                                {
                                    _nStt += Wap * RMS.Global.Variables.cSegmentInfo["BSEEQ"].sttdel * Math.Abs(NetQty);
                                }
                            }
                            else
                            {
                                _nStt = Wap * RMS.Global.Variables.cSegmentInfo["BSEEQ"].sttdel * (Math.Abs(SellQty) + Math.Abs(BuyQty));
                            }
                            if (PreLtp != 0)
                            {
                                _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                            }
                            else
                            {
                                _nNetChange = 0;
                            }
                        }
                        if (RMS.Global.Variables.cSegmentInfo[Segment].AlertReq == "Y")
                        {
                            if (bsetrd.clnt.EmailID != " " || bsetrd.clnt.Mobile != " ")
                            {
                                if (bsetrd.clnt.SMSREQ == "Y" && bsetrd.clnt.alert == false)
                                {
                                    bsetrd.clnt.alert = true;
                                }
                            }
                        }
                    }
                    else if (sSegment == "MCXEQ")
                    {
                        trd = (RMS.Trades.MCXEQTrade)obj;
                        if (trd.TrnSource == "NORMAL")
                        {
                            if (trd.Modify == "MODI")
                            {
                                if (trd.Quantity > 0)//Buy
                                {
                                    BuyQty -= trd.Quantity;
                                    BuyValue -= trd.Quantity * trd.MarketRate;
                                }
                                else if (trd.Quantity < 0)//sell
                                {
                                    SellQty -= Math.Abs(trd.Quantity);
                                    SellValue -= trd.MarketRate * Math.Abs(trd.Quantity);
                                }
                            }
                            else
                            {
                                if (trd.Quantity > 0)//Buy
                                {
                                    BuyQty += trd.Quantity;
                                    BuyValue += trd.Quantity * trd.MarketRate;
                                }
                                else if (trd.Quantity < 0)//sell
                                {
                                    SellQty += Math.Abs(trd.Quantity);
                                    SellValue += trd.MarketRate * Math.Abs(trd.Quantity);

                                }
                            }

                            // MCXEQ differs from the other segments: _nMTM subtracts NetValue, and
                            // margin is taken on absolute net value with no flat-quantity check.
                            // Buying 10 at 100 and selling 10 at 110 with VarRate 20 leaves
                            // VarMargin 20 on a NetValue of 100.
                            NetQty = BuyQty - SellQty;
                            NetValue = SellValue - BuyValue;
                            _nMTM = NetQty * Ltp - NetValue;
                            VarMargin = Math.Round(Math.Abs(NetValue) * (VarRate / 100), 2);
                            if (Group != "BE")
                            {
                                if (BuyQty <= SellQty)
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["MCXEQ"].sttjob * Math.Abs(BuyQty);
                                }
                                else
                                {
                                    _nStt = Wap * RMS.Global.Variables.cSegmentInfo["MCXEQ"].sttjob * Math.Abs(SellQty);
                                }
                                if (NetQty != 0)
                                {
                                    _nStt += Wap * RMS.Global.Variables.cSegmentInfo["MCXEQ"].sttdel * Math.Abs(NetQty);
                                }
                            }
                            else
                            {
                                _nStt = Wap * RMS.Global.Variables.cSegmentInfo["MCXEQ"].sttdel * (Math.Abs(SellQty) + Math.Abs(BuyQty));
                            }
                            if (PreLtp != 0)
                            {
                                _nNetChange = (((PreLtp - Ltp) / PreLtp) * -100);
                            }
                            else
                            {
                                _nNetChange = 0;
                            }
                        }

                        if (RMS.Global.Variables.cSegmentInfo[Segment].AlertReq == "Y")
                        {
                            if (trd.clnt.EmailID != " " || trd.clnt.Mobile != " ")
                            {
                                if (trd.clnt.SMSREQ == "Y" && trd.clnt.alert == false)
                                {
                                    trd.clnt.alert = true;
                                }
                            }
                        }
                    }
                    // Runs inside the lock after the totals are final, for every segment and
                    // TrnSource, so the charge follows the latest gross turnover.
                    chargesapply();
                }
            }
            catch (Exception exc)
            {
                // Failures are logged. Updates made before the failure remain, so the totals can
                // be left partly changed.
                LogWriter.WriteLog(this, exc);
            }
        }
        /// <summary>
        /// Invokes subscribers with this position as sender; with none attached it does nothing.
        /// </summary>
        protected void OnMTMChange(MTMChangeEventArgs e)
        {
            if (MTMChangeHandler != null)
            {
                MTMChangeHandler(this, e);
            }
        }
        #endregion
    }
}
        #endregion
