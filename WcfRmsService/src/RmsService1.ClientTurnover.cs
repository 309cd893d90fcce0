/*
 * Builds turnover, MTM and exposure summary rows for one report request from the shared position
 * collections on Variables: cFONETPosition (rows with option and strike fields) and cEQNETPosition
 * (rows with ISIN fields), together with cClientMaster and cGroup1. ReportType picks one grouping:
 * per client across the master list, per group name or group segment for one client, or per symbol
 * or per client within one exchange segment. Each case group-joins a set of keys to the position
 * rows and sums each key's figures into a Seg_Client_Trunover row. cGroup1 is loaded first when it
 * is still null, and a failing query is logged and yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel;
using RMS.Global;
using RMS.Masters;
using RMS.Logs;
using RMS.Reports;
using System.Data;
using System.Net.Http;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Mail;
namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {
        /// <summary>
        /// Returns null, not an empty list, when ReportType matches none of the cases or when a
        /// query throws, so callers must check for null before using the result. The case
        /// comparison is exact and case-sensitive. sExchange is read only by the symbol and client
        /// cases, and Client only by the per-client cases. Each call builds a new list, so changing
        /// it does not alter the shared position collections.
        /// </summary>
        List<Seg_Client_Trunover> IRmsService1.GetClientTurnover(string userinfo, string UserName, string sExchange, string ReportType, string Client)
        {
            // Stays null unless a case finishes, because each assignment happens only after ToList
            // has run to completion.
            List<Seg_Client_Trunover> GetClientSummary = null;
            // cGroup1 is read by the MARKET case and the group-segment cases, and it is filled
            // here when it is still null. This call sits outside the try block, so an exception
            // from it reaches the caller instead of being logged.
            if (Variables.cGroup1 == null)
            {
                RMS.Global.Functions.addgroup1();
            }
            try
            {

                // Each case replaces GetClientSummary entirely. Fields that a case does not set
                // keep the defaults of Seg_Client_Trunover.
                switch (ReportType)
                {
                    // Builds one row per client master entry, totalling that client's derivative
                    // and equity positions across every segment and market.
                    case "SUM":
                            // The inner group-join pairs each master entry with all cFONETPosition
                            // rows whose Client equals its ClientCode, and the outer one adds the
                            // matching cEQNETPosition rows. Because these are group joins, a
                            // client with no positions still gets a row whose sums are zero, since
                            // Sum of an empty group is 0. The trailing Where then drops every row
                            // whose Turnover is not above zero, so a client whose derivative day
                            // values and equity buy/sell values sum to zero is left out even when
                            // its Mtm is nonzero.
                            GetClientSummary = (from c in (from si in Variables.cClientMaster
                                                                     join f in Variables.cFONETPosition on si.Value.ClientCode equals f.Value.Client into SS
                                                                     select new
                                                                     {
                                                                         // The anonymous pair keeps each master entry beside
                                                                         // its derivative group, so the second join can key
                                                                         // on the same ClientCode.
                                                                         si,
                                                                         f1 = SS
                                                                     })
                                                    join fo in Variables.cEQNETPosition on c.si.Value.ClientCode equals fo.Value.Client into ss1
                                                    select new Seg_Client_Trunover
                                                    {
                                                        // Derivative rows are split on OptionType. Rows
                                                        // marked "FX" feed FoExposure and, together with the
                                                        // equity MTM, DayMtm; every other OptionType feeds
                                                        // the premium, Op and PreOpValue figures. Example:
                                                        // an "FX" row with DayBuyValue 100 and DaySellValue
                                                        // 50, plus another row with DayBuyValue 30 and
                                                        // DaySellValue 20, give Turnover 200 before the
                                                        // equity BuyValue+SellValue is added, but BuyPremium
                                                        // 30 and SellPremium 20. OpExposure counts only
                                                        // short non-"FX" rows: NetQty -50 at StrikePrice 200
                                                        // adds 10000, while NetQty 50 adds 0.
                                                        Client = c.si.Value.ClientCode,
                                                        Name = c.si.Value.ClientName,
                                                        Mtm = c.f1.Sum(f => f.Value.MTM) + ss1.Sum(fo => fo.Value.MTM),
                                                        BuyPremium = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                        SellPremium = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                        Turnover = c.f1.Sum(f => f.Value.DaySellValue + f.Value.DayBuyValue) + ss1.Sum(fo => fo.Value.BuyValue + fo.Value.SellValue),
                                                        Charges = c.f1.Sum(f => f.Value.Charges) + ss1.Sum(fo => fo.Value.Charges),
                                                        DayOpMtm = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                        DayMtm = c.f1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0) + ss1.Sum(fo => fo.Value.MTM),
                                                        OpMtm = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                        Stt = c.f1.Sum(f => f.Value.STT) + ss1.Sum(fo => fo.Value.Stt),
                                                        PremiumNetValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                        CashExposure = ss1.Sum(fo => fo.Value.NetQty != 0 ? Math.Abs(fo.Value.NetValue) : 0),
                                                        OpExposure = c.f1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                        FoExposure = c.f1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                        PreOpValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                        NetOptionValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                        NetValue = c.f1.Sum(f => f.Value.DayNetValue) + ss1.Sum(fo => fo.Value.NetValue)
                                                    }).ToList().Where(x => x.Turnover > 0).ToList();



                        break;
                    // Builds one row per distinct group name in cGroup1, summing the given
                    // Client's derivative and equity positions matched on their Market field.
                    // Unlike SUM there is no turnover filter, so every group name appears even
                    // when all its sums are zero.
                    case "MARKET":

                        // Distinct is applied before the join, so a group name listed under
                        // several segments produces a single row rather than one per cGroup1
                        // entry. Both position collections are filtered to Client first, so other
                        // clients' rows never enter the sums. Positions whose Market matches no
                        // group name are left out of every row.
                        GetClientSummary = (from c in (from si in Variables.cGroup1.Select(m => m.GroupName).Distinct().ToList()
                                                       join f in Variables.cFONETPosition.Where(x => x.Value.Client == Client) on si equals f.Value.Market into SS
                                                       select new
                                                       {
                                                           si,
                                                           f1 = SS
                                                       })
                                            join fo in Variables.cEQNETPosition.Where(x => x.Value.Client == Client) on c.si equals fo.Value.Market into ss1
                                            select new Seg_Client_Trunover
                                            {
                                                // Name carries the group name here, not a client
                                                // name, and Client repeats the argument on every
                                                // row.
                                                Name = c.si,
                                                Client = Client,
                                                Mtm = c.f1.Sum(f => f.Value.MTM) + ss1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = c.f1.Sum(f => f.Value.DaySellValue + f.Value.DayBuyValue) + ss1.Sum(fo => fo.Value.BuyValue + fo.Value.SellValue),
                                                Charges = c.f1.Sum(f => f.Value.Charges) + ss1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = c.f1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0) + ss1.Sum(fo => fo.Value.MTM),
                                                OpMtm = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = c.f1.Sum(f => f.Value.STT) + ss1.Sum(fo => fo.Value.Stt),
                                                PremiumNetValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                CashExposure = ss1.Sum(fo => fo.Value.NetQty != 0 ? Math.Abs(fo.Value.NetValue) : 0),
                                                OpExposure = c.f1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = c.f1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = c.f1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = c.f1.Sum(f => f.Value.DayNetValue) + ss1.Sum(fo => fo.Value.NetValue)
                                            }).ToList();
                        break;
                    // Rows come from cGroup1 entries whose GroupName equals ReportType itself,
                    // here "EQUITY". A segment appears only if it is grouped under exactly that
                    // name.
                    case "EQUITY":

                        // Each matching entry is group-joined on GroupSegment to the client's
                        // cEQNETPosition rows by Segment. There is no Distinct step, so two
                        // entries sharing a GroupSegment give two identical rows, and an entry
                        // with no positions gives a row of zeros.
                        GetClientSummary = (from si in Variables.cGroup1.Where(x => x.GroupName == ReportType)
                                            join fo in Variables.cEQNETPosition.Where(x => x.Value.Client == Client) on si.GroupSegment equals fo.Value.Segment into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                // Only equity figures are filled, and the premium,
                                                // Op and Fo fields keep their defaults. CashExposure
                                                // adds |NetValue| only for rows with a nonzero
                                                // NetQty: a row with NetQty 10 and NetValue -3000
                                                // plus a row with NetQty 0 and NetValue 500 give
                                                // 3000.
                                                Segment = si.GroupSegment,
                                                Client = Client,
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                Turnover = fo1.Sum(fo => fo.Value.BuyValue + fo.Value.SellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                Stt = fo1.Sum(fo => fo.Value.Stt),
                                                CashExposure = fo1.Sum(fo => fo.Value.NetQty != 0 ? Math.Abs(fo.Value.NetValue) : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.NetValue)
                                            }).ToList();
                        break;
                    // Same shape as EQUITY, but over cFONETPosition and using the derivative
                    // formulas from SUM.
                    case "DERIVATIVE":

                        // Here Turnover is DayBuyValue plus DaySellValue and NetValue is
                        // DayNetValue, matching the derivative side of SUM. A segment holding only
                        // carried positions therefore shows zero Turnover yet can still show Mtm.
                        GetClientSummary = (from si in Variables.cGroup1.Where(x => x.GroupName == ReportType)
                                            join fo in Variables.cFONETPosition.Where(x => x.Value.Client == Client) on si.GroupSegment equals fo.Value.Segment into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                // CashExposure is not set on derivative rows, and
                                                // Stt is read from the STT field of these positions.
                                                Segment = si.GroupSegment,
                                                Client = Client,
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0),
                                                OpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = fo1.Sum(fo => fo.Value.STT),
                                                PremiumNetValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.DayNetValue)
                                            }).ToList();
                        break;
                    // Identical to DERIVATIVE except that cGroup1 is filtered on the group name
                    // "COMMODITY", so only segments grouped under that name produce rows.
                    case "COMMODITY":

                        GetClientSummary = (from si in Variables.cGroup1.Where(x => x.GroupName == ReportType)
                                            join fo in Variables.cFONETPosition.Where(x => x.Value.Client == Client) on si.GroupSegment equals fo.Value.Segment into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                Segment = si.GroupSegment,
                                                Client = Client,
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0),
                                                OpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = fo1.Sum(fo => fo.Value.STT),
                                                PremiumNetValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.DayNetValue)
                                            }).ToList();
                        break;
                    // Same query again, filtered on the group name "CURRENCY". Of the group cases,
                    // only this one sets Segment_Type, to "FO".
                    case "CURRENCY":

                        GetClientSummary = (from si in Variables.cGroup1.Where(x => x.GroupName == ReportType)
                                            join fo in Variables.cFONETPosition.Where(x => x.Value.Client == Client) on si.GroupSegment equals fo.Value.Segment into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                Segment = si.GroupSegment,
                                                Segment_Type = "FO",
                                                Client = Client,
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0),
                                                OpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = fo1.Sum(fo => fo.Value.STT),
                                                PremiumNetValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.DayNetValue)
                                            }).ToList();
                        break;
                    // Builds one row per distinct ISINCode among the client's equity positions
                    // within segment sExchange.
                    case "EQSYMBOL":
                        // The same filter runs twice, once to collect the distinct ISIN codes and
                        // once as the join input. Every key therefore has at least one matching
                        // row, so eq1 is never empty and Symbol_Name always comes from a real row.
                        GetClientSummary = (from si in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange && x.Value.Client == Client).Select(eq => eq.Value.ISINCode).Distinct().ToList()
                                            join eq in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange && x.Value.Client == Client) on si equals eq.Value.ISINCode into eq1
                                            select new Seg_Client_Trunover
                                            {
                                                // Symbol holds the ISIN code. Symbol_Name takes the
                                                // greatest ISINName in the group by default
                                                // comparison, which settles on one name when rows
                                                // for the same code carry different names.
                                                Symbol = si,
                                                Segment = sExchange,
                                                Segment_Type = "EQ",
                                                Symbol_Name = eq1.Max(f => f.Value.ISINName),
                                                Mtm = eq1.Sum(f => f.Value.MTM),
                                                Turnover = eq1.Sum(f => f.Value.SellValue + f.Value.BuyValue),
                                                Charges = eq1.Sum(f => f.Value.Charges),
                                                Stt = eq1.Sum(f => f.Value.Stt),
                                                CashExposure = eq1.Sum(fo => fo.Value.NetQty != 0 ? Math.Abs(fo.Value.NetValue) : 0),
                                                NetValue = eq1.Sum(f => f.Value.NetValue)
                                            }).ToList();



                        break;
                    // Builds one row per distinct Symbol among the client's derivative positions
                    // in segment sExchange, so all rows sharing a Symbol are summed together,
                    // whatever their OptionType or StrikePrice.
                    case "FOSYMBOL":
                        // Keys and join input come from the same filter, so each group has at
                        // least one row. An sExchange that matches no Segment gives an empty list
                        // rather than null.
                        GetClientSummary = (from si in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange && x.Value.Client == Client).Select(fo => fo.Value.Symbol).Distinct().ToList()
                                            join fo in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange && x.Value.Client == Client) on si equals fo.Value.Symbol into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                // Segment repeats sExchange and Segment_Type is
                                                // fixed to "FO". Client and Name are not set on
                                                // these rows.
                                                Symbol = si,
                                                Segment = sExchange,
                                                Segment_Type = "FO",
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0),
                                                OpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = fo1.Sum(fo => fo.Value.STT),
                                                PremiumNetValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.DayNetValue)
                                            }).ToList();



                        break;
                    // Lists every client holding equity positions in segment sExchange. The Client
                    // argument is ignored here, so the result spans all clients.
                    case "EQCLIENT":
                        // Distinct client codes act as keys, and each is group-joined back to its
                        // own rows in that segment. No master lookup is done, so Name stays unset
                        // and clients absent from cClientMaster still appear.
                        GetClientSummary = (from si in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange).Select(eq => eq.Value.Client).Distinct().ToList()
                                            join eq in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange) on si equals eq.Value.Client into eq1
                                            select new Seg_Client_Trunover
                                            {
                                                Client = si,
                                                Segment = sExchange,
                                                Segment_Type = "EQ",
                                                Mtm = eq1.Sum(f => f.Value.MTM),
                                                Turnover = eq1.Sum(f => f.Value.SellValue + f.Value.BuyValue),
                                                Charges = eq1.Sum(f => f.Value.Charges),
                                                Stt = eq1.Sum(f => f.Value.Stt),
                                                CashExposure = eq1.Sum(fo => fo.Value.NetQty != 0 ? Math.Abs(fo.Value.NetValue) : 0),
                                                NetValue = eq1.Sum(f => f.Value.NetValue)
                                            }).ToList();



                        break;
                    // Derivative counterpart of EQCLIENT: builds one row per client in segment
                    // sExchange using the derivative formulas. It also ignores the Client argument
                    // and applies no turnover filter.
                    case "FOCLIENT":
                        GetClientSummary = (from si in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange).Select(fo => fo.Value.Client).Distinct().ToList()
                                            join fo in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange) on si equals fo.Value.Client into fo1
                                            select new Seg_Client_Trunover
                                            {
                                                Client = si,
                                                Segment = sExchange,
                                                Segment_Type = "FO",
                                                Mtm = fo1.Sum(fo => fo.Value.MTM),
                                                BuyPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayBuyValue : 0),
                                                SellPremium = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DaySellValue : 0),
                                                Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                Charges = fo1.Sum(fo => fo.Value.Charges),
                                                DayOpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayMTM : 0),
                                                DayMtm = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.DayMTM : 0),
                                                OpMtm = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.MTM : 0),
                                                Stt = fo1.Sum(fo => fo.Value.STT),
                                                PremiumNetValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.DayNetValue : 0),
                                                OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                FoExposure = fo1.Sum(f => f.Value.OptionType == "FX" ? f.Value.Exposure : 0),
                                                PreOpValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                NetOptionValue = fo1.Sum(f => f.Value.OptionType != "FX" ? f.Value.NetValue : 0),
                                                NetValue = fo1.Sum(fo => fo.Value.DayNetValue)
                                            }).ToList();



                        break;
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. Since GetClientSummary is assigned only
                // after a query completes, the method then returns null.
                LogWriter.WriteLog(ex);
            }
            // Null means an unknown ReportType or a failed query. An empty list means the query
            // ran but found no keys, or SUM filtered every client out.
            return GetClientSummary;
        }


    }
}
