/*
 * Returns a client's equity trades for one exchange, read from in-memory trade collections held on
 * Variables. The exchange string picks which of three collections to read. Rows for the client
 * whose TradeStatus is not "11" are copied into new TradeEQ objects and handed back as a list. Any
 * exception is logged rather than thrown, so callers must handle a null result.
 */
using RMS.Global;
using RMS.Logs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit interface implementation, so it is reached only through an IRmsService
        /// reference. Example: ("BSEEQ", "C1") returns every cBSEEQTrade row with ClientCode "C1"
        /// except those with status "11". An unrecognised exchange such as "NSEFO" matches no
        /// branch and yields null.
        /// </summary>
        List<TradeEQ> IRmsService.GetTradeEqClientModify(string sExchange, string sClient)
        {
            // Stays null unless a branch's query finishes, so null means an unknown exchange or a
            // failure, and an empty list means the client has no qualifying trades.
            List<TradeEQ> objtradermList = null;
            try
            {
                // Plain string equality is ordinal and case-sensitive, so "nseeq" or " NSEEQ"
                // falls through every branch.
                if (sExchange == "NSEEQ")
                {
                    // ToList runs the filter and the copy immediately, inside the try, so errors
                    // from reading the collection are caught here. The result holds new TradeEQ
                    // instances, not the collection's own items.
                    objtradermList = Variables.cNSEEQTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeEQ()
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
                        Series = ml.Series,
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
                        SettlementNo = ml.SettlementNo,
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Bsetoken = ml.Bsetoken,
                        FOSymbol = ml.FOSymbol,
                        ISIN = ml.ISIN,
                        Varmargin = ml.Varmargin,
                        Ltp = ml.Ltp

                    }).ToList();
                }
                else if (sExchange == "BSEEQ")
                {
                    // Same filter and field list as the NSEEQ branch, over the BSE collection. A
                    // field added to TradeEQ must be added to all three projections, or it comes
                    // back unset for that exchange.
                    objtradermList = Variables.cBSEEQTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeEQ()
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
                        Series = ml.Series,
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
                        SettlementNo = ml.SettlementNo,
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Bsetoken = ml.Bsetoken,
                        FOSymbol = ml.FOSymbol,
                        ISIN = ml.ISIN,
                        Varmargin = ml.Varmargin,
                        Ltp = ml.Ltp
                    }).ToList();
                }

                else if (sExchange == "MCXEQ")
                {
                    // MCX branch, with the same status "11" exclusion and the same thirty copied
                    // fields as the other two exchanges.
                    objtradermList = Variables.cMCXEQTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeEQ()
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
                        Series = ml.Series,
                        TradeDate= ml.TradeDate,
                        ClientCode= ml.ClientCode,
                        OrgClientCode= ml.OrgClientCode,
                        InstrumentType = ml.InstrumentType,
                        BookType= ml.BookType,
                        MarketType= ml.MarketType,
                        TrnType= ml.TrnType,
                        Quantity= ml.Quantity,
                        MarketRate= ml.MarketRate,
                        NetRate= ml.NetRate,
                        OrderNo= ml.OrderNo,
                        TradeNo= ml.TradeNo,
                        TradeStatus= ml.TradeStatus,
                        TradeTime= ml.TradeTime,
                        Branch= ml.Branch,
                        UserID= ml.UserID,
                        Pro= ml.Pro,
                        SettlementNo= ml.SettlementNo,
                        OrderTime= ml.OrderTime,
                        CTCLID= ml.CTCLID,
                        TraderID= ml.TraderID,
                        ModifyTime= ml.ModifyTime,
                        Bsetoken= ml.Bsetoken,
                        FOSymbol= ml.FOSymbol,
                        ISIN= ml.ISIN,
                        Varmargin= ml.Varmargin,
                        Ltp= ml.Ltp
                    }).ToList();
                }

            }
            catch (Exception ex)
            {
                // Logging swallows the exception. Because objtradermList is assigned only after
                // ToList finishes, a failure here always leads to returning null.
                LogWriter.WriteLog(this, ex);
            }
            // Null for an unmatched exchange or a caught exception, otherwise a possibly empty
            // list.
            return objtradermList;
        }
    }
}
