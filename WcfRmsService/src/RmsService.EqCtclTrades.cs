/*
 * Answers a service request for the equity trades placed through one CTCL id on one exchange. The
 * exchange key picks one of three trade collections held on RMS.Global.Variables. Trades whose
 * CTCLID12 equals the given id are copied field by field into new TradeEQ objects and returned as
 * a list. An unknown exchange key or any exception yields null rather than an empty list, and the
 * exception is passed to LogWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Global;
using RMS.Logs;
using RMS.Trades;

namespace WcfRmsService
{  
    public partial class RmsService : IRmsService
    {
                
        /// <summary>
        /// Implemented explicitly, so it can be called only through an IRmsService reference, such
        /// as the service contract, and not directly on an RmsService variable.
        /// </summary>
        List<TradeEQ> IRmsService.GetTradeEqCtcl(string sExchange, string sCtcl)
        {
            // Stays null unless a branch finishes ToList, so callers must tell null (unknown
            // exchange or failure) apart from an empty list (known exchange but no trade with that
            // id).
            List<TradeEQ> obj = null;
            // An error while filtering the shared collection or copying a trade is caught below
            // and logged instead of being thrown to the caller.
            try
            {

                // Exchange keys are compared with ordinal, case-sensitive string equality, so
                // "nseeq" or a key with spaces matches no branch and the method returns null.
                if (sExchange == "NSEEQ")
                {
                    // The filter uses string == on CTCLID12, so matching is exact and
                    // case-sensitive, and a null sCtcl selects trades whose CTCLID12 is null. Each
                    // hit becomes a new TradeEQ whose CTCLID takes the CTCLID12 value, so callers
                    // find the matched id in that field.
                    obj = RMS.Global.Variables.cNSEEQTrade.Where(ml => ml.CTCLID12 == sCtcl).Select(ml => new TradeEQ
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
                        CTCLID = ml.CTCLID12,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Bsetoken = ml.Bsetoken,
                        FOSymbol = ml.FOSymbol,
                        ISIN = ml.ISIN,
                        Varmargin = ml.Varmargin,
                        Ltp = ml.Ltp

                    }
                    ).ToList();
                }

                else if (sExchange == "BSEEQ")

                {
                    // Same projection as the NSE branch, run over the BSE collection; any field
                    // added to TradeEQ has to be copied in all three branches to appear in
                    // results.
                    obj = RMS.Global.Variables.cBSEEQTrade.Where(ml => ml.CTCLID12 == sCtcl)
                                  .Select(ml => new TradeEQ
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
                                      CTCLID = ml.CTCLID12,
                                      TraderID = ml.TraderID,
                                      ModifyTime = ml.ModifyTime,
                                      Bsetoken = ml.Bsetoken,
                                      FOSymbol = ml.FOSymbol,
                                      ISIN = ml.ISIN,
                                      Varmargin = ml.Varmargin,
                                      Ltp = ml.Ltp

                                  }
                                  ).ToList();
                }
                else if (sExchange == "MCXEQ")
                {
                    // MCX branch, identical to the other two apart from the source collection.
                    obj = RMS.Global.Variables.cMCXEQTrade.Where(ml => ml.CTCLID12 == sCtcl)
  .Select(ml => new TradeEQ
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
      CTCLID = ml.CTCLID12,
      TraderID = ml.TraderID,
      ModifyTime = ml.ModifyTime,
      Bsetoken = ml.Bsetoken,
      FOSymbol = ml.FOSymbol,
      ISIN = ml.ISIN,
      Varmargin = ml.Varmargin,
      Ltp = ml.Ltp

  }
  ).ToList();
                }

            }
            catch (Exception ex)
            {

                // Logs with this service instance as the source; obj is still null at this point
                // because it is assigned only after ToList returns.
                LogWriter.WriteLog(this, ex);
            }

            return obj;
        }


    }
}
