/*
 * Turns reports into reply text for two kinds of caller, using position data and the shared rate
 * tables in Variables. GetProcess.Getdata flattens the JSON array from Getdata1 into
 * comma-separated lines, and GetValues asks Getdata1 for one client's margin summary.
 * GetMargin.Getdata takes a JSON array of open positions and looks up each position in the rate
 * table for its segment to get lot size, multiplier and prices. It works out each position's net
 * value, passes the list to MarginCalculater, and returns a JSON array of strings. In that array,
 * lines starting with "1" hold one symbol's figures and lines starting with "2" hold one client's
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using RMS.Global;
using WcfRmsService;
using Variables = RMS.Global.Variables;

namespace RMS.http
{
    public partial class GetProcess
    {
        /// <summary>
        /// Holds no instance state; every member shown here is static.
        /// </summary>
        public GetProcess()
        {

        }

        /// <summary>
        /// The RMS reply when RMSAPI is not "1": the same report as Getdata1, as comma-separated
        /// text, a header line of field names and one line per row. Getdata1's error text is
        /// passed through as it is.
        /// </summary>
        public static string Getdata(string usertype, string user, string[] data)
        {
            // Only a reply that begins with '[' is parsed as an array; any other reply, including
            // an empty string, is returned unchanged.
            string json = Getdata1(usertype, user, data);
            if (!json.StartsWith("["))
                return json;
            // Children<JObject> keeps only the object elements, so an array of plain values gives
            // zero rows and an empty reply.
            var rows = Newtonsoft.Json.Linq.JArray.Parse(json).Children<Newtonsoft.Json.Linq.JObject>().ToList();
            if (rows.Count == 0)
                return string.Empty;
            // Column names come from the first row only, so a later row's extra properties are
            // dropped and a missing one becomes an empty field; for example [{"A":"1","B":"x"}]
            // becomes "A,B\n1,x".
            var names = rows[0].Properties().Select(p => p.Name).ToList();
            // Lines are joined with "\n", with no newline after the last one.
            return string.Join("\n", new[] { string.Join(",", names) }.Concat(rows.Select(r => string.Join(",", names.Select(n => (string)r[n])))));
        }

        /// <summary>
        /// The CAPWEB reply for a registration id, which is a client code: that client's margin
        /// summary as the client itself would get it from Getdata1.
        /// </summary>
        public static string GetValues(string regId)
        {
            // The registration id is used both as the user and as the second data element.
            return Getdata1("CLIENT", regId, new[] { "MARGINSUM", regId });
        }
    }

    /// <summary>
    /// Works out margins from a list of positions sent as JSON and returns them as text lines for
    /// the caller.
    /// </summary>
    public class GetMargin
    {
        public static string Getdata(string str)
        {
            // Stays null unless the whole calculation succeeds, so after a logged error the caller
            // receives the JSON text "null".
            string[] arrStr = null;
            // Deserialization runs before the try block, so malformed JSON throws to the caller
            // instead of being logged.
            GetGridDataCombo[] data = Newtonsoft.Json.JsonConvert.DeserializeObject<GetGridDataCombo[]>(str);
            List<Reports.FONETPosition> list = new List<Reports.FONETPosition>();
            try
            {

           

            // Each input row becomes one FONETPosition, and every one is added to the list whether
            // or not a rate is found.
            foreach (var item in data)
            {
                
                    RMS.Reports.FONETPosition obj = new RMS.Reports.FONETPosition();

                    obj.Client = item.Client;
                    obj.Segment = item.Segment;
                    obj.Symbol = item.Symbol;
                    obj.InstrumentType = item.InstrumentType;
                    obj.ExpiryDate = item.Expirydate;
                    obj.StrikePrice = item.StrikePrice;
                    obj.NetQty = item.Qty;
                    obj.OptionType = item.OptionType;

                    // Each rate key is InstrumentType + Symbol + expiry as ddMMyyyy + OptionType +
                    // strike with two decimals (a strike of 1234.5 becomes "1234.50", using the
                    // current culture's separator). If the key is missing, the price fields keep
                    // their defaults and NetValue is not set.
                    if (obj.Segment == "MCX")
                    {
                        if (Variables.cMCXRateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")))
                        {
                            obj.LotSize = Variables.cMCXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].MktLot;
                            obj.Comultiplier = Variables.cMCXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Comultipler;
                            obj.PreLtp = Variables.cMCXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].PreclosePrice;
                            obj.Ltp = Variables.cMCXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Ltp;
                            // For commodity positions, value = previous close × quantity × lot
                            // size × multiplier; for example 100 × 2 × 10 × 1 = 2000.
                            obj.NetValue = obj.PreLtp * obj.NetQty * obj.LotSize * obj.Comultiplier;
                        }
                    }
                    if (obj.Segment == "NCDEX")
                    {
                        if (Variables.cNCDEXRateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")))
                        {
                            obj.LotSize = Variables.cNCDEXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].MktLot;
                            obj.Comultiplier = Variables.cNCDEXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Comultipler;
                            obj.PreLtp = Variables.cNCDEXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].PreclosePrice;
                            obj.Ltp = Variables.cNCDEXRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty * obj.LotSize * obj.Comultiplier;
                        }
                    }
                    // For these three F&O segments, lot size and multiplier are not read from the
                    // rate table, and value is only previous close × quantity; for example 100 × 2
                    // = 200.
                    if (obj.Segment == "NSEFO")
                    {
                        if (Variables.cNSEFORateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")))
                        {
                            obj.PreLtp = Variables.cNSEFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].PreclosePrice;
                            obj.Ltp = Variables.cNSEFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty;
                        }
                    }
                    if (obj.Segment == "BSEFO")
                    {
                        if (Variables.cBSEFORateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")))
                        {
                            obj.PreLtp = Variables.cBSEFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].PreclosePrice;
                            obj.Ltp = Variables.cBSEFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty;
                        }
                    }
                    if (obj.Segment == "MCXFO")
                    {
                        if (Variables.cMCXFORateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")))
                        {
                            obj.PreLtp = Variables.cMCXFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].PreclosePrice;
                            obj.Ltp = Variables.cMCXFORateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.00")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty;
                        }
                    }
                    // Currency keys format the strike with four decimals, so 75.25 becomes
                    // "75.2500"; a two-decimal key would not match these tables.
                    if (obj.Segment == "NSECD")
                    {
                        if (Variables.cNSECDRateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")))
                        {
                            obj.LotSize = Variables.cNSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].MktLot;
                            obj.Comultiplier = Variables.cNSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Comultipler;
                            obj.PreLtp = Variables.cNSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].PreclosePrice;
                            obj.Ltp = Variables.cNSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Ltp;
                            // Same formula as the commodity segments: previous close × quantity ×
                            // multiplier × lot size.
                            obj.NetValue = obj.PreLtp * obj.NetQty * obj.Comultiplier * obj.LotSize;
                        }
                    }
                    if (obj.Segment == "BSECD")
                    {
                        if (Variables.cBSECDRateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")))
                        {
                            obj.LotSize = Variables.cBSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].MktLot;
                            obj.Comultiplier = Variables.cBSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Comultipler;
                            obj.PreLtp = Variables.cBSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].PreclosePrice;
                            obj.Ltp = Variables.cBSECDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty * obj.Comultiplier * obj.LotSize;
                        }
                    }
                    if (obj.Segment == "MCXCD")
                    {
                        if (Variables.cMCXCDRateSymbol.ContainsKey(obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")))
                        {
                            obj.LotSize = Variables.cMCXCDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].MktLot;
                            obj.Comultiplier = Variables.cMCXCDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Comultipler;
                            obj.PreLtp = Variables.cMCXCDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].PreclosePrice;
                            obj.Ltp = Variables.cMCXCDRateSymbol[obj.InstrumentType + obj.Symbol + obj.ExpiryDate.ToString("ddMMyyyy") + obj.OptionType + obj.StrikePrice.ToString("0.0000")].Ltp;
                            obj.NetValue = obj.PreLtp * obj.NetQty * obj.Comultiplier * obj.LotSize;
                        }
                    }
                    // A segment not named above reaches this point with no prices or net value
                    // filled in.
                    list.Add(obj);
                }
                // The Value of each entry returned by the calculator is copied into a flat
                // MarginCalc row.
                List<MarginCalc> marginOutput = (new RMS.Reports.MarginCalculater()
                    .Calculate(list)).Select(ml => new MarginCalc
                    {
                        Client = ml.Value.client,
                        Symbol = ml.Value.Symbol,
                        ExposureMargin = ml.Value.ExposureMargin,
                        SpanMargin = ml.Value.SpanMargin,
                        Nov = ml.Value.NOV,
                        MTM = ml.Value.MTM
                    }).ToList();

                    // Symbol lines have the form "1,client,symbol,exposure,span,nov,mtm", with
                    // every amount in two decimals.
                    var lstFO = marginOutput.Select(m => new { client = "1" + "," + m.Client + "," + m.Symbol + "," + m.ExposureMargin.ToString("0.00")
                        + "," + m.SpanMargin.ToString("0.00") + "," + m.Nov.ToString("0.00") + "," + m.MTM.ToString("0.00") }).ToList();

                    // Per client, span is the summed span minus the summed NOV, floored at zero,
                    // and total is exposure plus that span. For example, span 500, NOV 200 and
                    // exposure 100 give span 300 and total 400, while span 500 and NOV 700 give
                    // span 0 and total 100.
                    var lstCombineMargin = marginOutput.GroupBy(m => m.Client)
                          .Select(g => new
                          {
                              Client = g.Key,
                              ExposureMargin = g.Sum(x => x.ExposureMargin),
                              SpanMargin = g.Sum(x => x.SpanMargin) - g.Sum(x => x.Nov) > 0 ? g.Sum(x => x.SpanMargin) - g.Sum(x => x.Nov) : 0,
                              TotalMargin = g.Sum(x => x.ExposureMargin) + ((g.Sum(x => x.SpanMargin) - g.Sum(x => x.Nov)) > 0 ? g.Sum(x => x.SpanMargin) - g.Sum(x => x.Nov) : 0),
                              MTM = g.Sum(x => x.MTM)
                          }).ToList().Select(m => new { client = "2" + "," + m.Client + "," + m.ExposureMargin.ToString("0.00") + "," + m.SpanMargin.ToString("0.00")
                                        + "," + m.TotalMargin.ToString("0.00") }).ToList();
                    // Union compares the anonymous objects by their single string, so identical
                    // lines appear once. All symbol lines come first, followed by the client
                    // lines.
                    arrStr = lstFO.Union(lstCombineMargin).Select(x => x.client).ToArray();
            }
            catch (Exception ex)
            {
                // An error from the lookups or the calculator is logged and not rethrown.
                RMS.Logs.LogWriter.WriteLog(ex);
            }

            // The result is a JSON array of strings, or the text "null" when the calculation
            // failed.
            return JsonConvert.SerializeObject(arrStr);
        }
    }

}
