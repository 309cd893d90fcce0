/*
 * Builds turnover, MTM, charge and exposure summary rows by grouping the in-memory net position
 * collections in Variables (cSegmentInfo, cFONETPosition, cEQNETPosition) and summing their fields
 * into Seg_Client_Trunover objects. ReportType picks the grouping: per segment across both F&O and
 * equity positions, or per symbol or per client within one exchange segment for either side. Every
 * query reads the entries' Value objects and materialises its result with ToList before returning.
 * Failures are logged and turn into a null result, so the caller gets either a fully built list or
 * null.
 */
namespace WcfRmsService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RMS.Global;
    using RMS.Logs;
    using System.ServiceModel;
    using RMS.Reports;
    using RMS.Masters;

    public partial class RmsService1 : IRmsService1
    {
        /// <summary>
        /// Returns a list for the five recognised report types, which may be empty when no
        /// positions match, or null when ReportType is not recognised or a query throws.
        /// </summary>
        List<Seg_Client_Trunover> IRmsService1.GetTurnover(string userinfo, string UserName, string sExchange, string ReportType)
        {

            // Assigned only after a query's ToList finishes, so it stays null on an unknown report
            // type or an exception.
            List<Seg_Client_Trunover> excResult = null;
           
            // Any exception thrown while the queries enumerate the shared collections is caught
            // below instead of reaching the service caller.
            try
            {
                // Matching is exact and case-sensitive, and there is no default branch, so "sum"
                // or an empty string falls through and yields null.
                switch (ReportType)
                {
                    // One row per segment entry, combining F&O and equity positions of that
                    // segment.
                    case "SUM":


                        // Both joins are group joins, so a segment with no positions still gets a
                        // row whose sums are all 0. Positions whose Segment matches no
                        // cSegmentInfo entry are left out entirely. Two segment entries with the
                        // same Segment would each produce a row and count the same positions
                        // twice.
                        excResult = (from si in Variables.cSegmentInfo
                                                join f in Variables.cFONETPosition on si.Value.Segment equals f.Value.Segment into f1
                                                select new { si, f1 } into c
                                                join fo in Variables.cEQNETPosition on c.si.Value.Segment equals fo.Value.Segment into fo1
                                                select new Seg_Client_Trunover() 
                                                {
                                                    // OptionType "FX" marks the F&O rows that are not
                                                    // options here, so option-only fields test != "FX".
                                                    // Example: a future with DayMTM 100, an option with
                                                    // DayMTM 40 and equity MTM 60 give DayMtm 160 and
                                                    // DayOpMtm 40. Turnover mixes F&O day buy/sell
                                                    // values with the equity BuyValue and SellValue.
                                                    // OpExposure counts short options only: NetQty -50
                                                    // at strike 200 adds 10000. NetOptionValue and
                                                    // NetValue use DayNetValue on the F&O side, while
                                                    // PremiumNetValue uses NetValue.
                                                    Segment = c.si.Value.Segment,
                                                    Segment_Type = c.si.Value.Segment_Type,
                                                    Mtm =  c.f1.Sum(f => f.Value.MTM) + fo1.Sum(fo => fo.Value.MTM),
                                                    BuyPremium = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayBuyValue : 0),
                                                    SellPremium = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DaySellValue: 0),
                                                    Turnover = c.f1.Sum(f => f.Value.DaySellValue + f.Value.DayBuyValue) + fo1.Sum(fo => fo.Value.BuyValue + fo.Value.SellValue),
                                                    Charges = c.f1.Sum(f => f.Value.Charges) + fo1.Sum(fo => fo.Value.Charges),
                                                    DayOpMtm = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayMTM : 0),
                                                    DayMtm = c.f1.Sum(f => (f.Value.OptionType == "FX") ? f.Value.DayMTM : 0) + fo1.Sum(fo => fo.Value.MTM),
                                                    OpMtm = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.MTM: 0),
                                                    Stt = c.f1.Sum(f => f.Value.STT) + fo1.Sum(fo => fo.Value.Stt),
                                                    PremiumNetValue = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.NetValue : 0),
                                                    CashExposure = fo1.Sum(fo =>  ( fo.Value.NetQty != 0 ) ? Math.Abs(fo.Value.NetValue) : 0),
                                                    OpExposure = c.f1.Sum(f => ( f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                    FoExposure = c.f1.Sum(f => ( f.Value.OptionType == "FX") ? f.Value.Exposure : 0),
                                                    PreOpValue = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                    NetOptionValue = c.f1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayNetValue : 0),
                                                    NetValue = c.f1.Sum(f => f.Value.DayNetValue) + fo1.Sum(fo => fo.Value.NetValue),

                                                }).ToList();
                        // Each case sets excResult and breaks, so only one report is built per
                        // call.
                        break;
                    // One row per ISIN code among the equity positions of the requested segment.
                    case "EQSYMBOL":
                        // The distinct ISIN codes are joined back to the same filtered positions,
                        // so each code's group holds all of its positions and is never empty. The
                        // segment filter compares with ==, so a null sExchange selects positions
                        // whose Segment is null.
                        excResult = (from si in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange).Select(eq => eq.Value.ISINCode).ToList().Distinct()
                                                join eq in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange) on si equals eq.Value.ISINCode into eq1
                                                select new Seg_Client_Trunover()
                                                {
                                                    // Symbol_Name takes the greatest ISINName in the
                                                    // group, so when positions disagree on the name, one
                                                    // of them is picked and the others are dropped.
                                                    // CashExposure adds |NetValue| only for open
                                                    // positions: NetQty 0 with NetValue -500 adds
                                                    // nothing.
                                                    Symbol = si,
                                                    Segment = sExchange,
                                                    Segment_Type = "EQ",
                                                    Symbol_Name = eq1.Max(f => f.Value.ISINName),
                                                    Mtm =  eq1.Sum(f => f.Value.MTM),
                                                    Turnover = eq1.Sum(f => f.Value.SellValue + f.Value.BuyValue),
                                                    Charges = eq1.Sum(f => f.Value.Charges),
                                                    Stt = eq1.Sum(f => f.Value.Stt),
                                                    CashExposure = eq1.Sum(f =>  (f.Value.NetQty != 0) ? Math.Abs(f.Value.NetValue) : 0),
                                                    NetValue = eq1.Sum(f =>  f.Value.NetValue),
                                                }).ToList();
                        // Equity rows set none of the option or premium fields, which keep their
                        // default values.
                        break;
                    // One row per F&O symbol in the requested segment, with the same futures and
                    // options split as the segment summary.
                    case "FOSYMBOL":
                        // Keyed on Symbol rather than contract, so all futures and options on one
                        // underlying fall into the same row.
                        excResult = (from si in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange).Select(fo => fo.Value.Symbol).ToList().Distinct()
                                                join fo in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange) on si equals fo.Value.Symbol into fo1
                                                select new Seg_Client_Trunover()
                                                {
                                                    // Unlike the segment summary, NetOptionValue here
                                                    // sums NetValue, NetValue sums DayNetValue, and
                                                    // Turnover counts only the day buy and sell values.
                                                    Symbol = si,
                                                    Segment = sExchange,
                                                    Segment_Type = "FO",
                                                    Mtm =  fo1.Sum(fo => fo.Value.MTM),
                                                    BuyPremium = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayBuyValue : 0),
                                                    SellPremium = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DaySellValue : 0),
                                                    Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                                    Charges = fo1.Sum(fo => fo.Value.Charges),
                                                    DayOpMtm = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayMTM : 0),
                                                    DayMtm = fo1.Sum(f => (f.Value.OptionType == "FX") ? f.Value.DayMTM : 0),
                                                    OpMtm = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.MTM : 0),
                                                    Stt = fo1.Sum(fo => fo.Value.STT), 
                                                    PremiumNetValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.NetValue : 0),
                                                    OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                                    FoExposure = fo1.Sum(f => (f.Value.OptionType == "FX") ? f.Value.Exposure : 0),
                                                    PreOpValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.BfQty * f.Value.PreLtp : 0),
                                                    NetOptionValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.NetValue : 0),
                                                    NetValue = fo1.Sum(fo =>  fo.Value.DayNetValue),
                                                }).ToList();
                        // Ends the per-symbol F&O report.
                        break;
                    // One row per client holding equity positions in the requested segment.
                    case "EQCLIENT":
                        // Same distinct-then-group-join pattern as the symbol report, keyed on
                        // Client, so every listed client has at least one position.
                        excResult = (from si in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange).Select(eq => eq.Value.Client).ToList().Distinct()
                                            join eq in Variables.cEQNETPosition.Where(x => x.Value.Segment == sExchange) on si equals eq.Value.Client into eq1
                                            select new Seg_Client_Trunover()
                                            {
                                                // No Symbol or Symbol_Name is set, since a client's
                                                // row spans all its ISINs.
                                                Client = si,
                                                Segment = sExchange,
                                                Segment_Type = "EQ",
                                                Mtm =  eq1.Sum(f => f.Value.MTM),
                                                Turnover = eq1.Sum(f => f.Value.SellValue + f.Value.BuyValue),
                                                Charges = eq1.Sum(f => f.Value.Charges),
                                                Stt = eq1.Sum(f => f.Value.Stt),
                                                CashExposure = eq1.Sum(f =>  (f.Value.NetQty != 0) ? Math.Abs(f.Value.NetValue) : 0),
                                                NetValue = eq1.Sum(f =>  f.Value.NetValue),
                                            }).ToList();
                        // Ends the per-client equity report.
                        break;
                    // One row per client holding F&O positions in the requested segment.
                    case "FOCLIENT":
                        // Mirrors the per-symbol F&O query, with Client as the grouping key.
                        excResult = (from si in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange).Select(fo => fo.Value.Client).ToList().Distinct()
                                           join fo in Variables.cFONETPosition.Where(x => x.Value.Segment == sExchange) on si equals fo.Value.Client into fo1
                                           select new Seg_Client_Trunover()
                                           {
                                               // Field formulas match the per-symbol F&O report, so
                                               // a change to one usually has to be made in both.
                                               Client = si,
                                               Segment = sExchange,
                                               Segment_Type = "FO",
                                               Mtm =  fo1.Sum(fo => fo.Value.MTM),
                                               BuyPremium = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayBuyValue : 0),
                                               SellPremium = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DaySellValue : 0),
                                               Turnover = fo1.Sum(fo => fo.Value.DayBuyValue + fo.Value.DaySellValue),
                                               Charges = fo1.Sum(fo => fo.Value.Charges),
                                               DayOpMtm = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.DayMTM : 0),
                                               DayMtm = fo1.Sum(f => (f.Value.OptionType == "FX") ? f.Value.DayMTM : 0),
                                               OpMtm = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.MTM : 0),
                                               Stt = fo1.Sum(fo => fo.Value.STT),
                                               PremiumNetValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.NetValue : 0),
                                               OpExposure = fo1.Sum(f => (f.Value.NetQty < 0 && f.Value.OptionType != "FX") ? Math.Abs(f.Value.NetQty * f.Value.StrikePrice) : 0),
                                               FoExposure = fo1.Sum(f => (f.Value.OptionType == "FX") ? f.Value.Exposure : 0),
                                               PreOpValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.BfQty * f.Value.PreLtp : 0),
                                               NetOptionValue = fo1.Sum(f => (f.Value.OptionType != "FX") ? f.Value.NetValue : 0),
                                               NetValue = fo1.Sum(fo =>  fo.Value.DayNetValue),
                                           }).ToList();
                        // Ends the per-client F&O report.
                        break;
                }
                  
                
            }
            catch (Exception dat)
            {
                // The exception is only logged and not rethrown, so the service caller sees a null
                // result instead of a fault.
                LogWriter.WriteLog(dat);
            }
            // Null, or the list from the single case that ran.
            return excResult;

        }
    
    }
}
