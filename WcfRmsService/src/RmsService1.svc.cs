/*
 * Exposes read and notification operations over shared in-memory state held in the static
 * Variables members: the client master cache, the SMS and email senders, and the NSE, BSE and MCX
 * equity trade collections. Results reflect whatever those members hold at the moment of the call.
 * GetClientmst maps one cached client record into the ClientMst contract shape. SendSms and
 * SendMail pass a message to a shared sender. GetTradeCustomEqSearch filters the trade
 * collections, either by a caret-separated client code and ISIN pair across all three exchanges or
 * by a dynamic LINQ expression against one exchange. Each operation catches every exception, logs
 * it through LogWriter with the service instance, and returns a fallback: an empty ClientMst,
 * false, or a null list.
 */
using RMS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

using RMS.Trades;
using System.IO.Ports;
using RMS.Global;
using RMS.Logs;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {

        #region IRmsService1 Members

        /// <summary>
        /// Looks a client up by code in Variables.cClientMaster and flattens the record into a
        /// ClientMst. The result is never null. On a miss the caller gets a ClientMst whose fields
        /// keep their defaults. So an unknown code and a failed lookup look much the same to the
        /// caller, apart from the log entry the failure writes.
        /// </summary>
        ClientMst IRmsService1.GetClientmst(string sClientcd)
        {
            // Created before the try so that every path, including the catch, has an object to
            // return.
            ClientMst xClientMst = new ClientMst();
            try
            {
                RMS.Masters.ClientDetail objClientMaster;
                // TryGetValue reports an unknown code by returning false instead of throwing, so a
                // miss simply skips the mapping. The key must match exactly as stored, under
                // whatever comparison the cache uses.
                if (Variables.cClientMaster.TryGetValue(sClientcd, out objClientMaster))
                {
                    // Each assignment copies one ClientDetail property to its ClientMst
                    // counterpart under a different name. The address line is the only value built
                    // from several source fields.
                    xClientMst.PAR_CODE = objClientMaster.ClientCode;
                    xClientMst.PAR_NAME = objClientMaster.ClientName;
                    // Joins the four address parts with single spaces, then a hyphen before the
                    // pin code and a space before the phone number. For example, Address1 "A1",
                    // Address2 "A2", empty Address3 and Address4, pin "P" and phone "T" give "A1
                    // A2  -P T". Empty parts still leave their separator spaces behind.
                    xClientMst.PAR_ADD1 = objClientMaster.Address1 + " " + objClientMaster.Address2 + " " + objClientMaster.Address3 + " " + objClientMaster.Address4 + "-" + objClientMaster.PinCode + " " + objClientMaster.PhoneNumber;
                    xClientMst.MOBILENO = objClientMaster.Mobile;
                    xClientMst.GROUPCLIENT = objClientMaster.GroupClient;
                    xClientMst.BRANCHIND = objClientMaster.BranchCode;
                    xClientMst.SUBBRANCHIND = objClientMaster.SubBranchCode;
                    // Deposit and Collateral are copied as they are, with no rounding or
                    // conversion.
                    xClientMst.DEPOSIT = objClientMaster.Deposit;
                    xClientMst.COLLATERAL = objClientMaster.Collateral;
                    xClientMst.RMSREQ = objClientMaster.RMSRequired;
                    xClientMst.CATG = objClientMaster.Category;
                    xClientMst.REGIONID = objClientMaster.Region;
                    xClientMst.RMTLCODE = objClientMaster.RMCode;
                    xClientMst.REMARKS = objClientMaster.Remarks;
                    xClientMst.EMAILNO = objClientMaster.EmailID;
                }
            }
            catch (Exception ex)
            {
                // If an exception is raised partway through the mapping, the fields assigned
                // before it stay set. The caller then receives a partly filled ClientMst rather
                // than an error.
                LogWriter.WriteLog(this, ex);
            }

            return xClientMst;
        }

        /// <summary>
        /// Wraps the number and text in one SMS object and hands it to the shared sender in
        /// Variables.cSMSSender. True means only that SendSMS returned without throwing. Nothing
        /// here checks the number's format or confirms delivery.
        /// </summary>
        bool IRmsService1.SendSms(string Mobileno, string sms)
        {
            try
            {
                // If cSMSSender is null, this call raises a NullReferenceException. It is caught
                // below and reported as false.
                Variables.cSMSSender.SendSMS(new RMS.Communication.SMS(Mobileno, sms));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                // Every failure, whether constructing the SMS or sending it, is logged and mapped
                // to false.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends one email to a single To recipient through the shared sender in
        /// Variables.cEmailSender, creating that sender on first use. Returns true only when the
        /// sender accepts the message without throwing.
        /// </summary>
        bool IRmsService1.SendMail(string EmailMessage, string EmailSubject, string EmailAddress, string para)
        {
            // Starts as false, so any exception raised before the send completes leaves the method
            // returning false.
            bool _sendemail = false;
            try
            {
                // Only null is rejected; empty strings pass this check. A null message, subject or
                // address returns false without writing any log entry.
                if (EmailMessage != null && EmailSubject != null && EmailAddress != null)
                {
                    // The sender is created lazily and stored in the static Variables member.
                    // Later calls, from this or any other instance, reuse that same sender.
                    if (Variables.cEmailSender == null)
                    {
                        Variables.cEmailSender = new RMS.Communication.EmailSender();
                    }
                    // A new message object is built for each call, declared as MAPI but
                    // constructed as MAPI64. It has exactly one To recipient, taken from
                    // EmailAddress.
                    RMS.Communication.MAPI mail = new RMS.Communication.MAPI64();
                    mail.AddRecipientTo(EmailAddress);
                    mail.strBody = EmailMessage;
                    mail.strSubject = EmailSubject;
                    Variables.cEmailSender.SendEmail(mail);
                    // Set only after SendEmail returns. An exception from the sender skips this
                    // line, so the result stays false.
                    _sendemail = true;
                }
                else
                {
                    _sendemail = false;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return _sendemail;
        }

        /// <summary>
        /// Searches equity trades and returns them as new TradeEQ1 objects. The mode depends on
        /// SearchCondition: if it contains a caret, it is read as a client code and ISIN pair and
        /// all three exchange collections are searched. Otherwise it is treated as a dynamic LINQ
        /// predicate against the one collection named by sExchange. The result is null when no
        /// branch applies or when any exception occurs.
        /// </summary>
        List<TradeEQ1> IRmsService1.GetTradeCustomEqSearch(string userinfo, string UserName, string sExchange, string SearchCondition)
        {
            // Each array is replaced by an empty one when its source collection is null. This
            // keeps the Concat chain below from ever receiving null.
            TradeEQ1[] FindNSETrades = null;
            TradeEQ1[] FindBSETrades = null;
            TradeEQ1[] FindMCXTrades = null;

            // Assigned only as the last step of a branch, so it stays null on an unmatched
            // exchange and on every exception path.
            List<TradeEQ1> TradeAll = null;

            try
            {
                // A null SearchCondition throws here and the method returns null. Any condition
                // containing a caret takes this branch, even a dynamic expression that uses ^ as
                // an operator. For example, "CL01^IS01" splits into ["CL01", "IS01"]. Because a
                // caret is present, Split always yields at least two parts, so Condition[1]
                // exists. Any parts after the second are ignored, and "CL01^" produces an empty
                // ISIN to match.
                if (SearchCondition.Contains('^') == true)
                {
                    string[] Condition = SearchCondition.Split('^');
                    // Checks characters 3 and 4 of sExchange: "NSEEQ" gives "EQ". Any value with
                    // EQ there selects all three collections, whatever its first three letters. A
                    // value shorter than five characters throws ArgumentOutOfRangeException and
                    // the method returns null. A value without EQ there leaves TradeAll null.
                    if (sExchange.Substring(3, 2) == "EQ")
                    {
                        if (Variables.cNSEEQTrade != null)
                        {
                            // Matches both fields with C# string equality, which is case-sensitive
                            // and ordinal. The projection creates a new TradeEQ1 for each match.
                            // ToArray runs the query immediately, while the collection is being
                            // read here.
                            FindNSETrades = Variables.cNSEEQTrade.Where(x => x.ClientCode == Condition[0] && x.ISIN == Condition[1]).Select(ml => new TradeEQ1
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
                                                                                                                                                     }).ToArray();
                        }
                        else
                        {
                            // An empty array stands in for a missing NSE collection, so the other
                            // exchanges can still contribute results.
                            FindNSETrades = new TradeEQ1[0];
                        }

                        if (Variables.cBSEEQTrade != null)
                        {
                            // Same filter and projection as the NSE query, applied to the BSE
                            // collection.
                            FindBSETrades = Variables.cBSEEQTrade.Where(x => x.ClientCode == Condition[0] && x.ISIN == Condition[1]).Select(ml => new TradeEQ1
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
                                                                                                                                                   }).ToArray();
                        }
                        else
                        {
                            // An empty placeholder for a missing BSE collection.
                            FindBSETrades = new TradeEQ1[0];
                        }

                        if (Variables.cMCXEQTrade != null)
                        {
                            // Same filter and projection again, over the MCX collection.
                            FindMCXTrades = Variables.cMCXEQTrade.Where(x => x.ClientCode == Condition[0] && x.ISIN == Condition[1]).Select(ml => new TradeEQ1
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
                                                                                                                                                   }).ToArray();
                        }
                        else
                        {
                            // An empty placeholder for a missing MCX collection.
                            FindMCXTrades = new TradeEQ1[0];
                        }
                        // Results come back in a fixed order: NSE matches, then BSE, then MCX.
                        // There is no sorting, and no de-duplication across exchanges.
                        TradeAll = FindNSETrades.Concat(FindBSETrades).Concat(FindMCXTrades).ToList();
                    }
                }
                else if (sExchange == "NSEEQ")
                {
                    // System.Linq.Dynamic.Core parses SearchCondition as a predicate over the
                    // collection's element type, for example "ClientCode == \"CL01\" && Quantity >
                    // 100". An unknown property name or bad syntax throws a parse exception, and
                    // the method returns null. Unlike caret mode, there is no null check here: if
                    // cNSEEQTrade is null, AsQueryable throws and the method also returns null.
                    TradeAll = Variables.cNSEEQTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeEQ1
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
                    // Same dynamic filter and projection, over the BSE collection. A null
                    // collection or an unparsable condition returns null.
                    TradeAll = Variables.cBSEEQTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeEQ1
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
                    // Same dynamic filter and projection, over the MCX collection, with the same
                    // null-on-failure behaviour.
                    TradeAll = Variables.cMCXEQTrade.AsQueryable().Where(SearchCondition).Select(ml => new TradeEQ1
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
            }
            catch (Exception ex)
            {
                // Because TradeAll is assigned only after a query fully materialises, an exception
                // here always leaves it null, never partly filled.
                LogWriter.WriteLog(this, ex);
            }
            // Null means the exchange was not recognised or an error was logged. An empty list
            // means the search ran and matched nothing.
            return TradeAll;
        }

        #endregion
    }
}
