/*
 * Answers the service's trade queries from the per-exchange trade lists that EqTrades and FoTrades
 * return: one client's equity trades, a multi-condition F&O search, per-client F&O views, net
 * positions per terminal or CTCL id, and each client's share of exchange volume. ToTradeEQ and
 * ToTradeFO copy trade records into the service's row types. FoView, FoNet and EqNet do the shared
 * work behind thin interface methods that differ only in a flag or an id selector. Some lookups
 * also read static tables in Variables: the illiquid-symbol list and the NSEFO, BSEFO and NSEEQ
 * rate masters. Every interface method logs any exception through LogWriter and returns null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Trades;

namespace WcfRmsService
{
    /// <summary>
    /// Trade operations: the F&amp;O twins of the equity trade views and search, the equity twin
    /// of GetTradeFoClient, terminal and CTCL net positions and the volume-to-market share.
    /// </summary>
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Copies the named fields one by one into a new TradeEQ. Anything of the trade not named
        /// here, such as CTCLID12, is not carried into the row.
        /// </summary>
        static TradeEQ ToTradeEQ(TradeBase ml)
        {
            return new TradeEQ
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
            };
        }

        /// <summary>
        /// Does the same field-by-field copy for F&amp;O trades, adding expiry, strike, option type
        /// and source. Modify is not copied here, so the Modify search sets it on the row after
        /// this call.
        /// </summary>
        static TradeFO ToTradeFO(FOTradeBase ml)
        {
            return new TradeFO
            {
                Segment = ml.Segment,
                Symbol = ml.Symbol,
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
                OrderTime = ml.OrderTime,
                CTCLID = ml.CTCLID,
                TraderID = ml.TraderID,
                ModifyTime = ml.ModifyTime,
                Ltp = ml.Ltp,
                ExpiryDate = ml.ExpiryDate,
                StrikePrice = ml.StrikePrice,
                OptionType = ml.OptionType,
                TrnSource = ml.TrnSource
            };
        }

        /// <summary>
        /// Keeps equity trades of sExchange whose ClientCode equals sClient exactly, with no
        /// trimming and case-sensitive. No match gives an empty list. If EqTrades returns null,
        /// Where throws, and the exception is logged and gives null.
        /// </summary>
        List<TradeEQ> IRmsService.GetTradeEqClient(string sExchange, string sClient)
        {
            List<TradeEQ> l = null;
            try
            {
                l = EqTrades(sExchange).Where(ml => ml.ClientCode == sClient).Select(ToTradeEQ).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// GetTradeEQSearch over the F&amp;O trade list of sExchange.
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFOSearch(string userinfo, string UserName, string sExchange, string SearchCondition, string sSearch)
        {
            // Stays null when the trade list is null, when SearchCondition matches none of the
            // cases, or when a filter throws, so callers must tell null apart from an empty list.
            List<TradeFO> e = null;
            try
            {
                IEnumerable<FOTradeBase> trades = FoTrades(sExchange);
                // Local helper that applies one predicate to the captured trade list and maps the
                // hits through ToTradeFO. Each case below only supplies its predicate.
                List<TradeFO> Find(Func<FOTradeBase, bool> filter)
                {
                    return trades.Where(filter).Select(ToTradeFO).ToList();
                }
                if (trades != null)
                {
                    switch (SearchCondition)
                    {
                        case "Duplicate":
                            // Groups on segment, order number, trade number and symbol and keeps
                            // keys seen more than once. Quantity then holds the occurrence count
                            // rather than a traded quantity: the same key listed three times gives
                            // Quantity 3. All other row fields stay at their defaults.
                            e = trades.GroupBy(ml => new { ml.Segment, ml.OrderNo, ml.TradeNo, ml.Symbol }).Where(g1 => g1.Count() > 1)
                                .Select(g1 => new TradeFO { Segment = g1.Key.Segment, OrderNo = g1.Key.OrderNo, TradeNo = g1.Key.TradeNo, Symbol = g1.Key.Symbol, Quantity = g1.Count() }).ToList();
                            break;
                        case "Institution":
                            // Keeps trades whose Pro converts to an integer above 2, or whose
                            // Settlerid equals the trimmed search. Convert.ToInt32 throws on text
                            // that is not a number, and the catch then returns null for the whole
                            // search.
                            e = Find(ml => Convert.ToInt32(ml.Pro) > 2 || ml.Settlerid == sSearch.Trim());
                            break;
                        case "OrgClient":
                            // This case and the text cases after it trim both the field and
                            // sSearch and compare case-sensitively. A null field value or a null
                            // sSearch throws on Trim, so the search logs and returns null.
                            e = Find(ml => ml.OrgClientCode.Trim() == sSearch.Trim());
                            break;
                        case "TradeNo":
                            e = Find(ml => ml.TradeNo.Trim() == sSearch.Trim());
                            break;
                        case "OrderNo":
                            e = Find(ml => ml.OrderNo.Trim() == sSearch.Trim());
                            break;
                        case "CtclId":
                            e = Find(ml => ml.CTCLID.Trim() == sSearch.Trim());
                            break;
                        case "Userid":
                            e = Find(ml => ml.UserID.Trim() == sSearch.Trim());
                            break;
                        case "Clientcd":
                            e = Find(ml => ml.ClientCode.Trim() == sSearch.Trim());
                            break;
                        case "Symbol":
                            e = Find(ml => ml.Symbol.Trim() == sSearch.Trim());
                            break;
                        case "MarketPrice":
                            // Compares against the rate's default ToString text, so the search
                            // must be written exactly as that conversion prints it under the
                            // server's culture.
                            e = Find(ml => ml.MarketRate.ToString().Trim() == sSearch.Trim());
                            break;
                        case "ILLIQUID":
                            // Inner-joins the trades with this segment's illiquid-symbol entries
                            // on the trimmed symbol. A trade appears once for each matching entry,
                            // and trades of unlisted symbols drop out.
                            e = trades.Join(Variables.cIlliquiedSymbol.Where(il => il.Value.Segment == sExchange), ml => ml.Symbol.Trim(), il => il.Value.Symbol.Trim(), (ml, il) => ToTradeFO(ml)).ToList();
                            break;
                        case "Modify":
                            // Keeps trades with a non-null Modify and copies that value onto the
                            // row, because ToTradeFO leaves it out.
                            e = trades.Where(ml => ml.Modify != null).Select(ml => { TradeFO t = ToTradeFO(ml); t.Modify = ml.Modify; return t; }).ToList();
                            break;
                    }
                }
            }
            catch (Exception g)
            {
                LogWriter.WriteLog(this, g);
            }
            return e;
        }

        /// <summary>
        /// GetTradeViewEq for F&amp;O: per client the trade count, the futures exposure and value
        /// and the option premium. Modify leaves out trades of status 11 and keeps clients
        /// without trades, as GetTradeViewEqModify does.
        /// </summary>
        List<TradeView> FoView(string sExchange, string userinfo, string UserName, bool modify)
        {
            List<TradeView> l = null;
            try
            {
                // In modify mode, trades of status "11" are removed before the join, so they count
                // in no total. Otherwise every trade is kept.
                IEnumerable<FOTradeBase> trades = FoTrades(sExchange).Where(ml => !modify || ml.TradeStatus != "11");
                // The group join follows the order of UserClients and gives each client the
                // possibly empty group of its trades. Trades of clients not in that list never
                // appear. Without modify, clients whose group is empty are dropped.
                l = (from c in UserClients(userinfo, UserName)
                     join ml in trades on c.ClientCode equals ml.ClientCode into g
                     where modify || g.Count() > 0
                     select new TradeView
                     {
                         // OptionType "FX" marks the trades treated as futures. Example: FX trades
                         // of +10 at 100 and −4 at 100 plus another trade of −2 at 50 give
                         // Exposure 1400 (absolute values), NetFoValue 600, NetPremium −100 and
                         // NetValue 500 (signed, over all trades).
                         Region = c.Region,
                         Branch = c.BranchCode,
                         ClientCode = c.ClientCode,
                         Name = c.ClientName,
                         Deposit = c.Deposit,
                         Collateral = c.Collateral,
                         NoOfTrade = g.Count(),
                         Exposure = g.Where(ml => ml.OptionType == "FX").Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                         NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                         NetFoValue = g.Where(ml => ml.OptionType == "FX").Sum(ml => ml.Quantity * ml.MarketRate),
                         NetPremium = g.Where(ml => ml.OptionType != "FX").Sum(ml => ml.Quantity * ml.MarketRate)
                     }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// Unfiltered view: every trade counts, and only clients that have trades are listed.
        /// </summary>
        List<TradeView> IRmsService.GetTradeViewFo(string sExchange, string userinfo, string UserName)
        {
            return FoView(sExchange, userinfo, UserName, false);
        }

        /// <summary>
        /// View without status "11" trades that also lists clients without trades.
        /// </summary>
        List<TradeView> IRmsService.GetTradeViewFoModify(string sExchange, string userinfo, string UserName)
        {
            return FoView(sExchange, userinfo, UserName, true);
        }

        /// <summary>
        /// GetTerminalWiseFoNet's net position per client and contract of the trades the ids pick
        /// (comma separated); the trades' own Ltp values the MTM.
        /// </summary>
        List<TerminalWiseFoNetPos> FoNet(string Exchange, string ids, Func<TradeBase, string> id)
        {
            List<TerminalWiseFoNetPos> q = null;
            try
            {
                // Splits the ids on commas without trimming, so "A,B" matches A and B, but "A, B"
                // looks for " B". A null ids throws and yields null.
                List<string> uids = ids.Split(',').ToList();
                // The id delegate picks which trade field is matched against the ids, so one
                // grouping serves both terminal and CTCL selections. Matching trades are grouped
                // per client and contract.
                q = FoTrades(Exchange).Where(c => uids.Contains(id(c)))
                    .GroupBy(c => new { c.ClientCode, c.InstrumentType, c.Symbol, c.ExpiryDate, c.StrikePrice, c.OptionType })
                    .Select(g =>
                    {
                        // nq and nv are signed totals (buys positive, sells negative), and ltp is
                        // the highest Ltp in the group. Example: buy 10 at 100 and sell 4 at 110
                        // with Ltp 105 give nq 6, nv 560 and MTM 6×105−560 = 70.
                        double nq = g.Sum(p => p.Quantity), nv = g.Sum(p => p.Quantity * p.MarketRate), ltp = g.Max(p => p.Ltp);
                        // Buy and sell sides are split by the sign of Quantity, and sell totals
                        // are made positive with Math.Abs. Segment is set to the requested
                        // exchange, not taken from the trade.
                        return new TerminalWiseFoNetPos
                        {
                            Client = g.Key.ClientCode, Segment = Exchange, InstrumentType = g.Key.InstrumentType, Symbol = g.Key.Symbol,
                            ExpiryDate = g.Key.ExpiryDate, StrikePrice = g.Key.StrikePrice, OptionType = g.Key.OptionType,
                            BuyQty = g.Where(p => p.Quantity > 0).Sum(p => p.Quantity),
                            BuyValue = g.Where(p => p.Quantity > 0).Sum(p => p.Quantity * p.MarketRate),
                            SellQty = Math.Abs(g.Where(p => p.Quantity < 0).Sum(p => p.Quantity)),
                            SellValue = Math.Abs(g.Where(p => p.Quantity < 0).Sum(p => p.Quantity * p.MarketRate)),
                            NetQty = nq, NetValue = nv, MTM = nq * ltp - nv, Ltp = ltp
                        };
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return q;
        }

        /// <summary>
        /// Equity counterpart of FoNet, using the same comma splitting and id matching. It groups
        /// by client, ISIN, symbol and series and writes the symbol into ISINName.
        /// </summary>
        List<TerminalWiseEqNetPos> EqNet(string Exchange, string ids, Func<TradeBase, string> id)
        {
            List<TerminalWiseEqNetPos> q = null;
            try
            {
                List<string> uids = ids.Split(',').ToList();
                q = EqTrades(Exchange).Where(c => uids.Contains(id(c)))
                    .GroupBy(c => new { c.ClientCode, c.ISIN, c.Symbol, c.Series })
                    .Select(g =>
                    {
                        // nq is an integer sum here. MTM is again nq times the highest Ltp minus
                        // the signed net value.
                        int nq = g.Sum(p => p.Quantity);
                        double nv = g.Sum(p => p.Quantity * p.MarketRate), ltp = g.Max(p => p.Ltp);
                        return new TerminalWiseEqNetPos
                        {
                            Segment = Exchange, ClientCode = g.Key.ClientCode, ISINCode = g.Key.ISIN, ISINName = g.Key.Symbol, Series = g.Key.Series,
                            BuyQty = g.Where(p => p.Quantity > 0).Sum(p => p.Quantity),
                            BuyValue = g.Where(p => p.Quantity > 0).Sum(p => p.Quantity * p.MarketRate),
                            SellQty = Math.Abs(g.Where(p => p.Quantity < 0).Sum(p => p.Quantity)),
                            SellValue = Math.Abs(g.Where(p => p.Quantity < 0).Sum(p => p.Quantity * p.MarketRate)),
                            NetQty = nq, NetValue = nv, MTM = nq * ltp - nv, Ltp = ltp
                        };
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return q;
        }

        List<TerminalWiseEqNetPos> IRmsService.GetTerminalWiseEqNet(string Exchange, string Terminal)
        {
            // Terminal ids are matched against each trade's UserID.
            return EqNet(Exchange, Terminal, t => t.UserID);
        }

        List<TerminalWiseEqNetPos> IRmsService.GetCtclWiseEqNet(string Exchange, string Ctcl)
        {
            // Ids are matched against CTCLID12, not CTCLID.
            return EqNet(Exchange, Ctcl, t => t.CTCLID12);
        }

        List<TerminalWiseFoNetPos> IRmsService.GetCtclWiseFoNet(string Exchange, string Ctcl)
        {
            // F&O version of the CTCL lookup, also matched against CTCLID12.
            return FoNet(Exchange, Ctcl, t => t.CTCLID12);
        }

        /// <summary>
        /// Per client and contract, the client's traded quantity and value against the volume the
        /// exchange traded in it (rate masters of NSEFO, BSEFO and NSEEQ), as a percentage.
        /// </summary>
        List<MarketToVolumePer> IRmsService.GetVolumeToMarketPer(string sExchange, string userinfo, string UserName)
        {
            List<MarketToVolumePer> l = null;
            try
            {
                IEnumerable<FOTradeBase> fo = FoTrades(sExchange);
                // The F&O list is used whenever FoTrades returns non-null for sExchange, and only
                // a null falls back to the equity list, so the two lists are never mixed.
                IEnumerable<TradeBase> trades = (IEnumerable<TradeBase>)fo ?? EqTrades(sExchange);
                // The inner join keeps only trades of the user's clients. Equity trades have no
                // F&O fields, so their group key gets a null option type, strike 0 and expiry
                // DateTime.MinValue.
                l = UserClients(userinfo, UserName).Join(trades, c => c.ClientCode, t => t.ClientCode, (c, t) => t)
                    .GroupBy(t => new { t.ClientCode, t.Symbol, t.Series, t.InstrumentType, Opt = (t as FOTradeBase)?.OptionType, Strike = (t as FOTradeBase)?.StrikePrice ?? 0, Exp = (t as FOTradeBase)?.ExpiryDate ?? DateTime.MinValue })
                    .Select(g =>
                    {
                        // Builds both candidate keys. The F&O key is instrument type, symbol,
                        // expiry as ddMMyyyy, option type and the strike with two decimals (a
                        // strike of 250 ends it in "250.00"). The equity key is symbol plus
                        // series.
                        double[] ex = ExchangeVolume(sExchange, g.Key.InstrumentType + g.Key.Symbol + g.Key.Exp.ToString("ddMMyyyy") + g.Key.Opt + g.Key.Strike.ToString("0.00"), g.Key.Symbol + g.Key.Series);
                        // Sums absolute quantities, so buys and sells both add to the client's
                        // volume.
                        double qty = g.Sum(t => Math.Abs(t.Quantity));
                        // VolueToMarketPer is client quantity × 100 / exchange volume, rounded to
                        // 2 places: 500 against 20000 gives 2.5. A zero exchange volume, which is
                        // also what a missing rate gives, yields 0.
                        return new MarketToVolumePer
                        {
                            ClientCode = g.Key.ClientCode, Symbol = g.Key.Symbol, Series = g.Key.Series, InstrumentType = g.Key.InstrumentType,
                            OptionType = g.Key.Opt, StrikePrice = g.Key.Strike, ExpiryDate = g.Key.Exp, NoOfTrade = g.Count(),
                            TotalTradedQty = qty, TotalTradedValue = g.Sum(t => Math.Abs(t.Quantity) * t.MarketRate),
                            ExchangeTradedQty = ex[0], ExchangeTradedValue = ex[1],
                            VolueToMarketPer = ex[0] != 0 ? Math.Round(qty * 100 / ex[0], 2) : 0
                        };
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// Returns {volume traded, value traded} from the exchange's rate master: NSEFO and BSEFO
        /// look up foKey, and NSEEQ looks up eqKey. Any other exchange, or a key that is not found,
        /// returns two zeros.
        /// </summary>
        static double[] ExchangeVolume(string sExchange, string foKey, string eqKey)
        {
            RMS.Rate.NSEFORate nf;
            RMS.Rate.BSEFORate bf;
            RMS.Rate.NSEEQRate ne;
            if (sExchange == "NSEFO" && Variables.cNSEFORateSymbol.TryGetValue(foKey, out nf))
                return new[] { nf.VolumeTraded, nf.ValueTraded };
            if (sExchange == "BSEFO" && Variables.cBSEFORateSymbol.TryGetValue(foKey, out bf))
                return new[] { bf.VolumeTraded, bf.ValueTraded };
            if (sExchange == "NSEEQ" && Variables.cNSEEQRateSymbol.TryGetValue(eqKey, out ne))
                return new[] { ne.VolumeTraded, ne.ValueTraded };
            return new double[2];
        }
    }
}
