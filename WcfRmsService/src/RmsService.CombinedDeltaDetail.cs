/*
 * Builds per-client position views by reading shared in-memory collections of derivative net
 * positions, equity net positions and equity holdings, each joined to the client master to get the
 * client name. Both methods turn every source into FoNetPosition rows. Equity and holding rows get
 * a fixed expiry, option type "EQ" and zero strike so they line up with derivative rows. The
 * detail method keeps derivative rows as they are and merges only equity and holding rows by
 * instrument, while the symbol method merges all three sources by client and symbol. Exceptions
 * are logged through the shared log writer and not thrown.
 */
namespace WcfRmsService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Returns the client's derivative rows unchanged, followed by one merged row per equity
        /// instrument. In each merged row, open equity positions and holdings with the same ISIN
        /// code, ISIN name and segment are summed together.
        /// </summary>
        List<FoNetPosition> IRmsService.GetCombineNetPositionDeltaDetail(string Client)
        {
            
            List<FoNetPosition> foCollection = null;
            List<FoNetPosition> eqCollection = null;
            List<FoNetPosition> fx = null;
            List<FoNetPosition> cominedExfx = null;
            // One try covers every query and the grouping, so a failure in any one of them skips
            // the steps after it.
            try
            {
                // Filters derivative positions to the client, then inner-joins the client master
                // on client code. A position whose client has no master entry yields no row, and a
                // client code found in several master entries yields one row per entry. ToList
                // runs the query at once, against the collections' current contents.
                foCollection = (from ml in RMS.Global.Variables.cFONETPosition
                    where ml.Value.Client == Client
                    join c in RMS.Global.Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode

                    select new FoNetPosition
                    {
                        // For any row whose option type is not "FX", DeltaQty is NetQty times
                        // Delta: NetQty 50 with Delta 0.4 gives 20. An "FX" row keeps its NetQty
                        // of 50 as DeltaQty.
                        Client = ml.Value.Client,
                        Name = c.Value.ClientName,
                        Segment = ml.Value.Segment,
                        InstrumentType = ml.Value.InstrumentType,
                        Symbol = ml.Value.Symbol,
                        ExpiryDate = ml.Value.ExpiryDate,

                        OptionType = (ml.Value.OptionType),
                        StrikePrice = ml.Value.StrikePrice,
                        
                        BfQty = ml.Value.BfQty,
                        BfRate = ml.Value.BfRate, 
                        BuyQty = ml.Value.BuyQty,
                        BuyUnit = ml.Value.BuyUnit, 
                        BuyValue = ml.Value.BuyValue,
                        SellQty = ml.Value.SellQty,
                        SellUnit = ml.Value.SellUnit,
                        SellValue = ml.Value.SellValue,
                        NetQty = ml.Value.NetQty,
                        NetUnit = ml.Value.NetUnit,
                        NetValue = ml.Value.NetValue,
                        MTM = ml.Value.MTM,
                        DayMTM = ml.Value.DayMTM, 
                        DayBuyQty = ml.Value.DayBuyQty, 
                        DayBuyValue = ml.Value.DayBuyValue, 
                        DaySellQty = ml.Value.DaySellQty, 
                        DaySellValue = ml.Value.DaySellValue, 
                        DayNetQty = ml.Value.DayNetQty, 
                        DayNetValue = ml.Value.DayNetValue, 
                        DayBuyUnit = ml.Value.DayBuyUnit, 
                        DaySellUnit = ml.Value.DaySellUnit, 
                        DayNetUnit = ml.Value.DayNetUnit,
                        FlagChange = ml.Value.Flags,
                        Ltp = ml.Value.Ltp,
                        DeltaQty = (ml.Value.OptionType != "FX" ? Convert.ToDecimal(ml.Value.NetQty)*ml.Value.Delta : ml.Value.NetQty),
                        Charges = ml.Value.ChagesApplicable,
                        STT = ml.Value.STT
                        
                    }).ToList();

                // Starts from the client master and joins equity net positions, the reverse of the
                // derivative query, but the same matching pairs come out. InstrumentType takes the
                // ISIN code and Symbol takes the ISIN name, and the later grouping keys on both.
                eqCollection = (from c in RMS.Global.Variables.cClientMaster
                    where c.Value.ClientCode == Client
                    join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                    select new FoNetPosition
                    {
                        // Fields that equity rows lack get fixed values: an expiry parsed from a
                        // literal, option type "EQ", and zero for strike, brought-forward and unit
                        // fields. DeltaQty is just NetQty converted to decimal. The day-wise
                        // fields are not set.
                        Client = ml.Value.Client,
                        Name = c.Value.ClientName,
                        Segment = ml.Value.Segment,
                        InstrumentType = ml.Value.ISINCode,
                        Symbol = ml.Value.ISINName,
                        ExpiryDate = Convert.ToDateTime("01/01/1980"),

                        OptionType = ("EQ"),
                        StrikePrice = (0),

                        BfQty = (0),
                        BfRate = (0),

                        BuyQty = ml.Value.BuyQty,
                        BuyUnit = 0,
                        BuyValue = ml.Value.BuyValue,
                        SellQty = ml.Value.SellQty,
                        SellUnit = 0,
                        SellValue = ml.Value.SellValue,
                        NetQty = ml.Value.NetQty,
                        NetUnit = 0,
                        NetValue = ml.Value.NetValue,
                        MTM = ml.Value.MTM,
                        
                        FlagChange = ml.Value.Flags,
                        Ltp = ml.Value.Ltp,
                        DeltaQty = Convert.ToDecimal(ml.Value.NetQty),
                        Charges = ml.Value.ChagesApplicable,
                        STT = ml.Value.Stt
                        
                    }).ToList();
                
                // Turns each holding into a position-shaped row. The sign of NetQty decides
                // whether it counts as a buy or a sell, NetValue is negated, and MTM is NetQty
                // times Ltp plus that negated value.
                fx = (from c in RMS.Global.Variables.cClientMaster
                    where c.Value.ClientCode == Client
                    join ml in RMS.Global.Variables.cEQHolding on c.Value.ClientCode equals ml.Value.Client
                    select new FoNetPosition
                    {
                        // A holding with NetQty 100, NetValue 5000 and Ltp 60 gives BuyQty 100,
                        // BuyValue 5000, SellQty 0, NetValue -5000 and MTM 100*60 - 5000 = 1000.
                        // One with NetQty -10 and NetValue -400 gives SellQty 10, SellValue 400
                        // and BuyQty 0, and NetQty 0 falls on the sell side with zeros. BfQty and
                        // BfRate take the holding's quantity and its PreLtp.
                        Client = ml.Value.Client,
                        Name = c.Value.ClientName,
                        Segment = ml.Value.Segment,
                        InstrumentType = ml.Value.ISINCode,
                        Symbol = ml.Value.ISINName,
                        ExpiryDate = Convert.ToDateTime("01/01/1980"),

                        OptionType = ("EQ"),
                        StrikePrice = (0),

                        BfQty = ml.Value.NetQty,
                        BfRate = ml.Value.PreLtp,

                        BuyQty = ml.Value.NetQty > 0 ? ml.Value.NetQty : 0,
                        SellQty = ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetQty),

                        BuyUnit = 0,
                        BuyValue = ml.Value.NetQty > 0 ? ml.Value.NetValue : 0,

                        SellValue = ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetValue),
                        SellUnit = 0,
                        NetQty = ml.Value.NetQty,
                        NetUnit = 0,
                        NetValue = ml.Value.NetValue * -1,
                        MTM = (ml.Value.NetQty * ml.Value.Ltp + ml.Value.NetValue * -1),
                        
                        FlagChange = ml.Value.Flags,
                        Ltp = ml.Value.Ltp,
                        DeltaQty = Convert.ToDecimal(ml.Value.NetQty),
                        Charges = 0,
                        STT = 0
                        
                    }).ToList();

                // Enumerable.Union drops rows that are equal under the default equality comparer
                // for FoNetPosition, so what counts as a duplicate depends on that type.
                var comined = eqCollection.Union(fx).ToList();

                // Groups on client, ISIN code, ISIN name, segment and client name. An equity
                // position and a holding of the same ISIN in the same segment fold into one row,
                // while different segments stay apart. Quantities, values, MTM and DeltaQty are
                // summed, BfRate and Ltp take the group maximum, and FlagChange is cleared.
                // Example: a position with NetQty 20 plus a holding with NetQty 100 gives NetQty
                // 120 and DeltaQty 120.
                var groupData = from ml in comined group ml by new { ml.Client, ml.InstrumentType, ml.Symbol, ml.Segment, ml.Name } into g1
                                select new FoNetPosition()
                                {
                                    // The merged row gets the same fixed expiry, option type and
                                    // strike again and sets Charges and STT to zero, so charges
                                    // from equity net positions are not carried into it.
                                    Client = g1.Key.Client,
                                    Name =  g1.Key.Name,
                                    Segment =   g1.Key.Segment,
                                    InstrumentType =  g1.Key.InstrumentType,
                                    Symbol =  g1.Key.Symbol,
                                    ExpiryDate = Convert.ToDateTime("01/01/1980"),

                                    OptionType = ("EQ"),
                                    StrikePrice = (0),

                                    BfQty = g1.Sum(ml => ml.BfQty),
                                    BfRate = g1.Max(ml => ml.BfRate),

                                    BuyQty = g1.Sum(ml => ml.BuyQty),
                                    SellQty = g1.Sum(ml => ml.SellQty),

                                    BuyUnit =  0,

                                    SellValue =  g1.Sum(ml => ml.SellValue),
                                    BuyValue =  g1.Sum(ml => ml.BuyValue),


                                    SellUnit = 0,
                                    NetQty = g1.Sum(ml => ml.NetQty),
                                    NetUnit = 0,
                                    NetValue = g1.Sum(ml => ml.NetValue),
                                    MTM = g1.Sum(ml => ml.MTM),
                                    FlagChange = string.Empty,
                                    Ltp = g1.Max(ml => ml.Ltp),
                                    DeltaQty = g1.Sum(ml => ml.DeltaQty),
                                    Charges =  0,
                                    STT =  0

                                };
                // Running the grouped query here, inside the try, means an error raised while
                // grouping or summing is caught and logged below.
                cominedExfx = groupData.ToList();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so execution goes on to the return
                // statement.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }

            // Derivative rows come first in the returned list, then the merged equity rows, again
            // passed through Union's duplicate removal.
            return foCollection.Union(cominedExfx).ToList();
        }
        /// <summary>
        /// This merges derivative, equity and holding rows per symbol into totals with an average
        /// rate. It returns null on any failure.
        /// </summary>
        List<FoNetPosition> IRmsService.GetCombineNetPositionDeltaSymbol(string Client)
        {
            
            List<FoNetPosition> eqCollection = null;
            List<FoNetPosition> fx = null;
            List<FoNetPosition> cominedEx = null;
            // As in the detail method, one try covers all four steps, and cominedEx is assigned
            // only after the grouping runs.
            try
            {
                // Same derivative projection as the detail method but without BfQty and BfRate.
                // Those two fields are not set on derivative rows here.
                var foCollectionMtm = (from ml in RMS.Global.Variables.cFONETPosition
                                       where ml.Value.Client == Client
                                       join c in RMS.Global.Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode

                                       select new FoNetPosition
                                       {
                                           Client = ml.Value.Client,
                                           Name = c.Value.ClientName,
                                           Segment = ml.Value.Segment,
                                           InstrumentType = ml.Value.InstrumentType,
                                           Symbol = ml.Value.Symbol,
                                           ExpiryDate = ml.Value.ExpiryDate,

                                           OptionType = (ml.Value.OptionType),
                                           StrikePrice = ml.Value.StrikePrice,

                                           BuyQty = ml.Value.BuyQty,
                                           BuyUnit = ml.Value.BuyUnit,
                                           BuyValue = ml.Value.BuyValue,
                                           SellQty = ml.Value.SellQty,
                                           SellUnit = ml.Value.SellUnit,
                                           SellValue = ml.Value.SellValue,
                                           NetQty = ml.Value.NetQty,
                                           NetUnit = ml.Value.NetUnit,
                                           NetValue = ml.Value.NetValue,
                                           MTM = ml.Value.MTM,
                                           DayMTM = ml.Value.DayMTM,
                                           DayBuyQty = ml.Value.DayBuyQty,
                                           DayBuyValue = ml.Value.DayBuyValue,
                                           DaySellQty = ml.Value.DaySellQty,
                                           DaySellValue = ml.Value.DaySellValue,
                                           DayNetQty = ml.Value.DayNetQty,
                                           DayNetValue = ml.Value.DayNetValue,
                                           DayBuyUnit = ml.Value.DayBuyUnit,
                                           DaySellUnit = ml.Value.DaySellUnit,
                                           DayNetUnit = ml.Value.DayNetUnit,
                                           FlagChange = ml.Value.Flags,
                                           Ltp = ml.Value.Ltp,
                                           DeltaQty = (ml.Value.OptionType != "FX" ? Convert.ToDecimal(ml.Value.NetQty) * ml.Value.Delta : ml.Value.NetQty),
                                           Charges = ml.Value.ChagesApplicable,
                                           STT = ml.Value.STT

                                       }).ToList();

                // Same equity projection as the detail method, again without BfQty and BfRate.
                eqCollection = (from c in RMS.Global.Variables.cClientMaster
                                where c.Value.ClientCode == Client
                                join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                select new FoNetPosition
                                {
                                    Client = ml.Value.Client,
                                    Name = c.Value.ClientName,
                                    Segment = ml.Value.Segment,
                                    InstrumentType = ml.Value.ISINCode,
                                    Symbol = ml.Value.ISINName,
                                    ExpiryDate = Convert.ToDateTime("01/01/1980"),

                                    OptionType = ("EQ"),
                                    StrikePrice = (0),

                                    BuyQty = ml.Value.BuyQty,
                                    BuyUnit = 0,
                                    BuyValue = ml.Value.BuyValue,
                                    SellQty = ml.Value.SellQty,
                                    SellUnit = 0,
                                    SellValue = ml.Value.SellValue,
                                    NetQty = ml.Value.NetQty,
                                    NetUnit = 0,
                                    NetValue = ml.Value.NetValue,
                                    MTM = ml.Value.MTM,
                                    
                                    FlagChange = ml.Value.Flags,
                                    Ltp = ml.Value.Ltp,
                                    DeltaQty = Convert.ToDecimal(ml.Value.NetQty),
                                    Charges = ml.Value.ChagesApplicable,
                                    STT = ml.Value.Stt

                                }).ToList();

                // Same holding projection as the detail method except that BfRate is not set. Of
                // the three sources, only these rows set BfQty in this method.
                fx = (from c in RMS.Global.Variables.cClientMaster
                      where c.Value.ClientCode == Client
                      join ml in RMS.Global.Variables.cEQHolding on c.Value.ClientCode equals ml.Value.Client
                      select new FoNetPosition
                      {
                          Client = ml.Value.Client,
                          Name = c.Value.ClientName,
                          Segment = ml.Value.Segment,
                          InstrumentType = ml.Value.ISINCode,
                          Symbol = ml.Value.ISINName,
                          ExpiryDate = Convert.ToDateTime("01/01/1980"),

                          OptionType = ("EQ"),
                          BfQty = ml.Value.NetQty,

                          StrikePrice = (0),

                          BuyQty = ml.Value.NetQty > 0 ? ml.Value.NetQty : 0,
                          SellQty = ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetQty),

                          BuyUnit = 0,
                          BuyValue = ml.Value.NetQty > 0 ? ml.Value.NetValue : 0,

                          SellValue = ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetValue),
                          SellUnit = 0,
                          NetQty = ml.Value.NetQty,
                          NetUnit = 0,
                          NetValue = ml.Value.NetValue * -1,
                          MTM = (ml.Value.NetQty * ml.Value.Ltp + ml.Value.NetValue * -1),
                          
                          FlagChange = ml.Value.Flags,
                          Ltp = ml.Value.Ltp,
                          DeltaQty = Convert.ToDecimal(ml.Value.NetQty),
                          Charges = 0,
                          STT = 0

                      }).ToList();

                // All three sources are joined with Union, so derivative, equity and holding rows
                // enter one grouping.
                var comined = foCollectionMtm.Union(eqCollection).Union(fx).ToList();

                // Groups only by client and symbol, so every expiry, strike and option type of a
                // derivative symbol collapses into one row. Equity or holding rows join that row
                // only when their ISIN name equals the derivative symbol exactly. Name, Segment,
                // InstrumentType and ExpiryDate are not set on the result.
                var groupData = from ml in comined group ml by new { ml.Client, ml.Symbol } into g1
                                select new FoNetPosition()
                                {
                                    // Ltp here is not taken from the rows' Ltp. It is the group's
                                    // summed net value divided by its summed net quantity, rounded
                                    // to two places, and zero when net quantity sums to zero.
                                    // Example: NetValue total 1234.6 over NetQty total 100 gives
                                    // 12.346, rounded to 12.35, while rows with NetQty 50 and -50
                                    // give Ltp 0 whatever their values. Unlike the detail method,
                                    // Charges and STT are summed across all sources, with holdings
                                    // adding zero.
                                    Client = g1.Key.Client,
                                    Symbol = g1.Key.Symbol,

                                    BfQty = g1.Sum(ml => ml.BfQty),
                                    BuyQty = g1.Sum(ml => ml.BuyQty),
                                    BuyValue = g1.Sum(ml => ml.BuyValue),

                                    SellQty = g1.Sum(ml => ml.SellQty),
                                    SellValue = g1.Sum(ml => ml.SellValue),

                                    NetQty = g1.Sum(ml => ml.NetQty),
                                    DeltaQty = g1.Sum(ml => ml.DeltaQty),
                                    NetValue = g1.Sum(ml => ml.NetValue),
                                    MTM = g1.Sum(ml => ml.MTM),
                                    Ltp = g1.Sum(ml => ml.NetQty) == 0 ? 0 : Math.Round(g1.Sum(ml => ml.NetValue)/g1.Sum(ml => ml.NetQty),2),
                                    Charges =  g1.Sum(ml => ml.Charges),
                                    STT =  g1.Sum(ml => ml.STT)

                                };
                // Running the grouping inside the try means an error raised while summing or
                // dividing is logged below and does not reach the caller.
                cominedEx = groupData.ToList();
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so control falls through to the return.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }

            return cominedEx;
        }
    }
}
