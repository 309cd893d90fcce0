/*
 * Serves position, ban and delta reports by reading the engine's in-memory dictionaries in
 * Variables and copying their rows into contract rows. UserClients picks the clients a caller may
 * see, and each scoped report joins those clients to position rows on client code. FoRow and EqRow
 * copy each engine position, adding the client's branch, region and name. The public operations
 * wrap the shared queries in try blocks, so a failure is logged and the caller gets null, not an
 * empty list. The delta views call GetCombineNetPositionDeltaDetail once per client that holds any
 * position, and the main arbitrage view sums those rows per client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;
using RMS.Trades;

namespace WcfRmsService
{
    /// <summary>
    /// Position operations per client, the ban and delta views, and the pieces the other
    /// operations share: the user's clients and the row copies their twins make.
    /// </summary>
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// The clients a user sees, picked by userinfo the way every scoped operation picks them.
        /// </summary>
        static IEnumerable<ClientDetail> UserClients(string userinfo, string UserName)
        {
            // Every scope starts from the whole client master. Each case narrows it by one
            // ClientDetail field compared with UserName, ignoring case, so UserName is read as a
            // branch, region, group or RM code depending on userinfo.
            IEnumerable<ClientDetail> c = Variables.cClientMaster.Values;
            switch (userinfo)
            {
                // Matches the user's own list of codes in CUserinfo. Listed codes are trimmed
                // before matching but master codes are not, and a code listed twice yields that
                // client twice, because Join emits one result per matching pair.
                case "CUSTOM": return c.Join(Variables.CUserinfo[UserName].clintinfo, cl => cl.ClientCode, uc => uc.Trim(), (cl, uc) => cl);
                case "ADMIN": return c;
                // These Where queries are lazy, so a null field or a null UserName throws only
                // when the caller enumerates, which happens inside the caller's try block.
                case "BRANCH": return c.Where(cl => cl.BranchCode.ToUpper() == UserName.ToUpper());
                case "CLIENT": return c.Where(cl => cl.ClientCode.ToUpper() == UserName.ToUpper());
                case "REGION": return c.Where(cl => cl.Region.ToUpper() == UserName.ToUpper());
                case "GROUP": return c.Where(cl => cl.GroupClient.ToUpper() == UserName.ToUpper());
                case "RM": return c.Where(cl => cl.RMCode.ToUpper() == UserName.ToUpper());
                // An unknown userinfo gives no clients, so every scoped report returns an empty
                // list rather than null.
                default: return Enumerable.Empty<ClientDetail>();
            }
        }

        /// <summary>
        /// Trade lists of the equity and the derivative segments, by segment code.
        /// </summary>
        static IEnumerable<TradeBase> EqTrades(string sExchange)
        {
            // Maps the equity segment codes to their trade lists; any other code gives null, which
            // a caller has to check before enumerating.
            switch (sExchange)
            {
                case "NSEEQ": return Variables.cNSEEQTrade;
                case "BSEEQ": return Variables.cBSEEQTrade;
                case "MCXEQ": return Variables.cMCXEQTrade;
                default: return null;
            }
        }

        static IEnumerable<FOTradeBase> FoTrades(string sExchange)
        {
            // The commodity, currency and DGCX codes also map to FOTradeBase lists, and an unknown
            // code gives null.
            switch (sExchange)
            {
                case "NSEFO": return Variables.cNSEFOTrade;
                case "BSEFO": return Variables.cBSEFOTrade;
                case "MCXFO": return Variables.cMCXFOTrade;
                case "MCX": return Variables.cMCXTrade;
                case "NCDEX": return Variables.cNCDEXTrade;
                case "NSECD": return Variables.cNSECDTrade;
                case "MCXCD": return Variables.cMCXCDTrade;
                case "BSECD": return Variables.cBSECDTrade;
                case "BSECOM": return Variables.cBSECOMTrade;
                case "NSECOM": return Variables.cNSECOMTrade;
                case "DGCX": return Variables.cDGCXTrade;
                default: return null;
            }
        }

        /// <summary>
        /// Copies an engine F&amp;O position into the contract row, taking branch, region and name
        /// from the client. Flags is stored as FlagChange and ChagesApplicable as Charges, and
        /// cDelta is computed by compute_greeks on each copy.
        /// </summary>
        static FoNetPosition FoRow(FONETPosition ml, ClientDetail c)
        {
            // TokenSymbol: when the instrument type starts with FUT it is symbol, then expiry as
            // yyMMM in upper case, then FUT. For example X with a January expiry in year 24 gives
            // X24JANFUT. Otherwise it is symbol, expiry, strike and upper-cased option type, as in
            // X24JAN100CE. An instrument type shorter than three characters makes Substring throw.
            return new FoNetPosition
            {
                Client = ml.Client,
                Branch = c.BranchCode,
                Region = c.Region,
                Name = c.ClientName,
                Segment = ml.Segment,
                InstrumentType = ml.InstrumentType,
                Symbol = ml.Symbol,
                ExpiryDate = ml.ExpiryDate,
                OptionType = ml.OptionType,
                StrikePrice = ml.StrikePrice,
                BfQty = ml.BfQty,
                BfRate = ml.BfRate,
                BuyQty = ml.BuyQty,
                BuyUnit = ml.BuyUnit,
                BuyValue = ml.BuyValue,
                SellQty = ml.SellQty,
                SellUnit = ml.SellUnit,
                SellValue = ml.SellValue,
                NetQty = ml.NetQty,
                NetUnit = ml.NetUnit,
                NetValue = ml.NetValue,
                MTM = ml.MTM,
                DayMTM = ml.DayMTM,
                DayBuyQty = ml.DayBuyQty,
                DayBuyValue = ml.DayBuyValue,
                DaySellQty = ml.DaySellQty,
                DaySellValue = ml.DaySellValue,
                DayNetQty = ml.DayNetQty,
                DayNetValue = ml.DayNetValue,
                DayBuyUnit = ml.DayBuyUnit,
                DaySellUnit = ml.DaySellUnit,
                DayNetUnit = ml.DayNetUnit,
                FlagChange = ml.Flags,
                NetChange = ml.NetChange,
                PreLtp = ml.PreLtp,
                Ltp = ml.Ltp,
                STT = ml.STT,
                Charges = ml.ChagesApplicable,
                cDelta = ml.compute_greeks(),
                DeltaQty = ml.Delta,
                SpotLtp = ml.SpotLtp,
                MktLot = ml.LotSize,
                SetType = ml.Settype,
                AsmDn = ml.Asmdn,
                AsmUp = ml.AsmUp,
                TokenSymbol = ((!(ml.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Symbol + ml.ExpiryDate.ToString("yyMMM").ToUpper() + ml.StrikePrice.ToString() + ml.OptionType.ToUpper()) : (ml.Symbol + ml.ExpiryDate.ToString("yyMMM").ToUpper() + ml.InstrumentType.Substring(0, 3).ToUpper())),
                DeliveryMargin = ml.DeliveryMargin
            };
        }

        /// <summary>
        /// Copies an engine equity position in the same way as FoRow, with the client's branch,
        /// region and name; Stt becomes STT, Gsm becomes GSM and Flags becomes FlagChange.
        /// </summary>
        static EqNetPosition EqRow(EQNETPosition ml, ClientDetail c)
        {
            return new EqNetPosition
            {
                Client = ml.Client,
                Branch = c.BranchCode,
                Region = c.Region,
                Name = c.ClientName,
                Segment = ml.Segment,
                ISINCode = ml.ISINCode,
                ISINName = ml.ISINName,
                BuyQty = ml.BuyQty,
                BuyValue = ml.BuyValue,
                SellQty = ml.SellQty,
                SellValue = ml.SellValue,
                NetQty = ml.NetQty,
                NetValue = ml.NetValue,
                VarMargin = ml.VarMargin,
                MTM = ml.MTM,
                Ltp = ml.Ltp,
                FlagChange = ml.Flags,
                NetChange = ml.NetChange,
                PreLtp = ml.PreLtp,
                STT = ml.Stt,
                Charges = ml.ChagesApplicable,
                LowerPriceBand = ml.LowerPriceBand,
                UpperPriceBand = ml.UpperPriceBand,
                Status = ml.Status,
                GSM = ml.Gsm,
                BFQty = ml.BfQty,
                Poa_dpholding = ml.Poa_dpholding,
                PoaValue = ml.PoaValue,
                MarginCredit = ml.MarginCredit,
                SetType = ml.SetType
            };
        }

        /// <summary>
        /// One client's F&amp;O positions passing the filter, as GetFoNetPosition copies them.
        /// </summary>
        List<FoNetPosition> FoClient(string sClient, Func<FONETPosition, bool> filter)
        {
            // Stays null if the query throws; the exception is only logged.
            List<FoNetPosition> l = null;
            try
            {
                // Filters by exact client code and the caller's filter first, then joins to the
                // client master, so a position whose client is missing from the master is dropped.
                l = Variables.cFONETPosition.Values.Where(ml => ml.Client == sClient && filter(ml))
                    .Join(Variables.cClientMaster.Values, ml => ml.Client, c => c.ClientCode, FoRow).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<FoNetPosition> IRmsService.GetFoNetPositionClient(string sClient)
        {
            return FoClient(sClient, ml => true);
        }

        List<FoNetPosition> IRmsService.GetFoNetPositionClientEx(string sClient, string sExchange)
        {
            // The segment is matched exactly, with case, against the position's Segment.
            return FoClient(sClient, ml => ml.Segment == sExchange);
        }

        List<FoNetPosition> IRmsService.GetFoNetPositionClientSymbol(string sClient, string Symbol)
        {
            return FoClient(sClient, ml => ml.Symbol == Symbol);
        }

        List<FoNetPosition> IRmsService.GetFoNetPositionClientSymbolSegment(string sClient, string Symbol, string Segment)
        {
            // Both symbol and segment must match exactly; the symbol is not trimmed here, unlike
            // the ban joins.
            return FoClient(sClient, ml => ml.Symbol == Symbol && ml.Segment == Segment);
        }

        /// <summary>
        /// Equity positions (Hol: the holdings of cEQHolding) of the user's clients, optionally of
        /// one segment.
        /// </summary>
        List<EqNetPosition> EqRows(IEnumerable<EQNETPosition> pos, IEnumerable<ClientDetail> clients, string sExchange)
        {
            List<EqNetPosition> l = null;
            try
            {
                // A null sExchange means every segment. Clients are the outer side of the join, so
                // the rows come out in client order.
                l = clients.Join(pos.Where(ml => sExchange == null || ml.Segment == sExchange), c => c.ClientCode, ml => ml.Client, (c, ml) => EqRow(ml, c)).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<EqNetPosition> IRmsService.GetEqNetPositionClient(string sClient)
        {
            // A single client by exact code, over today's positions in cEQNETPosition rather than
            // the holdings.
            return EqRows(Variables.cEQNETPosition.Values, Variables.cClientMaster.Values.Where(c => c.ClientCode == sClient), null);
        }

        List<EqNetPosition> IRmsService.GetEqHolNetPosition(string userinfo, string UserName)
        {
            // Same rows as the holdings view, but over cEQHolding for all of the user's clients.
            return EqRows(Variables.cEQHolding.Values, UserClients(userinfo, UserName), null);
        }

        List<EqNetPosition> IRmsService.GetEqHolNetPositionEx(string sExchange, string userinfo, string UserName)
        {
            return EqRows(Variables.cEQHolding.Values, UserClients(userinfo, UserName), sExchange);
        }

        /// <summary>
        /// GetBanFoNetPosition for one segment: positions in scrips under ban.
        /// </summary>
        List<FoNetPosition> IRmsService.GetBanFoNetPositionEx(string sExchange, string userinfo, string UserName)
        {
            List<FoNetPosition> l = null;
            try
            {
                // Keeps the user's positions in the segment whose segment and trimmed symbol
                // appear in cBanScrips, matching the ban row's Exchange against the position's
                // Segment. A scrip listed twice in cBanScrips yields each position twice.
                l = UserClients(userinfo, UserName).Join(Variables.cFONETPosition.Values.Where(ml => ml.Segment == sExchange), c => c.ClientCode, ml => ml.Client, (c, ml) => new { c, ml })
                    .Join(Variables.cBanScrips, x => new { x.ml.Segment, Symbol = x.ml.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() }, (x, bs) => FoRow(x.ml, x.c)).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// Per client and banned scrip: the brought-forward quantity, today's net quantity and the
        /// change between them.
        /// </summary>
        List<cBanPosition> BanOpen(string sExchange, string userinfo, string UserName)
        {
            List<cBanPosition> l = null;
            try
            {
                // Groups by client, name, segment and the untrimmed symbol, so symbols that differ
                // only in padding give separate rows. For example, two positions in one banned
                // scrip with BfQty 100 and 50 and NetQty 60 and 50 give BfOpenPosition 150,
                // OpenPosition 110 and NetPosition -40.
                l = UserClients(userinfo, UserName).Join(Variables.cFONETPosition.Values.Where(ml => sExchange == null || ml.Segment == sExchange), c => c.ClientCode, ml => ml.Client, (c, ml) => new { c, ml })
                    .Join(Variables.cBanScrips, x => new { x.ml.Segment, Symbol = x.ml.Symbol.Trim() }, bs => new { Segment = bs.Exchange, Symbol = bs.Symbol.Trim() }, (x, bs) => x)
                    .GroupBy(x => new { x.c.ClientCode, x.c.ClientName, x.ml.Segment, x.ml.Symbol })
                    .Select(g => new cBanPosition
                    {
                        Clientcd = g.Key.ClientCode,
                        Name = g.Key.ClientName,
                        Segment = g.Key.Segment,
                        Symbol = g.Key.Symbol,
                        BfOpenPosition = g.Sum(x => x.ml.BfQty),
                        OpenPosition = g.Sum(x => x.ml.NetQty),
                        NetPosition = g.Sum(x => x.ml.NetQty - x.ml.BfQty)
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<cBanPosition> IRmsService.GetBanOpenPosition(string userinfo, string UserName)
        {
            // A null segment makes BanOpen take banned positions in every segment.
            return BanOpen(null, userinfo, UserName);
        }

        List<cBanPosition> IRmsService.GetBanOpenPositionEx(string sExchange, string userinfo, string UserName)
        {
            return BanOpen(sExchange, userinfo, UserName);
        }

        /// <summary>
        /// GetCombineNetPositionDeltaDetail for each of the user's clients that holds a position.
        /// </summary>
        List<FoNetPosition> DeltaRows(string userinfo, string UserName)
        {
            // Held as the interface so the explicit interface implementation
            // GetCombineNetPositionDeltaDetail can be called.
            IRmsService me = this;
            // Clients with any F&O or equity position count as holding; all others are skipped
            // before the per-client detail call. A null detail result counts as no rows.
            HashSet<string> held = new HashSet<string>(Variables.cFONETPosition.Values.Select(ml => ml.Client).Concat(Variables.cEQNETPosition.Values.Select(ml => ml.Client)));
            return UserClients(userinfo, UserName).Where(c => held.Contains(c.ClientCode))
                .SelectMany(c => me.GetCombineNetPositionDeltaDetail(c.ClientCode) ?? new List<FoNetPosition>()).ToList();
        }

        List<FoNetPosition> IRmsService.GetCombineNetPositionDelta(string userinfo, string UserName)
        {
            List<FoNetPosition> l = null;
            try
            {
                // DeltaRows has no try of its own, so this wrapper logs its failures and returns
                // null.
                l = DeltaRows(userinfo, UserName);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// The arbitrage summary per client, as RmsService1.GetCombineNetPositionDeltaMaindt makes
        /// it, over today's positions.
        /// </summary>
        List<arbitrage> IRmsService.GetCombineNetPositionDeltaMain(string userinfo, string UserName)
        {
            List<arbitrage> l = null;
            try
            {
                // The detail rows are built once and then grouped per client below.
                List<FoNetPosition> rows = DeltaRows(userinfo, UserName);
                // GroupJoin gives each client its rows, possibly none, and clients whose NetValue
                // sum is zero are dropped, including those with no rows. Net is Deposit minus
                // charges minus MTM: a deposit of 100000, charges of 500 and an MTM of -2000 give
                // 101500. Margin sums SpanMargin - NOV + ExposureMargin over the client's
                // cMarginTable rows, so 40000, 5000 and 10000 give 45000.
                l = UserClients(userinfo, UserName).GroupJoin(rows, c => c.ClientCode, ml => ml.Client, (c, g1) => new { c, g1 })
                    .Where(x => x.g1.Sum(ml => ml.NetValue) != 0)
                    .Select(x => new arbitrage
                    {
                        Branch = x.c.BranchCode,
                        Client = x.c.ClientCode,
                        ClientName = x.c.ClientName,
                        Financial = x.c.Deposit,
                        Financial_NonCash = x.c.Collateral,
                        AllowedLoss = x.c.LossAllowed,
                        AllowedOpenQty = x.c.OpenPositionAllowed,
                        DEP1 = x.c.DEP1,
                        DEP2 = x.c.DEP2,
                        DEP3 = x.c.DEP3,
                        DEP4 = x.c.DEP4,
                        DEP5 = x.c.DEP5,
                        BuyQty = x.g1.Sum(ml => ml.BuyQty),
                        BuyValue = x.g1.Sum(ml => ml.BuyValue),
                        SellQty = x.g1.Sum(ml => ml.SellQty),
                        SellValue = x.g1.Sum(ml => ml.SellValue),
                        NetQty = x.g1.Sum(ml => ml.NetQty),
                        NetQtyAfterDelta = x.g1.Sum(ml => ml.DeltaQty),
                        NetValue = x.g1.Sum(ml => ml.NetValue),
                        MTOM = x.g1.Sum(ml => ml.MTM),
                        Expenses = x.g1.Sum(ml => ml.Charges),
                        STT = x.g1.Sum(ml => ml.STT),
                        MtomafterExpenses = x.g1.Sum(ml => ml.MTM) - x.g1.Sum(ml => ml.Charges),
                        Net = x.c.Deposit - x.g1.Sum(ml => ml.Charges) - x.g1.Sum(ml => ml.MTM),
                        Margin = Variables.cMarginTable.Values.Where(mg => mg.ClientCode == x.c.ClientCode).Sum(mg => mg.SpanMargin - mg.NOV + mg.ExposureMargin)
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }
    }
}
