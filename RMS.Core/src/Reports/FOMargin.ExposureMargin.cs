/*
 * Computes a client's exposure margin for one symbol in the current segment and collects add-on
 * charges (add, special, tender, delivery and Elm) into instance fields shared with the rest of
 * the partial class. Futures legs for the client and symbol come from one of four global position
 * stores, chosen by the event's position type, and are ordered by expiry. Adjacent opposite-signed
 * legs are then netted so that offsetting calendar legs are charged as spreads and the rest as
 * outright. Short options from the same store add an option component, and the three components
 * are summed into _nExposureMargin and copied to _nspancalcexp.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Masters.RPF;
using RMS.Trades;

namespace RMS.Reports
{
    public partial class FOMargin
    {
        /// <summary>
        /// Nothing is returned; every figure is written to instance fields. All percentages come
        /// from _cMarginParam, or from contract rows that may replace it while the futures loop
        /// runs.
        /// </summary>
        private void CalcExposureMargin(TradeAddEventArgs e)
        {
            decimal exposureMargin = 0;
            Dictionary<string, RPFMaster> cSegRF = null;
            RPFMaster cRisk = null;
            FutureInfo cFuture = null;
            decimal nLongPrice = 0, nShortPrice = 0, nTotalLong = 0, nTotalShort = 0, nLongQty = 0, nShortQty = 0;
            List<decimal> longQty, futPrices, lots, spreadsQty;
            int j = 0;
            // These accumulators are reset first because both loops below only add to them with
            // +=. Without the reset, a second call would stack on the previous call's totals.
            _nAdd_pre_ExpiryMargin = 0;
            _nAddLongMargin = 0;
            _nAddShortMargin = 0;
            _nSpanMargin = 0;
            _nDeliveryMargin = 0;
            _nSplShortMargin = 0;
            _nSplLongMargin = 0;
            _nTenderMargin = 0;
            _Elm_short = 0;
            _Elm_long = 0;
            try
            {
                // GetMarginParam runs first, and its outcome is checked only through
                // _cMarginParam.
                GetMarginParam();
                // With no parameter row nothing can be priced, so every output is zeroed and the
                // method returns before any position store is read. _Elm_long and _Elm_short were
                // already zeroed on entry.
                if (_cMarginParam == null)
                {
                    _nSpreadMargin = 0;
                    _nNonSpreadMargin = 0;
                    _nOptionMargin = 0;
                    _nExposureMargin = 0;
                    _nAdd_pre_ExpiryMargin = 0;
                    _nAddLongMargin = 0;
                    _nAddShortMargin = 0;
                    _nSpanMargin = 0;
                    _nSplLongMargin = 0;
                    _nDeliveryMargin = 0;
                    _nTenderMargin = 0;
                    _nSplShortMargin = 0;
                    _nSplLongMargin = 0;
                    return;
                }
                // cRiskParamFile is keyed by segment and then by symbol. The RPFMaster found
                // supplies per-expiry futures prices (cFutureInfo) and the underlying price used
                // for options. A miss at either level sets only _nExposureMargin to 0 and returns.
                if (!Global.Variables.cRiskParamFile.TryGetValue(Segment, out cSegRF))
                {
                    _nExposureMargin = 0;
                    return;
                }

                if (!cSegRF.TryGetValue(_netpos.Symbol, out cRisk))
                {
                    _nExposureMargin = 0;
                    return;
                }
                List<FONETPosition> cPositionList = null;

                // "EXPOS" reads cFONETPositionExchange, "PEAK" cPFONETPosition, "EXPEAK"
                // cPFONETPositionExchange, and any other value cFONETPosition. Each query keeps
                // this symbol, segment and client with InstrumentType starting "FUT", sorted by
                // ExpiryDate ascending, so index 0 below is the nearest expiry and the pairing
                // loop depends on that order.
                if (e.PositionType == "EXPOS")
                {
                    cPositionList = Global.Variables.cFONETPositionExchange
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Segment == Segment &&
                                rec.Value.Client == _client.ClientCode &&
                                rec.Value.InstrumentType.Substring(0, 3) == "FUT")
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else if (e.PositionType == "PEAK")
                {
                    cPositionList = Global.Variables.cPFONETPosition
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Segment == Segment &&
                                rec.Value.Client == _client.ClientCode &&
                                rec.Value.InstrumentType.Substring(0, 3) == "FUT")
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else if (e.PositionType == "EXPEAK")
                {
                    cPositionList = Global.Variables.cPFONETPositionExchange
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Segment == Segment &&
                                rec.Value.Client == _client.ClientCode &&
                                rec.Value.InstrumentType.Substring(0, 3) == "FUT")
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else
                {
                    cPositionList = Global.Variables.cFONETPosition
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Segment == Segment &&
                                rec.Value.Client == _client.ClientCode &&
                                rec.Value.InstrumentType.Substring(0, 3) == "FUT")
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }

                // longQty holds each leg's signed NetQty, negative for shorts despite its name,
                // and futPrices holds that leg's price at the same index. These lists, plus lots
                // for NCDEX, must stay index-aligned, which is why every removal below is applied
                // to each of them.
                longQty = new List<decimal>();
                futPrices = new List<decimal>();
                lots = new List<decimal>();
                spreadsQty = new List<decimal>();
                j = 0;
                foreach (FONETPosition cPosition in cPositionList)
                {
                    // The price comes from the risk file's futures entry for the expiry date. If
                    // that expiry is absent, a FutureInfo is built from the position's BfRate so
                    // the leg can still be valued.
                    if (!cRisk.cFutureInfo.TryGetValue(cPosition.ExpiryDate.Date, out cFuture))
                    {
                        cFuture = new FutureInfo();
                        cFuture.Price = Convert.ToDecimal(cPosition.BfRate);
                        cFuture.ExpiryDate = cPosition.ExpiryDate.Date;
                    }

                    // A contract row keyed by symbol plus expiry in ddMMyyyy form replaces
                    // _cMarginParam when present. It is not restored afterwards, so later legs
                    // without their own row, and the spread and option formulas after the loop,
                    // use the last matched contract's percentages.
                    if ((cPosition.Segment == "NCDEX" || cPosition.Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM") &&
                        _cMarginTable.ContainsKey(cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")))
                        _cMarginParam = _cMarginTable[cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")];

                    // Quantity and price are appended before the try block. A leg whose margin
                    // arithmetic throws therefore still takes part in spread pairing.
                    longQty.Add(Convert.ToDecimal(cPosition.NetQty));

                    if (cFuture == null)
                    {
                        futPrices.Add(0);
                    }
                    else
                    {
                        futPrices.Add(cFuture.Price);
                    }

                    j++;
                    try
                    {
                        // lots is filled only for NCDEX. For other segments it stays empty, and
                        // the pairing loop's Count != 0 guards skip it.
                        if (Segment == "NCDEX")
                        {
                            lots.Add(_cMarginParam.nADD_MGN_LONG);
                        }
                        // Only NetQty > 0 counts as long. Zero and negative legs take the short
                        // branch, where Math.Abs keeps the charges non-negative and a zero leg
                        // adds nothing. As a result, nTotalShort accumulates a negative sum.
                        if (cPosition.NetQty > 0)
                        {
                            nTotalLong += Convert.ToDecimal(cPosition.NetQty);
                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                            {
                                // For MCX, BSECOM and NSECOM each charge is quantity ×
                                // Comultiplier × LotSize × price × percent / 100. Example: NetQty
                                // 2, Comultiplier 10, LotSize 1, price 5000 and nElm_long 1 give 2
                                // × 10 × 1 × 5000 × 1 / 100 = 1000.
                                _Elm_long += (Convert.ToDecimal(cPosition.NetQty) * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * cFuture.Price * _cMarginParam.nElm_long) / 100;
                                _nAddLongMargin += (Convert.ToDecimal(cPosition.NetQty) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * _cMarginParam.nADD_MGN_LONG) / 100;
                                _nSplLongMargin += (Convert.ToDecimal(cPosition.NetQty) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * _cMarginParam.nSPL_CASH_LONG) / 100;
                            }
                            else if (Segment == "NCDEX")
                            {
                                // NCDEX charges leave out LotSize and divide the percent by 100
                                // first. Example: NetQty 2, price 5000, Comultiplier 10 and
                                // nADD_MGN_LONG 4 give 2 × 5000 × 10 × 0.04 = 4000.
                                _nAddLongMargin += Convert.ToDecimal(cPosition.NetQty) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * (_cMarginParam.nADD_MGN_LONG / 100);
                                _nSplLongMargin += Convert.ToDecimal(cPosition.NetQty) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * (_cMarginParam.nSPL_CASH_LONG / 100);
                            }
                        }
                        else
                        {
                            nTotalShort += Convert.ToDecimal(cPosition.NetQty);
                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                            {
                                _nAddShortMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * _cMarginParam.nADD_MGN_SHORT / 100;
                                _nSplShortMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * _cMarginParam.nSPL_CASH_SHORT / 100;
                                _Elm_short += (Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * cFuture.Price * _cMarginParam.nElm_short) / 100;
                            }
                            else if (Segment == "NCDEX")
                            {
                                _nAddShortMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * (_cMarginParam.nADD_MGN_SHORT / 100);
                                _nSplShortMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price * Convert.ToDecimal(cPosition.Comultiplier) * (_cMarginParam.nSPL_CASH_SHORT / 100);
                            }
                        }

                        if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                        {
                            // Tender and delivery apply to both sides on absolute quantity. The
                            // tender rate is nADD_MGN_PREEXPIRY plus nTENDER_MGN, so 1 and 2
                            // percent on a leg worth 100000 add 3000.
                            _nTenderMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price *
                                           Convert.ToDecimal(cPosition.Comultiplier) *
                                           Convert.ToDecimal(cPosition.LotSize) *
                                           (_cMarginParam.nADD_MGN_PREEXPIRY + _cMarginParam.nTENDER_MGN) / 100;

                            _nDeliveryMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * Convert.ToDecimal(cPosition.Comultiplier) * Convert.ToDecimal(cPosition.LotSize) * cFuture.Price * _cMarginParam.nDELLIVERY_MGN / 100;
                        }
                        else if (Segment == "NCDEX")
                        {
                            _nTenderMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * cFuture.Price *
                                           Convert.ToDecimal(cPosition.Comultiplier) *
                                           (_cMarginParam.nADD_MGN_PREEXPIRY + _cMarginParam.nTENDER_MGN) / 100;
                            _nDeliveryMargin += Math.Abs(Convert.ToDecimal(cPosition.NetQty)) * Convert.ToDecimal(cPosition.Comultiplier) * cFuture.Price * _cMarginParam.nDELLIVERY_MGN / 100;
                        }

                        // MCX CRUDEOIL legs also add a fixed amount per lot, taken from spmargin
                        // under the same symbol plus ddMMyyyy key. Longs add to _nAddLongMargin
                        // and shorts to _nAddShortMargin, and a contract with no entry adds
                        // nothing.
                        if ((Segment == "MCX") && cPosition.Symbol == "CRUDEOIL")
                        {
                            if (cPosition.NetQty > 0)
                            {
                                if (Global.Variables.spmargin.ContainsKey(cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")))
                                    _nAddLongMargin += Convert.ToDecimal(cPosition.NetQty * Global.Variables.spmargin[cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")].Rateperlot);
                            }
                            else
                            {
                                if (Global.Variables.spmargin.ContainsKey(cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")))
                                    _nAddShortMargin += Convert.ToDecimal(Math.Abs(cPosition.NetQty) * Global.Variables.spmargin[cPosition.Symbol + cPosition.ExpiryDate.ToString("ddMMyyyy")].Rateperlot);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure in one leg is logged and the loop moves on. The accumulators
                        // keep whatever that leg added before the exception.
                        Logs.LogWriter.Log(exception);
                    }
                }

                if (nTotalLong == 0 && nTotalShort == 0)
                {
                    _nExposureMargin = 0;
                }

                // The number of passes is fixed at the starting leg count. A merge can make two
                // opposite legs adjacent behind the current scan position, and a later pass is
                // needed to catch them.
                j = longQty.Count;
                for (int i = j; i > 0; i--)
                {
                    // Count is re-read on every step, so removals shorten the scan. Example with
                    // quantities -2, 3, -1: the first pass merges -2 and 3 into 1, leaving 1 and
                    // -1, and then ends. The second pass pairs 1 with -1 and leaves nothing
                    // unpaired.
                    for (int k = 0; k < longQty.Count - 1; k++)
                    {
                        nLongQty = longQty[k];
                        nShortQty = longQty[k + 1];
                        nLongPrice = futPrices[k];
                        nShortPrice = futPrices[k + 1];
                        try
                        {
                            // A pair that is not of opposite sign, or that has a zero leg, is not
                            // a spread. Such legs are left in place for the outright charge.
                            if (nLongQty > 0 && nShortQty > 0) // eg. 1 and 1
                            {
                                continue;
                            }
                            if (nLongQty < 0 && nShortQty < 0) // eg. -1 and -1
                            {
                                continue;
                            }
                            if (nLongQty == 0 || nShortQty == 0)
                            {
                                continue;
                            }
                            if (nLongQty == nShortQty)
                            {
                                continue;
                            }
                            // Equal and opposite legs offset fully. The spread value is the
                            // matched quantity at the later leg's price, and NCDEX also adds the
                            // earlier leg's value. Removing index k twice drops both legs, because
                            // the first removal shifts the later leg down to k.
                            if (Math.Abs(nLongQty) == Math.Abs(nShortQty))
                            {
                                if (Segment == "NCDEX")
                                {
                                    spreadsQty.Add(Math.Abs(nLongQty) * nShortPrice);
                                    spreadsQty.Add(Math.Abs(nLongQty) * nLongPrice);
                                }
                                else spreadsQty.Add(Math.Abs(nLongQty) * nShortPrice);

                                nLongQty = 0;
                                nShortQty = 0;
                                if (longQty != null)
                                    if (longQty.Count != 0)
                                        if (longQty.Count >= k)
                                            longQty.RemoveAt(k);
                                if (futPrices != null)
                                    if (futPrices.Count != 0)
                                        if (futPrices.Count >= k)
                                            futPrices.RemoveAt(k);
                                if (lots != null)
                                    if (lots.Count != 0)
                                        if (lots.Count >= k)
                                            lots.RemoveAt(k);

                                if (longQty != null)
                                    if (longQty.Count != 0)
                                        if (longQty.Count >= k)
                                            longQty.RemoveAt(k);
                                if (futPrices != null)
                                    if (futPrices.Count != 0)
                                        if (futPrices.Count >= k)
                                            futPrices.RemoveAt(k);
                                if (lots != null)
                                    if (lots.Count != 0)
                                        if (lots.Count >= k)
                                            lots.RemoveAt(k);

                                continue;
                            }
                            // The earlier leg is larger here. The later leg's whole size is
                            // matched, the earlier slot keeps the signed remainder at its own
                            // price, and the later leg is removed. Example: 5 at 100 against -3 at
                            // 110 adds 3 × 110 = 330 to spreadsQty and leaves 2 at 100.
                            if (Math.Abs(nLongQty) > Math.Abs(nShortQty))
                            {
                                if (Segment == "NCDEX")
                                {
                                    spreadsQty.Add(Math.Abs(nShortQty) * nShortPrice);
                                    spreadsQty.Add(Math.Abs(nShortQty) * nLongPrice);
                                }
                                else spreadsQty.Add(Math.Abs(nShortQty) * nShortPrice);

                                longQty[k] = nLongQty + nShortQty;
                                nShortQty = 0;
                                if (longQty != null)
                                    if (longQty.Count != 0)
                                        if (longQty.Count > k + 1)
                                            longQty.RemoveAt(k + 1);

                                if (futPrices != null)
                                    if (futPrices.Count != 0)
                                        if (futPrices.Count > k + 1)
                                            futPrices.RemoveAt(k + 1);

                                if (lots != null)
                                    if (lots.Count != 0)
                                        if (lots.Count >= k + 1)
                                            lots.RemoveAt(k + 1);
                                continue;
                            }
                            // The later leg is larger here. The earlier leg's size is matched, the
                            // remainder goes into the later slot at the later price, and the
                            // earlier leg is removed. The remainder can then pair with the leg
                            // after it.
                            if (Math.Abs(nLongQty) < Math.Abs(nShortQty))
                            {
                                if (Segment == "NCDEX")
                                {
                                    spreadsQty.Add(Math.Abs(nLongQty) * nShortPrice);
                                    spreadsQty.Add(Math.Abs(nLongQty) * nLongPrice);
                                }
                                else spreadsQty.Add(Math.Abs(nLongQty) * nShortPrice);

                                longQty[k + 1] = nShortQty + nLongQty;
                                nLongQty = 0;
                                if (longQty != null)
                                    if (longQty.Count != 0)
                                        if (longQty.Count > k + 1)
                                            longQty.RemoveAt(k);

                                if (futPrices != null)
                                    if (futPrices.Count != 0)
                                        if (futPrices.Count > k + 1)
                                            futPrices.RemoveAt(k);

                                if (lots != null)
                                    if (lots.Count != 0)
                                        if (lots.Count >= k)
                                            lots.RemoveAt(k);
                            }
                        }
                        catch (Exception exception)
                        {
                            Logs.LogWriter.Log(exception);
                        }
                    }
                }

                //Reset Hedge Margin.
                exposureMargin = 0;
                // Segments not in this list value spreads and outright legs with nEXP_MGN alone.
                if (!(Segment == "NSECD" || Segment == "MCXCD" || Segment == "MCX" || Segment == "BSECD" || Segment == "NCDEX" || Segment == "BSECOM" || Segment == "NSECOM"))
                {
                    foreach (decimal nHedgeMargin in spreadsQty)
                    {
                        exposureMargin = exposureMargin + nHedgeMargin;
                    }


                    // The spread value is charged at nEXP_MGN and then divided by the segment's
                    // SpreadBefifit, or by 3 when that is zero, which also avoids division by
                    // zero. Example: 330 at 3 gives 9.9, and 9.9 / 3 = 3.3.
                    if (_cSegInfo.SpreadBefifit == 0.00m)
                    {
                        _nSpreadMargin = ((exposureMargin * (_cMarginParam.nEXP_MGN / 100)) / 3);
                    }
                    else
                    {
                        _nSpreadMargin = ((exposureMargin * (_cMarginParam.nEXP_MGN / 100)) / _cSegInfo.SpreadBefifit);
                    }
                    exposureMargin = 0;
                    // Legs left in longQty are charged outright at absolute quantity times price.
                    // Example: 2 at 100 and 2 at 120 give 440, which is 13.2 at 3.
                    for (int m = 0; m < longQty.Count; m++)
                    {
                        nLongQty = longQty[m];
                        nLongPrice = futPrices[m];
                        exposureMargin = exposureMargin + (Math.Abs(nLongQty) * nLongPrice);
                    }
                    _nNonSpreadMargin = (exposureMargin * (_cMarginParam.nEXP_MGN / 100));
                }
                else
                {
                    // Here the nearest-expiry leg's Comultiplier and LotSize are applied to the
                    // summed values of every leg. With no futures legs, neither the spread field
                    // nor the non-spread field is assigned in this call.
                    FONETPosition objPosition = cPositionList.FirstOrDefault();
                    if (objPosition != null)
                    {
                        foreach (decimal nHedgeMargin in spreadsQty)
                        {
                            exposureMargin = exposureMargin + nHedgeMargin;
                        }
                        if (Segment == "NCDEX")
                        {
                            // NCDEX uses nEXP_MGN × Comultiplier / 100. The other listed segments
                            // use nINIT_MARGIN × Comultiplier × LotSize / 100 and divide by 3.
                            // Example: 330 with nINIT_MARGIN 5, Comultiplier 10 and LotSize 1
                            // gives 330 × 5 × 10 × 0.01 / 3 = 55.
                            _nSpreadMargin = exposureMargin * _cMarginParam.nEXP_MGN * Convert.ToDecimal(objPosition.Comultiplier) * (Convert.ToDecimal(1) / 100);
                        }
                        else
                            _nSpreadMargin = exposureMargin * _cMarginParam.nINIT_MARGIN * Convert.ToDecimal(objPosition.Comultiplier) * (Convert.ToDecimal(objPosition.LotSize) / 100) / 3;
                        exposureMargin = 0;

                        for (int m = 0; m < longQty.Count; m++)
                        {
                            nLongQty = longQty[m];
                            nLongPrice = futPrices[m];
                            exposureMargin = exposureMargin + (Math.Abs(nLongQty) * nLongPrice);
                        }
                        // Each branch charges the outright part at the same rate as its spread
                        // part, but without the division by 3.
                        if (Segment == "NCDEX")
                        {
                            _nNonSpreadMargin = (exposureMargin * _cMarginParam.nEXP_MGN * (Convert.ToDecimal(objPosition.Comultiplier)*Convert.ToDecimal(1)/100));
                        }
                        else
                            _nNonSpreadMargin = (exposureMargin * _cMarginParam.nINIT_MARGIN * (Convert.ToDecimal(objPosition.Comultiplier) * (Convert.ToDecimal(objPosition.LotSize) / 100)));
                    }
                }
                // This query uses the same store choice but keeps only short options, meaning
                // InstrumentType starting "OPT" and NetQty < 0. Long options never enter the
                // option component.
                List<FONETPosition> cPositionList2 = null;
                if (e.PositionType == "EXPOS")
                {
                    cPositionList2 = Global.Variables.cFONETPositionExchange
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Client == _client.ClientCode &&
                                rec.Value.Segment == Segment && rec.Value.InstrumentType.Substring(0, 3) == "OPT" &&
                                rec.Value.NetQty < 0)
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else if (e.PositionType == "EXPEAK")
                {
                    cPositionList2 = Global.Variables.cPFONETPositionExchange
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Client == _client.ClientCode &&
                                rec.Value.Segment == Segment && rec.Value.InstrumentType.Substring(0, 3) == "OPT" &&
                                rec.Value.NetQty < 0)
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else if (e.PositionType == "PEAK")
                {
                    cPositionList2 = Global.Variables.cPFONETPosition
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Client == _client.ClientCode &&
                                rec.Value.Segment == Segment && rec.Value.InstrumentType.Substring(0, 3) == "OPT" &&
                                rec.Value.NetQty < 0)
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                else
                {
                    cPositionList2 = Global.Variables.cFONETPosition
                        .AsParallel().Where(
                            rec =>
                                rec.Value.Symbol == _netpos.Symbol && rec.Value.Client == _client.ClientCode &&
                                rec.Value.Segment == Segment && rec.Value.InstrumentType.Substring(0, 3) == "OPT" &&
                                rec.Value.NetQty < 0)
                        .OrderBy(rec => rec.Value.ExpiryDate)
                        .Select(rec => rec.Value)
                        .ToList();
                }
                // The accumulator is reused for the option value, so it is cleared of the outright
                // futures total first.
                exposureMargin = 0;
                //Option Margin
                if (!(Segment == "NSECD" || Segment == "MCXCD" || Segment == "MCX" || Segment == "BSECD" || Segment == "NCDEX" || Segment == "BSECOM" || Segment == "NSECOM"))
                {
                    foreach (FONETPosition fonetPosition in cPositionList2)
                    {
                        // Each short option starts from the _cMarginParam rate. An exact contract
                        // row (symbol, ddMMyyyy expiry, strike formatted 0.00, trimmed OptionType)
                        // overrides it, and failing that, the row with the literal "0.00CE"
                        // suffix. Both lookups write into the _oMarginParam field.
                        decimal max = _cMarginParam.nEXP_MGN / 100;
                        if (_cMarginTable.TryGetValue(
                            fonetPosition.Symbol + fonetPosition.ExpiryDate.ToString("ddMMyyyy") +
                            fonetPosition.StrikePrice.ToString("0.00") + fonetPosition.OptionType.Trim(),
                            out _oMarginParam))
                        {
                            max = _oMarginParam.nEXP_MGN / 100;
                        }
                        else if (
                            _cMarginTable.TryGetValue(
                                fonetPosition.Symbol + fonetPosition.ExpiryDate.ToString("ddMMyyyy") + "0.00CE", out _oMarginParam))
                        {
                            max = _oMarginParam.nEXP_MGN / 100;
                        }

                        // Options are valued on the underlying price, not the premium. Example: a
                        // short of 50 with underlying 200 at 3 adds 50 × 200 × 0.03 = 300.
                        exposureMargin = exposureMargin +
                                         (Convert.ToDecimal(Math.Abs(fonetPosition.NetQty)) * cRisk.cUnderLayingInfo.UnderlayingPrice) * max;
                    }
                    _nOptionMargin = exposureMargin;
                    _nExposureMargin = _nSpreadMargin + _nNonSpreadMargin + _nOptionMargin;
                }
                else
                {
                    FONETPosition objPosition = cPositionList2.FirstOrDefault();
                    if (objPosition != null)
                    {
                        // Here the option value is first summed as |NetQty| × underlying price.
                        // The rate and multipliers are applied once after the loop, using the
                        // first option leg's LotSize and Comultiplier.
                        foreach (FONETPosition fonetPosition in cPositionList2)
                        {
                            exposureMargin = exposureMargin +
                                             (Convert.ToDecimal(Math.Abs(fonetPosition.NetQty)) * cRisk.cUnderLayingInfo.UnderlayingPrice);
                            try
                            {
                                // MCX, BSECOM and NSECOM options also feed the Elm and CRUDEOIL
                                // add-ons. They are priced at the futures entry for their expiry,
                                // or at the first entry in cFutureInfo when that expiry is
                                // missing. Because only NetQty < 0 legs are listed, the Elm charge
                                // lands in _Elm_short, and a failing leg is logged and skipped.
                                if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                {
                                    if (!cRisk.cFutureInfo.TryGetValue(fonetPosition.ExpiryDate.Date, out cFuture))
                                    {
                                        try
                                        {
                                            cFuture = cRisk.cFutureInfo.Values.FirstOrDefault();
                                        }
                                        catch (Exception)
                                        {
                                            cFuture = new FutureInfo();
                                            cFuture.Price = Convert.ToDecimal(fonetPosition.BfRate);
                                            cFuture.ExpiryDate = fonetPosition.ExpiryDate.Date;
                                        }
                                    }

                                    if (fonetPosition.NetQty > 0)
                                    {
                                        _Elm_long += (Convert.ToDecimal(fonetPosition.NetQty) * Convert.ToDecimal(fonetPosition.Comultiplier) * Convert.ToDecimal(fonetPosition.LotSize) * cFuture.Price * _cMarginParam.nElm_long) / 100;
                                    }
                                    else
                                    {
                                        _Elm_short += (Math.Abs(Convert.ToDecimal(fonetPosition.NetQty)) * Convert.ToDecimal(fonetPosition.Comultiplier) * Convert.ToDecimal(fonetPosition.LotSize) * cFuture.Price * _cMarginParam.nElm_short) /
                                            100;
                                    }

                                    if (fonetPosition.Symbol == "CRUDEOIL")
                                    {
                                        if (Global.Variables.spmargin.ContainsKey(fonetPosition.Symbol + fonetPosition.ExpiryDate.ToString("ddMMyyyy")))
                                            _nAddShortMargin += Convert.ToDecimal(Math.Abs(fonetPosition.NetQty) * Global.Variables.spmargin[fonetPosition.Symbol + fonetPosition.ExpiryDate.ToString("ddMMyyyy")].Rateperlot);
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                Logs.LogWriter.WriteLog(this,exception);
                            }
                        }
                        // NCDEX applies nEXP_MGN × Comultiplier / 100, and NSECD, BSECD and MCXCD
                        // also multiply by LotSize. MCX, BSECOM and NSECOM apply nINIT_MARGIN ×
                        // LotSize × Comultiplier / 100.
                        if (Segment == "NCDEX")
                        {
                            _nOptionMargin = exposureMargin * _cMarginParam.nEXP_MGN * (Convert.ToDecimal(objPosition.Comultiplier)/100);
                        }
                        else if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD")
                        {
                            _nOptionMargin = exposureMargin * _cMarginParam.nEXP_MGN * (Convert.ToDecimal(objPosition.LotSize) * Convert.ToDecimal(objPosition.Comultiplier) / 100);
                        }
                        else
                        {
                            _nOptionMargin = exposureMargin * _cMarginParam.nINIT_MARGIN *
                                                     (Convert.ToDecimal(objPosition.LotSize) * Convert.ToDecimal(objPosition.Comultiplier) / 100);
                        }
                    }
                    else
                    {
                        // With no short options the option component is zero, while the spread and
                        // non-spread values still flow into the total.
                        _nOptionMargin = 0;
                    }
                    _nExposureMargin = _nSpreadMargin + _nNonSpreadMargin + _nOptionMargin;
                }
                _nspancalcexp = 0;
                // _nspancalcexp repeats the final exposure figure and is cleared with the rest if
                // anything throws.
                _nspancalcexp = _nExposureMargin;
            }
            catch (Exception exception)
            {
                // Any failure here is logged, and the exposure and component fields are zeroed.
                _nSpreadMargin = 0;
                _nNonSpreadMargin = 0;
                _nOptionMargin = 0;
                _nExposureMargin = 0;
                _nspancalcexp = 0;
                _nAdd_pre_ExpiryMargin = 0;
                _nAddLongMargin = 0;
                _nAddShortMargin = 0;
                _nSpanMargin = 0;
                _nDeliveryMargin = 0;
                _nSplShortMargin = 0;
                _nSplLongMargin = 0;
                _nTenderMargin = 0;
                _Elm_short = 0;
                _Elm_long = 0;
                Logs.LogWriter.WriteLog(this,exception);
            }
            finally
            {
                futPrices = null;
                longQty = null;
                spreadsQty = null;
            }
        }
    }
}
