/*
 * Builds client contact lists from the in-memory client master, sends email and SMS to such lists,
 * and builds a date-range net position report. GetClientList filters Variables.cClientMaster by
 * caller role and a condition. The two send methods walk a list of clientlist entries and use each
 * entry's SendMail and Sendsms flags to pick the channels. GetDateRangeNetpos first refreshes
 * positions from the database, then merges two position dictionaries, groups them per contract and
 * joins them to client details. Every method shares state through static Variables fields, and
 * most catch errors, log them through LogWriter and return null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Reports;
using RMS.Global;
using System.ServiceModel;
using RMS.Import;
using RMS.Logs;
using RMS.Communication;
using RMS.Masters;
using System.Dynamic;

namespace WcfRmsService
{
    // NOTE: You can use the "Rename" command on the "Refactor" menu to change the class name "RmsService1" in code, svc and config file together.
    // NOTE: In order to launch WCF Test Client for testing this service, please select RmsService1.svc or RmsService1.svc.cs at the Solution Explorer and start debugging.
    public partial class RmsService1 : IRmsService1
    {
        /// <summary>
        /// userinfo selects the caller role and ConditionType selects the filter. Only the
        /// combinations handled below assign lis; any other pair, such as userinfo "BRANCH" with
        /// ConditionType "GROUP", leaves lis null, and null is returned.
        /// </summary>
        List<clientlist> IRmsService1.GetClientList(string userinfo, string UserName, string ConditionType, string Condition)
        {
            List<clientlist> lis = null;
            // The filters read EmailID.Length, Mobile.Length and other fields directly, so a null
            // field in any scanned record throws here. The catch then logs it and the method
            // returns null instead of a partial list.
            try
            {
                switch (userinfo)
                {
                    case "ADMIN":
                        if (ConditionType == "BRANCH")
                        {
                            // ADMIN by branch uses stricter length tests than the other ADMIN
                            // filters: an email longer than 5 characters or a mobile longer than
                            // 9. A 10-digit mobile such as "9876543210" passes, but a 9-digit one
                            // does not. The client must also have email or SMS enabled with "Y",
                            // and BranchCode must equal Condition exactly, case included.
                            lis = Variables.cClientMaster.Where(ml => (ml.Value.EmailID.Length > 5 || ml.Value.Mobile.Length > 9) && (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.BranchCode == Condition).Select(ml =>
                           new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();
                        }
                        else if (ConditionType == "SUBBRANCH")
                        {
                            // Here any non-empty email or mobile is enough. SubBranchCode is
                            // compared to Condition exactly, with no trimming or case change.
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 0 || ml.Value.Mobile.Length > 0).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.SubBranchCode == Condition).Select(ml =>
                           new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                        }
                        else if (ConditionType == "GROUP")
                        {
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 0 || ml.Value.Mobile.Length > 0).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.GroupClient == Condition).Select(ml =>
                           new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                        }
                        else if (ConditionType == "CLIENTCODE")
                        {
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 0 || ml.Value.Mobile.Length > 0).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.ClientCode == Condition).Select(ml =>
                           new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();
                        }
                        else if (ConditionType == "LIST")
                        {
                            // A comma-separated Condition is split without trimming, so "A1, B2"
                            // yields " B2", which matches no client code.
                            List<string> mlist = Condition.Split(',').ToList();
                            // With no comma, Condition is a single code. It is trimmed and
                            // upper-cased before matching, so " ab12 " matches client "AB12".
                            if (Condition.Contains(","))
                            {
                                lis = Variables.cClientMaster.Where(ml => (ml.Value.ClientCode.Length > 0) && (mlist.Contains(ml.Value.ClientCode))).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && (ml.Value.EmailID.Length > 0 || ml.Value.Mobile.Length > 0)).Select(ml =>
                                new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                            }
                            else
                            {
                                // The first Where only checks that one contact field is non-null.
                                // The second Where still reads both Length properties, so a record
                                // with one null field and the other empty or matching can throw.
                                lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID != null || ml.Value.Mobile != null).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && (ml.Value.EmailID.Length > 0 || ml.Value.Mobile.Length > 0) && ml.Value.ClientCode == Condition.Trim().ToUpper()).Select(ml =>
                                    new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();
                            }
                        }

                        break;
                    case "BRANCH":
                        // For branch users, Condition is ignored. UserName is compared to
                        // BranchCode with both sides upper-cased, so the match ignores case.
                        if (ConditionType == "BRANCH")
                        {
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 5 || ml.Value.Mobile.Length > 9).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.BranchCode.ToUpper() == UserName.ToUpper()).Select(ml =>
                         new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                        }

                        break;
                    // The region role works the same way as the branch role, but matches UserName
                    // against the client's Region. It still requires ConditionType "BRANCH".
                    case "REGION":
                        if (ConditionType == "BRANCH")
                        {
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 5 || ml.Value.Mobile.Length > 9).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.Region.ToUpper() == UserName.ToUpper()).Select(ml =>
                           new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                        }

                        break;
                    // The RM role matches UserName against RMCode without regard to case. It too
                    // only responds to ConditionType "BRANCH".
                    case "RM":
                        if (ConditionType == "BRANCH")
                        {
                            lis = Variables.cClientMaster.Where(ml => ml.Value.EmailID.Length > 5 || ml.Value.Mobile.Length > 9).Where(ml => (ml.Value.EMAILREQ == "Y" || ml.Value.SMSREQ == "Y") && ml.Value.RMCode.ToUpper() == UserName.ToUpper()).Select(ml =>
                               new clientlist { Client = ml.Value.ClientCode, Name = ml.Value.ClientName, MobileNo = ml.Value.Mobile, Email = ml.Value.EmailID, Sendsms = false }).ToList();

                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // lis is assigned only after ToList completes, so a failure in any branch returns
                // null.
                LogWriter.WriteLog(this, e);
            }
            return lis;
        }


        // cl List<clientlist>, if email isn't empty sendmail
        //if mobile isn't empty ie length higher than 9 then sendsms
        // if sendsms is false then don't send message 
        bool IRmsService1.SendSmsList(List<clientlist> cl)
        {
            // flag is overwritten by each email or SMS attempt, so the return value reflects only
            // the last attempt in the list. An empty list returns false.
            bool flag = false;
            try
            {
                foreach (clientlist m in cl)
                {
                    // An entry with a null Message is skipped entirely for both channels.
                    if (m.Message != null)
                    {
                        if (m.SendMail && m.Email != null && m.Message != null && m.Subject != null)
                        {
                            // Email needs an address over 3 characters, a message over 2
                            // characters and a subject over 2 characters. Otherwise flag is set
                            // false and this entry's email is not sent.
                            if (m.Email.Length > 3 && m.Message.Length > 2 && m.Subject.Length > 2)
                            {
                                // The email sender is created lazily once and kept in a static
                                // field, so every later call reuses the same instance.
                                if (Variables.cEmailSender == null)
                                    Variables.cEmailSender = new EmailSender();
                                // A new MAPI64 object is built for each entry, so recipients never
                                // carry over from one client to the next.
                                MAPI m64 = new RMS.Communication.MAPI64();
                                m64.ClientCode = m.Client;
                                m64.AddRecipientTo(m.Email);
                                // Branch addresses are added only when EmailBCCToBranch is "Y",
                                // the client exists in the master, and BrEmail is not the literal
                                // "BRMAIL". They go through AddRecipientTo, the same call used for
                                // the client's own address.
                                if (Variables.EmailBCCToBranch == "Y" && Variables.cClientMaster.ContainsKey(m.Client) && Variables.cClientMaster[m.Client].BrEmail != "BRMAIL")
                                {

                                    if (Variables.cClientMaster[m.Client].BrEmail.Contains(','))
                                    {
                                        List<string> mList = Variables.cClientMaster[m.Client].BrEmail.Split(',').ToList();
                                        foreach (string m3 in mList)
                                        {
                                            m64.AddRecipientTo(m3);
                                        }
                                    }
                                    else { m64.AddRecipientTo(Variables.cClientMaster[m.Client].BrEmail); }
                                }
                                m64.strBody = m.Message;
                                m64.strSubject = m.Subject;
                                Variables.cEmailSender.SendEmail(m64);
                                flag = true;
                            }
                            else { flag = false; }
                        }

                        // The SMS check is independent of the email block, so one entry can
                        // produce both an email and an SMS.
                        if (m.Sendsms && m.Message != null && m.MobileNo != null)
                        {
                            // The mobile must be longer than 9 characters, for example a 10-digit
                            // number, and the message longer than 2 characters.
                            if (m.MobileNo.Length > 9 && m.Message.Length > 2)
                            {
                                if (Variables.cSMSSender == null)
                                    Variables.cSMSSender = new SMSSender();
                                Variables.cSMSSender.SendSMS(new RMS.Communication.SMS(m.MobileNo, m.Message));
                                flag = true;
                            }
                            else { flag = false; }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);
            }
            return flag;
        }

        //Send sms and html
        bool IRmsService1.SendSmsHtmlList(List<clientlist> cl, string para)
        {
            // This works like SendSmsList, but the email body comes from MailMessage and the SMS
            // text from SmsMessage. There is no outer Message null check, and the email address
            // only needs more than 2 characters. flag again reflects the last attempt.
            bool flag = false;
            try
            {

                foreach (clientlist m in cl)
                {
                    // Each null check comes before the Length test that follows, so a missing
                    // address, body or subject skips the email instead of throwing.
                    if (m.SendMail && m.Email != null && m.MailMessage != null && m.Subject != null)
                    {
                        if (m.Email.Length > 2 && m.MailMessage.Length > 2 && m.Subject.Length > 2)
                        {

                            if (Variables.cEmailSender == null)
                                Variables.cEmailSender = new EmailSender();
                            MAPI m64 = new RMS.Communication.MAPI64();
                            m64.ClientCode = m.Client;
                            m64.AddRecipientTo(m.Email);
                            if (Variables.EmailBCCToBranch == "Y" && Variables.cClientMaster.ContainsKey(m.Client) && Variables.cClientMaster[m.Client].BrEmail != "BRMAIL")
                            {

                                if (Variables.cClientMaster[m.Client].BrEmail.Contains(','))
                                {
                                    List<string> mList = Variables.cClientMaster[m.Client].BrEmail.Split(',').ToList();
                                    foreach (string m3 in mList)
                                    {
                                        m64.AddRecipientTo(m3);
                                    }
                                }
                                else { m64.AddRecipientTo(Variables.cClientMaster[m.Client].BrEmail); }
                            }
                            m64.strBody = m.MailMessage;
                            m64.strSubject = m.Subject;
                            Variables.cEmailSender.SendEmail(m64);
                            flag = true;
                        }
                        else { flag = false; }
                    }

                    // SMS is decided separately from email, using SmsMessage instead of
                    // MailMessage.
                    if (m.Sendsms && m.SmsMessage != null && m.MobileNo != null)
                    {
                        if (m.MobileNo.Length > 9 && m.SmsMessage.Length > 2)
                        {
                            if (Variables.cSMSSender == null)
                                Variables.cSMSSender = new SMSSender();
                            Variables.cSMSSender.SendSMS(new RMS.Communication.SMS(m.MobileNo, m.SmsMessage));
                            flag = true;
                        }
                        else { flag = false; }
                    }
                }



            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);
            }
            return flag;
        }

        //Date Range Net position (Checking)
        List<netpositiondtrng> IRmsService1.GetDateRangeNetpos(dtrngparam dtrng)
        {
            // The database refresh runs first and sits outside the try, as does
            // dtrng.client.ToArray(). Their exceptions therefore reach the caller instead of the
            // log.
            UpdatefromDatabase.UpdateNetposDtrng(dtrng.fromdt, dtrng.dtto, dtrng.exp, dtrng.futurerate, dtrng.reptype, dtrng.DatabseRefresh, dtrng.client.ToArray());

            List<netpositiondtrng> lnp = null;
            List<netpositiondtrng> lnep = null;
            // The backup dictionary is created on demand so the Union below always has two
            // sources.
            if (Variables.cFONETPositiondtrngback == null)
                Variables.cFONETPositiondtrngback = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
            // Union removes positions that are equal under FONETPosition's equality, so the same
            // entry present in both dictionaries counts only once.
            var ll = Variables.cFONETPositiondtrngback.Values.ToList().Union(Variables.cFONETPositiondtrng.Values.ToList());
            try
            {
                // Rows are grouped per segment, client and full contract key. For "DTRNGT" rows in
                // NSECD, MCXCD or BSECD, units replace quantities. Buy rows of 100 and 50
                // therefore give a BuyQty of 150. Values and MTM are summed, while Ltp and
                // FutureRate take the group maximum.
                lnp = ll.GroupBy(c => new { c.Segment, c.Client, c.Symbol, c.InstrumentType, c.ExpiryDate, c.StrikePrice, c.OptionType })
                    .Select(g => new netpositiondtrng
                    {

                        Segment = g.Key.Segment,
                        Clientcd = g.Key.Client,
                        Symbol = g.Key.Symbol,
                        Instrument_type = g.Key.InstrumentType,
                        Expirydate = g.Key.ExpiryDate,
                        Strike = g.Key.StrikePrice,
                        OptionType = g.Key.OptionType,
                        BuyQty = g.Sum(x => x.PositionType == "DTRNGT" && (x.Segment == "NSECD" || x.Segment == "MCXCD" || x.Segment == "BSECD") ? x.BuyUnit : x.BuyQty),
                        Sellqty = g.Sum(x => x.PositionType == "DTRNGT" && (x.Segment == "NSECD" || x.Segment == "MCXCD" || x.Segment == "BSECD") ? x.SellUnit : x.SellQty),
                        BuyValue = g.Sum(x => x.BuyValue),
                        SellValue = g.Sum(x => x.SellValue),
                        Ltp = g.Max(x => x.Ltp),
                        MTM = g.Sum(x => x.MTM),
                        NetQty = (g.Sum(x => x.PositionType == "DTRNGT" && (x.Segment == "NSECD" || x.Segment == "MCXCD" || x.Segment == "BSECD") ? x.BuyUnit : x.BuyQty)) +
                        (g.Sum(x => x.PositionType == "DTRNGT" && (x.Segment == "NSECD" || x.Segment == "MCXCD" || x.Segment == "BSECD") ? x.SellUnit : x.SellQty)),
                        FutureRate = g.Max(X => X.futererate),

                    }).ToList();

                // An inner join with Variables.dtrngClientCode adds the branch and client name.
                // Positions whose client code is missing from that dictionary are dropped from the
                // result.
                lnep = (from c in Variables.dtrngClientCode
                        join m in lnp on c.Value.ClientCode equals m.Clientcd
                        select new netpositiondtrng
                        {
                            // Averages are value divided by quantity, rounded to 2 places, and 0
                            // when the quantity is zero: BuyValue 15000 over BuyQty 150 gives
                            // 100.00. NetQty is recomputed as buy minus sell, and NetValue is sell
                            // minus buy. AvgRate divides total absolute value by total absolute
                            // quantity: (9000+15000)/(90+150)=100.
                            Segment = m.Segment,
                            Branch = c.Value.BranchCode,
                            Groupcd = m.Groupcd,
                            Clientcd = m.Clientcd,
                            ClientName = c.Value.ClientName,
                            Symbol = m.Symbol,
                            Instrument_type = m.Instrument_type,
                            Expirydate = m.Expirydate,
                            Strike = m.Strike,
                            OptionType = m.OptionType,
                            BuyQty = m.BuyQty,
                            Sellqty = m.Sellqty,
                            BuyValue = m.BuyValue,
                            SellValue = m.SellValue,
                            AvgBuyPrice = Math.Round(m.BuyQty != 0 ? m.BuyValue / m.BuyQty : 0, 2),
                            AvgSellPrice = Math.Round(m.Sellqty != 0 ? m.SellValue / m.Sellqty : 0, 2),
                            NetQty = m.BuyQty - m.Sellqty,
                            NetValue = m.SellValue - m.BuyValue,
                            AvgRate = Math.Round(m.NetQty != 0 ? (Math.Abs(m.SellValue) + Math.Abs(m.BuyValue)) / (Math.Abs(m.Sellqty) + Math.Abs(m.BuyQty)) : 0.00, 2),
                            Ltp = m.Ltp,
                            MTM = m.MTM,
                            FutureRate = m.FutureRate
                        }).ToList();

            }
            catch (Exception e) { LogWriter.WriteLog(e); }
            // If grouping or the join throws, the error is logged and lnep is still null, so null
            // is returned.
            return lnep;

        }
    }
}
