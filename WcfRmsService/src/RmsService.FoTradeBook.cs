/*
 * Serves two IRmsService lookups over data already held in the static Variables collections, and
 * reads that data without changing it. GetTradeFo picks one trade collection by an exact exchange
 * string, copies every entry field by field into new TradeFO objects and returns them as a list.
 * GetMarginClient takes one client's rows from cMarginTable and attaches that client's
 * cBFMarginTable rows by segment and symbol. It then adds up their exposure and span margins into
 * the previous-margin fields of each MarginReport. Both methods build their results with ToList at
 * call time, so the caller gets a snapshot, and both log any exception through LogWriter and
 * return null instead of throwing.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using RMS.Trades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Returns a snapshot of the trade book for one exchange. The argument is compared with
        /// ordinary string equality, so it is case-sensitive and must be one of the ten exact codes
        /// tested below. For example "nsefo", " NSEFO" or null match no branch, and the method
        /// returns null, the same value it returns on failure. An empty book gives an empty list,
        /// not null, so callers can tell "no trades" apart from "unknown exchange or error".
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFo(string sExchange)
        {
            // Stays null unless one branch finishes its ToList. The assignment happens only after
            // the whole projection has succeeded, so an exception partway through never leaves a
            // partial list to return.
            List<TradeFO> lstTrade = null;
            // Every branch runs inside this try, so a failure while reading any Variables
            // collection is logged here rather than passed on to the caller.
            try
            {
                // Branches are tested in order and at most one runs. Each reads a different
                // Variables collection but builds the same TradeFO shape, so a new field must be
                // added to every branch to keep the exchanges consistent.
                if (sExchange == "NSEFO")
                {

                    // Yields one new TradeFO per source entry, in the collection's enumeration
                    // order, with no filtering by client, status or date. ToList runs the query at
                    // once, so later changes to cNSEFOTrade do not appear in the returned list.
                    lstTrade = (from ml in Variables.cNSEFOTrade
                                select new TradeFO()
                                {
                                    // Each property is copied one to one, with no conversion or
                                    // calculation, so the caller sees exactly the values the
                                    // source entry held when it was read.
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

                    // "BSEFO" reads cBSEFOTrade and applies the same field-by-field copy as the
                    // NSEFO branch, producing the same TradeFO shape.
                    lstTrade = (from ml in Variables.cBSEFOTrade
                                select new TradeFO()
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

                    // "MCXFO" reads cMCXFOTrade with the same one-to-one copy; it is distinct from
                    // the plain "MCX" code handled next.
                    lstTrade = (from ml in Variables.cMCXFOTrade
                                select new TradeFO()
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

                    // The plain "MCX" code has its own branch and reads its own collection,
                    // cMCXTrade. Because the test is an exact match, a request for "MCX" never
                    // receives the cMCXFOTrade entries, and the reverse also holds.
                    lstTrade = (from ml in Variables.cMCXTrade
                                select new TradeFO()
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

                    // "NCDEX" reads cNCDEXTrade with the same copy, so its trades arrive in the
                    // same TradeFO layout as the other exchanges.
                    lstTrade = (from ml in Variables.cNCDEXTrade
                                select new TradeFO()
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

                    // "MCXCD" reads cMCXCDTrade, again copying each field unchanged into a new
                    // TradeFO.
                    lstTrade = (from ml in Variables.cMCXCDTrade
                                select new TradeFO()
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

                    // "NSECD" reads cNSECDTrade with the same projection as every other branch.
                    lstTrade = (from ml in Variables.cNSECDTrade
                                select new TradeFO()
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
                else if (sExchange == "DGCX")
                {

                    // "DGCX" reads cDGCXTrade, copying each entry into a new TradeFO in
                    // enumeration order.
                    lstTrade = (from ml in Variables.cDGCXTrade
                                select new TradeFO()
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


                else if (sExchange == "BSECOM")
                {

                    // "BSECOM" reads cBSECOMTrade with the identical field list.
                    lstTrade = (from ml in Variables.cBSECOMTrade
                                select new TradeFO()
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
                else if (sExchange == "NSECOM")
                {

                    // "NSECOM" is the last code tested. Any string that neither this branch nor an
                    // earlier one matched leaves lstTrade at null.
                    lstTrade = (from ml in Variables.cNSECOMTrade
                                select new TradeFO()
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
            catch (Exception ex)
            {
                // Logs the exception against this service instance and swallows it, so the caller
                // receives null instead of an exception. The only assignment is the branch's
                // completed ToList, so a failure inside that branch leaves lstTrade null.
                LogWriter.WriteLog(this, ex);
            }
            // Null here means either an unknown exchange code or a logged failure; otherwise the
            // result is a list, which may be empty.
            return lstTrade;
        }
        /// <summary>
        /// Builds one MarginReport for each cMarginTable row of the given client, with totals added
        /// from cBFMarginTable. The client code is compared with ordinary equality on both tables,
        /// so it must match exactly. A code with no rows gives an empty list; null is returned only
        /// after a logged exception.
        /// </summary>
        List<MarginReport> IRmsService.GetMarginClient(string sClient)
        {
            // Stays null if the query throws, because the assignment happens only after ToList has
            // built the whole list.
            List<MarginReport> lstMargin = null;
            // Both tables are read through their Value members, so each entry is a key/value pair
            // whose value holds the row. Any exception while filtering, joining or summing is
            // caught below.
            try
            {
                // Both sides are filtered to sClient before the join, so only that client's rows
                // are compared. The join into FinalTable is a group join: every cMarginTable row
                // yields exactly one report, paired with the group of cBFMarginTable rows that
                // share its segment and symbol, and that group may be empty. Reports keep the
                // order in which cMarginTable is enumerated. Both key objects use the same
                // property names in the same order, which makes them one anonymous type compared
                // by value. Renaming a property on only one side would stop the join from
                // compiling.
                lstMargin = (from ml in Variables.cMarginTable.Where(ml => ml.Value.ClientCode == sClient)
                             join ml1 in Variables.cBFMarginTable.Where(ml1 => ml1.Value.ClientCode == sClient) on new { Sgemnt = ml.Value.Segment, sySymbol = ml.Value.Symbol }
                             equals new { Sgemnt = ml1.Value.Segment, sySymbol = ml1.Value.Symbol }
                             into FinalTable
                             select new MarginReport()
                             {
                                 // All fields come straight from the cMarginTable row except
                                 // PrevExpMargin and PrevSpnMargin. Those two are computed by
                                 // summing ExposureMargin and SpanMargin over the matched
                                 // FinalTable group. With no match the group is empty and each sum
                                 // is 0. With two matches whose exposure margins are 100 and 50,
                                 // PrevExpMargin is 150, so several cBFMarginTable rows for one
                                 // segment and symbol are added together rather than one being
                                 // picked. Nov takes its value from the source member NOV.
                                 Region = ml.Value.Region,
                                 Branch = ml.Value.Branch,
                                 ClientCode = ml.Value.ClientCode,
                                 Segment = ml.Value.Segment,
                                 Symbol = ml.Value.Symbol,
                                 Deposit = ml.Value.Deposit,
                                 ExposureMargin = ml.Value.ExposureMargin,
                                 SpanMargin = ml.Value.SpanMargin,
                                 PrevExpMargin = FinalTable.Sum(ml1 => ml1.Value.ExposureMargin),
                                 PrevSpnMargin = FinalTable.Sum(ml1 => ml1.Value.SpanMargin),
                                 AddLongMargin = ml.Value.AddLongMargin,
                                 AddShortMargin = ml.Value.AddShortMargin,
                                 SplLongMargin = ml.Value.SplLongMargin,
                                 SplShortMargin = ml.Value.SplShortMargin,
                                 DeliveryMargin = ml.Value.DeliveryMargin,
                                 TenderMargin = ml.Value.TenderMargin,
                                 Nov = ml.Value.NOV
                             }).ToList();
            }
            catch (Exception ex)
            {
                // Logs the exception against this instance and swallows it, so callers see null
                // instead of an exception.
                LogWriter.WriteLog(this, ex);
            }
            // Null means the lookup failed. An empty list means the client has no cMarginTable
            // rows, even if it has cBFMarginTable rows, because only the outer table decides which
            // reports are produced.
            return lstMargin;
        }
    }
}
