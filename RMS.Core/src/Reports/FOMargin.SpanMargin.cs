/*
 * Computes the span margin for one client and symbol in one segment. It picks the client's open
 * positions from one of several position dictionaries, chosen by the event's position type, and
 * adds each position's 16 scenario values weighted by its net quantity. It then nets per-expiry
 * deltas across neighbouring expiries to build a spread charge, and separately sums a charge on
 * short option quantities using the symbol's SomTires rate. The segment decides how the scan,
 * spread and short-option figures combine into _nSpanMargin, _nScan and the related instance
 * fields. Option deltas are written back into Variables.cFONETPosition along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Masters.RPF;


namespace RMS.Reports
{
    public partial class FOMargin
    {
        /// <summary>
        /// Works only through instance fields (Segment, _netpos, _client and the margin results)
        /// and the shared Variables collections. Nothing is returned, and e supplies only the
        /// PositionType code that selects which position dictionary is read.
        /// </summary>
        private void CalcSpanMargin(TradeAddEventArgs e)
        {
            Dictionary<string, RPFMaster> cRiskParamFile;
            RPFMaster objRiskParam;
            FutureInfo objfuture = null;
            OptionInfo objOption = null;
            ScanArray objScan = null;
            SpreadLag objSpreadLag = null;
            decimal dteurodelt = 0;
            decimal dusdinrdelt = 0;
            DateTime dt1;
            DateTime dt2;
            decimal nSpreadIncdecLimit = 0;
            decimal diff;
            List<DateTime> lstAl;
            List<decimal> lstDelt;

            // Collects one tmpDelta for each position whose delta is non-zero. It is later grouped
            // by expiry to form the spread legs.
            List<tmpDelta> v = new List<tmpDelta>();
            // Holds the 16 scenario totals for MCX and DGCX futures expiring after InterTire,
            // built from absolute quantities. All other positions go into tmpScanCur, so tmpScan
            // stays all zero for other segments.
            decimal[] tmpScan = new decimal[16];
            decimal[] tmpScanCur = new decimal[16];
            List<decimal> lstSpreadvalue = null;
            decimal nSpreadMargin = 0;
            decimal nDelta = 0;
            int ncurCount = 0;
            int ncount = 0;
            tmpDelta dtList = null;
            decimal ttoal = 0;
            // Only these three risk fields are reset up front. Other result fields keep earlier
            // values unless a branch below assigns them.
            _TimeRisk = 0;
            _FuturePriceRisk = 0;
            _PairedLoss = 0;


            try
            {


                // A missing segment or symbol in the risk parameter file stops the calculation.
                // The margin fields keep whatever values they held before, apart from the
                // fields reset here.
                if (!Variables.cRiskParamFile.TryGetValue(Segment, out cRiskParamFile))
                { _nSpanMargin = 0; return; }
                // A missing symbol also zeroes the exposure margin and the scan figure.
                if (!cRiskParamFile.TryGetValue(_netpos.Symbol, out objRiskParam))
                { _nExposureMargin = 0; _nSpanMargin = 0; _nScan = 0; return; }

                if (!cRiskParamFile.TryGetValue(_netpos.Symbol, out objRiskParam))
                { _nExposureMargin = 0; return; }
                List<FONETPosition> lstCon = new List<FONETPosition>();
                // Each branch applies the same filter (symbol, client, segment, non-zero NetQty)
                // to a different dictionary, and any unmatched PositionType falls back to
                // cFONETPosition. The sort by expiry matters later: grouping keeps first-seen
                // order, so the expiry list comes out ascending, and spreads pair neighbouring
                // expiries.
                if (e.PositionType == "PS03")
                {
                    lstCon = (from rec in Variables.cFONETBFPosition.AsParallel()
                              where rec.Value.Symbol == _netpos.Symbol
                              && rec.Value.Client == _client.ClientCode
                              && rec.Value.Segment == Segment
                              && rec.Value.NetQty != 0
                              orderby rec.Value.ExpiryDate, rec.Value.InstrumentType, rec.Value.Symbol
                              select rec.Value).ToList();
                }
                else if (e.PositionType == "EXPOS")
                {
                    lstCon = (from rec in Variables.cFONETPositionExchange.AsParallel()
                              where rec.Value.Symbol == _netpos.Symbol
                              && rec.Value.Client == _client.ClientCode
                              && rec.Value.Segment == Segment
                              && rec.Value.NetQty != 0
                              orderby rec.Value.ExpiryDate, rec.Value.InstrumentType, rec.Value.Symbol
                              select rec.Value).ToList();

                }
                else if (e.PositionType == "PEAK")
                {
                    lstCon = (from rec in Variables.cPFONETPosition.AsParallel()
                              where rec.Value.Symbol == _netpos.Symbol
                              && rec.Value.Client == _client.ClientCode
                              && rec.Value.Segment == Segment
                              && rec.Value.NetQty != 0
                              orderby rec.Value.ExpiryDate, rec.Value.InstrumentType, rec.Value.Symbol
                              select rec.Value).ToList();
                }
                else if (e.PositionType == "EXPEAK")
                {
                    lstCon = (from rec in Variables.cPFONETPositionExchange.AsParallel()
                              where rec.Value.Symbol == _netpos.Symbol
                              && rec.Value.Client == _client.ClientCode
                              && rec.Value.Segment == Segment
                              && rec.Value.NetQty != 0
                              orderby rec.Value.ExpiryDate, rec.Value.InstrumentType, rec.Value.Symbol
                              select rec.Value).ToList();
                }
                else
                {
                    lstCon = (from rec in Variables.cFONETPosition.AsParallel()
                              where rec.Value.Symbol == _netpos.Symbol
                              && rec.Value.Client == _client.ClientCode
                              && rec.Value.Segment == Segment
                              && rec.Value.NetQty != 0
                              orderby rec.Value.ExpiryDate, rec.Value.InstrumentType, rec.Value.Symbol
                              select rec.Value).ToList();
                }


                ncurCount = 0;

                foreach (FONETPosition rec in lstCon)
                {

                    // An InstrumentType shorter than three characters throws here. The outer catch
                    // then ends the whole calculation.
                    if (rec.InstrumentType.Substring(0, 3) == "FUT")
                    {
                        // Any future clears the buy-only flag. The method never sets it to true,
                        // so it can only narrow to false here.
                        bIsOptionBuyOnly = false;
                        // Futures are looked up by expiry date alone. On a miss, TryGetValue sets
                        // objfuture to null, so a previous position's future is never reused.
                        objRiskParam.cFutureInfo.TryGetValue(rec.ExpiryDate.Date, out objfuture);
                        if (objfuture != null)
                        {
                            ncurCount = 0;
                            // NCDEX futures use absolute quantity, so longs and shorts both add
                            // loss and do not offset. MCX and DGCX futures past InterTire go into
                            // tmpScan. Everything else uses signed quantity; for example, +2 and
                            // -2 lots at scenario value 100 give 0 signed but 400 absolute.
                            for (ncurCount = 0; ncurCount < 16; ncurCount++)
                            {
                                if (rec.Segment == "NCDEX")
                                    tmpScanCur[ncurCount] = tmpScanCur[ncurCount] + Math.Abs(rec.NetQty) * objfuture.cScanArray.Array[ncurCount];
                                else if (rec.Segment == "DGCX" && rec.ExpiryDate > objRiskParam.InterTire)
                                    tmpScan[ncurCount] = tmpScan[ncurCount] + Math.Abs(rec.NetQty) * objfuture.cScanArray.Array[ncurCount];
                                else if (rec.Segment == "MCX" && rec.ExpiryDate > objRiskParam.InterTire)
                                    tmpScan[ncurCount] = tmpScan[ncurCount] + Math.Abs(rec.NetQty) * objfuture.cScanArray.Array[ncurCount];
                                else
                                    tmpScanCur[ncurCount] = tmpScanCur[ncurCount] + (decimal)rec.NetQty * objfuture.cScanArray.Array[ncurCount];
                            }
                            nDelta = nDelta + (decimal)rec.NetQty * objfuture.cScanArray.Delta;
                            // When enabled, the position's MTM is set from the span future price.
                            // A failure is logged here so it does not stop the margin calculation.
                            if (Variables.Updltpfromspan)
                            {

                                try
                                {
                                    rec.setmtm((double)objfuture.Price);
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.WriteLog("inner");
                                    LogWriter.Log(ex);
                                }
                            }

                        }
                        else
                            nDelta = nDelta + 0;
                    }
                    else
                    {
                        // Only a short option clears the buy-only flag; long options leave it as
                        // it is.
                        if (rec.NetQty < 0)
                            bIsOptionBuyOnly = false;

                        objRiskParam.cOptionInfo.TryGetValue(rec.ExpiryDate.Date, out objOption);
                        if (objOption != null)
                        {
                            // The scan key is the strike plus the first letter of OptionType.
                            // NSECD and BSECD format the strike to four decimals, other segments
                            // to two, so strike 82.5 with a call becomes "82.5000C" or "82.50C". A
                            // miss leaves objScan null and the position adds nothing.
                            if (Segment == "NSECD" || Segment == "BSECD")
                            {
                                objOption.cScanArray.TryGetValue(rec.StrikePrice.ToString("0.0000") + rec.OptionType.Substring(0, 1), out objScan);
                            }
                            else
                            {
                                objOption.cScanArray.TryGetValue(rec.StrikePrice.ToString("0.00") + rec.OptionType.Substring(0, 1), out objScan);
                            }


                            if (objScan != null)
                            {
                                ncurCount = 0;
                                for (ncurCount = 0; ncurCount < 16; ncurCount++)
                                {

                                    // Option scenario values always use signed quantity, whatever
                                    // the segment.
                                    tmpScanCur[ncurCount] = tmpScanCur[ncurCount] + (decimal)rec.NetQty * objScan.Array[ncurCount];


                                }
                                nDelta = nDelta + (decimal)rec.NetQty * objScan.Delta;
                                // Outside the two peak types, the delta is written into
                                // cFONETPosition even when rec came from another dictionary. The
                                // key joins client, instrument, symbol, expiry as ddMMyyyy, option
                                // type, strike and segment. The strike is formatted the same way
                                // as the scan key above.
                                if (e.PositionType != "PEAK" && e.PositionType != "EXPEAK")
                                {

                                    if (Variables.cFONETPosition != null)
                                    {
                                        if (Segment == "NSECD" || Segment == "BSECD")
                                        {

                                            if (Variables.cFONETPosition.ContainsKey(rec.Client + rec.InstrumentType + rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") + rec.OptionType + rec.StrikePrice.ToString("0.0000") + Segment))
                                                Variables.cFONETPosition[rec.Client + rec.InstrumentType + rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") + rec.OptionType + rec.StrikePrice.ToString("0.0000") + Segment].Delta = objScan.Delta;

                                        }
                                        else
                                        {
                                            if (Variables.cFONETPosition.ContainsKey(rec.Client + rec.InstrumentType + rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") + rec.OptionType + rec.StrikePrice.ToString("0.00") + Segment))
                                                Variables.cFONETPosition[rec.Client + rec.InstrumentType + rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") + rec.OptionType + rec.StrikePrice.ToString("0.00") + Segment].Delta = objScan.Delta;

                                        }

                                    }

                                }
                                // ttoal accumulates signed option value; on expiry day it uses the
                                // position's PreLtp instead of the span price. For example, NetQty
                                // -3, Comultiplier 1, LotSize 100 and price 2.5 add -750. NCDEX
                                // drops LotSize, and the last branch drops both multiplier and lot
                                // size.
                                if (Segment == "MCX" || Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD"
                                    || Segment == "DGCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                {
                                    if (rec.ExpiryDate.Date == Variables.BusinessDate.Date)
                                        ttoal = ttoal + (decimal)rec.NetQty * (decimal)rec.Comultiplier * rec.LotSize * (decimal)rec.PreLtp;
                                    else
                                        ttoal = ttoal + (decimal)rec.NetQty * (decimal)rec.Comultiplier * rec.LotSize * objScan.Price;
                                }
                                else if (Segment == "NCDEX")
                                {
                                    ttoal = ttoal + (decimal)rec.NetQty * (decimal)rec.Comultiplier * objScan.Price;
                                }
                                else
                                {
                                    if (rec.ExpiryDate.Date == Variables.BusinessDate.Date)
                                        ttoal = ttoal + (decimal)rec.NetQty * (decimal)rec.PreLtp;
                                    else
                                        ttoal = ttoal + (decimal)rec.NetQty * objScan.Price;
                                }

                            }
                            else
                                nDelta = nDelta + 0;
                        }

                    }

                    // nDelta is cleared after each position, so each tmpDelta carries a single
                    // position's delta. MCX and DGCX positions past InterTire are kept out of v,
                    // so they never enter spread netting.
                    if (nDelta != 0)
                    {
                        dtList = new tmpDelta();
                        dtList.dExpiry = rec.ExpiryDate;
                        dtList.nDelta = nDelta;
                        dtList.nCount = ncount;
                        if (!(rec.Segment == "MCX" && rec.ExpiryDate > objRiskParam.InterTire)
                            && !(rec.Segment == "DGCX" && rec.ExpiryDate > objRiskParam.InterTire))
                            v.Add(dtList);
                        nDelta = 0;
                    }


                }


                // Sums deltas per expiry date. For example, two positions on the same expiry with
                // deltas 5 and -2 give one entry of 3.
                var grouped = from dd in v
                              group dd by dd.dExpiry into g
                              select new { key = g.Key, delt = g.Sum(dd => dd.nDelta) };

                // lstAl and lstDelt are parallel lists: the same index always refers to the same
                // expiry. Every removal below is applied to both.
                lstDelt = new List<decimal>();
                ncurCount = 0;
                lstAl = new List<DateTime>();
                foreach (var d in grouped)
                {
                    lstAl.Add(d.key);
                    lstDelt.Add(d.delt);
                    ncurCount++;
                }

                lstSpreadvalue = new List<decimal>();
                // Repeats the adjacent-pair pass at most as many times as there were expiries,
                // stopping once fewer than two remain. The inner loop rereads Count because
                // netting shrinks the lists. A pass can skip a pair after a shift, which is why
                // later passes rescan from index 0.
                for (ncurCount = lstDelt.Count; ncurCount > 0 && lstDelt.Count > 1; ncurCount--)
                {
                    for (int j = 0; j < lstDelt.Count - 1; j++)
                    {

                        dt1 = lstAl[j];
                        dt2 = lstAl[j + 1];
                        dusdinrdelt = lstDelt[j];
                        dteurodelt = lstDelt[j + 1];

                        try
                        {
                            // Only a pair with one positive and one negative net delta is netted;
                            // same-sign or zero pairs are left alone.
                            if (dusdinrdelt > 0 && dteurodelt > 0)
                            {
                                continue;
                            }
                            if (dusdinrdelt < 0 && dteurodelt < 0)
                            {
                                continue;
                            }
                            if (dusdinrdelt == 0 || dteurodelt == 0 || dusdinrdelt == dteurodelt)
                                continue;


                            // The spread rate key depends on segment. It is the symbol plus both
                            // expiries as yyyyMMdd for MCXCD, MCX, BSECOM and NSECOM, the symbol
                            // twice for DGCX, and just the two dates otherwise. A miss leaves
                            // objSpreadLag null.
                            if (Segment == "MCXCD" || Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                objRiskParam.cSpreadLag.TryGetValue(_netpos.Symbol + dt1.ToString("yyyyMMdd") + dt2.ToString("yyyyMMdd"), out objSpreadLag);
                            else if (Segment == "DGCX")
                                objRiskParam.cSpreadLag.TryGetValue(_netpos.Symbol + _netpos.Symbol, out objSpreadLag);
                            else
                                objRiskParam.cSpreadLag.TryGetValue(dt1.ToString("yyyyMMdd") + dt2.ToString("yyyyMMdd"), out objSpreadLag);

                            #region New Spread Delta Increase and Decrease
                            // With equal magnitudes both legs cancel fully. The second RemoveAt(j)
                            // removes what was at j+1, because the first removal shifted it down.
                            if (Math.Abs(dusdinrdelt) == Math.Abs(dteurodelt))
                            {
                                nSpreadIncdecLimit = Math.Abs(dusdinrdelt);
                                if (lstDelt != null && lstDelt.Count != 0 && lstDelt.Count >= j)
                                    lstDelt.RemoveAt(j);
                                if (lstDelt != null && lstDelt.Count != 0 && lstDelt.Count >= j)
                                    lstDelt.RemoveAt(j);
                                if (lstAl != null && lstAl.Count != 0 && lstAl.Count >= j)
                                    lstAl.RemoveAt(j);
                                if (lstAl != null && lstAl.Count != 0 && lstAl.Count >= j)
                                    lstAl.RemoveAt(j);
                            }
                            else if (Math.Abs(dusdinrdelt) > Math.Abs(dteurodelt))
                            {
                                // The near leg is larger, so it absorbs the far leg. For example,
                                // 10 and -4 give a spread quantity of 4, the near entry becomes 6,
                                // and the far expiry is dropped.
                                nSpreadIncdecLimit = Math.Abs(dteurodelt);
                                lstDelt[j] = dusdinrdelt + dteurodelt;
                                if (lstDelt != null && lstDelt.Count != 0 && lstDelt.Count >= j + 1)
                                    lstDelt.RemoveAt(j + 1);
                                if (lstAl != null && lstAl.Count != 0 && lstAl.Count >= j + 1)
                                    lstAl.RemoveAt(j + 1);
                            }
                            else
                            {
                                // The far leg is larger. For example, 3 and -8 give a spread
                                // quantity of 3, the far entry becomes -5, and removing the near
                                // entry shifts -5 down to index j.
                                nSpreadIncdecLimit = Math.Abs(dusdinrdelt);
                                lstDelt[j + 1] = dteurodelt + dusdinrdelt;
                                if (lstDelt != null && lstDelt.Count != 0 && lstDelt.Count >= j)
                                    lstDelt.RemoveAt(j);
                                if (lstAl != null && lstAl.Count != 0 && lstAl.Count >= j)
                                    lstAl.RemoveAt(j);
                            }

                            if (objSpreadLag != null)
                            {
                                // The spread charge is the netted quantity times the rate for that
                                // expiry pair.
                                lstSpreadvalue.Add(nSpreadIncdecLimit * objSpreadLag.Rate);
                            }
                            else
                            {
                                // Without a rate, MCX, BSECOM and NSECOM add a zero entry. NCDEX
                                // charges the quantity times the largest scan value of each leg's
                                // future, and other segments add nothing. For NCDEX, a leg with no
                                // future entry makes the indexer throw, and the catch below logs
                                // it before moving to the next pair.
                                if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                    lstSpreadvalue.Add(nSpreadIncdecLimit * 0.00M);
                               
                                if (Segment == "NCDEX")
                                {
                                    lstSpreadvalue.Add(Math.Abs(nSpreadIncdecLimit) * objRiskParam.cFutureInfo[dt1].cScanArray.Array.Max());
                                    lstSpreadvalue.Add(Math.Abs(nSpreadIncdecLimit) * objRiskParam.cFutureInfo[dt2].cScanArray.Array.Max());
                                }
                            }
                            #endregion

                        }
                        catch (Exception ex)
                        {
                            // A failure on one pair is logged and the pass continues with the next
                            // pair, keeping any list changes already made.
                            LogWriter.Log(ex);
                        }
                    }

                }



                v = null;
                diff = 0;
                // diff is the total spread charge across all netted pairs.
                foreach (decimal d in lstSpreadvalue)
                {
                    diff = diff + d;
                }
                // Reads the same dictionary choice as above, but keeps only short options. Each
                // absolute quantity is charged at SomTires; for example, shorts of -5 and -2 at
                // rate 40 give 280.
                if (e.PositionType == "PS03")
                {
                    var elist = from rec in Variables.cFONETBFPosition
                                where rec.Value.Symbol == _netpos.Symbol
                                && rec.Value.Client == _client.ClientCode
                                && rec.Value.Segment == Segment
                                && rec.Value.InstrumentType.Substring(0, 3) == "OPT"
                                && rec.Value.NetQty < 0
                                orderby rec.Value.ExpiryDate
                                select rec.Value.NetQty;

                    nSpreadMargin = 0;
                    foreach (int el in elist)
                    {


                        decimal somqty = Math.Abs(el);
                        nSpreadMargin = nSpreadMargin + (Math.Abs(somqty)) * objRiskParam.SomTires;
                    }
                }
                else if (e.PositionType == "EXPOS")
                {
                    var elist = from rec in Variables.cFONETPositionExchange
                                where rec.Value.Symbol == _netpos.Symbol
                                && rec.Value.Client == _client.ClientCode
                                && rec.Value.Segment == Segment
                                && rec.Value.InstrumentType.Substring(0, 3) == "OPT"
                                && rec.Value.NetQty < 0
                                orderby rec.Value.ExpiryDate
                                select rec.Value.NetQty;

                    nSpreadMargin = 0;
                    foreach (int el in elist)
                    {


                        decimal somqty = Math.Abs(el);
                        nSpreadMargin = nSpreadMargin + (Math.Abs(somqty)) * objRiskParam.SomTires;
                    }
                }
                else if (e.PositionType == "PEAK")
                {
                    var elist = from rec in Variables.cPFONETPosition
                                where rec.Value.Symbol == _netpos.Symbol
                                && rec.Value.Client == _client.ClientCode
                                && rec.Value.Segment == Segment
                                && rec.Value.InstrumentType.Substring(0, 3) == "OPT"
                                && rec.Value.NetQty < 0
                                orderby rec.Value.ExpiryDate
                                select rec.Value.NetQty;

                    nSpreadMargin = 0;
                    foreach (int el in elist)
                    {


                        decimal somqty = Math.Abs(el);
                        nSpreadMargin = nSpreadMargin + (Math.Abs(somqty)) * objRiskParam.SomTires;
                    }
                }
                else if (e.PositionType == "EXPEAK")
                {
                    var elist = from rec in Variables.cPFONETPositionExchange
                                where rec.Value.Symbol == _netpos.Symbol
                                && rec.Value.Client == _client.ClientCode
                                && rec.Value.Segment == Segment
                                && rec.Value.InstrumentType.Substring(0, 3) == "OPT"
                                && rec.Value.NetQty < 0
                                orderby rec.Value.ExpiryDate
                                select rec.Value.NetQty;

                    nSpreadMargin = 0;
                    foreach (int el in elist)
                    {


                        decimal somqty = Math.Abs(el);
                        nSpreadMargin = nSpreadMargin + (Math.Abs(somqty)) * objRiskParam.SomTires;
                    }
                }
                else
                {
                    var elist = from rec in Variables.cFONETPosition
                                where rec.Value.Symbol == _netpos.Symbol
                                && rec.Value.Client == _client.ClientCode
                                && rec.Value.Segment == Segment
                                && rec.Value.InstrumentType.Substring(0, 3) == "OPT" 
                                && rec.Value.NetQty < 0
                                orderby rec.Value.ExpiryDate
                                select rec.Value.NetQty;

                    nSpreadMargin = 0;
                    foreach (int el in elist)
                    {

                        decimal somqty = Math.Abs(el);
                        nSpreadMargin = nSpreadMargin + (Math.Abs(somqty)) * objRiskParam.SomTires;
                    }
                }




                // NCDEX ignores the short-option charge and deducts 75% of the spread charge from
                // the worst scenario. For example, a maximum of 1000 and diff of 200 give 850.
                if (Segment == "NCDEX")
                {
                    _nSpanMargin = tmpScanCur.Max() - (diff * 0.75M);
                }
                else if (Segment == "MCX")
                {
                    // With the MCXRPFCHANGE setting at "Y", each MCX figure is scaled by the
                    // netpos lot size and multiplier; otherwise the raw figures are used. In both
                    // cases the short-option charge wins when it is at least scan plus spread, and
                    // _Som records it only then.
                    if (Variables.para["MCXRPFCHANGE"] == "Y")
                    {
                        if (nSpreadMargin >= (tmpScanCur.Max() + tmpScan.Max() + diff))
                        {
                            _nSpanMargin = (nSpreadMargin) * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                            _nScan = ((tmpScanCur.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier) + ((tmpScan.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = nSpreadMargin * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                        }
                        else
                        {
                            _nSpanMargin = (tmpScanCur.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier + (diff) * _netpos.LotSize * (decimal)_netpos.Comultiplier + ((tmpScan.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _nScan = ((tmpScanCur.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier) + ((tmpScan.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = 0;
                        }

                        // _TimeRisk averages the first two scenarios. tmpScanCur is passed by
                        // reference, so the Max() on the next line reads the array as
                        // GetPairedLoss leaves it.
                        _TimeRisk = (tmpScanCur[0] + tmpScanCur[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref tmpScanCur);
                        // Future price risk is half of (worst scenario plus paired loss) minus
                        // time risk, with each term scaled by lot size and multiplier.
                        _FuturePriceRisk = (((tmpScanCur.Max()) * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (_PairedLoss * _netpos.LotSize * (decimal)_netpos.Comultiplier)) / 2 - (_TimeRisk * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                    }
                    else
                    {
                        if (nSpreadMargin >= (tmpScanCur.Max() + tmpScan.Max() + diff))
                        {
                            _nSpanMargin = nSpreadMargin;
                            _nScan = tmpScanCur.Max() + tmpScan.Max();
                            _Som = nSpreadMargin;
                        }
                        else
                        {
                            _nSpanMargin = tmpScanCur.Max() + diff + tmpScan.Max();
                            _nScan = tmpScanCur.Max() + tmpScan.Max();
                            _Som = 0;
                        }

                        _TimeRisk = (tmpScanCur[0] + tmpScanCur[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref tmpScanCur);
                        _FuturePriceRisk = (tmpScanCur.Max() + _PairedLoss) / 2 - _TimeRisk;

                    }
                }

                else if (Segment == "DGCX")
                {
                    // DGCX follows the unscaled MCX rule but does not set _Som.
                    if (nSpreadMargin >= (tmpScanCur.Max() + tmpScan.Max() + diff))
                    {
                        _nSpanMargin = nSpreadMargin;
                        _nScan = tmpScanCur.Max() + tmpScan.Max();
                    }
                    else
                    {
                        _nSpanMargin = tmpScanCur.Max() + diff + tmpScan.Max();
                        _nScan = tmpScanCur.Max() + tmpScan.Max();
                    }

                    _TimeRisk = (tmpScanCur[0] + tmpScanCur[1]) / 2;
                    _PairedLoss = GetPairedLoss(ref tmpScanCur);
                    _FuturePriceRisk = (tmpScanCur.Max() + _PairedLoss) / 2 - _TimeRisk;
                }
                else
                {
                    // Other segments have no tmpScan part. _nsSpreadMargin is set only when scan
                    // plus spread exceeds the short-option charge.
                    if (nSpreadMargin >= (tmpScanCur.Max() + diff))
                    {
                        _nSpanMargin = nSpreadMargin;
                        _nScan = tmpScanCur.Max();
                    }
                    else
                    {
                        _nSpanMargin = tmpScanCur.Max() + diff;
                        _nsSpreadMargin = diff;
                        _nScan = tmpScanCur.Max();
                    }

                }

                // _nNOV takes the net option value. When the client holds only long options, the
                // margin is capped at that value; for example, a span of 1200 with a value of 900
                // becomes 900.
                _nNOV = ttoal;
                if (bIsOptionBuyOnly)
                {
                    if (_nSpanMargin > _nNOV)
                    {
                        _nSpanMargin = _nNOV;
                    }

                }
                // _nspancalc keeps a copy of the final margin, taken after the buy-only cap.
                _nspancalc = 0;
                _nspancalc = _nSpanMargin;
            }
            catch (Exception ex)
            {
                // Fields assigned before an exception keep their new values; the rest keep earlier
                // ones.
                LogWriter.Log(ex);
            }
            finally
            {
                // Drops the working arrays and lists once the calculation finishes, whether or not
                // it failed.
                tmpScanCur = null;
                lstAl = null;
                lstDelt = null;
                lstSpreadvalue = null;
            }

        }


    }
}
