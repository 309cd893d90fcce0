/*
 * Works out the futures-and-options delivery margin for the client and symbol held in _netpos, and
 * picks a paired scenario loss from a scenario array. CalcFoDeliveryMargin uses the event's
 * position type to choose one of the shared position collections in Variables. It keeps the
 * matching rows and folds them into DeliveryMargin objects, then stores the sum of their Margin
 * values in _nFoDeliveryMargin rather than returning it. _netpos must be set before the call,
 * because every filter reads it. GetPairedLoss takes no part in that path.
 */
using RMS.Global;
using System;
using System.Data;
using System.Linq;

namespace RMS.Reports
{
    public partial class FOMargin
    {
        /// <summary>
        /// Branches on e.PositionType. PS03 uses cFONETPosition and requires segment "NSEFO". EXPOS
        /// uses cFONETPositionExchange, PEAK uses cPFONETPosition and EXPEAK uses
        /// cPFONETPositionExchange. Any other value, null included, falls to cFONETPosition. Every
        /// branch except PS03 matches the segment to _netpos.Segment.
        /// </summary>
        private void CalcFoDeliveryMargin(TradeAddEventArgs e)
        {
            // Every branch overwrites this value, but the reset means an exception thrown inside a
            // query leaves 0 rather than the figure from an earlier trade.
            _nFoDeliveryMargin = 0.0;
            if (e.PositionType == "PS03")
            {
                // AsParallel runs the filter on several threads, and each one reads _netpos while
                // the query runs. The segment test here is fixed to "NSEFO", so it ignores
                // _netpos.Segment.
                var source = Variables.cFONETBFPosition.Values.AsParallel().Where(delegate (FONETPosition F)
                {
                    var deliverable = Math.Abs(F.PotentialDeliverable);
                    var longIntheMoney = F.LongIntheMoney;
                    var segment = F.Segment;
                    var client = F.Client;
                    // A row is kept when the absolute potential deliverable plus the long
                    // in-the-money quantity is nonzero, and its client and symbol match. For
                    // example, PotentialDeliverable -50 with LongIntheMoney 0 gives 50, so the row
                    // is kept.
                    return deliverable + longIntheMoney != 0 && segment == "NSEFO" && client == _netpos.Client && F.Symbol == _netpos.Symbol;
                }).GroupBy((FONETPosition nf) => new { nf.Segment, nf.Client, nf.Symbol }).Select(dl =>
                {
                    // The filter already fixes segment, client and symbol, so every surviving row
                    // shares one key and at most one DeliveryMargin comes out. Quantities are
                    // summed with their signs, so rows of 100 and -40 give PoDeliveryQty 60. Rate
                    // and price take the largest value across the rows.
                    return new DeliveryMargin
                    {
                        Client = dl.Key.Client,
                        Segment = dl.Key.Segment,
                        Symbol = dl.Key.Symbol,
                        PoDeliveryQty = dl.Sum((FONETPosition f) => f.PotentialDeliverable),
                        LonginthemonyQty = dl.Sum((FONETPosition f) => f.LongIntheMoney),
                        MarginRate = dl.Max((FONETPosition f) => f.DeliveryMarginRate),
                        Price = dl.Max((FONETPosition f) => f.SpotLtp)
                    };
                });
                // ToList runs the deferred parallel query. When no row matches, the list is empty
                // and Sum yields 0.
                var dmlist = source.ToList();
                _nFoDeliveryMargin = dmlist.Sum((DeliveryMargin m) => m.Margin);
            }
            else if (e.PositionType == "EXPOS")
            {
                // Same pipeline as the PS03 branch, but over the exchange net-position collection,
                // with the segment taken from _netpos.
                var source = Variables.cFONETPositionExchange.Values.AsParallel().Where(delegate (FONETPosition F)
                {
                    var deliverable = Math.Abs(F.PotentialDeliverable);
                    var longIntheMoney = F.LongIntheMoney;
                    var segment = F.Segment;
                    var client = F.Client;
                    return deliverable + longIntheMoney != 0 && segment == _netpos.Segment && client == _netpos.Client && F.Symbol == _netpos.Symbol;
                }).GroupBy((FONETPosition nf) => new { nf.Segment, nf.Client, nf.Symbol })
                    .Select(dl =>
                    {
                        return new DeliveryMargin
                        {
                            Client = dl.Key.Client,
                            Segment = dl.Key.Segment,
                            Symbol = dl.Key.Symbol,
                            PoDeliveryQty = dl.Sum((FONETPosition f) => f.PotentialDeliverable),
                            LonginthemonyQty = dl.Sum((FONETPosition f) => f.LongIntheMoney),
                            MarginRate = dl.Max((FONETPosition f) => f.DeliveryMarginRate),
                            Price = dl.Max((FONETPosition f) => f.SpotLtp)
                        };
                    });
                var dmlist = source.ToList();
                _nFoDeliveryMargin = dmlist.Sum((DeliveryMargin m) => m.Margin);
            }
            else if (e.PositionType == "PEAK")
            {
                // Same pipeline over the peak position collection, again matching _netpos.Segment.
                var source = Variables.cPFONETPosition.Values.AsParallel().Where(delegate (FONETPosition F)
                {
                    var deliverable = Math.Abs(F.PotentialDeliverable);
                    var longIntheMoney = F.LongIntheMoney;
                    var segment = F.Segment;
                    var client = F.Client;
                    return deliverable + longIntheMoney != 0 && segment == _netpos.Segment && client == _netpos.Client && F.Symbol == _netpos.Symbol;
                }).GroupBy((FONETPosition nf) => new { nf.Segment, nf.Client, nf.Symbol })
                    .Select(dl =>
                    {
                        return new DeliveryMargin
                        {
                            Client = dl.Key.Client,
                            Segment = dl.Key.Segment,
                            Symbol = dl.Key.Symbol,
                            PoDeliveryQty = dl.Sum((FONETPosition f) => f.PotentialDeliverable),
                            LonginthemonyQty = dl.Sum((FONETPosition f) => f.LongIntheMoney),
                            MarginRate = dl.Max((FONETPosition f) => f.DeliveryMarginRate),
                            Price = dl.Max((FONETPosition f) => f.SpotLtp)
                        };
                    });
                var dmlist = source.ToList();
                _nFoDeliveryMargin = dmlist.Sum((DeliveryMargin m) => m.Margin);
            }
            else if (e.PositionType == "EXPEAK")
            {
                // Same pipeline over the exchange peak collection.
                var source = Variables.cPFONETPositionExchange.Values.AsParallel().Where(delegate (FONETPosition F)
                {
                    var deliverable = Math.Abs(F.PotentialDeliverable);
                    var longIntheMoney = F.LongIntheMoney;
                    var segment = F.Segment;
                    var client = F.Client;
                    return deliverable + longIntheMoney != 0 && segment == _netpos.Segment && client == _netpos.Client && F.Symbol == _netpos.Symbol;
                }).GroupBy((FONETPosition nf) => new { nf.Segment, nf.Client, nf.Symbol })
                    .Select(dl =>
                    {
                        return new DeliveryMargin
                        {
                            Client = dl.Key.Client,
                            Segment = dl.Key.Segment,
                            Symbol = dl.Key.Symbol,
                            PoDeliveryQty = dl.Sum((FONETPosition f) => f.PotentialDeliverable),
                            LonginthemonyQty = dl.Sum((FONETPosition f) => f.LongIntheMoney),
                            MarginRate = dl.Max((FONETPosition f) => f.DeliveryMarginRate),
                            Price = dl.Max((FONETPosition f) => f.SpotLtp)
                        };
                    });
                var dmlist = source.ToList();
                _nFoDeliveryMargin = dmlist.Sum((DeliveryMargin m) => m.Margin);
            }
            else
            {
                // Fallback for unrecognised position types. It reads the same collection as PS03
                // but compares against _netpos.Segment instead of the fixed "NSEFO".
                var source = Variables.cFONETPosition.Values.AsParallel().Where(delegate (FONETPosition F)
                {
                    var deliverable = Math.Abs(F.PotentialDeliverable);
                    var longIntheMoney = F.LongIntheMoney;
                    var segment = F.Segment;
                    var client = F.Client;
                    return deliverable + longIntheMoney != 0 && segment == _netpos.Segment && client == _netpos.Client && F.Symbol == _netpos.Symbol;
                }).GroupBy((FONETPosition nf) => new { nf.Segment, nf.Client, nf.Symbol })
                    .Select(dl =>
                    {
                        return new DeliveryMargin
                        {
                            Client = dl.Key.Client,
                            Segment = dl.Key.Segment,
                            Symbol = dl.Key.Symbol,
                            PoDeliveryQty = dl.Sum((FONETPosition f) => f.PotentialDeliverable),
                            LonginthemonyQty = dl.Sum((FONETPosition f) => f.LongIntheMoney),
                            MarginRate = dl.Max((FONETPosition f) => f.DeliveryMarginRate),
                            Price = dl.Max((FONETPosition f) => f.SpotLtp)
                        };
                    });
                var dmlist = source.ToList();
                _nFoDeliveryMargin = dmlist.Sum((DeliveryMargin m) => m.Margin);
            }
        }

