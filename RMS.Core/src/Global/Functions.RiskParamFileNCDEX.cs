/*
 * Loads risk and margin data into the shared static tables in Variables, and resets trade and
 * position tables for a segment. LoadRiskParamFileNCDEX reads a contract-master XML and a
 * scan-array XML and builds, per exchange, a symbol-keyed table of RPFMaster objects: futures are
 * keyed by expiry, and option scan arrays by expiry and then by strike plus option type. It also
 * creates or updates a futures margin entry for each future. LoadMarginParameters and loadlotmulti
 * fill per-segment tables from Oracle queries. The Refresh methods clear a segment's trades and
 * net positions, and MarginBf then reloads that segment's positions and margins from the
 * brought-forward tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Masters;
using RMS.Masters.RPF;
using RMS.Rate;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Both XML files must be given: if either name is empty, the method returns at once,
        /// before any state or status message changes. Rows are read in document order, and a FUT
        /// row must come before any OPT row of the same symbol, because options only attach to an
        /// RPFMaster that a futures row has already created. Any parse or lookup failure after the
        /// files load is caught at the bottom and shown in a dialog, which leaves the exchange
        /// table only partly filled.
        /// </summary>
        public static void LoadRiskParamFileNCDEX(string sExchange, string sRPFFileName, string sRAFileName)
        {
            XmlDocument oXmlDocument = null;
            XmlDocument oXmlScanDocument = null;
            int nCounter = 0;
            Dictionary<string, RPFMaster> cUnderlayingInfo = null;
            RPFMaster oUnderlayingInfo = null;
            FutureInfo oFutureInfo = null;
            OptionInfo oOptionInfo = null;
            FutMarginRequirement cFutureMarginRequirement = null;
            // Per-row working variables: every branch below overwrites them before use.
            ScanArray cScanArray = null;
            bool bUpdateRPF = false;

            CultureInfo oCulture = CultureInfo.InvariantCulture;
            if (sRPFFileName.Length == 0 || sRAFileName.Length == 0)
            {
                return;
            }

            try
            {
                // The stored last-file name comes from the scan-array file, not the RPF file, and
                // keeps only its file part.
                if (Variables.cSegmentInfo != null)
                {
                    Variables.cSegmentInfo[sExchange].LastRpfFile = Path.GetFileName(sRAFileName);
                }

                // Falls back to the literal "Nofiles" when the stored name is null.
                if (Variables.cSegmentInfo != null && Variables.cSegmentInfo[sExchange].LastRpfFile == null)
                {
                    Variables.cSegmentInfo[sExchange].LastRpfFile = "Nofiles";
                }

                LogWriter.UpdateStatusMessage(sExchange + "  " + sRAFileName + "  Start Loading");

                oXmlDocument = new XmlDocument();
                oXmlScanDocument = new XmlDocument();
                // A file that fails to load is logged and the load stops, so the tables already
                // held for the exchange stay in place.
                try
                {
                    oXmlDocument.Load(sRPFFileName);
                    oXmlScanDocument.Load(sRAFileName);
                }
                catch (Exception CCX)
                {
                    LogWriter.Log(CCX);
                    return;
                }
                // The outer table is created lazily on the first load of any exchange and is
                // shared across exchanges.
                if (Variables.cRiskParamFile == null)
                {
                    Variables.cRiskParamFile = new ConcurrentDictionary<string, Dictionary<string, RPFMaster>>();
                }

                Variables.cRiskParamFile.TryGetValue(sExchange, out cUnderlayingInfo);

                #region "Remove the existing RPF file from memory.[New File will replace all the tables]"

                // A reload drops the whole previous table for this exchange rather than merging
                // into it. RpfReload is called only in this case, and it is paired with
                // RecalculateMargin and RpfReloadComplete once the new table is filled.
                if (cUnderlayingInfo != null)
                {
                    Dictionary<string, RPFMaster> removeDummy = null;
                    Variables.cRiskParamFile.TryRemove(sExchange, out removeDummy);
                    RpfReload();

                    bUpdateRPF = true;
                }

                #endregion "Remove the existing RPF file from memory.[New File will replace all the tables]"

                // The new, empty table is published before it is filled, so anything reading
                // Variables.cRiskParamFile during the loop sees a partial table.
                cUnderlayingInfo = new Dictionary<string, RPFMaster>();
                Variables.cRiskParamFile.TryAdd(sExchange, cUnderlayingInfo);

                // Each contract-master row is one contract. The first three characters of
                // OCM_INST_TYP choose the branch, and rows starting with neither FUT nor OPT are
                // ignored. A type shorter than three characters makes Substring throw, which ends
                // the load through the outer catch.
                foreach (XmlNode oInstrument in oXmlDocument.SelectNodes("/root/OPM_CNTR_MSTR"))//Instrument(Futures) level parameters
                {

                    string v = oInstrument.SelectSingleNode("OCM_INST_TYP").InnerText;
                    if (v.Substring(0, 3) == "FUT")
                    {
                        // The first FUT row of a symbol creates its RPFMaster. The underlying
                        // price is taken from that row's OCM_LTP, and later futures of the same
                        // symbol do not change it.
                        if (!cUnderlayingInfo.TryGetValue(oInstrument.SelectSingleNode("OCM_SMBL").InnerText, out oUnderlayingInfo))
                        {
                            oUnderlayingInfo = new RPFMaster(oInstrument.SelectSingleNode("OCM_SMBL").InnerText);
                            oUnderlayingInfo.cUnderLayingInfo.UnderlayingPrice = decimal.Parse(oInstrument.SelectSingleNode("OCM_LTP").InnerText);

                            cScanArray = new ScanArray();
                            // Zeroes the underlying's 16-slot scan array and sets its delta to 0,
                            // in contrast to the futures entries below, whose delta is 1.
                            for (nCounter = 0; nCounter < 16; nCounter++)
                            {
                                oUnderlayingInfo.cUnderLayingInfo.cScanArray.Array[nCounter] = 0;
                            }
                            oUnderlayingInfo.cUnderLayingInfo.cScanArray.Delta = 0;

                            cUnderlayingInfo.Add(oUnderlayingInfo.Symbol, oUnderlayingInfo);
                        }

                        oFutureInfo = new FutureInfo();
                        oFutureInfo.Numerator = decimal.Parse(oInstrument.SelectSingleNode("OCM_MF_NMR").InnerText);
                        oFutureInfo.Denominator = decimal.Parse(oInstrument.SelectSingleNode("OCM_MF_DMR").InnerText);
                        // The expiry is parsed with the invariant culture in yyyy-MM-dd form, so
                        // its time part is midnight and equals its .Date used as a key.
                        oFutureInfo.ExpiryDate = DateTime.ParseExact(oInstrument.SelectSingleNode("OCM_EXP_DT").InnerText, "yyyy-MM-dd", oCulture);
                        if (oInstrument.SelectSingleNode("OCM_IM_MULT") != null)
                        {
                            oFutureInfo.OLP_IM_MULT = decimal.Parse(oInstrument.SelectSingleNode("OCM_IM_MULT").InnerText);
                            oFutureInfo.OLP_EM_MULT = decimal.Parse(oInstrument.SelectSingleNode("OCM_EXT_LOSS_MRGN").InnerText);
                        }
                        else
                        {

                            // When the contract row has no OCM_IM_MULT, both multipliers come from
                            // the first OPM_LEG_PRIO node with a field that is exactly the symbol.
                            string s = "//root/OPM_LEG_PRIO[* = '" + oUnderlayingInfo.Symbol + "']";
                            oFutureInfo.OLP_IM_MULT = decimal.Parse(oXmlDocument.SelectSingleNode(s).SelectSingleNode("OLP_IM_MULT").InnerText);
                            oFutureInfo.OLP_EM_MULT = decimal.Parse(oXmlDocument.SelectSingleNode(s).SelectSingleNode("OLP_EM_MULT").InnerText);

                        }


                        nCounter = 0;
                        // Scan values are matched to the contract by token name and stored in
                        // document order, so the first matching RSK_ARY node goes to slot 0, the
                        // next to slot 1, and so on.
                        foreach (XmlNode oScan in oXmlScanDocument.SelectNodes("/BMS/RSK_ARY"))//Scano Array level
                        {
                            if (oScan.SelectSingleNode("TOKN_NM").InnerText == oInstrument.SelectSingleNode("OCM_TOKN_NM").InnerText)
                            {

                                oFutureInfo.cScanArray.Array[nCounter] = decimal.Parse(oScan.SelectSingleNode("SCN_VAL").InnerText);
                                nCounter++;
                            }
                        }
                        oFutureInfo.cScanArray.Delta = 1;
                        // The future is registered under its expiry date before its price is read;
                        // the loop below still updates this same object.
                        oUnderlayingInfo.cFutureInfo.Add(oFutureInfo.ExpiryDate.Date, oFutureInfo);

                        // Reads the contract's last traded price and DSP from the scan file. If
                        // several CNTR_LTP nodes share the token, the last one wins.
                        foreach (XmlNode oControlInfo in oXmlScanDocument.SelectNodes("/BMS/CNTR_LTP"))//Get Contract ltp
                        {
                            if (oControlInfo.SelectSingleNode("TOKN_NM").InnerText == oInstrument.SelectSingleNode("OCM_TOKN_NM").InnerText)
                            {
                                oFutureInfo.Price = decimal.Parse(oControlInfo.SelectSingleNode("LTP").InnerText);
                                oFutureInfo.DSP = decimal.Parse(oControlInfo.SelectSingleNode("DSP").InnerText);
                                nCounter++;
                            }
                        }
                        if (Variables.cFutureMarginRequirement == null)
                        {
                            Variables.cFutureMarginRequirement = new ConcurrentDictionary<string, FutMarginRequirement>();
                        }
                        // The margin key is exchange + symbol + expiry as eight ddMMyyyy digits +
                        // "FX0.00". For exchange E, symbol S and an expiry that formats to
                        // DDMMYYYY, the key is "ESDDMMYYYYFX0.00". An existing entry keeps its
                        // object and only has its price and max scan refreshed.
                        if (!Variables.cFutureMarginRequirement.TryGetValue(sExchange + oUnderlayingInfo.Symbol + oFutureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", out cFutureMarginRequirement))
                        {
                            // MaxScan is the largest value in the future's scan array; with scan
                            // values 120, -80 and 300, it is 300. The price passed is the CNTR_LTP
                            // price, or the FutureInfo default if no node matched.
                            cFutureMarginRequirement = new FutMarginRequirement(sExchange, oUnderlayingInfo.Symbol, oFutureInfo.ExpiryDate, Convert.ToDouble(oFutureInfo.cScanArray.Array.Max()), Convert.ToDouble(oFutureInfo.Price), 0, "FX", 0);
                            Variables.cFutureMarginRequirement.TryAdd(sExchange + oUnderlayingInfo.Symbol + oFutureInfo.ExpiryDate.ToString("ddMMyyyy") + "FX0.00", cFutureMarginRequirement);

                        }
                        else
                        {
                            cFutureMarginRequirement.UnderlayingPrice = Convert.ToDouble(oFutureInfo.Price);
                            cFutureMarginRequirement.MaxScan = Convert.ToDouble(oFutureInfo.cScanArray.Array.Max());
                        }
                    }
                    else if (v.Substring(0, 3) == "OPT")//Instrument(Options) level parameters
                    {

                        // An OPT row whose symbol has no RPFMaster yet, because no FUT row for it
                        // came earlier, is skipped without error.
                        cUnderlayingInfo.TryGetValue(oInstrument.SelectSingleNode("OCM_SMBL").InnerText, out oUnderlayingInfo);
                        if (oUnderlayingInfo != null)
                        {
                            // TryGetValue sets oOptionInfo to null when the expiry is missing, so
                            // the null check below is what detects a new expiry.
                            oUnderlayingInfo.cOptionInfo.TryGetValue(DateTime.ParseExact(oInstrument.SelectSingleNode("OCM_EXP_DT").InnerText, "yyyy-MM-dd", oCulture), out oOptionInfo);

                            // One OptionInfo is made per symbol and expiry. Its numerator,
                            // denominator and multipliers come from the first option row seen for
                            // that expiry, and later strikes of the same expiry reuse it
                            // unchanged.
                            if (oOptionInfo == null)
                            {
                                oOptionInfo = new OptionInfo();
                                oOptionInfo.Numerator = decimal.Parse(oInstrument.SelectSingleNode("OCM_MF_NMR").InnerText);
                                oOptionInfo.Denominator = decimal.Parse(oInstrument.SelectSingleNode("OCM_MF_DMR").InnerText);
                                oOptionInfo.ExpiryDate = DateTime.ParseExact(oInstrument.SelectSingleNode("OCM_EXP_DT").InnerText, "yyyy-MM-dd", oCulture);
                                if (oOptionInfo.cScanArray == null)
                                {
                                    oOptionInfo.cScanArray = new Dictionary<string, ScanArray>();
                                }

                                if (oInstrument.SelectSingleNode("OCM_IM_MULT") != null)
                                {
                                    oOptionInfo.OLP_IM_MULT = decimal.Parse(oInstrument.SelectSingleNode("OCM_IM_MULT").InnerText);
                                    oOptionInfo.OLP_EM_MULT = decimal.Parse(oInstrument.SelectSingleNode("OCM_EXT_LOSS_MRGN").InnerText);
                                }
                                else
                                {

                                    // Uses the same OPM_LEG_PRIO lookup by symbol as the futures
                                    // branch. If no such node exists, SelectSingleNode returns
                                    // null and the dereference throws into the outer catch.
                                    string s = "//root/OPM_LEG_PRIO[* = '" + oUnderlayingInfo.Symbol + "']";
                                    oOptionInfo.OLP_IM_MULT = decimal.Parse(oXmlDocument.SelectSingleNode(s).SelectSingleNode("OLP_IM_MULT").InnerText);
                                    oOptionInfo.OLP_EM_MULT = decimal.Parse(oXmlDocument.SelectSingleNode(s).SelectSingleNode("OLP_EM_MULT").InnerText);

                                }

                                if (!oUnderlayingInfo.cOptionInfo.ContainsKey(oOptionInfo.ExpiryDate.Date))
                                {
                                    oUnderlayingInfo.cOptionInfo.Add(oOptionInfo.ExpiryDate.Date, oOptionInfo);
                                }
                            }

                            // Each option row gets its own scan array. Its option type is the
                            // first character of OCM_OPTN_TYP ("CE" gives "C"), and its price
                            // starts as the settlement price from the contract row.
                            cScanArray = new ScanArray();
                            cScanArray.OptionType = oInstrument.SelectSingleNode("OCM_OPTN_TYP").InnerText.ToCharArray()[0].ToString();
                            cScanArray.StrikePrice = Convert.ToDecimal(oInstrument.SelectSingleNode("OCM_STRK_PRC").InnerText);
                            cScanArray.Price = Convert.ToDecimal(oInstrument.SelectSingleNode("OCM_STLMNT_PRCE").InnerText);

                            nCounter = 0;
                            // Fills the option's scan array by token match in document order, just
                            // as for futures.
                            foreach (XmlNode oScan in oXmlScanDocument.SelectNodes("/BMS/RSK_ARY"))
                            {
                                if (oScan.SelectSingleNode("TOKN_NM").InnerText == oInstrument.SelectSingleNode("OCM_TOKN_NM").InnerText)
                                {
                                    cScanArray.Array[nCounter] = decimal.Parse(oScan.SelectSingleNode("SCN_VAL").InnerText);
                                    nCounter++;

                                }

                            }

                            // The key is strike in 0.00 format plus option type, so strike 1250.5
                            // with type C gives "1250.50C". Only the first row for a key is
                            // stored, and a later duplicate is dropped.
                            if (!oOptionInfo.cScanArray.ContainsKey((cScanArray.StrikePrice.ToString("0.00")) + (cScanArray.OptionType)))
                            {
                                oOptionInfo.cScanArray.Add((cScanArray.StrikePrice.ToString("0.00")) + (cScanArray.OptionType), cScanArray);
                            }
                            // Overwrites the settlement price with CNTR_LTP's LTP and sets DSP
                            // when the token matches. This runs after the add, so it updates the
                            // stored object when this row was the one inserted.
                            foreach (XmlNode oControlInfo in oXmlScanDocument.SelectNodes("/BMS/CNTR_LTP"))
                            {
                                if (oControlInfo.SelectSingleNode("TOKN_NM").InnerText == oInstrument.SelectSingleNode("OCM_TOKN_NM").InnerText)
                                {
                                    cScanArray.Price = decimal.Parse(oControlInfo.SelectSingleNode("LTP").InnerText);
                                    cScanArray.DSP = decimal.Parse(oControlInfo.SelectSingleNode("DSP").InnerText);
                                    nCounter++;

                                }

                            }

                        }

                    }
                }


                // The margin recalculation runs only on a reload, after every contract has been
                // loaded, so it sees the complete new table.
                if (bUpdateRPF)
                {
                    RecalculateMargin(sExchange);
                    RpfReloadComplete();
                }

            }
            catch (System.Exception X)
            {
                MessageBox.Show("Failed to load " + sExchange + " Risk Parameter file due to :- " + X.Message + " " + X.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The same status text as at the start is posted once more, whether the load succeeded
            // or failed.
            LogWriter.UpdateStatusMessage(sExchange + "  " + sRAFileName + "  Start Loading");

        }
        /// <summary>
        /// Rebuilds the margin-parameter table for one segment from RMSC_MARGINDETAIL. Rows are
        /// keyed differently by segment, and some segments have their margin fields adjusted before
        /// storing.
        /// </summary>
        public static void LoadMarginParameters(string sSegment)
        {
            OracleConnection oCon = null;
            MarginParameters oMarginParameter = null;
            Dictionary<string, MarginParameters> cMarginParam = null;
            // The connection is obtained through the ref argument before the try block, so a
            // failure here is not caught by this method's handler.
            OracleDataAccess.GetConnection(ref oCon);
            try
            {

                LogWriter.UpdateStatusMessage("Margin Parameter Start Loading");

                if (Variables.cMarginParam == null)
                {
                    Variables.cMarginParam = new Dictionary<string, Dictionary<string, MarginParameters>>();
                }

                // Null columns are defaulted in SQL: instrument type DEF, strike 0.00, option type
                // CE, ELM values 1 and the other margins 0. Rows are grouped on those defaulted
                // keys with MAX over each margin, so duplicate detail rows collapse into one row
                // with the largest values.
                OracleCommand oCmd = new OracleCommand("select  nvl(INSTRUMENT_TYPE,'DEF') INSTRUMENT_TYPE, SYMBOL,NVL(EXPIRYDATE,'01-JAN-1980')EXPIRYDATE,max(nvl(INIT_MARGIN,0))  INIT_MARGIN,max(nvl(EXP_MGN,0))  EXP_MGN, max(nvl(ADD_MGN_PREEXPIRY,0))  ADD_MGN_PREEXPIRY,max(nvl(TOTAL_MGN,0))  TOTAL_MGN,max(nvl(ADD_MGN_LONG,0))  ADD_MGN_LONG, max(nvl(ADD_MGN_SHORT,0))  ADD_MGN_SHORT,max(nvl(SPL_CASH_LONG,0))  SPL_CASH_LONG, max(nvl(SPL_CASH_SHORT,0))  SPL_CASH_SHORT,max(nvl(TENDER_MGN,0))  TENDER_MGN,max(nvl(DELLIVERY_MGN,0))  DELLIVERY_MGN,MAX(nvl(ELM_SHORT,1)) ELM_SHORT,MAX(nvl(ELM_LONG,1)) ELM_LONG ,NVL(STRIKEPRICE,0.00)STRIKEPRICE,NVL(OPTIONTYPE,'CE')OPTIONTYPE   from   RMSC_MARGINDETAIL where symbol is not null and exchange is not null and EXCHANGE=:pExchange GROUP by   nvl(INSTRUMENT_TYPE,'DEF'),SYMBOL,NVL(EXPIRYDATE,'01-JAN-1980'),NVL(STRIKEPRICE,0.00),NVL(OPTIONTYPE,'CE')", oCon);
                // The exchange is bound as a parameter; a null segment is sent as DBNull.
                oCmd.Parameters.Add(new OracleParameter("pExchange", (object)sSegment ?? DBNull.Value));



                // Any previous table for the segment is replaced outright. The new empty table is
                // registered before the query runs, so a failure leaves the segment with an empty
                // or partial table.
                Variables.cMarginParam.TryGetValue(sSegment, out cMarginParam);
                if (cMarginParam != null)
                {

                    Variables.cMarginParam.Remove(sSegment);
                    cMarginParam = null;
                }
                cMarginParam = new Dictionary<string, MarginParameters>();
                Variables.cMarginParam.Add(sSegment, cMarginParam);
                DataSet dsMarginParam = new DataSet();
                new OracleDataAdapter(oCmd).Fill(dsMarginParam);


                foreach (DataRow drMP in dsMarginParam.Tables[0].Rows)
                {
                    oMarginParameter = new MarginParameters();
                    oMarginParameter.sINSTRUMENT_TYPE = drMP["INSTRUMENT_TYPE"].ToString();
                    oMarginParameter.sSYMBOL = drMP["SYMBOL"].ToString();
                    oMarginParameter.dtEXPIRYDATE = Convert.ToDateTime(drMP["EXPIRYDATE"]);
                    oMarginParameter.nINIT_MARGIN = Convert.ToDecimal(drMP["INIT_MARGIN"]);
                    oMarginParameter.nEXP_MGN = Convert.ToDecimal(drMP["EXP_MGN"]);
                    oMarginParameter.nADD_MGN_PREEXPIRY = Convert.ToDecimal(drMP["ADD_MGN_PREEXPIRY"]);
                    oMarginParameter.nTOTAL_MGN = Convert.ToDecimal(drMP["TOTAL_MGN"]);
                    oMarginParameter.nADD_MGN_LONG = Convert.ToDecimal(drMP["ADD_MGN_LONG"]);
                    oMarginParameter.nADD_MGN_SHORT = Convert.ToDecimal(drMP["ADD_MGN_SHORT"]);
                    oMarginParameter.nSPL_CASH_LONG = Convert.ToDecimal(drMP["SPL_CASH_LONG"]);
                    oMarginParameter.nSPL_CASH_SHORT = Convert.ToDecimal(drMP["SPL_CASH_SHORT"]);
                    oMarginParameter.nTENDER_MGN = Convert.ToDecimal(drMP["TENDER_MGN"]);
                    oMarginParameter.nDELLIVERY_MGN = Convert.ToDecimal(drMP["DELLIVERY_MGN"]);
                    oMarginParameter.StrikePrice = Convert.ToDecimal(drMP["STRIKEPRICE"]);
                    oMarginParameter.Optiontype = drMP["OPTIONTYPE"].ToString();
                    // For MCX, ELM long and short are read, and the expiry margin is forced to 0.
                    // If spmargin has an entry for symbol + ddMMyyyy expiry and a file named
                    // MCX.TXT exists relative to the working directory, both additional margins
                    // become Marginper + 1; a Marginper of 2.5 gives 3.5.
                    if (sSegment == "MCX")
                    {
                        oMarginParameter.nElm_long = Convert.ToDecimal(drMP["ELM_LONG"]);
                        oMarginParameter.nElm_short = Convert.ToDecimal(drMP["ELM_SHORT"]);
                        oMarginParameter.nEXP_MGN = Convert.ToDecimal(0.00);
                        if (Variables.spmargin.ContainsKey(oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy")))
                        {
                            if (File.Exists("MCX.TXT"))
                            {
                                oMarginParameter.nADD_MGN_LONG = (decimal)Variables.spmargin[oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy")].Marginper + Convert.ToDecimal(1);

                                oMarginParameter.nADD_MGN_SHORT = (decimal)Variables.spmargin[oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy")].Marginper + Convert.ToDecimal(1);
                            }

                        }
                    }
                    // For these commodity segments, the initial margin is taken from the
                    // expiry-margin column.
                    if (sSegment == "BSECOM" || sSegment == "NSECOM")
                    {

                        oMarginParameter.nINIT_MARGIN = oMarginParameter.nEXP_MGN;
                    }
                    // Currency segments get a default initial margin of 0.50 when the stored value
                    // is 0.
                    if (sSegment == "NSECD" || sSegment == "MCXCD" || sSegment == "BSECD")
                    {
                        if (oMarginParameter.nINIT_MARGIN == 0)
                            oMarginParameter.nINIT_MARGIN = Convert.ToDecimal(0.50);
                    }

                    // Currency segments key by symbol alone, so of several expiries of one symbol,
                    // the last row read replaces the earlier ones.
                    if (sSegment == "NSECD" || sSegment == "MCXCD" || sSegment == "BSECD")
                    {
                        if (cMarginParam.ContainsKey(drMP["SYMBOL"].ToString()))
                        {
                            cMarginParam.Remove(drMP["SYMBOL"].ToString());
                        }

                        cMarginParam.Add(drMP["SYMBOL"].ToString(), oMarginParameter);
                    }
                    else if (sSegment == "NSEFO" || sSegment == "BSEFO" || sSegment == "MCXFO")
                    {
                        // F&O options key by symbol + ddMMyyyy expiry + strike in 0.00 + trimmed
                        // option type; symbol S, strike 100 and CE gives "S" + expiry digits +
                        // "100.00CE". Other F&O instruments key by symbol alone, and the last row
                        // wins.
                        if (oMarginParameter.sINSTRUMENT_TYPE == "OPT")
                        {
                            if (cMarginParam.ContainsKey(oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy") + oMarginParameter.StrikePrice.ToString("0.00") + oMarginParameter.Optiontype.Trim()))
                            {
                                cMarginParam.Remove(oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy") + oMarginParameter.StrikePrice.ToString("0.00") + oMarginParameter.Optiontype.Trim());
                            }

                            cMarginParam.Add(oMarginParameter.sSYMBOL + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy") + oMarginParameter.StrikePrice.ToString("0.00") + oMarginParameter.Optiontype.Trim(), oMarginParameter);
                        }
                        else
                        {
                            if (cMarginParam.ContainsKey(oMarginParameter.sSYMBOL))
                            {
                                cMarginParam.Remove(oMarginParameter.sSYMBOL);
                            }
                            cMarginParam.Add(oMarginParameter.sSYMBOL, oMarginParameter);
                        }
                    }
                    else
                    {
                        // Other segments key by symbol + ddMMyyyy expiry with a plain Add, so a
                        // repeated key throws. The catch below then reports it, and the rows after
                        // it are not loaded.
                        cMarginParam.Add(drMP["SYMBOL"].ToString() + oMarginParameter.dtEXPIRYDATE.ToString("ddMMyyyy"), oMarginParameter);
                    }
                }

                // The connection is closed here only on the success path.
                oCon.Close();
            }
            catch (System.Exception X)
            {
                MessageBox.Show("Failed to load " + sSegment + " Margin Parameters due to :- " + X.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This message is posted even after a failure has been reported.
            LogWriter.UpdateStatusMessage("Margin Parameter Sucessfully Loaded");
        }
        /// <summary>
        /// Clears NSE equity trades and removes every NSEEQ entry from the shared equity net
        /// positions. Nothing is touched when the trade table is null, though the closing status
        /// message is still posted.
        /// </summary>
        public static void RefreshNseEq()
        {
            if (Variables.cNSEEQTrade != null)
            {
                try
                {
                    LogWriter.UpdateStatusMessage("Refresh Nse  Eq Trade Start");
                    Variables.cNSEEQTrade.Clear();


                    EQNETPosition cNETPosition;
                    // The matching keys are copied into a list first and then removed one by one
                    // with TryRemove.
                    List<string> lKey = Variables.cEQNETPosition.Where(eq => { return eq.Value.Segment == "NSEEQ"; }).Select(eq => eq.Key).ToList();
                    foreach (string skey in lKey)
                    {
                        Variables.cEQNETPosition.TryRemove(skey, out cNETPosition);
                    }

                }
                catch (System.Exception ex)
                {
                    LogWriter.WriteLog(ex);
                }
            }
            LogWriter.UpdateStatusMessage("Refresh Nse Eq Trade Sucessfully ");
        }
        /// <summary>
        /// Same reset as RefreshNseEq, for BSE equity trades and BSEEQ net positions.
        /// </summary>
        public static void RefreshBseEq()
        {
            if (Variables.cBSEEQTrade != null)
            {
                try
                {
                    LogWriter.UpdateStatusMessage("Refresh Bse Eq Trade  Start");

                    Variables.cBSEEQTrade.Clear();
                    EQNETPosition cNETPosition;
                    List<string> lKey = Variables.cEQNETPosition.Where(eq => { return eq.Value.Segment == "BSEEQ"; }).Select(eq => eq.Key).ToList();
                    foreach (string skey in lKey)
                    {
                        Variables.cEQNETPosition.TryRemove(skey, out cNETPosition);
                    }

                }
                catch (System.Exception ex)
                {
                    LogWriter.WriteLog(ex);
                }
            }
            LogWriter.UpdateStatusMessage("Refresh Bse Eq Trade Sucessfully ");
        }
        /// <summary>
        /// Same reset for MCX equity trades and MCXEQ net positions, without status messages.
        /// </summary>
        public static void RefreshMcxEq()
        {
            if (Variables.cMCXEQTrade != null)
            {
                try
                {
                    Variables.cMCXEQTrade.Clear();
                    EQNETPosition cNETPosition;
                    List<string> lKey = Variables.cEQNETPosition.Where(eq => { return eq.Value.Segment == "MCXEQ"; }).Select(eq => eq.Key).ToList();
                    foreach (string skey in lKey)
                    {
                        Variables.cEQNETPosition.TryRemove(skey, out cNETPosition);
                    }

                }
                catch (System.Exception ex)
                {
                    LogWriter.WriteLog(ex);
                }
            }
        }
        /// <summary>
        /// Loads lot size and multiplier rows for the listed segments, limited to contracts
        /// expiring on or after the business date.
        /// </summary>
        public static void loadlotmulti()
        {
            OracleConnection oCon = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref oCon);
            LogWriter.UpdateStatusMessage("lotsize multiplier  Start Loading");
            // Each branch of the UNION ALL tags its rows with a literal exchange code, so one
            // result set covers all seven span-rate tables. The business date is written into the
            // SQL as dd-MMM-yyyy text.
            string st = " select distinct 'BSECD' EXCH,symbol,mktlot,comultiplier from rmsc_spanratebsecd where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'NSECD' EXCH,symbol,mktlot,comultiplier from rmsc_spanrateNsecd where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'NSECOM' EXCH,symbol,mktlot,comultiplier from rmsc_spanrateNseCOM where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'BSECOM' EXCH,symbol,mktlot,comultiplier from rmsc_spanratebseCOM where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'MCXCD' EXCH,symbol,mktlot,comultiplier from rmsc_spanrateMCXsx where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'NCDEX' EXCH,symbol,mktlot,comultiplier from rmsc_spanrateNCDEX where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  UNION ALL  select distinct 'MCX' EXCH,symbol,mktlot,comultiplier from rmsc_spanratemcx where EXPIRYDATE >= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' ";
            try
            {
                OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(st, oCon));
                da.Fill(ds, "lot");
                foreach (DataRow r in ds.Tables["lot"].Rows)
                {
                    // Each row is passed to the Lotmultplier constructor, and the instance itself
                    // is not kept here.
                    Lotmultplier l = new Lotmultplier(r);
                }
            }
            catch (System.Exception X)
            {
                LogWriter.WriteLog(X);
                MessageBox.Show("lotsize multiplier  due to :- " + X.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            LogWriter.UpdateStatusMessage("lotsize multiplier Sucessfully Loaded");
        }
        /// <summary>
        /// Clears the trade table of the named F&amp;O or commodity segment and then calls MarginBf
        /// to reset its positions and margins. A segment not listed here, or one whose trade table
        /// is null, is left unchanged, though both status messages are still posted.
        /// </summary>
        public static void RefreshFo(string Segment)
        {
            try
            {

                LogWriter.UpdateStatusMessage("Refresh " + Segment + "Trade  Start");

                if (Segment == "NSEFO")
                {
                    if (Variables.cNSEFOTrade != null)
                    {
                        Variables.cNSEFOTrade.Clear();
                        MarginBf(Segment);
                    }

                }
                else if (Segment == "BSEFO")
                {
                    if (Variables.cBSEFOTrade != null)
                    {
                        Variables.cBSEFOTrade.Clear();

                        MarginBf(Segment);

                    }
                }
                else if (Segment == "MCXFO")
                {
                    if (Variables.cMCXFOTrade != null)
                    {
                        Variables.cMCXFOTrade.Clear();
                        MarginBf(Segment);
                    }

                }
                else if (Segment == "MCX")
                {
                    if (Variables.cMCXTrade != null)
                    {

                        Variables.cMCXTrade.Clear();
                        MarginBf(Segment);
                    }

                }
                else if (Segment == "NCDEX")
                {
                    if (Variables.cNCDEXTrade != null)
                    {

                        Variables.cNCDEXTrade.Clear();
                        MarginBf(Segment);
                    }

                }
                else if (Segment == "MCXCD")
                {
                    if (Variables.cMCXCDTrade != null)
                    {

                        Variables.cMCXCDTrade.Clear();
                        MarginBf(Segment);
                    }

                }
                else if (Segment == "NSECD")
                {
                    if (Variables.cNSECDTrade != null)
                    {

                        Variables.cNSECDTrade.Clear();
                        MarginBf(Segment);
                    }

                }
            }
            catch (System.Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("Refresh " + Segment + " Trade Sucessfully ");

        }
        /// <summary>
        /// Resets one segment to its brought-forward state. It removes the segment's current net
        /// positions and margin entries, then adds those from cFONETBFPosition and cBFMarginTable
        /// under the same keys. The removal must come first, because TryAdd does not replace a key
        /// that is still present.
        /// </summary>
        public static void MarginBf(string segment)
        {

            FONETPosition cFONETPosition = new FONETPosition();
            try
            {
                LogWriter.UpdateStatusMessage("Refresh " + segment + "  bf Trade  Start");
                List<string> lKey = Variables.cFONETPosition.Where(eq => { return eq.Value.Segment == segment; }).Select(eq => eq.Key).ToList();
                foreach (string skey in lKey)
                {
                    Variables.cFONETPosition.TryRemove(skey, out cFONETPosition);
                    cFONETPosition = null;
                }

                foreach (var VARIABLE in Variables.cFONETBFPosition.Where(eq => { return eq.Value.Segment == segment; }))
                {
                    Variables.cFONETPosition.TryAdd(VARIABLE.Key, VARIABLE.Value);
                }
                // Margin entries are reset by the same remove-then-add sequence as the positions
                // above.
                List<string> FOMARGIN = Variables.cMarginTable.Where(eq => { return eq.Value.Segment == segment; }).Select(eq => eq.Key).ToList();
                FOMargin cFOMargin = null;
                foreach (string s in FOMARGIN)
                {
                    Variables.cMarginTable.TryRemove(s, out cFOMargin);
                }

                foreach (var VARIABLE in Variables.cBFMarginTable.Where(eq => { return eq.Value.Segment == segment; }))
                {
                    Variables.cMarginTable.TryAdd(VARIABLE.Key, VARIABLE.Value);
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("Refresh " + segment + " bf Trade Sucessfully ");
        }
    }
}
