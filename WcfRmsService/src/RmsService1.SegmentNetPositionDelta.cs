/*
 * Serves two read-only service queries over shared in-memory maps held in Variables: position
 * limits for one exchange, and a client's net positions for the FO or EQ segment. Both queries
 * copy or aggregate cached entries into report rows and never write back, apart from creating
 * missing maps. Errors inside the query are logged, and the method then returns null.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {
        /// <summary>
        /// Projects every cached position limit whose Exchange equals sExchange exactly into a
        /// PositionLimts row; no match gives an empty list, while a logged exception gives null.
        /// </summary>
        List<PositionLimts> IRmsService1.GetPositionLimits(string userinfo, string UserName, string sExchange)
        {
            List<PositionLimts> _usersessionlist = null;
            // Creating an empty map when none exists yet lets the query below run against it
            // instead of throwing on a null map.
            if (Variables.cPositionlimitalt == null)
            {
                Variables.cPositionlimitalt = new ConcurrentDictionary<string, PositionLimit>();
            }
            try
            {
                _usersessionlist = Variables.cPositionlimitalt.Values.Where(x => x.Exchange == sExchange)
                    .Select(c => new PositionLimts
                    {
                        Exchange = c.Exchange,
                        Symbol = c.Symbol,
                        Mwpl = c.Mwpl,
                        Tmopl = c.Tmopl,
                        Tmpl = c.Tmpl,
                        TmOi = c.tmOi,
                        TmTmpl = c.TMTmpl,
                        TmTmopl = c.TMTmopl,
                        TmTmoi = c.TMtmoi,
                        Exp = c.Exposure,
                        Voilation = c.Voilation,
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            return _usersessionlist;
        }

        /// <summary>
        /// Builds one row per client and contract from the back and current position maps, joined
        /// to the client master for the client's name. Any Segment other than "FO" or "EQ" returns
        /// null.
        /// </summary>
        List<dtFoNetPosition> IRmsService1.GetCombineNetPositionDeltaSegmentdt(string Client, string Segment)
        {
            List<dtFoNetPosition> _dtFoNetPosition = null;
            // Only the two back maps are created here when missing; the current maps are read as
            // they stand.
            if (Variables.cFONETPositiondtrngback == null)
            {
                Variables.cFONETPositiondtrngback = new ConcurrentDictionary<string, FONETPosition>();
            }

            if (Variables.cEQNETPositiondtrngback == null)
            {
                Variables.cEQNETPositiondtrngback = new ConcurrentDictionary<string, EQNETPosition>();
            }
            // Union drops items that compare equal, so an entry found in both the back and current
            // maps is counted once. These lists are built outside the try, so a failure here
            // reaches the caller instead of the log.
            var listcds = Variables.cFONETPositiondtrngback.Values.ToList().Union(Variables.cFONETPositiondtrng.Values.ToList());
            var listeq = Variables.cEQNETPositiondtrngback.Values.ToList().Union(Variables.cEQNETPosition.Values.ToList());
            try
            {
                if (Segment == "FO")
                {
                    // Every matching master entry is joined to the client's positions, and the
                    // client name is part of the grouping key. Quantities, values, MTM, charges
                    // and STT are summed, while Ltp takes the group maximum. For any OptionType
                    // except "FX", DeltaQty weights each row's net quantity by its delta: rows of
                    // 100 at 0.5 and -40 at 0.25 give 50 - 10 = 40. For "FX" it is simply the
                    // summed net quantity.
                    _dtFoNetPosition = Variables.cClientMaster
                     .Where(x => x.Value.ClientCode == Client)
                    .Join(listcds, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml })
                    .GroupBy(c => (new { c.ml.Segment, c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }), (ml => ml.ml), (g, grp) => new dtFoNetPosition
                    {
                        Client = g.Client,
                        Name = g.ClientName,
                        Segment = g.Segment,
                        InstrumentType = g.InstrumentType,
                        Symbol = g.Symbol,
                        ExpiryDate = g.ExpiryDate,
                        OptionType = g.OptionType,
                        StrikePrice = g.StrikePrice,
                        BuyQty = grp.Sum(ml => ml.BuyQty),
                        BuyUnit = grp.Sum(ml => ml.BuyUnit),
                        BuyValue = grp.Sum(ml => ml.BuyValue),
                        SellQty = grp.Sum(ml => ml.SellQty),
                        SellUnit = grp.Sum(ml => ml.SellUnit),
                        SellValue = grp.Sum(ml => ml.SellValue),
                        NetQty = grp.Sum(ml => ml.NetQty),
                        NetUnit = grp.Sum(ml => ml.NetUnit),
                        NetValue = grp.Sum(ml => ml.NetValue),
                        MTM = grp.Sum(ml => ml.MTM),
                        DayMTM = grp.Sum(ml => ml.DayMTM),
                        DayBuyQty = grp.Sum(ml => ml.DayBuyQty),
                        DayBuyValue = grp.Sum(ml => ml.DayBuyValue),
                        DaySellQty = grp.Sum(ml => ml.DaySellQty),
                        DaySellValue = grp.Sum(ml => ml.DaySellValue),
                        DayNetQty = grp.Sum(ml => ml.DayNetQty),
                        DayNetValue = grp.Sum(ml => ml.DayNetValue),
                        DayBuyUnit = grp.Sum(ml => ml.DayBuyUnit),
                        DaySellUnit = grp.Sum(ml => ml.DaySellUnit),
                        DayNetUnit = grp.Sum(ml => ml.DayNetUnit),
                        Ltp = grp.Max(ml => ml.Ltp),
                        DeltaQty = g.OptionType != "FX" ? grp.Sum(ml => (ml.NetQty * ml.Delta)) : grp.Sum(ml => ml.NetQty),
                        Charges = grp.Sum(ml => ml.Charges),
                        STT = grp.Sum(ml => ml.STT)
                    }).ToList();
                }
                else if (Segment == "EQ")
                {
                    // Equity rows are grouped by ISIN. ISINCode fills InstrumentType, ISINName
                    // fills Symbol, and the expiry date, strike, option type and unit fields are
                    // set to fixed values. DeltaQty equals the summed net quantity converted to
                    // decimal, so 30 and -10 give 20.
                    _dtFoNetPosition = Variables.cClientMaster
                   .Where(x => x.Value.ClientCode == Client)
                  .Join(listeq, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml })
                  .GroupBy(c => (new { c.ml.Segment, c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }), (ml => ml.ml), (g, grp) => new dtFoNetPosition
                  {
                      Client = g.Client,
                      Name = g.ClientName,
                      Segment = g.Segment,
                      InstrumentType = g.ISINCode,
                      Symbol = g.ISINName,
                      ExpiryDate = Convert.ToDateTime("01/01/1980"),
                      OptionType = "EQ",
                      StrikePrice = 0,
                      BuyQty = grp.Sum(ml => ml.BuyQty),
                      BuyUnit = 0,
                      BuyValue = grp.Sum(ml => ml.BuyValue),
                      SellQty = grp.Sum(ml => ml.SellQty),
                      SellUnit = 0,
                      SellValue = grp.Sum(ml => ml.SellValue),
                      NetQty = grp.Sum(ml => ml.NetQty),
                      NetUnit = 0,
                      NetValue = grp.Sum(ml => ml.NetValue),
                      MTM = grp.Sum(ml => ml.MTM),
                      Ltp = grp.Max(ml => ml.Ltp),
                      DeltaQty = grp.Sum(ml => (decimal)ml.NetQty),
                      Charges = grp.Sum(ml => ml.ChagesApplicable),
                      STT = grp.Sum(ml => ml.Stt)
                  }).ToList();
                }
            }
            catch (Exception ex)
            {
                // After a failure the method returns null, since the list is only assigned once a
                // query completes.
                LogWriter.WriteLog(this, ex);
            }

            return _dtFoNetPosition;
        }
    }
}
