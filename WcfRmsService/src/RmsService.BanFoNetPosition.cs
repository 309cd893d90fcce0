/*
 * Builds the list of F&O net positions that fall in banned scrips, limited to the clients the
 * caller may see. The userinfo string picks one of seven scopes. Each scope starts from the shared
 * Variables collections and uses inner joins: positions to the caller's client set and to the
 * client master, and then to cBanScrips on segment plus trimmed symbol. Each result row takes its
 * branch and name from the client master and its trading figures from the position entry. Any
 * exception is logged and the caller gets null.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using System.Data;
using System.Net.Mail;
using RMS.Reports;


#endregion

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Gets its result from LINQ inner joins over in-memory collections, so a row appears only
        /// when a position matches on every joined side. A client missing from the client master,
        /// or a symbol missing from the ban list, drops that position without any error. Duplicate
        /// keys multiply rows. If one exchange and symbol pair is listed twice in cBanScrips, each
        /// matching position comes back twice.
        /// </summary>
        List<FoNetPosition> IRmsService.GetBanFoNetPosition(string userinfo, string UserName)
        {
            // This stays null when no case matches userinfo. It also stays null when a query
            // throws, because ToList never finishes its assignment. Callers must therefore handle
            // a null list as well as an empty one.
            List<FoNetPosition> objNetPosition = null;

            try
            {
                // The match on userinfo is exact and case-sensitive. A value such as "admin"
                // matches no case and falls through, so the method returns null.
                switch (userinfo)
                {
                 

                    case "CUSTOM":

                        // Starts from the codes held in CUserinfo[UserName].clintinfo. The indexer
                        // throws if UserName is not present, and the catch then makes the result
                        // null. Those codes are trimmed but the position's Client is not, so "A001
                        // " in the list matches position client "A001". The next join uses an
                        // anonymous-type key. Both sides name their members Segment and Symbol in
                        // the same order, so the two keys share one type and compare by value.
                        // Segment must equal Exchange exactly, and only the symbols are trimmed.
                        // Position NFO/"XYZ " therefore matches ban NFO/"XYZ", but it does not
                        // match nfo/"XYZ". The last join adds branch and name from the client
                        // master.
                        objNetPosition = Variables.cFONETPosition.Join(Variables.CUserinfo[UserName].clintinfo, ml => ml.Value.Client, uc => uc.Trim(),
                                 (ml, uc) => new { ml, uc }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new { c, bs }).Join(Variables.cClientMaster, c => c.c.ml.Value.Client, c => c.Value.ClientCode, (e, c) => new FoNetPosition { Client = e.c.ml.Value.Client, Branch = c.Value.BranchCode, Name = c.Value.ClientName, Segment = e.c.ml.Value.Segment, InstrumentType = e.c.ml.Value.InstrumentType, Symbol = e.c.ml.Value.Symbol, ExpiryDate = e.c.ml.Value.ExpiryDate, OptionType = e.c.ml.Value.OptionType, StrikePrice = e.c.ml.Value.StrikePrice, BfQty = e.c.ml.Value.BfQty, BfRate = e.c.ml.Value.BfRate, BuyQty = e.c.ml.Value.BuyQty, BuyUnit = e.c.ml.Value.BuyUnit, BuyValue = e.c.ml.Value.BuyValue, SellQty = e.c.ml.Value.SellQty, SellUnit = e.c.ml.Value.SellUnit, SellValue = e.c.ml.Value.SellValue, NetQty = e.c.ml.Value.NetQty, NetUnit = e.c.ml.Value.NetUnit, NetValue = e.c.ml.Value.NetValue, MTM = e.c.ml.Value.MTM, DayMTM = e.c.ml.Value.DayMTM, DayBuyQty = e.c.ml.Value.DayBuyQty, DayBuyValue = e.c.ml.Value.DayBuyValue, DaySellQty = e.c.ml.Value.DaySellQty, DaySellValue = e.c.ml.Value.DaySellValue, DayNetQty = e.c.ml.Value.DayNetQty, DayNetValue = e.c.ml.Value.DayNetValue, DayBuyUnit = e.c.ml.Value.DayBuyUnit, DaySellUnit = e.c.ml.Value.DaySellUnit, DayNetUnit = e.c.ml.Value.DayNetUnit, Ltp = e.c.ml.Value.Ltp, FlagChange = e.c.ml.Value.Flags, NetChange = e.c.ml.Value.NetChange, PreLtp = e.c.ml.Value.PreLtp }).ToList();
                        break;

                    case "ADMIN":

                        // Applies no caller filter, so every position whose client exists in the
                        // client master is checked against the ban list. Rows come out in
                        // cFONETPosition order. Flags is copied into FlagChange under a different
                        // property name. This mapping is the same in every case.
                        objNetPosition = Variables.cFONETPosition.Join(Variables.cClientMaster, ml => ml.Value.Client, c => c.Value.ClientCode,
                                 (ml, c) => new { ml, c }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;



                    case "BRANCH":
                        // Filters the client master to entries whose BranchCode equals UserName,
                        // ignoring case through ToUpper on both sides. A null BranchCode on any
                        // entry, or a null UserName, makes ToUpper throw, and the catch then
                        // returns null. Because the client master is the outer sequence, the
                        // results are grouped by client in client-master order. Within each
                        // client, positions follow cFONETPosition order.
                        objNetPosition = Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper()).Join(Variables.cFONETPosition, c => c.Value.ClientCode, ml => ml.Value.Client,
                                 (c, ml) => new { c, ml }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;
                    case "CLIENT":
                        // Uses the same pattern as BRANCH, but it matches ClientCode, so at most
                        // the caller's own client code passes the filter. If the client master
                        // holds that code under more than one entry, each of that client's banned
                        // positions is returned once per entry.
                        objNetPosition = Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper()).Join(Variables.cFONETPosition, c => c.Value.ClientCode, ml => ml.Value.Client,
                                 (c, ml) => new { c, ml }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;
                    case "REGION":

                        // Uses the same filter-then-join pattern, keyed on the Region field of the
                        // client master. The comparison again ignores case, and a null Region on
                        // any entry throws.
                        objNetPosition = Variables.cClientMaster.Where(ml => ml.Value.Region.ToUpper() == UserName.ToUpper()).Join(Variables.cFONETPosition, c => c.Value.ClientCode, ml => ml.Value.Client,
                                (c, ml) => new { c, ml }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;
                    case "GROUP":

                        // Keeps client-master entries whose GroupClient equals UserName, ignoring
                        // case. It then joins their positions and the ban list in the same way as
                        // the other filtered cases.
                        objNetPosition = Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper()).Join(Variables.cFONETPosition, c => c.Value.ClientCode, ml => ml.Value.Client,
                                   (c, ml) => new { c, ml }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;
                    case "RM":

                        // Keeps client-master entries whose RMCode equals UserName, ignoring case.
                        // The rest of the query is the same as in the other filtered cases.
                        objNetPosition = Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper()).Join(Variables.cFONETPosition, c => c.Value.ClientCode, ml => ml.Value.Client,
                                 (c, ml) => new { c, ml }).Join(Variables.cBanScrips, c => new { c.ml.Value.Segment, Symbol = c.ml.Value.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() },
                                 (c, bs) => new FoNetPosition { Client = c.ml.Value.Client, Branch = c.c.Value.BranchCode, Name = c.c.Value.ClientName, Segment = c.ml.Value.Segment, InstrumentType = c.ml.Value.InstrumentType, Symbol = c.ml.Value.Symbol, ExpiryDate = c.ml.Value.ExpiryDate, OptionType = c.ml.Value.OptionType, StrikePrice = c.ml.Value.StrikePrice, BfQty = c.ml.Value.BfQty, BfRate = c.ml.Value.BfRate, BuyQty = c.ml.Value.BuyQty, BuyUnit = c.ml.Value.BuyUnit, BuyValue = c.ml.Value.BuyValue, SellQty = c.ml.Value.SellQty, SellUnit = c.ml.Value.SellUnit, SellValue = c.ml.Value.SellValue, NetQty = c.ml.Value.NetQty, NetUnit = c.ml.Value.NetUnit, NetValue = c.ml.Value.NetValue, MTM = c.ml.Value.MTM, DayMTM = c.ml.Value.DayMTM, DayBuyQty = c.ml.Value.DayBuyQty, DayBuyValue = c.ml.Value.DayBuyValue, DaySellQty = c.ml.Value.DaySellQty, DaySellValue = c.ml.Value.DaySellValue, DayNetQty = c.ml.Value.DayNetQty, DayNetValue = c.ml.Value.DayNetValue, DayBuyUnit = c.ml.Value.DayBuyUnit, DaySellUnit = c.ml.Value.DaySellUnit, DayNetUnit = c.ml.Value.DayNetUnit, Ltp = c.ml.Value.Ltp, FlagChange = c.ml.Value.Flags, NetChange = c.ml.Value.NetChange, PreLtp = c.ml.Value.PreLtp }).ToList();
                        break;
                }
            }
            catch (Exception e)
            {
                // Only logs the exception and does not rethrow it. A missing key, a null field or
                // a change to a collection during enumeration all reach the caller as a null list
                // instead of a fault.
                LogWriter.WriteLog(this, e);
            }
            // Returns a new List built by ToList, so adding or removing items in it does not
            // change the shared Variables collections.
            return objNetPosition;
        }
    }
}
