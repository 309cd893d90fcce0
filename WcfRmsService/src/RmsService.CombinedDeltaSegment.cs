/*
 * Builds one client's combined position summary per segment by merging derivative net positions,
 * equity net positions and equity holdings. Each source is filtered to the client, joined to the
 * client master for the name and reshaped into FoNetPosition rows with a delta-adjusted quantity.
 * The three lists are then unioned and grouped by client and segment, summing quantities and
 * values into one row per segment. All data comes from the shared collections on Variables, which
 * are read but not modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
       /// <summary>
       /// Returns null, not an empty list, when any step throws, because the exception is logged
       /// and swallowed.
       /// </summary>
       List<FoNetPosition> IRmsService.GetCombineNetPositionDeltaSegment(string Client)
        {
            List<FoNetPosition> MLRow= null;
            List<FoNetPosition> HoldingRow= null;
            List<FoNetPosition> FreshRow= null;
            // Only FinalRow is returned; it stays null unless every query before it completes.
            List<FoNetPosition> FinalRow = null;
            try
            {
                // Inner join means a position row is dropped if its client code has no client
                // master entry, and repeated once per matching master entry. Delta quantity is
                // NetQty scaled by Delta except for "FX" rows, which keep NetQty unchanged; for
                // example, NetQty 50 with Delta 0.4 gives 20.
                MLRow = Variables.cFONETPosition.Where(ml => ml.Value.Client == Client).Join(Variables.cClientMaster, ml => ml.Value.Client, c => c.Value.ClientCode, (ml, c) => new FoNetPosition
                {
                    Client = ml.Value.Client,
                    Name = c.Value.ClientName,
                    Segment = ml.Value.Segment,
                    InstrumentType = ml.Value.InstrumentType,
                    Symbol = ml.Value.Symbol,
                    ExpiryDate = ml.Value.ExpiryDate ,
                    OptionType = ml.Value.OptionType,
                    StrikePrice = ml.Value.StrikePrice, 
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
                    DayMTM=ml.Value.DayMTM,
                    DayBuyQty = ml.Value.DayBuyQty,
                    DayBuyValue = ml.Value.DayBuyValue,
                    DaySellQty = ml.Value.DaySellQty,
                    DaySellValue = ml.Value.DaySellValue,
                    DayNetQty = ml.Value.DayNetQty,
                    DayNetValue = ml.Value.DayNetValue,
                    DayBuyUnit=ml.Value.DayBuyUnit,
                    DaySellUnit=ml.Value.DaySellUnit,
                    DayNetUnit=ml.Value.DayNetUnit,
                    FlagChange = ml.Value.Flags,
                    Ltp = ml.Value.Ltp,
                    DeltaQty = ml.Value.OptionType != "FX" ? (decimal)ml.Value.NetQty * ml.Value.Delta : ml.Value.NetQty,
                    Charges = ml.Value.ChagesApplicable,
                    STT = ml.Value.STT
                }).ToList();

                // Equity positions have no expiry, option type or strike, so they get a fixed 1980
                // date, "EQ" and zero strike. Units are zero and DeltaQty equals NetQty, since
                // cash equity is taken at full delta.
                FreshRow = Variables.cClientMaster.Where(c => c.Value.ClientCode == Client).Join(Variables.cEQNETPosition,c => c.Value.ClientCode, ml => ml.Value.Client, (c,  ml) => new FoNetPosition
                {
                    Client = ml.Value.Client,
                    Name = c.Value.ClientName,
                    Segment = ml.Value.Segment,
                    InstrumentType = ml.Value.ISINCode,
                    Symbol = ml.Value.ISINName,
                    ExpiryDate = Convert.ToDateTime("01/01/1980"),
                    OptionType = "EQ",
                    StrikePrice = 0,
                    BuyQty = ml.Value.BuyQty,
                    BuyUnit = 0,
                    BuyValue = ml.Value.BuyValue,
                    SellQty = ml.Value.SellQty,
                    SellUnit = 0,
                    SellValue = ml.Value.SellValue,
                    NetQty = ml.Value.NetQty,
                    NetUnit = 0,
                    NetValue = ml.Value.NetValue,
                    MTM = ml.Value.MTM,
                    FlagChange = ml.Value.Flags,
                    Ltp = ml.Value.Ltp,
                    DeltaQty = ml.Value.NetQty,
                    Charges = ml.Value.ChagesApplicable,
                    STT=ml.Value.Stt
                }).ToList();

                // Holdings carry only a signed NetQty and NetValue, so the sign decides the side.
                // For example, NetQty 10, NetValue 1000 and Ltp 110 give BuyQty 10, BuyValue 1000,
                // NetValue -1000 and MTM 1100 - 1000 = 100. A negative NetQty puts the absolute
                // quantity and value on the sell side. BfQty is set only here, so in the totals it
                // reflects holdings alone.
                HoldingRow = Variables.cClientMaster.Where(c => c.Value.ClientCode == Client).Join(Variables.cEQHolding, c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new FoNetPosition
                {
                    Client = ml.Value.Client,
                    Name = c.Value.ClientName,
                    Segment = ml.Value.Segment,
                    InstrumentType = ml.Value.ISINCode,
                    Symbol = ml.Value.ISINName,
                    ExpiryDate = Convert.ToDateTime("01/01/1980"),
                    OptionType = "EQ",
                    StrikePrice = 0,
                    BfQty=ml.Value.NetQty,
                    BuyQty = ml.Value.NetQty > 0 ? ml.Value.NetQty:0,
                    SellQty =ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetQty) ,
                    BuyUnit = 0,
                    BuyValue =ml.Value.NetQty > 0 ? ml.Value.NetValue : 0,
                    SellValue = ml.Value.NetQty > 0 ? 0 : Math.Abs(ml.Value.NetValue),
                    SellUnit = 0,
                    NetQty = ml.Value.NetQty,
                    NetUnit = 0,
                    NetValue = ml.Value.NetValue * -1,
                    MTM=(ml.Value.NetQty * ml.Value.Ltp) + (ml.Value.NetValue * -1),
                    FlagChange = ml.Value.Flags,
                    Ltp=ml.Value.Ltp,
                    DeltaQty = ml.Value.NetQty,
                    Charges = 0,
                    STT = 0
                }).ToList();

                // Union drops rows that compare equal under FoNetPosition's equality, and grouping
                // uses only client and segment. Name, symbol and the day fields are therefore
                // absent from the result. Ltp becomes the average net value per net quantity,
                // guarded against division by zero. For example, net values 500 and 250 over
                // NetQty 5 give 150.00.
                FinalRow = MLRow.Union(FreshRow).Union(HoldingRow).ToList().GroupBy(ml => new { ml.Client, ml.Segment }).Select(g1 => new FoNetPosition
                   {
                    Client = g1.Key.Client,
                    Segment=g1.Key.Segment,
                    BfQty = g1.Sum(ml => ml.BfQty),
                    BuyQty = g1.Sum(ml => ml.BuyQty),
                    BuyValue = g1.Sum(ml => ml.BuyValue),
                    SellQty = g1.Sum(ml => ml.SellQty),
                    SellValue= g1.Sum(ml=>ml.SellValue),
                    NetQty = g1.Sum(ml => ml.NetQty),
                    DeltaQty = g1.Sum(ml => ml.DeltaQty),
                    NetValue = g1.Sum(ml => ml.NetValue),
                    Ltp = g1.Sum(ml => ml.NetQty) == 0 ? 0 : Math.Round( g1.Sum(ml => ml.NetValue)/g1.Sum(ml => ml.NetQty),2),
                    Charges = g1.Sum(ml => ml.Charges),
                    STT= g1.Sum(ml => ml.STT),
                   }).ToList();
            }
            catch (Exception ex)
            {
                // The caller gets no error, only the null FinalRow returned below.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
            // Holds one row per client and segment on success; no rows when the client has no
            // matching positions.
            return FinalRow;

        }        
    }
}
