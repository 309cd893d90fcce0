/*
 * Searches the in-memory trade collections held in Variables and returns the matching trades to
 * the service caller as TradeFO1 records. The single explicit interface method picks one of two
 * modes by whether SearchCondition contains a caret. With a caret, the text is split into six
 * fields that must all match exactly. Without one, the whole string is a System.Linq.Dynamic.Core
 * predicate applied to a single exchange's collection. Every match is copied field by field into a
 * new TradeFO1. Any exception is logged and swallowed, so the caller gets null, and null also
 * comes back when no exchange branch matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.ServiceModel;

using RMS.Global;
using RMS.Logs;
using RMS.Trades;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {
        #region Function to Get Custom Trade

        /// <summary>
        /// Returns null when an exception is caught or when sExchange matches no branch. Otherwise
        /// it returns a list, which is empty when nothing matches. The method reads the shared
        /// static collections in Variables and does not change them. Only sExchange and
        /// SearchCondition steer the result. A null SearchCondition or sExchange throws when first
        /// used, and the exception ends up in the catch below.
        /// </summary>
        List<TradeFO1> IRmsService1.GetTradeCustomFOSearch(string userinfo, string UserName, string sExchange, string SearchCondition)
        {

            // These three arrays hold the per-collection results of the caret mode. They are
            // reused in the FO and CD branches, in a different exchange order in each. Every path
            // that fills them assigns all three, either to query results or to empty arrays, so
            // the Concat calls never see null.
            TradeFO1[] fno3 = null;
            TradeFO1[] fno4 = null;
            TradeFO1[] fno5 = null;
            // This list is the value returned. It stays null if an exception is thrown before it
            // is assigned, or if sExchange falls through every branch.
            List<TradeFO1> historyTradeList1 = null;



            // Every failure in the body lands in the single catch below. This covers a bad index,
            // a null collection, a short sExchange or a dynamic expression that fails to parse. No
            // partial result is returned from inside the try.
            try
            {

                // The caret picks the mode. A caret means the fixed six-field match. Any other
                // text is handed to the dynamic LINQ parser as an expression, so a dynamic
                // predicate can never contain a caret character.
                if(SearchCondition.Contains('^'))
                {
                    // The fields are read by position 0 to 5 inside the Where lambdas. Parts
                    // beyond the sixth are ignored. With fewer than six parts, an
                    // IndexOutOfRangeException is thrown only when a record is actually tested, so
                    // an empty collection still yields an empty result. A non-empty one sends
                    // control to the catch, and the method returns null. For example
                    // "C1^SYM^TYPE^EXP^100.0000^CE" gives six parts.
                    string[] customFoSearch = SearchCondition.Split(new char[] { '^'});

                    /* customFoSearch[0] == Client Code */
                    /* customFoSearch[1] == Symbol */
                    /* customFoSearch[2] == Instrumemt Type */
                    /* customFoSearch[3] == Expirty Date */
                    /* customFoSearch[4] == Stirke Price */
                    /*customFoSearch[5] == Option Type */


                    if(sExchange.Length >= 5 && sExchange.Substring(3, 2) == "FO")
                    {

                        // This branch is reached when sExchange is at least five characters and
                        // characters 3 and 4 are "FO", as in "NSEFO". It then searches all three
                        // FO collections, whichever of them the prefix named. So "BSEFO" also
                        // returns NSE and MCX matches. Collections are null-checked so that one
                        // that was never loaded adds nothing instead of throwing.
                        if (Variables.cNSEFOTrade != null)
                        {
                            // The field comparisons use string equality and are case-sensitive.
                            // The expiry date is formatted with the current culture as two-digit
                            // day, abbreviated month and four-digit year, then upper-cased. Only
                            // the record side is upper-cased, so the search text must already use
                            // an upper-case month. The strike price is formatted to four decimals
                            // in the current culture. For example 150 becomes "150.0000" and 12.5
                            // becomes "12.5000", and a value such as "150" alone would never
                            // match.
                            fno3 = (Variables.cNSEFOTrade
                                .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&

                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]

                                            )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                        }
                        else
                        {
                            // An empty array keeps the Concat below working when this collection
                            // is null.
                            fno3 = new TradeFO1[0];
                        } // NSE FO Trade

                        // This is the same six-field match against the BSE FO collection, and its
                        // results become the second block of the combined list.
                        if (Variables.cBSEFOTrade != null)
                        {
                            // The filter and projection are identical to the NSE FO query above. A
                            // change to the matching rules or to the TradeFO1 field list has to be
                            // made in each copy.
                            fno4 = (Variables.cBSEFOTrade
                                .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&

                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]

                                            )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                        }
                        else
                        {
                            // An empty array keeps the Concat working when this collection is
                            // null.
                            fno4 = new TradeFO1[0];
                        } //BSE FO Trade

                        // This is the same six-field match against the MCX FO collection, placed
                        // last in the combined FO result.
                        if (Variables.cMCXFOTrade != null)
                        {
                            // Same filter and field-by-field projection as the other FO queries.
                            // ToArray runs the query immediately, so any index or format exception
                            // is raised here, inside the try.
                            fno5 = (Variables.cMCXFOTrade
                                .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&

                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]

                                            )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                        }
                        else
                        {
                            // An empty array keeps the Concat working when this collection is
                            // null.
                            fno5 = new TradeFO1[0];
                        } // MCX FO Trade


                        // Results are ordered NSE first, then BSE, then MCX, each keeping the
                        // order of its source collection. No duplicates are removed, so a trade
                        // held in two collections appears twice.
                        historyTradeList1 = fno3.Concat(fno4).Concat(fno5).ToList();
                    }
                    else
                    {
                        // Reached for any sExchange that is shorter than five characters or lacks
                        // "FO" at positions 3 and 4. "MCX" has length 3, so the length test above
                        // skips the Substring call and the exact match here applies.
                        if (sExchange == "MCX")
                        {
                            // There is no null check here, unlike the FO and CD branches. If
                            // cMCXTrade is null, Where throws ArgumentNullException. The catch
                            // logs it and the method returns null. The six-field filter is the
                            // same as in the FO branch.
                            historyTradeList1 = Variables.cMCXTrade
                            .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&
                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]
                                  )
                            .Select(ml => new TradeFO1
                            {
                                Segment = ml.Segment,
                                Symbol = ml.Symbol,
                                TradeDate = ml.TradeDate,
                                ClientCode = ml.ClientCode,
                                OrgClientCode = ml.OrgClientCode,
                                InstrumentType = ml.InstrumentType,
                                BookType = ml.BookType,
                                MarketType = ml.MarketType,
                                TrnType = ml.TrnType,
                                Quantity = ml.Quantity,
                                MarketRate = ml.MarketRate,
                                NetRate = ml.NetRate,
                                OrderNo = ml.OrderNo,
                                TradeNo = ml.TradeNo,
                                TradeStatus = ml.TradeStatus,
                                TradeTime = ml.TradeTime,
                                Branch = ml.Branch,
                                UserID = ml.UserID,
                                Pro = ml.Pro,
                                OrderTime = ml.OrderTime,
                                CTCLID = ml.CTCLID,
                                TraderID = ml.TraderID,
                                ModifyTime = ml.ModifyTime,
                                Ltp = ml.Ltp,
                                ExpiryDate = ml.ExpiryDate,
                                StrikePrice = ml.StrikePrice,
                                OptionType = ml.OptionType,
                                TrnSource = ml.TrnSource

                            }).ToList();
                        }
                        else if (sExchange == "NCDEX")
                        {
                            // "NCDEX" has length 5 but characters 3 and 4 are "EX", so it reaches
                            // this exact match. As with MCX, a null cNCDEXTrade throws and the
                            // method returns null through the catch.
                            historyTradeList1 = Variables.cNCDEXTrade
                             .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&
                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]
                                  )
                             .Select(ml => new TradeFO1
                             {
                                 Segment = ml.Segment,
                                 Symbol = ml.Symbol,
                                 TradeDate = ml.TradeDate,
                                 ClientCode = ml.ClientCode,
                                 OrgClientCode = ml.OrgClientCode,
                                 InstrumentType = ml.InstrumentType,
                                 BookType = ml.BookType,
                                 MarketType = ml.MarketType,
                                 TrnType = ml.TrnType,
                                 Quantity = ml.Quantity,
                                 MarketRate = ml.MarketRate,
                                 NetRate = ml.NetRate,
                                 OrderNo = ml.OrderNo,
                                 TradeNo = ml.TradeNo,
                                 TradeStatus = ml.TradeStatus,
                                 TradeTime = ml.TradeTime,
                                 Branch = ml.Branch,
                                 UserID = ml.UserID,
                                 Pro = ml.Pro,
                                 OrderTime = ml.OrderTime,
                                 CTCLID = ml.CTCLID,
                                 TraderID = ml.TraderID,
                                 ModifyTime = ml.ModifyTime,
                                 Ltp = ml.Ltp,
                                 ExpiryDate = ml.ExpiryDate,
                                 StrikePrice = ml.StrikePrice,
                                 OptionType = ml.OptionType,
                                 TrnSource = ml.TrnSource

                             }).ToList();
                        }
                        else if (sExchange.Substring(3, 2) == "CD")
                        {

                            // Reached for sExchange values with "CD" at positions 3 and 4, such as
                            // "NSECD". A value shorter than five characters that is not "MCX"
                            // makes Substring throw ArgumentOutOfRangeException, and the method
                            // returns null. A longer value matching nothing leaves the result
                            // null. All three CD collections are searched, whichever of them the
                            // prefix named.
                            if (Variables.cMCXCDTrade != null)
                            {
                                // Same six-field filter and projection as the FO queries. In this
                                // branch the MCX CD results fill the first array, so they come
                                // first in the combined list.
                                fno3 = (Variables.cMCXCDTrade
                               .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&
                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]
                                      )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                            }
                            else
                            {
                                // An empty array keeps the Concat working when this collection is
                                // null.
                                fno3 = new TradeFO1[0];
                            }// MCX CD trade


                            // The BSE CD collection supplies the second block of the combined CD
                            // result.
                            if (Variables.cBSECDTrade != null)
                            {
                                // The filter and projection are identical to the other caret-mode
                                // queries. ToArray runs the query here, inside the try.
                                fno4 = (Variables.cBSECDTrade
                                .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&
                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]
                                      )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                            }
                            else
                            {
                                // An empty array keeps the Concat working when this collection is
                                // null.
                                fno4 = new TradeFO1[0];
                            } // BSE CD trade


                            // The NSE CD collection supplies the last block of the combined CD
                            // result.
                            if (Variables.cNSECDTrade != null)
                            {
                                // Same filter and projection. A record whose StrikePrice formats
                                // differently from the search text, for example in a culture with
                                // a comma decimal separator, never matches.
                                fno5 = (Variables.cNSECDTrade
                                .Where(x => x.ClientCode == customFoSearch[0] &&
                                            x.Symbol == customFoSearch[1] &&
                                            x.InstrumentType == customFoSearch[2] &&
                                            x.ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper() == customFoSearch[3] &&
                                            x.StrikePrice.ToString("0.0000") == customFoSearch[4] &&
                                            x.OptionType == customFoSearch[5]
                                      )
                                .Select(ml => new TradeFO1
                                {
                                    Segment = ml.Segment,
                                    Symbol = ml.Symbol,
                                    TradeDate = ml.TradeDate,
                                    ClientCode = ml.ClientCode,
                                    OrgClientCode = ml.OrgClientCode,
                                    InstrumentType = ml.InstrumentType,
                                    BookType = ml.BookType,
                                    MarketType = ml.MarketType,
                                    TrnType = ml.TrnType,
                                    Quantity = ml.Quantity,
                                    MarketRate = ml.MarketRate,
                                    NetRate = ml.NetRate,
                                    OrderNo = ml.OrderNo,
                                    TradeNo = ml.TradeNo,
                                    TradeStatus = ml.TradeStatus,
                                    TradeTime = ml.TradeTime,
                                    Branch = ml.Branch,
                                    UserID = ml.UserID,
                                    Pro = ml.Pro,
                                    OrderTime = ml.OrderTime,
                                    CTCLID = ml.CTCLID,
                                    TraderID = ml.TraderID,
                                    ModifyTime = ml.ModifyTime,
                                    Ltp = ml.Ltp,
                                    ExpiryDate = ml.ExpiryDate,
                                    StrikePrice = ml.StrikePrice,
                                    OptionType = ml.OptionType,
                                    TrnSource = ml.TrnSource
                                }).ToArray());
                            }
                            else
                            {
                                // An empty array keeps the Concat working when this collection is
                                // null.
                                fno5 = new TradeFO1[0];
                            } // NSE CD trade



                            // CD results are ordered MCX, BSE, NSE, the reverse of the FO branch's
                            // exchange order, and no duplicates are removed.
                            historyTradeList1 = fno3.Concat(fno4).Concat(fno5).ToList();
                        }
                    }
                }
                else
                {

                    // In dynamic mode, sExchange must equal one of seven exact names,
                    // case-sensitive, and only that one collection is searched. Any other name
                    // leaves the result null. SearchCondition is parsed by
                    // System.Linq.Dynamic.Core against the collection's element type. An
                    // expression that fails to parse, or names an unknown member, throws and sends
                    // control to the catch.
                    if (sExchange == "NSEFO")
                    {

                        // AsQueryable wraps the in-memory collection so the string predicate can
                        // be parsed and applied. The filtering itself still runs in memory when
                        // ToList enumerates. A null cNSEFOTrade throws and the method returns
                        // null.
                        historyTradeList1 = Variables.cNSEFOTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource
                        }).ToList();
                       
                    }
                    else if (sExchange == "BSEFO")
                    {
                        // Same dynamic filter and projection against the BSE FO collection only,
                        // with none of the other FO collections merged in, unlike the caret mode.
                        historyTradeList1 = Variables.cBSEFOTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource
                        }).ToList();

                        
                    }
                    else if (sExchange == "MCXFO")
                    {
                        // Same dynamic filter and projection against the MCX FO collection. The
                        // predicate text must use member names that exist on this collection's
                        // element type.
                        historyTradeList1 = Variables.cMCXFOTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource
                        }).ToList();

                        
                    }
                    else if (sExchange == "MCX")
                    {
                        // Same dynamic filter and projection against the MCX collection. This is
                        // the only name with three characters, and since this branch compares
                        // whole strings, no Substring call is involved.
                        historyTradeList1 = Variables.cMCXTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource

                        }).ToList();
                    }
                    else if (sExchange == "NCDEX")
                    {
                        // Same dynamic filter and projection against the NCDEX collection. A null
                        // collection throws and the method returns null.
                        historyTradeList1 = Variables.cNCDEXTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource

                        }).ToList();

                    }
                    else if (sExchange == "MCXCD")
                    {
                        // Same dynamic filter and projection against the MCX CD collection alone.
                        historyTradeList1 = Variables.cMCXCDTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource

                        }).ToList();
                    }
                    else if (sExchange == "BSECD")
                    {
                        // Same dynamic filter and projection against the BSE CD collection alone.
                        historyTradeList1 = Variables.cBSECDTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource

                        }).ToList();
                    }
                    else if (sExchange == "NSECD")
                    {
                        // Same dynamic filter and projection against the NSE CD collection. This
                        // is the last recognised name, so any other sExchange leaves the result
                        // null.
                        historyTradeList1 = Variables.cNSECDTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeFO1
                        {
                            Segment = ml.Segment,
                            Symbol = ml.Symbol,
                            TradeDate = ml.TradeDate,
                            ClientCode = ml.ClientCode,
                            OrgClientCode = ml.OrgClientCode,
                            InstrumentType = ml.InstrumentType,
                            BookType = ml.BookType,
                            MarketType = ml.MarketType,
                            TrnType = ml.TrnType,
                            Quantity = ml.Quantity,
                            MarketRate = ml.MarketRate,
                            NetRate = ml.NetRate,
                            OrderNo = ml.OrderNo,
                            TradeNo = ml.TradeNo,
                            TradeStatus = ml.TradeStatus,
                            TradeTime = ml.TradeTime,
                            Branch = ml.Branch,
                            UserID = ml.UserID,
                            Pro = ml.Pro,
                            OrderTime = ml.OrderTime,
                            CTCLID = ml.CTCLID,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource

                        }).ToList();
                    }
                }
            } catch (Exception ex)
            {
                // The exception is passed to LogWriter.WriteLog along with this instance and is
                // not rethrown. The caller therefore gets a null result, not a service fault, and
                // cannot tell a failure apart from an unrecognised exchange.
                LogWriter.WriteLog(this,ex);               
            }

            // A result assigned before an exception is kept only if the exception came after the
            // assignment. Each branch assigns once, at its end, so in practice the value is either
            // the full result or null.
            return historyTradeList1;

        }
        #endregion
    }
}
