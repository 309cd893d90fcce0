/*
 * Serves several read operations of the risk service from shared in-memory collections held in
 * Variables. It counts today's active clients, builds peak-margin rows, lists futures-and-options
 * net positions joined to client master data, and produces position lists for CPR reports.
 * GetPeakMargin uses the shared Variables.peekmargin flag as a busy marker while Functions runs a
 * calculation or save, and answers with a placeholder row in the meantime. Other callers can read
 * the same collections while this code runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Data;
using System.Data.OleDb;
using RMS.Masters;
using RMS.Global;
using RMS.Logs;
using RMS.Import;
using System.Data.SqlClient;
using System.Windows.Forms;
using RMS.Reports;
using WcfRmsService;
using RMS;
using System.Web.Security;
using System.Security.Cryptography;
using System.ServiceModel.Activation;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Channels;
using System.Diagnostics;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics.Contracts;

namespace WcfRmsService
{
#region" IRmsService1
public partial class RmsService1 : IRmsService1
{
    /// <summary>
    /// Counts distinct client codes across two sources. Every client with an equity net position is
    /// counted. A futures-and-options client is counted only when its day buy plus day sell
    /// quantity is above zero. Union removes clients found in both. Example: equity clients A and
    /// B; F&amp;O rows B (day qty 5) and C (day qty 0) give {B}, so the union {A, B} returns 2.
    /// </summary>
    int IRmsService1.GetNoofActiveTodayClient()
    {
        //----------  find no of unique clients in EQNTEPosition ------- 
        List<string> cZm = Variables.cEQNETPosition.Values.Select(pos => pos.Client).Distinct().ToList();
        //----------  find no of unique clients in FONTEPosition ------- 
        List<string> cFm = Variables.cFONETPosition.Values.Where(x => (x.DayBuyQty+x.DaySellQty)>0).Select(pos => pos.Client).Distinct().ToList();
       
        //------------ Find total no of unique client  ---------- 
        return cZm.Union(cFm).ToList().Count;
    }

    /// <summary>
    /// Type selects the action. "All" recalculates peak margin, "SAVEALL" only saves, "SHOW"
    /// returns every stored row, and any other value returns rows whose Segment equals Exch.
    /// Calculate and save calls return one status row instead of data. When the feature is switched
    /// off, or a run is in progress, the result is also a single status row.
    /// </summary>
    List<cPeakMargin> IRmsService1.GetPeakMargin(string Type, string Exch)
    {
        // Holds per-client rows; stays null if the client collection is null.
        List<cPeakMargin> cR = null;
        // Holds per-segment rows; stays null if the segment collection is null.
        List<cPeakMargin> cS = null;
        // Only the exact value "N" disables the report; any other value, including empty, allows
        // it.
        if (Variables.peakmarginrequired != "N")
        {
            // While a calculation or save started here is running, the stored collections may be
            // mid-update, so callers get an "In Process" row instead of data.
            if (Variables.peekmargin)
            {
                var PeakMargin = new cPeakMargin()
                        {
                            Client = "In Process",                            
                            CurrentMargin = 0,
                            LastTradeTime = "In Process",                            
                            PeakMargin = 0,
                            PeakMarginTradeTime = "In Process",
                            Segment = "All",
                        };
                return new List<cPeakMargin>() { PeakMargin };
            }

            if (Type == "All")
            {
                // The flag is raised before the run and cleared in finally. An exception therefore
                // cannot leave it set, which would make every later call return "In Process".
                Variables.peekmargin = true;
                try
                {
                    Functions.GetCalculatepeakmargin();
                }
                finally
                {
                    Variables.peekmargin = false;
                }
                var PeakMargin = new cPeakMargin()
                {
                    Client = "Calculated",                    
                    CurrentMargin = 0,
                    LastTradeTime = "Calculated",                    
                    PeakMargin = 0,
                    PeakMarginTradeTime = "Calculated",
                    Segment = "All",
                };
                return new List<cPeakMargin>() { PeakMargin };
            }

            // Same guard pattern as "All", but it only persists the current peak-margin data
            // without recalculating it.
            if (Type == "SAVEALL")
            {
                Variables.peekmargin = true;
                try
                {
                    Functions.GetSavePeekMargin();
                }
                finally
                {
                    Variables.peekmargin = false;
                }
                var PeakMargin = new cPeakMargin()
                {
                    Client = "Calculated",                    
                    CurrentMargin = 0,
                    LastTradeTime = "Calculated",                    
                    PeakMargin = 0,
                    PeakMarginTradeTime = "Calculated",
                    Segment = "All",
                };
                return new List<cPeakMargin>() { PeakMargin };
            }

            // Exceptions while projecting are logged below and not rethrown, so whichever list was
            // already built is still returned.
            try
            {
                if (Variables.cPeakMarginClient != null)
                {
                    // "SHOW" ignores Exch; every other Type filters by exact, case-sensitive match
                    // of Segment to Exch.
                    if (Type == "SHOW")
                        cR = Variables.cPeakMarginClient.Select(ml => new cPeakMargin()
                        {
                            Client = (ml.Value).Client,
                            Segment = (ml.Value).Segment,
                            LastTradeTime = (ml.Value).TradeTime,
                            PeakMarginTradeTime = (ml.Value).TradeTimePeak,
                            CurrentMargin = Math.Round((ml.Value).CurrentMargin, 2),
                            PeakMargin = Math.Round((ml.Value).PeakMargin, 2),
                        }).ToList();
                    else
                        cR = Variables.cPeakMarginClient.Where(x => x.Value.Segment == Exch).Select(ml => new cPeakMargin()
                        {
                            Client = (ml.Value).Client,
                            Segment = (ml.Value).Segment,
                            LastTradeTime = (ml.Value).TradeTime,
                            PeakMarginTradeTime = (ml.Value).TradeTimePeak,
                            CurrentMargin = Math.Round((ml.Value).CurrentMargin, 2),
                            PeakMargin = Math.Round((ml.Value).PeakMargin, 2),
                        }).ToList();
                }
                if (Variables.cPeakMarginSegment != null)
                {
                    // Segment-level rows put the segment name into Client as well, so they fit the
                    // same row shape as client rows in the merged list.
                    if (Type == "SHOW")
                        cS = Variables.cPeakMarginSegment.Select(ml => new cPeakMargin()
                        {
                            Segment = (ml.Value).Segment,
                            Client = (ml.Value).Segment,
                            LastTradeTime = (ml.Value).TradeTime,
                            PeakMarginTradeTime = (ml.Value).TradeTimePeak,
                            CurrentMargin = Math.Round((ml.Value).CurrentMargin, 2),
                            PeakMargin = Math.Round((ml.Value).PeakMargin, 2),
                        }).ToList();
                    else
                        cS = Variables.cPeakMarginSegment.Where(x => x.Value.Segment == Exch).Select(ml => new cPeakMargin()
                        {
                            Segment = (ml.Value).Segment,
                            Client = (ml.Value).Segment,
                            LastTradeTime = (ml.Value).TradeTime,
                            PeakMarginTradeTime = (ml.Value).TradeTimePeak,
                            CurrentMargin = Math.Round((ml.Value).CurrentMargin, 2),
                            PeakMargin = Math.Round((ml.Value).PeakMargin, 2),
                        }).ToList();

                }
            }
            catch (Exception ex)
            {
                // After logging, execution continues with whatever cR and cS hold at this point.
                RMS.Logs.LogWriter.WriteLog(ex);
            }
            // The stored data is saved on every read path, with or without segment rows, and
            // without raising the busy flag.
            if (cS != null)
            {
                Functions.GetSavePeekMargin();
                if (cR == null)
                    return cS;
                // Client rows come first, then segment rows.
                return cR.Union(cS).ToList();                
            }
            Functions.GetSavePeekMargin();
            // Returns null when the client collection was null or its projection threw.
            return cR;
        }
        else
        {
            // Status row returned when the peak-margin feature is disabled by configuration.
            var PeakMargin = new cPeakMargin()
            {
                Client = "Paid Service",
                CurrentMargin = 0,
                LastTradeTime = "Paid Service",
                PeakMargin = 0,
                PeakMarginTradeTime = "Paid Service",
                Segment = "Not Allowed",
            };
            return new List<cPeakMargin>() { PeakMargin };
        }
    }

    /// <summary>
    /// Client chooses the mode. An empty string returns all positions. A value containing '#' loads
    /// dated positions from the database. Anything else is read as a '~'-separated list of client
    /// codes. On any exception the error is logged and null is returned.
    /// </summary>
    List<FoNetPosition1> IRmsService1.GetFonetPositionNew(string userinfo, string UserName, string Client)
    {
        List<FoNetPosition1> cR = null;
        try
        {
            // Inner join with the client master: positions whose client code has no master entry
            // are left out.
            if (Client == string.Empty)
                cR =

               (from ml in Variables.cFONETPositiondtrng
                join c in Variables.cClientMaster
                on ml.Value.Client equals c.Value.ClientCode
                select new FoNetPosition1()
                {
                    // Each row copies position fields and adds branch, region, name and entity
                    // from the client master.
                    Client = ml.Value.Client,
                    Branch = c.Value.BranchCode,
                    Region = c.Value.Region,
                    Name = c.Value.ClientName,
                    Segment = ml.Value.Segment,
                    InstrumentType = ml.Value.InstrumentType,
                    Symbol = ml.Value.Symbol,
                    ExpiryDate = ml.Value.ExpiryDate,
                    OptionType = ml.Value.OptionType,
                    StrikePrice = ml.Value.StrikePrice,
                    BfQty = ml.Value.BfQty,
                    BfRate = ml.Value.BfRate,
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
                    DayMTM = ml.Value.DayMTM,
                    DayBuyQty = ml.Value.DayBuyQty,
                    DayBuyValue = ml.Value.DayBuyValue,
                    DaySellQty = ml.Value.DaySellQty,
                    DaySellValue = ml.Value.DaySellValue,
                    DayNetQty = ml.Value.DayNetQty,
                    DayNetValue = ml.Value.DayNetValue,
                    DayBuyUnit = ml.Value.DayBuyUnit,
                    DaySellUnit = ml.Value.DaySellUnit,
                    DayNetUnit = ml.Value.DayNetUnit,

                    FlagChange = ml.Value.Flags,
                    NetChange = ml.Value.NetChange,
                    PreLtp = ml.Value.PreLtp,
                    Ltp = ml.Value.Ltp,
                    STT = ml.Value.STT,
                    Charges = ml.Value.ChagesApplicable,
                    cDelta = ml.Value.compute_greeks(),
                    DeltaQty = ml.Value.Delta,
                    SpotLtp = ml.Value.SpotLtp,
                    VolumeTraded = ml.Value.TotalTradedVolume,
                    DayClose = ml.Value.DayClose,
                    DayHigh = ml.Value.DayHigh,
                    DayLow = ml.Value.DayLow,
                    DayOpen = ml.Value.DayOpen,
                    FuterRate = ml.Value.futererate,
                    MarginPerlot = ml.Value.MarginPerLot,
                    MktLot = ml.Value.LotSize,
                    OpenInterest = ml.Value.Openintrest,
                    NiftyMargin = ml.Value.NiftyMargin,
                    ExpiryMonth = ml.Value.MonthExpiry,
                    Entity = c.Value.Remarks,
                    DaysToExpire = ml.Value.Daystoexpire
                }).ToList();
            else if (Client.Contains('#'))
            {
                // Splitting a string that contains '#' always yields at least two parts, so cGt[1]
                // exists. For "A#B" the parts are "A" and "B"; anything after a second '#' is
                // ignored.
                string[] cGt = Client.Split('#');
                // Must run before the query below, because it fills the collection that the query
                // reads.
                UpdatefromDatabase.GetDatafromdatabasepratham(cGt[0], cGt[1]);
                // No client-master join here, so Region, Name and Entity stay unset on these rows.
                cR =

               (from ml in Variables.cFONETPositiondtrngpratham

                select new FoNetPosition1()
                {
                    // The settlement number goes into Client and the trade date into Branch,
                    // formatted as day, abbreviated month name and four-digit year.
                    Client = ml.Value.Settno.ToString(),
                    Branch = ml.Value.TrnDate.ToString("dd-MMM-yyyy"),

                    Segment = ml.Value.Segment,
                    InstrumentType = ml.Value.InstrumentType,
                    Symbol = ml.Value.Symbol,
                    ExpiryDate = ml.Value.ExpiryDate,
                    OptionType = ml.Value.OptionType,
                    StrikePrice = ml.Value.StrikePrice,
                    BfQty = ml.Value.BfQty,
                    BfRate = ml.Value.BfRate,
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
                    DayMTM = ml.Value.DayMTM,
                    DayBuyQty = ml.Value.DayBuyQty,
                    DayBuyValue = ml.Value.DayBuyValue,
                    DaySellQty = ml.Value.DaySellQty,
                    DaySellValue = ml.Value.DaySellValue,
                    DayNetQty = ml.Value.DayNetQty,
                    DayNetValue = ml.Value.DayNetValue,
                    DayBuyUnit = ml.Value.DayBuyUnit,
                    DaySellUnit = ml.Value.DaySellUnit,
                    DayNetUnit = ml.Value.DayNetUnit,

                    FlagChange = ml.Value.Flags,
                    NetChange = ml.Value.NetChange,
                    PreLtp = ml.Value.PreLtp,
                    Ltp = ml.Value.Ltp,
                    STT = ml.Value.STT,
                    Charges = ml.Value.ChagesApplicable,
                    cDelta = ml.Value.compute_greeks(),
                    DeltaQty = ml.Value.Delta,
                    SpotLtp = ml.Value.SpotLtp,
                    VolumeTraded = ml.Value.TotalTradedVolume,
                    DayClose = ml.Value.DayClose,
                    DayHigh = ml.Value.DayHigh,
                    DayLow = ml.Value.DayLow,
                    DayOpen = ml.Value.DayOpen,
                    FuterRate = ml.Value.futererate,
                    MarginPerlot = ml.Value.MarginPerLot,
                    MktLot = ml.Value.LotSize,
                    OpenInterest = ml.Value.Openintrest,
                    NiftyMargin = ml.Value.NiftyMargin,
                    ExpiryMonth = ml.Value.MonthExpiry,
                    DaysToExpire = ml.Value.Daystoexpire
                }).ToList();
            }
            else
            {
                // Joins the master to the requested codes first, then to positions. Codes absent
                // from the master produce no rows. Example: "C1 ~ C2" splits into "C1 " and " C2",
                // trimmed to C1 and C2. A repeated code such as "C1~C1" matches twice, so each C1
                // position appears twice.
                cR =

              (from c in Variables.cClientMaster
               join c1 in Client.Split('~').ToList()
               on c.Value.ClientCode equals c1.Trim()
               join ml in Variables.cFONETPositiondtrng
               on c.Value.ClientCode equals ml.Value.Client
               select new FoNetPosition1()
               {
                   // Same projection as the all-clients branch, including master data and greeks.
                   Client = ml.Value.Client,
                   Branch = c.Value.BranchCode,
                   Region = c.Value.Region,
                   Name = c.Value.ClientName,
                   Segment = ml.Value.Segment,
                   InstrumentType = ml.Value.InstrumentType,
                   Symbol = ml.Value.Symbol,
                   ExpiryDate = ml.Value.ExpiryDate,
                   OptionType = ml.Value.OptionType,
                   StrikePrice = ml.Value.StrikePrice,
                   BfQty = ml.Value.BfQty,
                   BfRate = ml.Value.BfRate,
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
                   DayMTM = ml.Value.DayMTM,
                   DayBuyQty = ml.Value.DayBuyQty,
                   DayBuyValue = ml.Value.DayBuyValue,
                   DaySellQty = ml.Value.DaySellQty,
                   DaySellValue = ml.Value.DaySellValue,
                   DayNetQty = ml.Value.DayNetQty,
                   DayNetValue = ml.Value.DayNetValue,
                   DayBuyUnit = ml.Value.DayBuyUnit,
                   DaySellUnit = ml.Value.DaySellUnit,
                   DayNetUnit = ml.Value.DayNetUnit,

                   FlagChange = ml.Value.Flags,
                   NetChange = ml.Value.NetChange,
                   PreLtp = ml.Value.PreLtp,
                   Ltp = ml.Value.Ltp,
                   STT = ml.Value.STT,
                   Charges = ml.Value.ChagesApplicable,
                   cDelta = ml.Value.compute_greeks(),
                   DeltaQty = ml.Value.Delta,
                   SpotLtp = ml.Value.SpotLtp,
                   VolumeTraded = ml.Value.TotalTradedVolume,
                   DayClose = ml.Value.DayClose,
                   DayHigh = ml.Value.DayHigh,
                   DayLow = ml.Value.DayLow,
                   DayOpen = ml.Value.DayOpen,
                   FuterRate = ml.Value.futererate,
                   MarginPerlot = ml.Value.MarginPerLot,
                   MktLot = ml.Value.LotSize,
                   OpenInterest = ml.Value.Openintrest,
                   NiftyMargin = ml.Value.NiftyMargin,
                   ExpiryMonth = ml.Value.MonthExpiry,
                   Entity = c.Value.Remarks,
                   DaysToExpire = ml.Value.Daystoexpire
               }).ToList();
            }
        }
        catch (Exception ex)
        {
            // cR is assigned only after ToList completes, so a failure leaves it null and the
            // caller receives null.
            LogWriter.Log(ex);
        }
        return cR;
    }
    /// <summary>
    /// Para chooses one of three fixed projections of F&amp;O positions joined to the client
    /// master; any other value returns null. All three drop positions whose client is not in the
    /// master.
    /// </summary>
    List<CPR> IRmsService1.GetCpr(string Para)
    {
        List<CPR> cR = null;
        switch (Para)
        {
            // Full open-position list with instrument type, strike and expiry for every position,
            // including "FX" rows.
            case "OPENPOSITION":

                cR =
                 (from ml in Variables.cFONETPositiondtrng
                  join c in Variables.cClientMaster
                  on ml.Value.Client equals c.Value.ClientCode
                  select new CPR()
                  {
                      // Client is the code and the master Remarks joined by a hyphen, e.g. code C1
                      // with remarks X gives "C1-X".
                      Client = ml.Value.Client + "-" + c.Value.Remarks,
                      Instrument = ml.Value.InstrumentType,
                      OptionType = ml.Value.OptionType,
                      StrikePrice = ml.Value.StrikePrice,
                      Symbol = ml.Value.Symbol,
                      Qty = ml.Value.NetQty,
                      ExpiryDate = ml.Value.ExpiryDate
                  }
                     ).ToList();
                break;

            case "CPR":
                // Leaves out rows whose OptionType is "FX". Instrument carries the expiry month
                // instead of the instrument type, and no strike or expiry date is set.
                cR =
                 (from ml in Variables.cFONETPositiondtrng
                  join c in Variables.cClientMaster
                  on ml.Value.Client equals c.Value.ClientCode
                  where ml.Value.OptionType != "FX"
                  select new CPR()
                  {
                      // Uses the same code-hyphen-remarks label as the open-position list.
                      Client = ml.Value.Client + "-" + c.Value.Remarks,
                      OptionType = ml.Value.OptionType,
                      Instrument = ml.Value.MonthExpiry,
                      Symbol = ml.Value.Symbol,
                      Qty = ml.Value.NetQty,
                  }
                     ).ToList();
                break;

            case "CPRBROKER":
                // Same filter and fields as "CPR", but labelled by master Remarks only.
                cR =
                 (from ml in Variables.cFONETPositiondtrng
                  join c in Variables.cClientMaster
                  on ml.Value.Client equals c.Value.ClientCode
                  where ml.Value.OptionType != "FX"
                  select new CPR()
                  {
                      // Without the client code, rows from different clients sharing the same
                      // Remarks carry the same label; they are not summed here.
                      Client = c.Value.Remarks,
                      OptionType = ml.Value.OptionType,
                      Instrument = ml.Value.MonthExpiry,
                      Symbol = ml.Value.Symbol,
                      Qty = ml.Value.NetQty,
                  }
                     ).ToList();
                break;
        }
        // Null for any Para outside the three handled cases.
        return cR;
    }
}
#endregion
}
