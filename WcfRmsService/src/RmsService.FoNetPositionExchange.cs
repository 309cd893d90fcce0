/*
 * Answers a service request for futures-and-options net positions in one segment, picking rows by
 * the caller's identity and role from shared collections held on Variables. A user name starting
 * with "ADMIN" before a '~' reads the exchange-level position set as is. Any other caller goes
 * through a switch on the role string. Each role filters and joins the position set to the client
 * master, then copies each position into a new FoNetPosition. Every branch fills the same fields
 * and builds the same TokenSymbol text. Any exception is logged and swallowed, so callers get
 * either a list, which may be empty, or null.
 */
using RMS;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService: IRmsService
    {
        /// <summary>
        /// An explicit interface implementation, so it can only be called through an IRmsService
        /// reference. sExchange is matched exactly against each position's Segment. userinfo picks
        /// the role branch. UserName is either the "ADMIN~..." marker or the key that role filters
        /// by: a user, branch, client, region, group or RM code. It returns a fresh list, so
        /// callers may change it without touching the shared position collections.
        /// </summary>
        List<FoNetPosition> IRmsService.GetFoNetPositionEx(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless a branch assigns it. A role string outside the switch, a null
            // role, or any exception before assignment all return null rather than an empty list.
            // A branch that runs but matches nothing returns an empty list.
            List<FoNetPosition> Lvx = null;

            // Every query ends in ToList inside this try, so errors raised while the rows are
            // enumerated are caught here too. These include a failing join key lookup, a short
            // InstrumentType, or an exception from compute_greeks.
            try
            {
                // The check is ordinal and case-sensitive. "ADMIN~desk1" splits to "ADMIN" and
                // takes this path, while "admin~desk1" or a plain "ADMIN" with no '~' falls
                // through to the switch. A null UserName throws on Contains, and the catch then
                // returns null. This test runs before userinfo is looked at, so it takes priority
                // over any role value.
                if (UserName.Contains("~") && UserName.Split('~')[0] == "ADMIN")
                {
                    // Reads Variables.cFONETPositionExchange rather than cFONETPosition and has no
                    // client-master join. Positions whose client is missing from the master are
                    // still returned here, unlike in the switch branches. Only entries whose
                    // Value.Segment equals sExchange exactly are kept.
                    Lvx = (from ml in Variables.cFONETPositionExchange
                           where ml.Value.Segment == sExchange
                           select new FoNetPosition
                           {
                               // With no master row to draw on, Branch is the fixed text "HO" and
                               // Name repeats the client code. The other fields are copied
                               // one-for-one from the position, except FlagChange, Charges, cDelta
                               // and DeltaQty, which take Flags, ChagesApplicable,
                               // compute_greeks() and Delta. compute_greeks runs once per returned
                               // row while ToList enumerates. TokenSymbol starts with Symbol, then
                               // ExpiryDate formatted as "yyMMM" (two-digit year then abbreviated
                               // month) and upper-cased. Futures then add "FUT", so "ABC" gives
                               // "ABC" + yyMMM + "FUT". Anything else adds StrikePrice.ToString()
                               // and the upper-cased OptionType, so a strike of 150 gives "ABC" +
                               // yyMMM + "150" + type.
                               Client = ml.Value.Client,
                               Branch = "HO",
                               Name = ml.Value.Client,
                               Segment = ml.Value.Segment,
                               InstrumentType = ml.Value.InstrumentType,
                               Symbol = ml.Value.Symbol,
                               ExpiryDate = ml.Value.ExpiryDate,
                               OptionType = ml.Value.OptionType,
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
                               Ltp = ml.Value.Ltp,
                               FlagChange = ml.Value.Flags,
                               NetChange = ml.Value.NetChange,
                               PreLtp = ml.Value.PreLtp,
                               STT = ml.Value.STT,
                               Charges = ml.Value.ChagesApplicable,
                               cDelta = ml.Value.compute_greeks(),
                               DeltaQty = ml.Value.Delta,
                               SpotLtp = ml.Value.SpotLtp,
                               SetType = ml.Value.Settype,
                               AsmDn = ml.Value.Asmdn,
                               AsmUp = ml.Value.AsmUp,
                               TokenSymbol = (ml.Value.InstrumentType.Substring(0, 3) == "FUT") ? ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper() : ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper(),
                               DeliveryMargin = ml.Value.DeliveryMargin
                           }).ToList();
                }
                else
                {
                    // Role labels are matched exactly and case-sensitively. Each case except
                    // CUSTOM and ADMIN filters the client master by one of its fields, compared
                    // case-insensitively with UserName. It then joins the client master to the
                    // positions on client code. A role that matches no label leaves Lvx null.
                    switch (userinfo)
                    {
                        // Limits the result to the client codes listed for this user in
                        // Variables.CUserinfo, looked up by the full UserName.
                        case "CUSTOM":
                            // Three-way join in this order: segment filter, then the user's client
                            // list, then the client master. Join keys use default string equality,
                            // so they are case-sensitive. List entries are trimmed before
                            // comparing, so " C01 " matches position client "C01", but the
                            // position's own client code is not trimmed. A client code listed
                            // twice produces its positions twice. A position whose client is
                            // absent from the master is dropped. If the UserName lookup throws,
                            // the catch returns null.
                            Lvx = (from ml in Variables.cFONETPosition
                                   where ml.Value.Segment == sExchange
                                   join uc in Variables.CUserinfo[UserName].clintinfo on ml.Value.Client equals uc.Trim()
                                   join c in Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
                                   select new FoNetPosition
                                   {
                                       // Branch and Name come from the joined client-master row,
                                       // not the fixed values of the exchange-level path. The rest
                                       // of the mapping, including the TokenSymbol rule, is the
                                       // same as in every other branch. An InstrumentType shorter
                                       // than three characters throws on Substring and empties the
                                       // whole call to null via the catch.
                                       Client = ml.Value.Client,
                                       Branch = c.Value.BranchCode,
                                       Name = c.Value.ClientName,
                                       Segment = ml.Value.Segment,
                                       InstrumentType = ml.Value.InstrumentType,
                                       Symbol = ml.Value.Symbol,
                                       ExpiryDate = ml.Value.ExpiryDate,
                                       OptionType = ml.Value.OptionType,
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
                                       Ltp = ml.Value.Ltp,
                                       FlagChange = ml.Value.Flags,
                                       NetChange = ml.Value.NetChange,
                                       PreLtp = ml.Value.PreLtp,
                                       STT = ml.Value.STT,
                                       Charges = ml.Value.ChagesApplicable,
                                       cDelta= ml.Value.compute_greeks(),
                                       DeltaQty=ml.Value.Delta,
                                       SpotLtp=ml.Value.SpotLtp,
                                       SetType = ml.Value.Settype,
                                       AsmDn = ml.Value.Asmdn,
                                       AsmUp = ml.Value.AsmUp,
                                       TokenSymbol = (ml.Value.InstrumentType.Substring(0, 3) == "FUT") ? ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper() : ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper(),
                                       DeliveryMargin = ml.Value.DeliveryMargin
                                   }).ToList();
                            // Without break the case would not compile, since C# forbids falling
                            // through into the next label.
                            break;
                        // Reached only when userinfo is "ADMIN" and UserName did not pass the
                        // "ADMIN~" prefix test above. Unlike that path, it reads cFONETPosition
                        // and needs a client-master match.
                        case "ADMIN":
                            // Every position in the segment is kept if its client code has a
                            // client-master row. If the master holds two rows with the same
                            // ClientCode, each such position is returned twice.
                            Lvx = (from ml in Variables.cFONETPosition
                                   where ml.Value.Segment == sExchange
                                   join c in Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
                                   select new FoNetPosition
                                   {
                                       // Same field mapping as the CUSTOM branch. Branch and Name
                                       // come from the client master, and the per-row
                                       // compute_greeks call and TokenSymbol rule are unchanged.
                                       Client = ml.Value.Client,
                                       Branch = c.Value.BranchCode,
                                       Name = c.Value.ClientName,
                                       Segment = ml.Value.Segment,
                                       InstrumentType = ml.Value.InstrumentType,
                                       Symbol = ml.Value.Symbol,
                                       ExpiryDate = ml.Value.ExpiryDate,
                                       OptionType = ml.Value.OptionType,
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
                                       Ltp = ml.Value.Ltp,
                                       FlagChange = ml.Value.Flags,
                                       NetChange = ml.Value.NetChange,
                                       PreLtp = ml.Value.PreLtp,
                                       STT = ml.Value.STT,
                                       Charges = ml.Value.ChagesApplicable,
                                       cDelta = ml.Value.compute_greeks(),
                                       DeltaQty = ml.Value.Delta,
                                       SpotLtp = ml.Value.SpotLtp,
                                       SetType = ml.Value.Settype,
                                       AsmDn = ml.Value.Asmdn,

                                       AsmUp = ml.Value.AsmUp,
                                       TokenSymbol = (ml.Value.InstrumentType.Substring(0, 3) == "FUT") ? ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper() : ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper(),
                                       DeliveryMargin = ml.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the ADMIN role branch; Lvx now holds all master-matched
                            // positions for the segment.
                            break;
                        // From here on the query runs the other way round: the client master is
                        // the outer sequence and the positions are the inner one. LINQ join keeps
                        // outer order, so rows come out grouped by client in client-master order.
                        case "BRANCH":
                            // Keeps clients whose BranchCode equals UserName, ignoring case, so
                            // "br01" matches "BR01". A null BranchCode on any master row throws
                            // while filtering, and the whole call returns null. The segment filter
                            // runs on the inner sequence before joining on ClientCode against the
                            // position's Client.
                            Lvx = (from ml in Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper())
                                   join c in Variables.cFONETPosition.Where(ml => ml.Value.Segment == sExchange) on ml.Value.ClientCode equals c.Value.Client
                                   select new FoNetPosition
                                   {
                                       // The range variables here are the reverse of the earlier
                                       // branches. ml is the client-master entry and c is the
                                       // position, so position fields are read from c and Branch
                                       // and Name from ml. Keep this in mind when editing the
                                       // mapping.
                                       Client = c.Value.Client,
                                       Branch = ml.Value.BranchCode,
                                       Name = ml.Value.ClientName,
                                       Segment = c.Value.Segment,
                                       InstrumentType = c.Value.InstrumentType,
                                       Symbol = c.Value.Symbol,
                                       ExpiryDate = c.Value.ExpiryDate,
                                       OptionType = c.Value.OptionType,
                                       StrikePrice = c.Value.StrikePrice,
                                       BfQty = c.Value.BfQty,
                                       BfRate = c.Value.BfRate,
                                       BuyQty = c.Value.BuyQty,
                                       BuyUnit = c.Value.BuyUnit,
                                       BuyValue = c.Value.BuyValue,
                                       SellQty = c.Value.SellQty,
                                       SellUnit = c.Value.SellUnit,
                                       SellValue = c.Value.SellValue,
                                       NetQty = c.Value.NetQty,
                                       NetUnit = c.Value.NetUnit,
                                       NetValue = c.Value.NetValue,
                                       MTM = c.Value.MTM,
                                       DayMTM = c.Value.DayMTM,
                                       DayBuyQty = c.Value.DayBuyQty,
                                       DayBuyValue = c.Value.DayBuyValue,
                                       DaySellQty = c.Value.DaySellQty,
                                       DaySellValue = c.Value.DaySellValue,
                                       DayNetQty = c.Value.DayNetQty,
                                       DayNetValue = c.Value.DayNetValue,
                                       DayBuyUnit = c.Value.DayBuyUnit,
                                       DaySellUnit = c.Value.DaySellUnit,
                                       DayNetUnit = c.Value.DayNetUnit,
                                       Ltp = c.Value.Ltp,
                                       FlagChange = c.Value.Flags,
                                       NetChange = c.Value.NetChange,
                                       PreLtp = c.Value.PreLtp,
                                       STT = c.Value.STT,
                                       Charges = c.Value.ChagesApplicable,
                                       cDelta = c.Value.compute_greeks(),
                                       DeltaQty = c.Value.Delta,
                                       SpotLtp = c.Value.SpotLtp,
                                       SetType = c.Value.Settype,
                                       AsmDn = c.Value.Asmdn,
                                       AsmUp = c.Value.AsmUp,
                                       TokenSymbol = (c.Value.InstrumentType.Substring(0, 3) == "FUT") ? c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.InstrumentType.Substring(0, 3).ToUpper() : c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.StrikePrice.ToString() + c.Value.OptionType.ToUpper(),
                                       DeliveryMargin = c.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the BRANCH branch; all positions of every client in that branch
                            // for the segment are returned.
                            break;

                        // A client user sees only positions whose Client equals a master
                        // ClientCode matching UserName, ignoring case.
                        case "CLIENT":
                            // The upper-cased comparison lets "c01" select master code "C01". The
                            // join back to positions still needs an exact-case match between that
                            // master ClientCode and the position's Client. A null ClientCode on
                            // any master row throws and yields null.
                            Lvx = (from ml in Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper())
                                   join c in Variables.cFONETPosition.Where(ml => ml.Value.Segment == sExchange) on ml.Value.ClientCode equals c.Value.Client
                                   select new FoNetPosition
                                   {
                                       // Same mapping as the BRANCH branch, with ml the master row
                                       // and c the position. TokenSymbol and cDelta are derived
                                       // per row exactly as above.
                                       Client = c.Value.Client,
                                       Branch = ml.Value.BranchCode,
                                       Name = ml.Value.ClientName,
                                       Segment = c.Value.Segment,
                                       InstrumentType = c.Value.InstrumentType,
                                       Symbol = c.Value.Symbol,
                                       ExpiryDate = c.Value.ExpiryDate,
                                       OptionType = c.Value.OptionType,
                                       StrikePrice = c.Value.StrikePrice,
                                       BfQty = c.Value.BfQty,
                                       BfRate = c.Value.BfRate,
                                       BuyQty = c.Value.BuyQty,
                                       BuyUnit = c.Value.BuyUnit,
                                       BuyValue = c.Value.BuyValue,
                                       SellQty = c.Value.SellQty,
                                       SellUnit = c.Value.SellUnit,
                                       SellValue = c.Value.SellValue,
                                       NetQty = c.Value.NetQty,
                                       NetUnit = c.Value.NetUnit,
                                       NetValue = c.Value.NetValue,
                                       MTM = c.Value.MTM,
                                       DayMTM = c.Value.DayMTM,
                                       DayBuyQty = c.Value.DayBuyQty,
                                       DayBuyValue = c.Value.DayBuyValue,
                                       DaySellQty = c.Value.DaySellQty,
                                       DaySellValue = c.Value.DaySellValue,
                                       DayNetQty = c.Value.DayNetQty,
                                       DayNetValue = c.Value.DayNetValue,
                                       DayBuyUnit = c.Value.DayBuyUnit,
                                       DaySellUnit = c.Value.DaySellUnit,
                                       DayNetUnit = c.Value.DayNetUnit,
                                       Ltp = c.Value.Ltp,
                                       FlagChange = c.Value.Flags,
                                       NetChange = c.Value.NetChange,
                                       PreLtp = c.Value.PreLtp,
                                       STT = c.Value.STT,
                                       Charges = c.Value.ChagesApplicable,
                                       cDelta = c.Value.compute_greeks(),
                                       DeltaQty = c.Value.Delta,
                                       SpotLtp = c.Value.SpotLtp,
                                       SetType = c.Value.Settype,
                                       AsmDn = c.Value.Asmdn,
                                       AsmUp = c.Value.AsmUp,
                                       TokenSymbol = (c.Value.InstrumentType.Substring(0, 3) == "FUT") ? c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.InstrumentType.Substring(0, 3).ToUpper() : c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.StrikePrice.ToString() + c.Value.OptionType.ToUpper(),
                                       DeliveryMargin = c.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the CLIENT branch; usually one client's positions, more only if
                            // the master holds that code more than once.
                            break;
                        // Selects by the master's Region field instead of BranchCode; the join and
                        // projection are otherwise unchanged.
                        case "REGION":
                            // Region is upper-cased before comparing, so a master row with a null
                            // Region throws on ToUpper, and the catch turns the call into a null
                            // result.
                            Lvx = (from ml in Variables.cClientMaster.Where(ml => ml.Value.Region.ToUpper() == UserName.ToUpper())
                                   join c in Variables.cFONETPosition.Where(ml => ml.Value.Segment == sExchange) on ml.Value.ClientCode equals c.Value.Client
                                   select new FoNetPosition
                                   {
                                       // Same projection as the other master-first branches:
                                       // position data from c, branch code and client name from
                                       // ml.
                                       Client = c.Value.Client,
                                       Branch = ml.Value.BranchCode,
                                       Name = ml.Value.ClientName,
                                       Segment = c.Value.Segment,
                                       InstrumentType = c.Value.InstrumentType,
                                       Symbol = c.Value.Symbol,
                                       ExpiryDate = c.Value.ExpiryDate,
                                       OptionType = c.Value.OptionType,
                                       StrikePrice = c.Value.StrikePrice,
                                       BfQty = c.Value.BfQty,
                                       BfRate = c.Value.BfRate,
                                       BuyQty = c.Value.BuyQty,
                                       BuyUnit = c.Value.BuyUnit,
                                       BuyValue = c.Value.BuyValue,
                                       SellQty = c.Value.SellQty,
                                       SellUnit = c.Value.SellUnit,
                                       SellValue = c.Value.SellValue,
                                       NetQty = c.Value.NetQty,
                                       NetUnit = c.Value.NetUnit,
                                       NetValue = c.Value.NetValue,
                                       MTM = c.Value.MTM,
                                       DayMTM = c.Value.DayMTM,
                                       DayBuyQty = c.Value.DayBuyQty,
                                       DayBuyValue = c.Value.DayBuyValue,
                                       DaySellQty = c.Value.DaySellQty,
                                       DaySellValue = c.Value.DaySellValue,
                                       DayNetQty = c.Value.DayNetQty,
                                       DayNetValue = c.Value.DayNetValue,
                                       DayBuyUnit = c.Value.DayBuyUnit,
                                       DaySellUnit = c.Value.DaySellUnit,
                                       DayNetUnit = c.Value.DayNetUnit,
                                       Ltp = c.Value.Ltp,
                                       FlagChange = c.Value.Flags,
                                       NetChange = c.Value.NetChange,
                                       PreLtp = c.Value.PreLtp,
                                       STT = c.Value.STT,
                                       Charges = c.Value.ChagesApplicable,
                                       cDelta = c.Value.compute_greeks(),
                                       DeltaQty = c.Value.Delta,
                                       SpotLtp = c.Value.SpotLtp,
                                       SetType = c.Value.Settype,
                                       AsmDn = c.Value.Asmdn,
                                       AsmUp = c.Value.AsmUp,
                                       TokenSymbol = (c.Value.InstrumentType.Substring(0, 3) == "FUT") ? c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.InstrumentType.Substring(0, 3).ToUpper() : c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.StrikePrice.ToString() + c.Value.OptionType.ToUpper(),
                                       DeliveryMargin = c.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the REGION branch.
                            break;
                        // Selects clients whose GroupClient equals UserName, ignoring case, then
                        // joins to their positions in the segment.
                        case "GROUP":
                            // As with the other role filters, every master row is upper-cased
                            // during the scan, so one null GroupClient anywhere in the master ends
                            // the call with null.
                            Lvx = (from ml in Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper())
                                   join c in Variables.cFONETPosition.Where(ml => ml.Value.Segment == sExchange) on ml.Value.ClientCode equals c.Value.Client
                                   select new FoNetPosition
                                   {
                                       // Same projection as the other master-first branches, with
                                       // Branch and Name from the master row.
                                       Client = c.Value.Client,
                                       Branch = ml.Value.BranchCode,
                                       Name = ml.Value.ClientName,
                                       Segment = c.Value.Segment,
                                       InstrumentType = c.Value.InstrumentType,
                                       Symbol = c.Value.Symbol,
                                       ExpiryDate = c.Value.ExpiryDate,
                                       OptionType = c.Value.OptionType,
                                       StrikePrice = c.Value.StrikePrice,
                                       BfQty = c.Value.BfQty,
                                       BfRate = c.Value.BfRate,
                                       BuyQty = c.Value.BuyQty,
                                       BuyUnit = c.Value.BuyUnit,
                                       BuyValue = c.Value.BuyValue,
                                       SellQty = c.Value.SellQty,
                                       SellUnit = c.Value.SellUnit,
                                       SellValue = c.Value.SellValue,
                                       NetQty = c.Value.NetQty,
                                       NetUnit = c.Value.NetUnit,
                                       NetValue = c.Value.NetValue,
                                       MTM = c.Value.MTM,
                                       DayMTM = c.Value.DayMTM,
                                       DayBuyQty = c.Value.DayBuyQty,
                                       DayBuyValue = c.Value.DayBuyValue,
                                       DaySellQty = c.Value.DaySellQty,
                                       DaySellValue = c.Value.DaySellValue,
                                       DayNetQty = c.Value.DayNetQty,
                                       DayNetValue = c.Value.DayNetValue,
                                       DayBuyUnit = c.Value.DayBuyUnit,
                                       DaySellUnit = c.Value.DaySellUnit,
                                       DayNetUnit = c.Value.DayNetUnit,
                                       Ltp = c.Value.Ltp,
                                       FlagChange = c.Value.Flags,
                                       NetChange = c.Value.NetChange,
                                       PreLtp = c.Value.PreLtp,
                                       STT = c.Value.STT,
                                       Charges = c.Value.ChagesApplicable,
                                       cDelta = c.Value.compute_greeks(),
                                       DeltaQty = c.Value.Delta,
                                       SpotLtp = c.Value.SpotLtp,
                                       SetType = c.Value.Settype,
                                       AsmDn = c.Value.Asmdn,
                                       AsmUp = c.Value.AsmUp,
                                       TokenSymbol = (c.Value.InstrumentType.Substring(0, 3) == "FUT") ? c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.InstrumentType.Substring(0, 3).ToUpper() : c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.StrikePrice.ToString() + c.Value.OptionType.ToUpper(),
                                       DeliveryMargin = c.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the GROUP branch.
                            break;
                        // Selects clients whose RMCode equals UserName, ignoring case.
                        case "RM":
                            // Same join shape as the other master-first branches; a null RMCode on
                            // any master row throws and yields null.
                            Lvx = (from ml in Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper())
                                   join c in Variables.cFONETPosition.Where(ml => ml.Value.Segment == sExchange) on ml.Value.ClientCode equals c.Value.Client
                                   select new FoNetPosition
                                   {
                                       // The fields here are the same as in the other branches;
                                       // only DayMTM is listed first. Object initializers set
                                       // members in written order, so this changes nothing unless
                                       // a setter depends on another.
                                       DayMTM = c.Value.DayMTM,
                                       Client = c.Value.Client,
                                       Branch = ml.Value.BranchCode,
                                       Name = ml.Value.ClientName,
                                       Segment = c.Value.Segment,
                                       InstrumentType = c.Value.InstrumentType,
                                       Symbol = c.Value.Symbol,
                                       ExpiryDate = c.Value.ExpiryDate,
                                       OptionType = c.Value.OptionType,
                                       StrikePrice = c.Value.StrikePrice,
                                       BfQty = c.Value.BfQty,
                                       BfRate = c.Value.BfRate,
                                       BuyQty = c.Value.BuyQty,
                                       BuyUnit = c.Value.BuyUnit,
                                       BuyValue = c.Value.BuyValue,
                                       SellQty = c.Value.SellQty,
                                       SellUnit = c.Value.SellUnit,
                                       SellValue = c.Value.SellValue,
                                       NetQty = c.Value.NetQty,
                                       NetUnit = c.Value.NetUnit,
                                       NetValue = c.Value.NetValue,
                                       MTM = c.Value.MTM,
                                       DayBuyQty = c.Value.DayBuyQty,
                                       DayBuyValue = c.Value.DayBuyValue,
                                       DaySellQty = c.Value.DaySellQty,
                                       DaySellValue = c.Value.DaySellValue,
                                       DayNetQty = c.Value.DayNetQty,
                                       DayNetValue = c.Value.DayNetValue,
                                       DayBuyUnit = c.Value.DayBuyUnit,
                                       DaySellUnit = c.Value.DaySellUnit,
                                       DayNetUnit = c.Value.DayNetUnit,
                                       Ltp = c.Value.Ltp,
                                       FlagChange = c.Value.Flags,
                                       NetChange = c.Value.NetChange,
                                       PreLtp = c.Value.PreLtp,
                                       STT = c.Value.STT,
                                       Charges = c.Value.ChagesApplicable,
                                       cDelta = c.Value.compute_greeks(),
                                       DeltaQty = c.Value.Delta,
                                       SpotLtp = c.Value.SpotLtp,
                                       SetType = c.Value.Settype,
                                       AsmDn = c.Value.Asmdn,
                                       AsmUp = c.Value.AsmUp,
                                       TokenSymbol = (c.Value.InstrumentType.Substring(0, 3) == "FUT") ? c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.InstrumentType.Substring(0, 3).ToUpper() : c.Value.Symbol + c.Value.ExpiryDate.ToString("yyMMM").ToUpper() + c.Value.StrikePrice.ToString() + c.Value.OptionType.ToUpper()
                                       ,
                                       DeliveryMargin = c.Value.DeliveryMargin
                                   }).ToList();
                            // Ends the RM branch and the last role that assigns Lvx.
                            break;
                        // Any other role value, including null or a label in different case such
                        // as "branch", lands here.
                        default:
                            // Leaves Lvx null, so the caller cannot tell an unknown role from a
                            // failed query by the result alone.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception and this service instance go to LogWriter and are not rethrown.
                // The client gets no fault, only the null (or earlier) value of Lvx.
                LogWriter.WriteLog(this, ex);
            }
            // Either a complete list from one branch, possibly empty, or null on an unknown role
            // or any error. A failure partway through ToList never assigns a partial list.
            return Lvx;

        }
    }
}