        /// <summary>
        /// Returns the loss paired with the worst (highest) scenario in ar: the scenario with the
        /// same price move and the other volatility move. Slots are read as partners: 0↔1, 2↔3,
        /// 4↔5, 6↔7, 8↔9, 10↔11, 12↔13, and 14 and 15 return themselves. Example: ar[3] largest
        /// gives ar[2]. ar must be non-empty, or Max throws; if the maximum sits at index 1 or
        /// more, ar needs at least that many slots plus the partner, or indexing throws. A maximum
        /// beyond index 15 yields 0.
        /// </summary>
        private decimal GetPairedLoss(ref decimal[] ar)
        {
            // Each test below recomputes ar.Max() and Array.IndexOf, so a maximum at slot 15 scans
            // the array up to sixteen times. The array is passed by ref but is neither reassigned
            // nor changed here. IndexOf returns the first matching slot, so ties go to the lowest
            // index. If ar[2] and ar[5] both hold the top value 9, index 2 wins and ar[3] is
            // returned.
            if (Array.IndexOf(ar, ar.Max()) == 0)
            {
                return ar[1];
            }
            if (Array.IndexOf(ar, ar.Max()) == 1)
            {
                return ar[0];
            }
            if (Array.IndexOf(ar, ar.Max()) == 2)
            {
                return ar[3];
            }
            if (Array.IndexOf(ar, ar.Max()) == 3)
            {
                return ar[2];
            }
            if (Array.IndexOf(ar, ar.Max()) == 4)
            {
                return ar[5];
            }
            if (Array.IndexOf(ar, ar.Max()) == 5)
            {
                return ar[4];
            }
            if (Array.IndexOf(ar, ar.Max()) == 6)
            {
                return ar[7];
            }
            if (Array.IndexOf(ar, ar.Max()) == 7)
            {
                return ar[6];
            }
            if (Array.IndexOf(ar, ar.Max()) == 8)
            {
                return ar[9];
            }
            if (Array.IndexOf(ar, ar.Max()) == 9)
            {
                return ar[8];
            }
            if (Array.IndexOf(ar, ar.Max()) == 10)
            {
                return ar[11];
            }
            if (Array.IndexOf(ar, ar.Max()) == 11)
            {
                return ar[10];
            }
            if (Array.IndexOf(ar, ar.Max()) == 12)
            {
                return ar[13];
            }
            if (Array.IndexOf(ar, ar.Max()) == 13)
            {
                return ar[12];
            }
            // For slots 14 and 15 the returned value is the maximum itself, so the result equals
            // ar.Max().
            if (Array.IndexOf(ar, ar.Max()) == 14)
            {
                return ar[14];
            }
            if (Array.IndexOf(ar, ar.Max()) == 15)
            {
                return ar[15];
            }
            // Reached only when the first occurrence of the maximum sits at index 16 or higher.
            return 0.00m;
        }
    }
}
