/*
 * Builds margin reports, the exchange summary and the main-view rows from the engine's in-memory
 * tables in Variables. Margins joins the chosen clients to a margin table, then group-joins the
 * previous-day margins and the F&O positions on client, segment and symbol. The GetMargin
 * operations differ only in which table and which clients they pass. MainRows picks the user's
 * clients by whether they hold positions, and MainRow recalculates each client's aggregates before
 * copying them. Failures are logged and the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;

namespace WcfRmsService
{
    /// <summary>
    /// Margin reports without the exchange filter of GetMarginEx, the exchange-level margins, the
    /// exchange summary and the client main view.
    /// </summary>
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// GetMarginEx's rows for the given clients over a margin table, with the client's deposit.
        /// </summary>
        List<MarginReport> Margins(IEnumerable<FOMargin> table, IEnumerable<ClientDetail> clients)
        {
            // Stays null if the query throws; the exception is only logged.
            List<MarginReport> LT = null;
            try
            {
                // Both group joins act as outer joins: a margin row with no previous-day margin or
                // no position gets an empty group, whose sums are 0. A row is kept only when
                // today's exposure and span plus the previous-day total exceed zero. For example,
                // today's exposure and span of 0 with a previous-day span of 2000 still give a
                // row, with PrevSpnMargin 2000. Positions match on Client rather than ClientCode.
                LT = (from c in clients
                      join ml in table on c.ClientCode equals ml.ClientCode
                      join ml1 in Variables.cBFMarginTable.Values on new { ml.ClientCode, ml.Segment, ml.Symbol } equals new { ml1.ClientCode, ml1.Segment, ml1.Symbol } into g1
                      join ml2 in Variables.cFONETPosition.Values on new { ml.ClientCode, ml.Segment, ml.Symbol } equals new { ClientCode = ml2.Client, ml2.Segment, ml2.Symbol } into g2
                      where (ml.ExposureMargin + ml.SpanMargin + g1.Sum(b => b.ExposureMargin + b.SpanMargin)) > 0
                      select new MarginReport
                      {
                          // Region, branch and deposit come from the margin row; only the name
                          // comes from the client master.
                          Region = ml.Region,
                          Branch = ml.Branch,
                          ClientCode = ml.ClientCode,
                          Name = c.ClientName,
                          Deposit = ml.Deposit,
                          Segment = ml.Segment,
                          Symbol = ml.Symbol,
                          Nov = ml.NOV,
                          MTM = g2.Sum(p => p.MTM),
                          ExposureMargin = ml.ExposureMargin,
                          SpanMargin = ml.SpanMargin,
                          PrevExpMargin = g1.Sum(b => b.ExposureMargin),
                          PrevSpnMargin = g1.Sum(b => b.SpanMargin),
                          AddLongMargin = ml.AddLongMargin,
                          AddShortMargin = ml.AddShortMargin,
                          SplLongMargin = ml.SplLongMargin,
                          SplShortMargin = ml.SplShortMargin,
                          TenderMargin = ml.TenderMargin,
                          DeliveryMargin = ml.DeliveryMargin,
                          IntraMargin = ml.IntraMargin,
                          FoDeliveryMargin = g2.Sum(p => p.DeliveryMargin),
                      }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return LT;
        }

        List<MarginReport> IRmsService.GetMargin(string userinfo, string UserName)
        {
            // The user's clients over cMarginTable.
            return Margins(Variables.cMarginTable.Values, UserClients(userinfo, UserName));
        }

        List<MarginReport> IRmsService.GetMarginExchange(string userinfo, string UserName)
        {
            // The same report over the exchange-level margin table cMarginTableExchange.
            return Margins(Variables.cMarginTableExchange.Values, UserClients(userinfo, UserName));
        }

        List<MarginReport> IRmsService.GetMarginExchangeEx(string sExchange, string userinfo, string UserName)
        {
            // Only exchange-level rows whose Segment equals sExchange exactly are passed in.
            return Margins(Variables.cMarginTableExchange.Values.Where(m => m.Segment == sExchange), UserClients(userinfo, UserName));
        }

        /// <summary>
        /// The margins of the client whose trading (UCI) code is given.
        /// </summary>
        List<MarginReport> IRmsService.GetMarginUciClient(string sClient)
        {
            // Clients are matched on TradingCode, not ClientCode, so several clients sharing that
            // code all appear.
            return Margins(Variables.cMarginTable.Values, Variables.cClientMaster.Values.Where(c => c.TradingCode == sClient));
        }

        /// <summary>
        /// The exchange-level figures the exchange alerts keep per segment (cExchangeAlert).
        /// </summary>
        List<ExchangeSummary> IRmsService.GetMarginSummary(string userinfo, string UserName)
        {
            List<ExchangeSummary> l = null;
            try
            {
                // One row per entry of cExchangeAlert. userinfo and UserName are not used, so
                // every user sees every segment. Mtm adds the cash and F&O MTM before the cast to
                // double.
                l = Variables.cExchangeAlert.Values.Select(a => new ExchangeSummary
                {
                    Segment = a.Segment,
                    Segment_Type = a.Segment_Type,
                    Deposit = a.Deposit,
                    Deposit_NonCash = a.Deposit_NonCash,
                    EFFECTIVE_COLLETERAL = a.EFFECTIVE_COLLETERAL,
                    InitialMarginUsed = a.InitialMarginUsed,
                    InitialMarginUsedPer = a.InitialMarginUsedPer,
                    ExposureMarginUsedPer = a.ExposureMarginUsedPer,
                    ExposureMargin = a.ExposureMargin,
                    AdditionalMrgin = a.AdditionalMrgin,
                    SpecialMargin = a.SpecialMargin,
                    TenderMargin = a.TenderMargin,
                    Mtm = (double)(a.cashMtm + a.foMtm),
                    PreimiumBuy = (double)a.PreimiumBuy,
                    PremiumSale = (double)a.PremiumSale,
                    CashNetValue = (double)a.CashNetValue,
                    RemPosinitial = a.Remposspan,
                    RemPosExposure = a.Remposexp,
                    FoDeliveryMargin = (double)a.FoDeliveryMargin
                }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// One main-view row per client, from the aggregates ClientDetail.updateClt recalculates.
        /// </summary>
        static MainView MainRow(ClientDetail c, string sExchange)
        {
            // updateClt recalculates the aggregates on the shared ClientDetail itself before they
            // are read, so every main-view call refreshes the master's object.
            c.updateClt();
            // Segment is sExchange as passed, so it is null for the all-segment views.
            // SegmentDepositCol is asked for the deposit with "D" and the collateral with "C".
            return new MainView
            {
                Region = c.Region,
                Branch = c.BranchCode,
                SubBranch = c.SubBranchCode,
                ClientCode = c.ClientCode,
                Name = c.ClientName,
                Segment = sExchange,
                Deposit = c.Deposit,
                Collateral = c.Collateral,
                Deposit_Segment = c.SegmentDepositCol(sExchange, "D"),
                Collateral_Segment = c.SegmentDepositCol(sExchange, "C"),
                SpanMargin = (decimal)c.SpanMargin,
                Exposure = (decimal)c.ExpMargin,
                Comm_SpanMargin = (decimal)c.Comm_SpanMargin,
                comm_Exposure = (decimal)c.comm_Exposure,
                Curr_SpanMargin = (decimal)c.Curr_SpanMargin,
                Curr_Exposure = (decimal)c.Curr_Exposure,
                VAR = c.VarMargin,
                CashMtm = c.CashMtm,
                CashNetValue = c.NetValue,
                CashExposure = c.OpenExposure,
                FoMtm = c.FutureMtm,
                OpMtm = c.OptMtm,
                DayOpMtm = c.OptDayMtm,
                PremiumNetValue = c.Premium,
                PreOpValue = c.PrevOptValue,
                NetOptionValue = c.OptValue,
                PreBuyOpValue = c.PreBuyOpValue,
                BfsellPremium = c.Bfsellpremium,
                BfsellMtm = c.Bfsellmtm,
                CurrencyMTM = c.MTM_CURR,
                CommodityMTM = c.MTM_COMM,
                CurrencyPremimum = c.Premium_CURR,
                CommodityPremimum = c.Premium_COMM,
                HoldMtm = c.HoldingMtm,
                CurHoldingValue = c.HoldingValue,
                CurHoldingValueVar = c.HoldingValueWithVar,
                CurHoldingMemberVar = c.HoldingValuewithMemVar,
                FoDeliveryMargin = c.FoDeliveryMargin,
                Unreal = c.UNREAL,
                CASHMARGIN = c.CashMargin,
                PreCashMargin = c.PreCmMargin,
                EXPTIMES = c.ExpTimes,
                DebitDays = c.Debitdaysfrompcr,
                NonTradingDays = c.NonTradingDaysfrompcr,
                REMARKS = c.Remarks,
                DepositFlag = c.DepositFlag,
                Deposit_Nseeq = c.Deposit_Nseeq,
                Collateral_Nseeq = c.Collateral_Nseeq,
                Deposit_Bseeq = c.Deposit_Bseeq,
                Collateral_Bseeq = c.Collateral_Bseeq,
                Deposit_Mcxeq = c.Deposit_Mcxeq,
                Collateral_Mcxeq = (decimal)c.Collateral_Mcxeq,
                Deposit_Bsefo = c.Deposit_Bsefo,
                Collateral_Bsefo = c.Collateral_Bsefo,
                Deposit_Nsefo = c.Deposit_Nsefo,
                Collateral_Nsefo = c.Collateral_Nsefo,
                Deposit_Mcxfo = c.Deposit_Mcxfo,
                Collateral_Mcxfo = c.Collateral_Mcxfo,
                Deposit_Mcx = c.Deposit_Mcx,
                Collateral_Mcx = c.Collateral_Mcx,
                Deposit_Ncdex = c.Deposit_Ncdex,
                Collateral_Ncdex = c.Collateral_Ncdex,
                Deposit_Nsecd = c.Deposit_Nsecd,
                Collateral_Nsecd = c.Collateral_Nsecd,
                Deposit_Mcxcd = c.Deposit_Mcxcd,
                Collateral_Mcxcd = c.Collateral_Mcxcd,
                Deposit_Bsecd = c.Deposit_Bsecd,
                Collateral_Bsecd = c.Collateral_Bsecd,
                PledgeCM = c.PledgeValueCM,
                PledgeFO = c.PledgeValueFO,
                PledgeFX = c.PledgeValueFX,
                PledgeMCX = c.PledgeValueMCX,
                PledgeNCDEX = c.PledgeValueNCDEX,
                PledgeCM_cc = c.PledgeValueCM_cc,
                PledgeFO_cc = c.PledgeValueFO_cc,
                PledgeFX_cc = c.PledgeValueFX_cc,
                PledgeMCX_cc = c.PledgeValueMCX_cc,
                PledgeNCDEX_cc = c.PledgeValueNCDEX_cc,
                PeakMarginCM = c.PeakMarginCM,
                PeakMarginFO = c.PeakMarginFO,
                PeakMarginCD = c.PeakMarginCD,
                PeakMarginMCX = c.PeakMarginMCX,
                PeakMarginNCDEX = c.PeakMarginNCDEX
            };
        }

        /// <summary>
        /// Main-view rows of the user's clients that hold derivative (fo) or equity (eq) positions
        /// in sExchange (any segment when it is null), or, with traded false, of those that hold
        /// none.
        /// </summary>
        List<MainView> MainRows(string userinfo, string UserName, string sExchange, bool fo, bool eq, bool traded)
        {
            List<MainView> l = null;
            try
            {
                // The set of client codes with a position in the chosen lists and segment; a null
                // sExchange takes every segment. With fo and eq both false the set is empty.
                HashSet<string> held = new HashSet<string>(
                    (fo ? Variables.cFONETPosition.Values.Where(ml => sExchange == null || ml.Segment == sExchange).Select(ml => ml.Client) : Enumerable.Empty<string>())
                    .Concat(eq ? Variables.cEQNETPosition.Values.Where(ml => sExchange == null || ml.Segment == sExchange).Select(ml => ml.Client) : Enumerable.Empty<string>()));
                // Keeps clients whose membership in held equals traded. true lists those with
                // positions, false those without. A client with only an equity position is
                // therefore absent from the false view when eq is true.
                l = UserClients(userinfo, UserName).Where(c => held.Contains(c.ClientCode) == traded).Select(c => MainRow(c, sExchange)).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<MainView> IRmsService.GetMainView(string userinfo, string UserName, string sExchange)
        {
            // Both position lists are used; a null sExchange covers every segment.
            return MainRows(userinfo, UserName, sExchange, true, true, true);
        }

        List<MainView> IRmsService.GetMainViewNot(string userinfo, string UserName)
        {
            // Over all segments and both lists, so it lists the user's clients that hold no
            // position anywhere.
            return MainRows(userinfo, UserName, null, true, true, false);
        }

        List<MainView> IRmsService.GetMainViewFoEx(string sExchange, string userinfo, string UserName)
        {
            // Only F&O positions in sExchange decide which clients appear.
            return MainRows(userinfo, UserName, sExchange, true, false, true);
        }

        List<MainView> IRmsService.GetMainViewEqEx(string sExchange, string userinfo, string UserName)
        {
            // Only equity positions in sExchange decide which clients appear.
            return MainRows(userinfo, UserName, sExchange, false, true, true);
        }
    }
}
