/*
 * Parses one SPAN XML risk-parameter file and turns its sections into in-memory product records.
 * Each record holds an underlying scan array, futures and option series keyed by expiry date, and
 * spread definitions. The text is loaded into an XmlDocument and checked for a spanFile root. It
 * is then read section by section in a fixed order: currency conversions, physical or equity
 * products, futures, options, combined-commodity definitions and, for MCX, inter-commodity
 * spreads. There are two parsing layouts, one for the NSE, MCX, DGCX segments and one for the BSE
 * segments; they differ in how product codes are matched and whether values pass through refrate.
 * Futures also create or refresh shared entries in Variables.cFutureMarginRequirement, and a
 * completed load triggers margin recalculation and per-client totals.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Forms;
using System.Text;
using RMS.Masters.RPF;
using System.Globalization;
using RMS.Masters;
using RMS.Global;
using RMS.Utility;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using RMS.Rate;
using RMS.Reports;
using System.Data.SqlClient;
using System.Runtime;
using System.ServiceModel.Security;

namespace RMS.Global
{
    public partial class Functions
    {
        #region "Risk Param File"
        /// <summary>
        /// Loads one SPAN risk-parameter file for one exchange segment into
        /// Variables.cRiskParamFile, keyed by segment and then by product code. Currency segments
        /// also refresh the reference rates first. When the segment already held data, the old set
        /// is dropped; client margins are then recalculated and the peak margins recorded. Errors
        /// that reach the outer catch are rethrown after RpfReloadComplete is called. An empty file
        /// name does nothing, and no status message is written.
        /// </summary>
        public static void LoadRiskParamFile(string sExchange, string sFileName)
        {
            // The parsed document. It stays empty if any read step below fails, which makes the
            // root check further down throw.
            XmlDocument value = null;
            // Shared loop index. Every scan-array read resets it to 0 and leaves it at 16, and the
            // MCX spread code also uses it as a running dSpread counter.
            int num = 0;
            // The product map for the segment being loaded. Once created it is registered in
            // cRiskParamFile straight away, so every later section writes into the entry already
            // stored there.
            Dictionary<string, RPFMaster> dictionary = null;
            // Current product record. Each section looks it up again by product code, and
            // TryGetValue sets it to null on a miss, which makes that entry be skipped.
            RPFMaster rPFMaster = null;
            FutureInfo futureInfo = null;
            OptionInfo optionInfo = null;
            ScanArray scanArray = null;
            SpreadLag spreadLag = null;
            IntraSpreadLeg intraSpreadLeg = null;
            SpreadLag spreadLag1 = null;
            FutMarginRequirement value1 = null;
            XmlNode xmlNodes = null;
            // Set only by the two parsing layouts. For a segment in neither list it stays false,
            // so no recalculation runs and RpfReloadComplete is not called on success.
            bool flag = false;
            string str = string.Empty;
            // Used for every yyyyMMdd ParseExact. The decimal.Parse calls take no provider and so
            // follow the current culture.
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            // An empty name skips everything. A null name throws here, before the try, so
            // RpfReloadComplete is not called for it.
            if (sFileName.Length != 0)
            {
                try
                {
                    Logs.LogWriter.UpdateStatusMessage(string.Concat(sExchange, "  ", sFileName, "  Start Loading"));
                    value = new XmlDocument();
                    // The NSEFO, BSECD, MCX and fallback branches read the file the same way. The
                    // whole text is read only if Helper.CanReadFile allows it, compared against
                    // the UTF-8 preamble and handed to LoadXml.
                    if (sExchange == "NSEFO")
                    {
                        // Read and parse errors are logged and swallowed here, and the load goes
                        // on with an empty document. The error that surfaces to the caller is then
                        // the format exception from the root check.
                        try
                        {
                            string str1 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                            if (Helper.CanReadFile(sFileName))
                            {
                                string str2 = File.ReadAllText(sFileName);
                                if (str2.StartsWith(str1))
                                {
                                    str2.Remove(0, str1.Length);
                                }
                                value.LoadXml(str2);
                            }
                        }
                        catch (Exception exception1)
                        {
                            Exception exception = exception1;
                            Logs.LogWriter.Log(exception);
                        }
                    }
                    else if (sExchange == "BSECD")
                    {
                        try
                        {
                            string str3 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                            if (Helper.CanReadFile(sFileName))
                            {
                                string str4 = File.ReadAllText(sFileName);
                                if (str4.StartsWith(str3))
                                {
                                    str4.Remove(0, str3.Length);
                                }
                                value.LoadXml(str4);
                            }
                        }
                        catch (Exception exception3)
                        {
                            Exception exception2 = exception3;
                            Logs.LogWriter.Log(exception2);
                        }
                    }
                    else if (sExchange == "MCX")
                    {
                        try
                        {
                            string str5 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                            if (Helper.CanReadFile(sFileName))
                            {
                                string str6 = File.ReadAllText(sFileName);
                                if (str6.StartsWith(str5))
                                {
                                    str6.Remove(0, str5.Length);
                                }
                                value.LoadXml(str6);
                            }
                        }
                        catch (Exception exception5)
                        {
                            Exception exception4 = exception5;
                            Logs.LogWriter.Log(exception4);
                        }
                    }
                    else {
                        try
                        {
                            string str7 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                            if (Helper.CanReadFile(sFileName))
                            {
                                string str8 = File.ReadAllText(sFileName);
                                if (str8.StartsWith(str7))
                                {
                                    str8.Remove(0, str7.Length);
                                }
                                value.LoadXml(str8);
                            }
                        }
                        catch (Exception exception1)
                        {
                            Exception exception = exception1;
                            Logs.LogWriter.Log(exception);
                        }
                    }
                // Created lazily on the first load of any segment; later loads of every segment
                // reuse the same outer dictionary.
                RMS.Global.Variables.cRiskParamFile ??= new ConcurrentDictionary<string, Dictionary<string, RPFMaster>>();
                // Fails both for a file without a spanFile root and for one that could not be read
                // or parsed above. The exception reaches the outer catch, so RpfReloadComplete
                // runs and the caller sees it.
                if (value.SelectSingleNode("/spanFile") == null)
                {
                    throw new Exception("span Files not in proper format");
                }
                else
                {
                    if (Variables.cSegmentInfo != null)
                    {
                        // Records only the bare file name without its directory, and only after
                        // the root has been found.
                        Variables.cSegmentInfo[sExchange].LastRpfFile = Path.GetFileName(sFileName);
                    }								  
                }
                // NSECD and MCXCD then also go through the first layout below, and BSECD through
                // the second. The currency step itself stores nothing in cRiskParamFile.
                if (sExchange == "NSECD" || sExchange == "MCXCD" || sExchange == "BSECD")
                {
                    int i3 = 0;
                    // One timestamp, taken before the loop, is shared by every rate created in
                    // this pass.
                    DateTime now = DateTime.Now;
                    Variables.cRbirefrate ??= new ConcurrentDictionary<string, rbirate>();
                    // Each curConv gives a source currency, a target currency and a factor; only
                    // conversions into INR are used.
                    IEnumerator enumerator = value.SelectNodes("/spanFile/pointInTime/clearingOrg/curConv").GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            XmlNode curId = (XmlNode)enumerator.Current;
                            decimal num2 = new decimal(0, 0, 0, false, 1);
                            string str9 = string.Empty;
                            string str10 = string.Empty;
                            i3 = 0;
                            // A curConv missing fromCur, toCur or factor throws here. There is no
                            // catch inside the loop, so after the finally disposes the enumerator
                            // the error ends the whole load through the outer catch.
                            str9 = curId.SelectSingleNode("fromCur").InnerText.ToUpper();
                            str10 = curId.SelectSingleNode("toCur").InnerText.ToUpper();
                            num2 = Convert.ToDecimal(curId.SelectSingleNode("factor").InnerText);
                            // Maps the four source currencies to codes 1 to 4. Any other currency
                            // leaves the code at 0 and is skipped by the check below.
                            if (str10 == "INR")
                            {
                                if (str9 == "USD")
                                {
                                    i3 = 1;
                                }
                                else if (str9 == "GBP")
                                {
                                    i3 = 2;
                                }
                                else if (str9 == "EUR")
                                {
                                    i3 = 3;
                                }
                                else if (str9 == "JPY")
                                {
                                    i3 = 4;
                                    if (sExchange == "NSECD")
                                    {
                                        // Only for NSECD the JPY factor is divided by 100, so a
                                        // factor of 65.5 is stored as 0.655; MCXCD and BSECD keep
                                        // it as read.
                                        num2 /= new decimal(100);
                                    }
                                }
                                // A zero factor is not stored, so an existing rate keeps its
                                // previous value when the file gives 0.
                                if (i3 != 0 && str9 != string.Empty && num2 != decimal.Zero)
                                {
                                    // A new rbirate is built on each pass to obtain its Symbol.
                                    // When that key already exists, only Rate is overwritten on
                                    // the stored entry and the new object is discarded.
                                    rbirate _rbirate = new rbirate(i3, now, num2);
                                    if (Variables.cRbirefrate.ContainsKey(_rbirate.Symbol))
                                    {
                                        Variables.cRbirefrate[_rbirate.Symbol].Rate = num2;
                                    }
                                    else { Variables.cRbirefrate.TryAdd(_rbirate.Symbol, _rbirate); }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The manual enumeration used throughout disposes the enumerator only when
                        // it implements IDisposable. The same finally shape closes every section
                        // below, including when an exception leaves the loop.
                        if (enumerator is IDisposable disposables)
                        {
                            disposables.Dispose();
                        }
                    }
                    // Runs once after all conversions are handled, even when none of them matched.
                    updateRbirefrate();
                }
                // First layout. Products come from phyPf, and their futures, options and spreads
                // are matched to them by exact pfCode.
                if (sExchange == "NSEFO" || sExchange == "MCX" || sExchange == "NSECD" ||
                                         sExchange == "MCXCD" || sExchange == "MCXFO" || sExchange == "DGCX" || sExchange == "NSECOM")
                {
                    // A reload is detected by an existing entry for this segment. Every load, the
                    // first of the day too, sets flag, so positions already held get their margins.
                    Variables.cRiskParamFile.TryGetValue(sExchange, out dictionary);
                    // The old set is removed and RpfReload called before the new empty map is
                    // added, so between these steps the segment has no entry at all.
                    if (dictionary != null)
                    {
                        Dictionary<string, RPFMaster> strs = null;
                        Variables.cRiskParamFile.TryRemove(sExchange, out strs);
                        RpfReload();
                    }
                    flag = true;
                    dictionary = new Dictionary<string, RPFMaster>();
                    // The empty map is registered before parsing starts. An exception in a section
                    // without its own catch leaves it in place, holding only what was parsed up to
                    // that point.
                    Variables.cRiskParamFile.TryAdd(sExchange, dictionary);
                    IEnumerator enumerator1 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/phyPf").GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            XmlNode xmlNodes1 = (XmlNode)enumerator1.Current;
                            rPFMaster = new RPFMaster(xmlNodes1.SelectSingleNode("pfCode").InnerText)
                            {
                                cUnderLayingInfo = { UnderlayingPrice = decimal.Parse(xmlNodes1.SelectSingleNode("phy/p").InnerText) }
                            };
                            scanArray = new ScanArray();
                            // Child 0 of the ra node is skipped. The loop reads children 1 to 16
                            // into Array[0..15], and num is then 16, so Delta comes from child 17.
                            // An ra with fewer children yields null and a NullReferenceException,
                            // which ends the load because this section has no catch of its own.
                            xmlNodes = xmlNodes1.SelectSingleNode("phy/ra");
                            num = 0;
                            while (num < 16)
                            {
                                rPFMaster.cUnderLayingInfo.cScanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                int num1 = num;
                                num = num1 + 1;
                            }
                            rPFMaster.cUnderLayingInfo.cScanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                            // The first phyPf for a code wins; later duplicates are parsed and
                            // then dropped.
                            if (!dictionary.ContainsKey(rPFMaster.Symbol))
                            {
                                dictionary.Add(rPFMaster.Symbol, rPFMaster);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator1 is IDisposable disposables1)
                        {
                            disposables1.Dispose();
                        }
                    }
                    // Futures need the product from phyPf; a futPf whose pfCode was not loaded
                    // above is skipped.
                    IEnumerator enumerator2 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/futPf").GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            XmlNode xmlNodes2 = (XmlNode)enumerator2.Current;
                            // Errors are caught per futPf and logged after the file name. One bad
                            // product only loses its remaining futures; those already attached
                            // stay.
                            try
                            {
                                dictionary.TryGetValue(xmlNodes2.SelectSingleNode("pfCode").InnerText, out rPFMaster);
                                if (rPFMaster != null)
                                {
                                    IEnumerator enumerator3 = xmlNodes2.SelectNodes("fut").GetEnumerator();
                                    try
                                    {
                                        while (enumerator3.MoveNext())
                                        {
                                            XmlNode xmlNodes3 = (XmlNode)enumerator3.Current;
                                            futureInfo = new FutureInfo();
                                            // Only MCX records the contract id, which the MCX
                                            // oofPf step below uses to link option series to
                                            // futures.
                                            if (sExchange == "MCX")
                                            {
                                                futureInfo.fpfid = xmlNodes3.SelectSingleNode("cId").InnerText;
                                            }
                                            futureInfo.Price = decimal.Parse(xmlNodes3.SelectSingleNode("p").InnerText);
                                            // NSECD takes the expiry from setlDate, and the other
                                            // segments here use pe; both are read as yyyyMMdd.
                                            if (sExchange == "NSECD")
                                            {
                                                futureInfo.ExpiryDate = DateTime.ParseExact(xmlNodes3.SelectSingleNode("setlDate").InnerText, "yyyyMMdd", invariantCulture);
                                            }
                                            else { futureInfo.ExpiryDate = DateTime.ParseExact(xmlNodes3.SelectSingleNode("pe").InnerText, "yyyyMMdd", invariantCulture); }
                                            xmlNodes = xmlNodes3.SelectSingleNode("ra");
                                            num = 0;
                                            while (num < 16)
                                            {
                                                futureInfo.cScanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                int num2 = num;
                                                num = num2 + 1;
                                            }
                                            futureInfo.cScanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                            // Futures are keyed by the date part of the expiry, so
                                            // a second future with the same date is not attached.
                                            if (!rPFMaster.cFutureInfo.ContainsKey(futureInfo.ExpiryDate.Date))
                                            {
                                                rPFMaster.cFutureInfo.Add(futureInfo.ExpiryDate.Date, futureInfo);
                                            }
                                            // Shared across segments and loads. Entries here are
                                            // only added or updated, never removed.
                                            Variables.cFutureMarginRequirement ??= new ConcurrentDictionary<string, FutMarginRequirement>();
                                            // The key is segment, symbol, expiry as ddMMyyyy and
                                            // then FX0.00. For segment NSEFO and symbol XYZ it
                                            // reads NSEFOXYZ, the eight expiry digits, then
                                            // FX0.00.
                                            if (!Variables.cFutureMarginRequirement.TryGetValue(sExchange + rPFMaster.Symbol + futureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", out value1))
                                            {
                                                // MaxScan is the most negative scan value with its
                                                // sign turned, so scan values with a minimum of
                                                // -1250 give a MaxScan of 1250. Price and MaxScan
                                                // are converted to double for storage.
                                                value1 = new FutMarginRequirement(sExchange, rPFMaster.Symbol, futureInfo.ExpiryDate, Convert.ToDouble(futureInfo.cScanArray.Array.Min() * decimal.MinusOne), Convert.ToDouble(futureInfo.Price), 0, "FX", 0);
                                                Variables.cFutureMarginRequirement.TryAdd(sExchange + rPFMaster.Symbol + futureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", value1);
                                            }
                                            else
                                            {
                                                // For an existing entry only price and MaxScan are
                                                // refreshed; the other values it was built with stay
                                                // as they were.
                                                value1.UnderlayingPrice = Convert.ToDouble(futureInfo.Price);
                                                value1.MaxScan = Convert.ToDouble(futureInfo.cScanArray.Array.Min() * decimal.MinusOne);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (enumerator3 is IDisposable disposables2 )
                                        {
                                            disposables2.Dispose();
                                        }
                                    }
                                }
                            }
                            catch (Exception exception8)
                            {
                                Exception exception6 = exception8;
                                Logs.LogWriter.WriteLog(sFileName + exception6.Message);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator2 is IDisposable disposables3 )
                        {
                            disposables3.Dispose();
                        }
                    }
                    // Option products are matched like futures, by exact pfCode against phyPf
                    // records.
                    IEnumerator enumerator4 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/oopPf").GetEnumerator();
                    try
                    {
                        while (enumerator4.MoveNext())
                        {
                            XmlNode xmlNodes4 = (XmlNode)enumerator4.Current;
                            try
                            {
                                // As for futures, a failure is caught per oopPf product and logged
                                // with the file name; series and options already attached stay.
                                dictionary.TryGetValue(xmlNodes4.SelectSingleNode("pfCode").InnerText, out rPFMaster);
                                if (rPFMaster != null)
                                {
                                    IEnumerator enumerator5 = xmlNodes4.SelectNodes("series").GetEnumerator();
                                    try
                                    {
                                        while (enumerator5.MoveNext())
                                        {
                                            XmlNode xmlNodes5 = (XmlNode)enumerator5.Current;
                                            optionInfo = new OptionInfo();
                                            // Same expiry source rule as futures: setlDate for
                                            // NSECD and pe otherwise.
                                            if (sExchange == "NSECD")
                                            {
                                                optionInfo.ExpiryDate = DateTime.ParseExact(xmlNodes5.SelectSingleNode("setlDate").InnerText, "yyyyMMdd", invariantCulture);
                                            }
                                            else { optionInfo.ExpiryDate = DateTime.ParseExact(xmlNodes5.SelectSingleNode("pe").InnerText, "yyyyMMdd", invariantCulture); }
                                            IEnumerator enumerator6 = xmlNodes5.SelectNodes("opt").GetEnumerator();
                                            try
                                            {
                                                while (enumerator6.MoveNext())
                                                {
                                                    XmlNode xmlNodes6 = (XmlNode)enumerator6.Current;
                                                    scanArray = new ScanArray();
                                                    scanArray.StrikePrice = decimal.Parse(xmlNodes6.SelectSingleNode("k").InnerText);
                                                    scanArray.Price = decimal.Parse(xmlNodes6.SelectSingleNode("p").InnerText);
                                                    scanArray.OptionType = xmlNodes6.SelectSingleNode("o").InnerText;
                                                    xmlNodes = xmlNodes6.SelectSingleNode("ra");
                                                    num = 0;
                                                    while (num < 16)
                                                    {
                                                        scanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                        int num3 = num;
                                                        num = num3 + 1;
                                                    }
                                                    scanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                    // Strike keys use four decimals for NSECD and two
                                                    // elsewhere. A strike of 82.5 with o text C becomes
                                                    // 82.5000C or 82.50C. A repeated strike and type
                                                    // within one series keeps the first.
                                                    if (sExchange == "NSECD")
                                                    {
                                                        if (!optionInfo.cScanArray.ContainsKey(scanArray.StrikePrice.ToString("0.0000") + scanArray.OptionType))
                                                        {
                                                            optionInfo.cScanArray.Add(scanArray.StrikePrice.ToString("0.0000") + scanArray.OptionType, scanArray);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (!optionInfo.cScanArray.ContainsKey(scanArray.StrikePrice.ToString("0.00") + scanArray.OptionType))
                                                        {
                                                            optionInfo.cScanArray.Add(scanArray.StrikePrice.ToString("0.00") + scanArray.OptionType, scanArray);
                                                        }
                                                    }

                                                    // A series is attached to the product when its first
                                                    // option is read, so a series with no opt elements
                                                    // is never stored. When the product already has a
                                                    // series for that date, this OptionInfo is not
                                                    // attached and its options are not stored.
                                                    if (!rPFMaster.cOptionInfo.ContainsKey(optionInfo.ExpiryDate.Date))
                                                    {
                                                        rPFMaster.cOptionInfo.Add(optionInfo.ExpiryDate.Date, optionInfo);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                if (enumerator6 is IDisposable disposables4)
                                                {
                                                    disposables4.Dispose();
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (enumerator5 is IDisposable disposables5 )
                                        {
                                            disposables5.Dispose();
                                        }
                                    }
                                }
                            }
                            catch (Exception exception9)
                            {
                                Exception exception7 = exception9;
                                Logs.LogWriter.WriteLog(sFileName + exception7.Message);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator4 is IDisposable disposables6)
                        {
                            disposables6.Dispose();
                        }
                    }
                    // Only MCX reads options on futures from oofPf; they go into the same
                    // cOptionInfo map as the oopPf series.
                    if (sExchange == "MCX")
                    {
                        IEnumerator enumerator7 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/oofPf").GetEnumerator();
                        try
                        {
                            while (enumerator7.MoveNext())
                            {
                                XmlNode xmlNodes7 = (XmlNode)enumerator7.Current;
                                // This section has no per-product catch, so any parsing error here
                                // ends the whole load through the outer catch.
                                dictionary.TryGetValue(xmlNodes7.SelectSingleNode("pfCode").InnerText, out rPFMaster);
                                if (rPFMaster != null)
                                {
                                    IEnumerator enumerator8 = xmlNodes7.SelectNodes("series").GetEnumerator();
                                    try
                                    {
                                        while (enumerator8.MoveNext())
                                        {
                                            XmlNode xmlNodes8 = (XmlNode)enumerator8.Current;
                                            // MCX oofPf series always take their expiry from pe.
                                            optionInfo = new OptionInfo()
                                            {
                                                ExpiryDate = DateTime.ParseExact(xmlNodes8.SelectSingleNode("pe").InnerText, "yyyyMMdd", invariantCulture)
                                            };
                                            // Finds the product's future whose cId matches the
                                            // series' undC/cId and stamps the option expiry on it.
                                            // When no future matches, for example if the future
                                            // section for that product failed, nothing is stamped
                                            // and the series is still read.
                                            futureInfo = rPFMaster.cFutureInfo.Values.FirstOrDefault((FutureInfo x) => x.fpfid == xmlNodes8.SelectSingleNode("undC").SelectSingleNode("cId").InnerText);
                                            if (futureInfo != null) { futureInfo.op_ExpiryDate = optionInfo.ExpiryDate; }
                                            IEnumerator enumerator9 = xmlNodes8.SelectNodes("opt").GetEnumerator();
                                            try
                                            {
                                                while (enumerator9.MoveNext())
                                                {
                                                    XmlNode xmlNodes9 = (XmlNode)enumerator9.Current;
                                                    scanArray = new ScanArray();
                                                    scanArray.StrikePrice = decimal.Parse(xmlNodes9.SelectSingleNode("k").InnerText);
                                                    scanArray.Price = decimal.Parse(xmlNodes9.SelectSingleNode("p").InnerText);
                                                    scanArray.OptionType = xmlNodes9.SelectSingleNode("o").InnerText;
                                                    xmlNodes = xmlNodes9.SelectSingleNode("ra");
                                                    num = 0;
                                                    while (num < 16)
                                                    {
                                                        scanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                        int num4 = num;
                                                        num = num4 + 1;
                                                    }
                                                    scanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                    // The entry is added without a prior check. A
                                                    // repeated strike and type key in one series
                                                    // therefore throws ArgumentException, and with no
                                                    // catch here that ends the load.
                                                    optionInfo.cScanArray.Add(scanArray.StrikePrice.ToString("0.00") + scanArray.OptionType, scanArray);
                                                    // As with oopPf, an expiry already present keeps its
                                                    // earlier series and this one is not attached.
                                                    if (!rPFMaster.cOptionInfo.ContainsKey(optionInfo.ExpiryDate.Date))
                                                    {
                                                        rPFMaster.cOptionInfo.Add(optionInfo.ExpiryDate.Date, optionInfo);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                if (enumerator9 is IDisposable disposables7)
                                                {
                                                    disposables7.Dispose();
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (enumerator8 is IDisposable disposables8)
                                        {
                                            disposables8.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator7 is IDisposable disposables9 )
                            {
                                disposables9.Dispose();
                            }
                        }
                    }
                    // ccDef entries carry tiers and spreads per product. The product code is the
                    // text of the first child node, not a named element.
                    IEnumerator enumerator10 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/ccDef").GetEnumerator();
                    try
                    {
                        while (enumerator10.MoveNext())
                        {
                            XmlNode xmlNodes10 = (XmlNode)enumerator10.Current;
                            // Errors are caught per ccDef, logged after the file name, and parsing
                            // continues with the next ccDef.
                            try
                            {
                                dictionary.TryGetValue(xmlNodes10.ChildNodes[0].InnerText, out rPFMaster);
                                if (rPFMaster != null)
                                {
                                    // For MCX, every interTiers element overwrites InterTire, so
                                    // the last one wins. Within it only the first tier's ePe is
                                    // read, and without ePe a fixed literal date is parsed
                                    // instead.
                                    if (sExchange == "MCX")
                                    {
                                        IEnumerator enumerator11 = xmlNodes10.SelectNodes("interTiers").GetEnumerator();
                                        try
                                        {
                                            while (enumerator11.MoveNext())
                                            {
                                                if (((XmlNode)enumerator11.Current).SelectSingleNode("tier/ePe") != null)
                                                {
                                                    rPFMaster.InterTire = DateTime.ParseExact(((XmlNode)enumerator11.Current).SelectSingleNode("tier/ePe").InnerText, "yyyyMMdd", invariantCulture);
                                                }
                                                else
                                                {
                                                    rPFMaster.InterTire = DateTime.ParseExact("20751231", "yyyyMMdd", invariantCulture);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (enumerator11 is IDisposable disposables10)
                                            {
                                                disposables10.Dispose();
                                            }
                                        }
                                    }
                                    // SomTires takes the first somTiers tier's rate and is left
                                    // unchanged when that path is absent.
                                    if (xmlNodes10.SelectSingleNode("somTiers/tier/rate/val") != null)
                                    {
                                        rPFMaster.SomTires = decimal.Parse(xmlNodes10.SelectSingleNode("somTiers/tier/rate/val").InnerText);
                                    }
                                    // Reset per ccDef so that the MCX branch pairs the n-th
                                    // dSpread, counted from 0, with intraTiers tier n+1.
                                    num = 0;
                                    IEnumerator enumerator12 = xmlNodes10.SelectNodes("dSpread").GetEnumerator();
                                    try
                                    {
                                        while (enumerator12.MoveNext())
                                        {
                                            XmlNode xmlNodes11 = (XmlNode)enumerator12.Current;
                                            spreadLag = new SpreadLag();
                                            // MCX family: SymbolA comes from the second tLeg and
                                            // SymbolB from the first, the reverse of the non-MCX
                                            // tLeg branch further down.
                                            if (sExchange == "MCXCD" || sExchange == "MCX" || sExchange == "MCXFO")
                                            {

                                                spreadLag.SymbolA = xmlNodes11.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                                                spreadLag.SymbolB = xmlNodes11.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                                                // The first dSpread of a ccDef (num 0) reads sPe and
                                                // ePe from tier index 1, the second from index 2.
                                                // When there are as many dSpread entries as tiers,
                                                // the last one runs past the final tier. The null
                                                // result then throws outside the inner try, so the
                                                // per-ccDef catch logs it and the product's
                                                // remaining spreads are skipped.
                                                spreadLag.ExpiryA = DateTime.ParseExact(xmlNodes10.SelectNodes("intraTiers/tier")[num + 1].SelectSingleNode("sPe").InnerText, "yyyyMMdd", invariantCulture);
                                                spreadLag.ExpiryB = DateTime.ParseExact(xmlNodes10.SelectNodes("intraTiers/tier")[num + 1].SelectSingleNode("ePe").InnerText, "yyyyMMdd", invariantCulture);
                                                spreadLag.Rate = decimal.Parse(xmlNodes11.SelectSingleNode("rate/val").InnerText);
                                                try
                                                {
                                                    // The key is SymbolA followed by start and end as
                                                    // yyyyMMdd. An existing key leaves the first spread
                                                    // in place.
                                                    if (!rPFMaster.cSpreadLag.TryGetValue(spreadLag.SymbolA + spreadLag.ExpiryA.ToString("yyyyMMdd") + spreadLag.ExpiryB.ToString("yyyyMMdd"), out spreadLag1))
                                                    {
                                                        rPFMaster.cSpreadLag.Add(spreadLag.SymbolA + spreadLag.ExpiryA.ToString("yyyyMMdd") + spreadLag.ExpiryB.ToString("yyyyMMdd"), spreadLag);
                                                    }
                                                }
                                                catch (Exception exception)
                                                {
                                                    // A failure in the add is shown in a modal message
                                                    // box, which blocks until dismissed; parsing then
                                                    // continues with this spread.
                                                    System.Windows.Forms.MessageBox.Show(exception.Message);
                                                }
                                                // SpreadLag is a class, so setting Leg after the Add
                                                // still changes the stored entry. The same holds for
                                                // Rate set after the Add in the branches below.
                                                spreadLag.Leg = "T";
                                                int num1 = num;
                                                num = num1 + 1;
                                            }
                                            else
                                            {
                                                
                                                // NSECD spreads resolve both expiries against the
                                                // futures already loaded for the product.
                                                if (sExchange == "NSECD")
                                                {
                                                    try
                                                    {
                                                        if (xmlNodes11.SelectNodes("pLeg").Count > 0)
                                                        {
                                                            // rPFMaster is replaced by the product named in the
                                                            // first pLeg's first child, so the spread is stored
                                                            // on that product. That product also stays current
                                                            // for the remaining dSpreads of this ccDef. An
                                                            // unknown code leaves it null, and the lookup below
                                                            // then throws into the message-box catch.
                                                            dictionary.TryGetValue(xmlNodes11.SelectNodes("pLeg")[0].ChildNodes[0].InnerText, out rPFMaster);
                                                            num = 0;
                                                            // For leg 0 and leg 1, the pLeg date text is
                                                            // compared with every future expiry written as
                                                            // yyyyMMdd. A match sets ExpiryA or ExpiryB; with no
                                                            // match the expiry keeps DateTime's default value.
                                                            // After the loop num is 2, which the NSECD path does
                                                            // not use again.
                                                            while (num < 2)
                                                            {
                                                                foreach (DateTime date in from rec in rPFMaster.cFutureInfo.Values
                                                                                          where xmlNodes11.SelectNodes("pLeg")[num].ChildNodes[1].InnerText == rec.ExpiryDate.ToString("yyyyMMdd")
                                                                                          select rec.ExpiryDate)
                                                                {
                                                                    if (num == 0)
                                                                    {
                                                                        spreadLag.ExpiryA = date;
                                                                    }
                                                                    else
                                                                    {
                                                                        spreadLag.ExpiryB = date;
                                                                    }
                                                                }
                                                                int num2 = num;
                                                                num = num2 + 1;
                                                            }
                                                           
                                                        }
                                                        spreadLag.Rate = decimal.Parse(xmlNodes11.SelectSingleNode("rate/val").InnerText);
                                                        // The key is the two expiries as yyyyMMdd joined. A
                                                        // spread with no pLeg keeps both default dates and
                                                        // builds its key from them.
                                                        if (!rPFMaster.cSpreadLag.ContainsKey(spreadLag.ExpiryA.ToString("yyyyMMdd") + spreadLag.ExpiryB.ToString("yyyyMMdd")))
                                                        {
                                                            rPFMaster.cSpreadLag.Add(spreadLag.ExpiryA.ToString("yyyyMMdd") + spreadLag.ExpiryB.ToString("yyyyMMdd"), spreadLag);
                                                        }
                                                        spreadLag.Leg = "T";
                                                    }
                                                    catch (Exception exception1)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show(exception1.Message);
                                                       
                                                    }
                                                }
                                                else
                                                {
                                                    // Other segments of this layout: a spread with pLeg
                                                    // elements is an expiry spread, keyed by the two raw
                                                    // pLeg date texts and marked P. Without them it is a
                                                    // commodity spread, keyed by the two tLeg cc texts
                                                    // and marked T.
                                                    if (xmlNodes11.SelectNodes("pLeg").Count != 0)
                                                    {
                                                        // Needs at least two pLeg elements. With only one,
                                                        // the second index yields null and the per-ccDef
                                                        // catch ends this product's spreads.
                                                        spreadLag.ExpiryA = DateTime.ParseExact(xmlNodes11.SelectNodes("pLeg")[0].ChildNodes[1].InnerText, "yyyyMMdd", invariantCulture);
                                                        spreadLag.ExpiryB = DateTime.ParseExact(xmlNodes11.SelectNodes("pLeg")[1].ChildNodes[1].InnerText, "yyyyMMdd", invariantCulture);
                                                        if (!rPFMaster.cSpreadLag.ContainsKey(xmlNodes11.SelectNodes("pLeg")[0].ChildNodes[1].InnerText + xmlNodes11.SelectNodes("pLeg")[1].ChildNodes[1].InnerText))
                                                        {
                                                            rPFMaster.cSpreadLag.Add(xmlNodes11.SelectNodes("pLeg")[0].ChildNodes[1].InnerText + xmlNodes11.SelectNodes("pLeg")[1].ChildNodes[1].InnerText, spreadLag);
                                                        }
                                                        spreadLag.Leg = "P";
                                                    }
                                                    else
                                                    {

                                                        spreadLag.SymbolA = xmlNodes11.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                                                        spreadLag.SymbolB = xmlNodes11.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                                                        if (!rPFMaster.cSpreadLag.ContainsKey(xmlNodes11.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText + xmlNodes11.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText))
                                                        {
                                                            rPFMaster.cSpreadLag.Add(xmlNodes11.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText + xmlNodes11.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText, spreadLag);
                                                        }
                                                        spreadLag.Leg = "T";
                                                    }
                                                    // Rate is set on the object after it is stored,
                                                    // which still reaches the stored entry. When the key
                                                    // was already present, this object and its rate are
                                                    // discarded.
                                                    spreadLag.Rate = decimal.Parse(xmlNodes11.SelectSingleNode("rate/val").InnerText);
                                                }                                               
                                            }
                                        }
                                    }

                                    finally
                                    {
                                        if (enumerator12 is IDisposable disposables11)
                                        {
                                            disposables11.Dispose();
                                        }
                                    }
                                }
                            }
                            catch (Exception exception13)
                            {
                                Exception exception12 = exception13;
                                Logs.LogWriter.WriteLog(sFileName + exception12.Message);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator10 is IDisposable disposables12)
                        {
                            disposables12.Dispose();
                        }
                    }
                    // MCX inter-commodity spreads are kept on a pseudo-product under the key
                    // INTRASPREAD in the same map as the real products.
                    if (sExchange == "MCX")
                    {
                        // Reuses an INTRASPREAD record if phyPf contained that code; otherwise a
                        // new one is created and added at the end.
                        dictionary.TryGetValue("INTRASPREAD", out rPFMaster);
                        if (rPFMaster == null)
                        {
                            rPFMaster = new RPFMaster("INTRASPREAD");
                        }
                        IEnumerator enumerator13 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/interSpreads/dSpread").GetEnumerator();
                        try
                        {
                            while (enumerator13.MoveNext())
                            {
                                XmlNode xmlNodes12 = (XmlNode)enumerator13.Current;
                                // Each dSpread gives an integer index and a rate. A non-numeric
                                // value throws, and with no catch in this section that ends the
                                // load.
                                intraSpreadLeg = new IntraSpreadLeg()
                                {
                                    Index = int.Parse(xmlNodes12.SelectSingleNode("spread").InnerText),
                                    Rate = decimal.Parse(xmlNodes12.SelectSingleNode("rate/val").InnerText)
                                };
                                // When the first tLeg's rs text is A, it becomes side A. In every
                                // other case the second tLeg becomes side A, whatever its own rs
                                // text.
                                if (xmlNodes12.SelectNodes("tLeg")[0].SelectSingleNode("rs").InnerText == "A")
                                {
                                    intraSpreadLeg.SymbolA = xmlNodes12.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                                    intraSpreadLeg.UnitFactorA = decimal.Parse(xmlNodes12.SelectNodes("tLeg")[0].SelectSingleNode("i").InnerText);
                                    intraSpreadLeg.SymbolB = xmlNodes12.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                                    intraSpreadLeg.UnitFactorB = decimal.Parse(xmlNodes12.SelectNodes("tLeg")[1].SelectSingleNode("i").InnerText);
                                }
                                else
                                {
                                    intraSpreadLeg.SymbolA = xmlNodes12.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                                    intraSpreadLeg.UnitFactorA = decimal.Parse(xmlNodes12.SelectNodes("tLeg")[1].SelectSingleNode("i").InnerText);
                                    intraSpreadLeg.SymbolB = xmlNodes12.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                                    intraSpreadLeg.UnitFactorB = decimal.Parse(xmlNodes12.SelectNodes("tLeg")[0].SelectSingleNode("i").InnerText);
                                }
                                // The key is SymbolA followed by SymbolB; a repeated pair keeps
                                // the first index and rate.
                                if (!rPFMaster.cIntraSpreadLeg.ContainsKey(intraSpreadLeg.SymbolA + intraSpreadLeg.SymbolB))
                                {
                                    rPFMaster.cIntraSpreadLeg.Add(intraSpreadLeg.SymbolA + intraSpreadLeg.SymbolB, intraSpreadLeg);
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator13 is IDisposable disposables13)
                            {
                                disposables13.Dispose();
                            }
                        }
                        // Added only after all spreads are read, so an error before this point
                        // leaves a newly created INTRASPREAD record out of the map.
                        if (!dictionary.ContainsKey("INTRASPREAD"))
                        {
                            dictionary.Add("INTRASPREAD", rPFMaster);
                        }
                    }
                }
                else if (sExchange == "BSEFO" || sExchange == "BSECD" || sExchange == "BSECOM")
                {
                    // Same reload handling as the first layout: an existing entry is removed,
                    // RpfReload runs, and a new empty map is registered before parsing.
                    Variables.cRiskParamFile.TryGetValue(sExchange, out dictionary);
                    if (dictionary != null)
                    {
                        Dictionary<string, RPFMaster> strs1 = null;
                        Variables.cRiskParamFile.TryRemove(sExchange, out strs1);
                        RpfReload();
                    }
                    flag = true;
                    dictionary = new Dictionary<string, RPFMaster>();
                    Variables.cRiskParamFile.TryAdd(sExchange, dictionary);
                    IEnumerator enumerator14 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/phyPf").GetEnumerator();
                    try
                    {
                        while (enumerator14.MoveNext())
                        {
                            XmlNode xmlNodes13 = (XmlNode)enumerator14.Current;
                            // phyPf products here keep their values as read; scaling by refrate
                            // starts with equityPf.
                            rPFMaster = new RPFMaster(xmlNodes13.SelectSingleNode("pfCode").InnerText, xmlNodes13.SelectSingleNode("pfCode").InnerText)
                            {
                                cUnderLayingInfo = { UnderlayingPrice = decimal.Parse(xmlNodes13.SelectSingleNode("phy/p").InnerText) }
                            };
                            scanArray = new ScanArray();
                            xmlNodes = xmlNodes13.SelectSingleNode("phy/ra");
                            num = 0;
                            while (num < 16)
                            {
                                rPFMaster.cUnderLayingInfo.cScanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                int num5 = num;
                                num = num5 + 1;
                            }
                            rPFMaster.cUnderLayingInfo.cScanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                            if (!dictionary.ContainsKey(rPFMaster.Symbol))
                            {
                                dictionary.Add(rPFMaster.Symbol, rPFMaster);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator14 is IDisposable disposables14)
                        {
                            disposables14.Dispose();
                        }
                    }
					IEnumerator enumerator15 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/equityPf").GetEnumerator();
                    try
                    {
                        while (enumerator15.MoveNext())
                        {
                            XmlNode xmlNodes14 = (XmlNode)enumerator15.Current;
                            // An equityPf whose code a phyPf already took is parsed and scaled,
                            // then dropped by the duplicate check below.
                            rPFMaster = new RPFMaster(xmlNodes14.SelectSingleNode("pfCode").InnerText, xmlNodes14.SelectSingleNode("pfCode").InnerText);
                            // The price and each of the 16 scan values are multiplied by refrate
                            // for the symbol, while Delta is stored as read. With a refrate of 2,
                            // a price of 10.5 becomes 21.0 and a scan value of -3 becomes -6.
                            rPFMaster.cUnderLayingInfo.UnderlayingPrice = decimal.Parse(xmlNodes14.SelectSingleNode("equity/p").InnerText) * refrate(rPFMaster.Symbol);
                            scanArray = new ScanArray();
                            xmlNodes = xmlNodes14.SelectSingleNode("equity/ra");
                            num = 0;
                            while (num < 16)
                            {
                                rPFMaster.cUnderLayingInfo.cScanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText) * refrate(rPFMaster.Symbol);
                                int num6 = num;
                                num = num6 + 1;
                            }
                            rPFMaster.cUnderLayingInfo.cScanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                            if (!dictionary.ContainsKey(rPFMaster.Symbol))
                            {
                                dictionary.Add(rPFMaster.Symbol, rPFMaster);
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator15 is IDisposable disposables15)
                        {
                            disposables15.Dispose();
                        }
                    }

                    IEnumerator enumerator16 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/futPf").GetEnumerator();
							
                    try
                    {
                        while (enumerator16.MoveNext())
                        {
                            XmlNode xmlNodes15 = (XmlNode)enumerator16.Current;
                            // Replace removes every occurrence of FUT, so a pfCode XYZFUT is
                            // matched to product XYZ. Codes with no matching product are skipped.
                            dictionary.TryGetValue(xmlNodes15.SelectSingleNode("pfCode").InnerText.Replace("FUT", ""), out rPFMaster);
                            if (rPFMaster != null)
                            {
                                IEnumerator enumerator17 = xmlNodes15.SelectNodes("fut").GetEnumerator();
                                try
                                {
                                    while (enumerator17.MoveNext())
                                    {
                                        
                                        XmlNode xmlNodes16 = (XmlNode)enumerator17.Current;
                                        futureInfo = new FutureInfo();
                                        // Futures here always take their expiry from pe and record
                                        // no contract id.
                                        futureInfo.Price = decimal.Parse(xmlNodes16.SelectSingleNode("p").InnerText) * refrate(rPFMaster.Symbol);
                                        futureInfo.ExpiryDate = DateTime.ParseExact(xmlNodes16.SelectSingleNode("pe").InnerText, "yyyyMMdd", invariantCulture);
                                        xmlNodes = xmlNodes16.SelectSingleNode("ra");
                                        num = 0;
                                        while (num < 16)
                                        {
                                            futureInfo.cScanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText) * refrate(rPFMaster.Symbol);
                                            int num7 = num;
                                            num = num7 + 1;
                                        }
                                        futureInfo.cScanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                        if (!rPFMaster.cFutureInfo.ContainsKey(futureInfo.ExpiryDate.Date))
                                        {
                                            rPFMaster.cFutureInfo.Add(futureInfo.ExpiryDate.Date, futureInfo);
                                        }
                                        Variables.cFutureMarginRequirement ??= new ConcurrentDictionary<string, FutMarginRequirement>();
                                        // Same requirement key and MaxScan rule as the first
                                        // layout, but computed from the refrate-scaled price and
                                        // scan values.
                                        if (!Variables.cFutureMarginRequirement.TryGetValue(sExchange + rPFMaster.Symbol + futureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", out value1))
                                        {
                                            value1 = new FutMarginRequirement(sExchange, rPFMaster.Symbol, futureInfo.ExpiryDate, Convert.ToDouble(futureInfo.cScanArray.Array.Min() * decimal.MinusOne), Convert.ToDouble(futureInfo.Price), 0, "FX", 0);
                                            Variables.cFutureMarginRequirement.TryAdd(sExchange + rPFMaster.Symbol + futureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", value1);
                                        }
                                        else
                                        {
                                            value1.UnderlayingPrice = Convert.ToDouble(futureInfo.Price);
                                            value1.MaxScan = Convert.ToDouble(futureInfo.cScanArray.Array.Min() * decimal.MinusOne);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator17 is IDisposable disposables16)
                                    {
                                        disposables16.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator16 is IDisposable disposables17)
                        {
                            disposables17.Dispose();
                        }
                    }
                    str="/spanFile/pointInTime/clearingOrg/exchange/oopPf";
                    IEnumerator enumerator18 = value.SelectNodes(str).GetEnumerator();
                    try
                    {
                        while (enumerator18.MoveNext())
                        {
                            XmlNode xmlNodes17 = (XmlNode)enumerator18.Current;
                            // OPT is stripped from pfCode the same way FUT is for futures.
                            dictionary.TryGetValue(xmlNodes17.SelectSingleNode("pfCode").InnerText.Replace("OPT", ""), out rPFMaster);
                            if (rPFMaster != null)
                            {

                                IEnumerator enumerator19 = xmlNodes17.SelectNodes("series").GetEnumerator();
                                try
                                {
                                    while (enumerator19.MoveNext())
                                    {
                                        XmlNode xmlNodes18 = (XmlNode)enumerator19.Current;
                                        optionInfo = new OptionInfo();
                                        optionInfo.ExpiryDate = DateTime.ParseExact(xmlNodes18.SelectSingleNode("pe").InnerText, "yyyyMMdd", invariantCulture);
                                        IEnumerator enumerator20 = xmlNodes18.SelectNodes("opt").GetEnumerator();
                                        try
                                        {
                                            while (enumerator20.MoveNext())
                                            {
                                                XmlNode xmlNodes19 = (XmlNode)enumerator20.Current;
                                                scanArray = new ScanArray();
                                                scanArray.StrikePrice = decimal.Parse(xmlNodes19.SelectSingleNode("k").InnerText);
                                                // Option price and scan values are scaled by
                                                // refrate; strike and Delta are not.
                                                scanArray.Price = decimal.Parse(xmlNodes19.SelectSingleNode("p").InnerText) * refrate(rPFMaster.Symbol);
                                                scanArray.OptionType = xmlNodes19.SelectSingleNode("o").InnerText;
                                                xmlNodes = xmlNodes19.SelectSingleNode("ra");
                                                num = 0;
                                                while (num < 16)
                                                {
                                                    scanArray.Array[num] = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText) * refrate(rPFMaster.Symbol);
                                                    int num8 = num;
                                                    num = num8 + 1;
                                                }
                                                scanArray.Delta = decimal.Parse(xmlNodes.ChildNodes[num + 1].InnerText);
                                                // Strike keys here always use four decimals, and the
                                                // entry is added without a check. A repeated strike
                                                // and type in one series therefore throws and ends
                                                // the load.
                                                optionInfo.cScanArray.Add(scanArray.StrikePrice.ToString("0.0000") + scanArray.OptionType, scanArray);
                                            }
                                        }
                                        finally
                                        {
                                            if (enumerator20 is IDisposable disposables18)
                                            {
                                                disposables18.Dispose();
                                            }
                                        }
                                        // Here the series is attached after all its options are
                                        // read, so a series with no opt is stored empty. A series
                                        // whose expiry date is already stored is dropped.
                                        if (!rPFMaster.cOptionInfo.ContainsKey(optionInfo.ExpiryDate.Date))
                                        {
                                            rPFMaster.cOptionInfo.Add(optionInfo.ExpiryDate.Date, optionInfo);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator19 is IDisposable disposables19)
                                    {
                                        disposables19.Dispose();
                                    }
                                }
                            }                            
                        }
                    }
                    finally
                    {
                        if (enumerator18 is IDisposable disposables20)
                        {
                            disposables20.Dispose();
                        }
                    }
                    IEnumerator enumerator21 = value.SelectNodes("/spanFile/pointInTime/clearingOrg/ccDef").GetEnumerator();
                    try
                    {
                        while (enumerator21.MoveNext())
                        {
                            XmlNode xmlNodes20 = (XmlNode)enumerator21.Current;
                            // The product code comes from the first child of ccDef as in the first
                            // layout, and there is no tier handling here.
                            dictionary.TryGetValue(xmlNodes20.ChildNodes[0].InnerText, out rPFMaster);
                            if (rPFMaster != null)
                            {
                                if (xmlNodes20.SelectSingleNode("somTiers/tier/rate/val") != null)
                                {
                                    // SomTires is scaled by refrate here, unlike in the first
                                    // layout.
                                    rPFMaster.SomTires = decimal.Parse(xmlNodes20.SelectSingleNode("somTiers/tier/rate/val").InnerText) * refrate(rPFMaster.Symbol);
                                }
                                IEnumerator enumerator22 = xmlNodes20.SelectNodes("dSpread").GetEnumerator();
                                try
                                {
                                    while (enumerator22.MoveNext())
                                    {
                                        XmlNode xmlNodes21 = (XmlNode)enumerator22.Current;
                                        spreadLag = new SpreadLag();
                                        // As in the first layout, a spread with pLeg elements
                                        // becomes an expiry spread marked P, keyed by the raw date
                                        // texts of the first two pLeg elements.
                                        if (xmlNodes21.SelectNodes("pLeg").Count != 0)
                                        {
                                                spreadLag.ExpiryA = DateTime.ParseExact(xmlNodes21.SelectNodes("pLeg")[0].ChildNodes[1].InnerText, "yyyyMMdd", invariantCulture);
                                                spreadLag.ExpiryB = DateTime.ParseExact(xmlNodes21.SelectNodes("pLeg")[1].ChildNodes[1].InnerText, "yyyyMMdd", invariantCulture);
                                                if (!rPFMaster.cSpreadLag.ContainsKey(xmlNodes21.SelectNodes("pLeg")[0].ChildNodes[1].InnerText + xmlNodes21.SelectNodes("pLeg")[1].ChildNodes[1].InnerText))
                                                {
                                                    rPFMaster.cSpreadLag.Add(xmlNodes21.SelectNodes("pLeg")[0].ChildNodes[1].InnerText + xmlNodes21.SelectNodes("pLeg")[1].ChildNodes[1].InnerText, spreadLag);
                                                }
                                            spreadLag.Leg = "P";
                                        }
                                        else
                                        {
                                                // Commodity legs here take the second child node of
                                                // each tLeg rather than a named cc element, with
                                                // SymbolA from the first leg.
                                                spreadLag.SymbolA = xmlNodes21.SelectNodes("tLeg")[0].ChildNodes[1].InnerText;
                                                spreadLag.SymbolB = xmlNodes21.SelectNodes("tLeg")[1].ChildNodes[1].InnerText;
                                                if (!rPFMaster.cSpreadLag.ContainsKey(xmlNodes21.SelectNodes("tLeg")[0].ChildNodes[1].InnerText + xmlNodes21.SelectNodes("tLeg")[1].ChildNodes[1].InnerText))
                                                {
                                                    rPFMaster.cSpreadLag.Add(xmlNodes21.SelectNodes("tLeg")[0].ChildNodes[1].InnerText + xmlNodes21.SelectNodes("tLeg")[1].ChildNodes[1].InnerText, spreadLag);
                                                }
                                            spreadLag.Leg = "T";
                                        }
                                        // Spread rates are scaled by refrate and set after
                                        // storing, which still reaches the stored entry.
                                        spreadLag.Rate = decimal.Parse(xmlNodes21.SelectSingleNode("rate/val").InnerText) * refrate(rPFMaster.Symbol);
                                    }
                                }
                                finally
                                {
                                    if (enumerator22 is IDisposable disposables21 )
                                    {
                                        disposables21.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator21 is IDisposable disposables22)
                        {
                            disposables22.Dispose();
                        }
                    }
                }
                // Runs after a load of either layout above, once all sections are loaded, so the
                // recalculation sees the new parameters.
                if (flag)
                {
                    // RecalculateMargin is given only the segment just loaded.
                    RecalculateMargin(sExchange);
                    // Groups every row of cMarginTable by segment and client, across all segments
                    // and not only the one just loaded. ExposureMargin is summed as is. SpanMargin
                    // minus NOV is summed and floored at 0, so rows of 500/200 and 100/600 give
                    // 300 + (-500) = -200, passed as 0. ToList fixes the groups before the loop
                    // runs.
                    foreach (var i4 in Variables.cMarginTable.GroupBy(ml => new { ml.Value.Segment, ml.Value.ClientCode }).Select(g1 => new { g1.Key.ClientCode, g1.Key.Segment, ExposureMargin = g1.Sum(ml => ml.Value.ExposureMargin), SpanMargin = ((g1.Sum(ml => ml.Value.SpanMargin - ml.Value.NOV)) > 0 ? (g1.Sum(ml => ml.Value.SpanMargin - ml.Value.NOV)) : 0) }).ToList())
                    {
                        // Each client and segment total is passed with the bare file name of this
                        // load.
                        addmaxmarginfile(i4.ClientCode, i4.Segment, Path.GetFileName(sFileName), i4.SpanMargin, i4.ExposureMargin);
                    }
                    // On success this is the only call to RpfReloadComplete, so segments outside
                    // both layout lists never reach it.
                    RpfReloadComplete();
                }
                }
                catch (Exception exception)
                {
                    // Called on every failure that reaches this catch, whether or not RpfReload
                    // ran. The exception is then thrown again, so the success status line below is
                    // not written.
                    RpfReloadComplete();
                    throw exception;
                }
                finally
                {
                    // Drops the reference to the parsed document on every path, including
                    // failures.
                    value = null;
                }
                // Reached only when no exception escaped the try.
                Logs.LogWriter.UpdateStatusMessage(string.Concat(sExchange, "  ", sFileName, "  Sucessfully Loaded"));
            }
        }
        #endregion
    }
}
