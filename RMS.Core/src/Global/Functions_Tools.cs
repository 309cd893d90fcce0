/*
 * Loads DGCX market data into shared static state on Variables. Contract master rows from Oracle
 * go into three lookup dictionaries, brought-forward positions go into row lists and trade or
 * report objects, and a risk parameter XML file becomes a per-exchange dictionary of RPFMaster
 * entries plus currency conversion and future margin tables. Each loader gets its connection from
 * OracleDataAccess.GetConnection, posts a start status, and on any exception logs it and shows a
 * message box. The success status is then posted even when the catch ran. Two maintenance routines
 * run sqlplus and exp as child processes and pass the connect string through standard input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS;
using System.Data;
using RMS.DataAccess;
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using RMS.Reports;
using System.Collections.Concurrent;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Rebuilds the DGCX contract lookups by token, by order book id and by a composite symbol
        /// key, all sharing the same DgcxRate objects. The query joins rmsc_spandgcxrate to
        /// rmsc_sparatedgcxp on trimmed contract id, so a contract with no settlement row is not
        /// loaded at all.
        /// </summary>
        public static void LoadDGCXRate()
        {

            OracleConnection oCon = null;
            OracleDataReader oDr = null;
            Rate.DgcxRate oSpanrate = null;
            // The three dictionaries are replaced before the query runs. If the query or reader
            // then fails, they stay empty rather than keeping the previous load.
            Variables.cDGCXRatetoken = new Dictionary<string, Rate.DgcxRate>();
            Variables.cDGCXRatesymbol = new Dictionary<string, Rate.DgcxRate>();
            Variables.cDGCXRateorderbookid = new Dictionary<string, Rate.DgcxRate>();
            OracleDataAccess.GetConnection(ref oCon);
            try
            {
                LogWriter.UpdateStatusMessage("Dgcx Contract Master Start Loading");

                // OPTION maps to OPTCOM and every other instrument type to FUTCOM. A NULL option
                // type becomes FX and a NULL strike becomes 0. For an option, the multiplier comes
                // from the FUTURES row whose contractid equals the option's underlying id, so it
                // is NULL when no such row exists.
                oDr = new OracleCommand("select a.contractid,Symbol, decode(a.instrumenttype,'OPTION','OPTCOM','FUTCOM')  instrumenttype, a.expirydate,a.tenderstartdate, nvl(a.optiontype,'FX') optiontype,nvl(a.underlyinguniqueid,'')underlyinguniqueid, nvl(a.strikeprice,0)strikeprice, Decode(a.instrumenttype,'OPTION',(SELECT NVL(CONTRACTMULTIPLIER,1) FROM rmsc_spandgcxrate WHERE contractid=a.underlyinguniqueid AND instrumenttype='FUTURES'),a.contractmultiplier) contractmultiplier, NVL(b.SETTLEMENTPRICE,0) closingprice,a.orderbookid, a.tradablelot,a.specialbuymargin, a.specialsellmargin,a.farmonthcontract,a.nearmonthcontract,a.tradingcurrency,a.settlementcurrency from rmsc_spandgcxrate a ,rmsc_sparatedgcxp b where trim(a.contractid)= trim(b.contractid)", oCon).ExecuteReader();


                while (oDr.Read())
                {
                    oSpanrate = new Rate.DgcxRate();
                    oSpanrate.Token = oDr["contractid"].ToString();
                    oSpanrate.Symbol = oDr["Symbol"].ToString();
                    oSpanrate.InstrumentType = oDr["instrumenttype"].ToString();
                    oSpanrate.OptionType = oDr["optiontype"].ToString();
                    oSpanrate.UnderlayingToken = oDr["underlyinguniqueid"].ToString();
                    oSpanrate.StrikePrice = double.Parse(oDr["strikeprice"].ToString());
                    // A NULL multiplier, including the option case above where no FUTURES row
                    // matched, falls back to 1.
                    oSpanrate.Comultipler = oDr.IsDBNull(oDr.GetOrdinal("contractmultiplier")) ? 1 : double.Parse(oDr["contractmultiplier"].ToString());
                    oSpanrate.PreclosePrice = double.Parse(oDr["closingprice"].ToString());
                    oSpanrate.OrderBookid = oDr["orderbookid"].ToString();
                    // tradablelot, specialbuymargin and specialsellmargin have no NVL in the
                    // query. A NULL there reaches Parse as an empty string and throws outside the
                    // inner try, which ends the whole load at that row.
                    oSpanrate.MktLot = int.Parse(oDr["tradablelot"].ToString());
                    // Ordinals 3 and 4 are expirydate and tenderstartdate in the select list's
                    // order, so this line depends on that order. A missing tender start date takes
                    // the expiry date.
                    oSpanrate.TenderStartDate = (oDr.IsDBNull(4) ? oDr.GetDateTime(3) : oDr.GetDateTime(4));
                    oSpanrate.ExpiryDate = oDr.GetDateTime(3);
                    oSpanrate.SpecialMarginBuy = double.Parse(oDr["specialbuymargin"].ToString());
                    oSpanrate.SpecialMarginSell = double.Parse(oDr["specialsellmargin"].ToString());
                    oSpanrate.FormonthToken = oDr["farmonthcontract"].ToString();
                    oSpanrate.NearmonthToken = oDr["nearmonthcontract"].ToString();
                    oSpanrate.TradingCurrency = oDr["tradingcurrency"].ToString();
                    oSpanrate.SettleCurrency = oDr["settlementcurrency"].ToString();
                    oSpanrate.Ltp = double.Parse(oDr["closingprice"].ToString());

                    try
                    {
                        // Dictionary.Add throws on a duplicate key, and the catch below only logs
                        // it. If the token is new but the order book id repeats, the token entry
                        // stays while the order book and symbol entries for that row are skipped.
                        Variables.cDGCXRatetoken.Add(oSpanrate.Token, oSpanrate);
                        Variables.cDGCXRateorderbookid.Add(oSpanrate.OrderBookid, oSpanrate);
                        // The composite key is Symbol + InstrumentType + expiry as ddMMyyyy +
                        // OptionType + strike with two decimals. A future with a NULL strike ends
                        // in the eight-digit date followed by "FX0.00". The first row with a given
                        // key is kept and later ones are ignored.
                        if (!Variables.cDGCXRatesymbol.ContainsKey(oSpanrate.Symbol + oSpanrate.InstrumentType + oSpanrate.ExpiryDate.ToString("ddMMyyyy") + oSpanrate.OptionType + oSpanrate.StrikePrice.ToString("0.00")))
                        {
                            Variables.cDGCXRatesymbol.Add(oSpanrate.Symbol + oSpanrate.InstrumentType + oSpanrate.ExpiryDate.ToString("ddMMyyyy") + oSpanrate.OptionType + oSpanrate.StrikePrice.ToString("0.00"), oSpanrate);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
                oCon.Close();
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
                MessageBox.Show("Failed to load DGCX Rate Master due to :- " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("DGCX Contract Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Reads brought-forward (tradestatus 'BF') DGCX rows whose net delivery quantity posbuydel
        /// - posselldel is non-zero. Only enabled segments are read, and segment + client pairs
        /// listed in RMSC_CONTRA_CODE are left out.
        /// </summary>
        public static void loadDGCXPS03()
        {

            OracleConnection oCon=null;
            DataSet oDs = new DataSet();
            OracleDataAccess.GetConnection(ref oCon);
        
            try
            {
                LogWriter.UpdateStatusMessage("Dgcx Position file  Start Loading");

                // Symbol is the contract id up to its first '-', so "GOLD-X" gives "GOLD". With no
                // dash, instr returns 0, substr(...,1,-1) yields NULL and nvl falls back to the
                // whole contract id. PRO_CLIENT is '1' for actype 'N' and '2' for any other value,
                // including NULL. The client id is upper-cased.
                OracleDataAdapter oDa = new OracleDataAdapter(new OracleCommand("select segment Exchange, tradestatus, decode(instrumenttype,'OPTION','OPTCOM','FUTCOM') INSTRUMENT_TYPE,nvl(substr(contractid,1,instr(contractid,'-',1)-1), contractid) Symbol,contractid FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'FX')OPTIONTYPE,nvl(posbuydel- posselldel,0)trn_qty,nvl(settlementprice,0)tradeprice,upper(nvl(orgclientid,clientcode))ORGCLIENTID, TRN_SOURCE ,NVL(decode(actype,'N','1','2'),'1')PRO_CLIENT from rmsc_rmstrdgcx where tradestatus='BF' AND nvl(posbuydel- posselldel,0)<>0 AND  segment IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND SEGMENT||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)", oCon));

                oDa.Fill(oDs, "ps03");

                // The list is created only when absent and otherwise appended to. This method and
                // loadDGCXPOS both add to it, and calling either one twice adds the same rows
                // again.
                if (Variables.cBfclntrow == null)
                {
                    Variables.cBfclntrow = new List<Trades.brfow>();
                }

                foreach (DataRow oitem in oDs.Tables["ps03"].Rows)
                {
                    // Only rows whose segment is DGCX construct a DGCXTrade, and this method keeps
                    // no reference to it. Every row, whatever its exchange, is still added to
                    // cBfclntrow.
                    if (oitem["EXCHANGE"].ToString() == "DGCX")
                    {
                        new Trades.DGCXTrade(oitem);
                    }
                    Variables.cBfclntrow.Add(new Trades.brfow(oitem["EXCHANGE"].ToString(), oitem));
                }
                oCon.Close();
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
                MessageBox.Show("Failed to load DGCX PS03  due to :- " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("DGCX Position file Sucessfully Loaded");
        }

        /// <summary>
        /// Loads DGCX positions with trn_source 'POS' and non-zero trn_qty, grouped by exchange,
        /// contract, expiry, strike, option type and client. Quantities are summed and price,
        /// source, pro flag and currency each take their MAX. Groups netting to zero are dropped by
        /// the HAVING clause. Unlike loadDGCXPS03, it filters on the exchange column, passes
        /// instrumenttype through unmapped and fixes PRO_CLIENT at '1'.
        /// </summary>
        public static void loadDGCXPOS()
        {

            OracleConnection oCon = null;
            DataSet oDs = new DataSet();
            OracleDataAccess.GetConnection(ref oCon);
            try
            {
                LogWriter.UpdateStatusMessage("DGCX Position file  Start Loading");
                OracleDataAdapter oDa = new OracleDataAdapter(new OracleCommand("select Exchange, tradestatus,INSTRUMENT_TYPE,Symbol,FOSYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,ORGCLIENTID,sum(trn_qty) TRN_QTY,MAX(tradeprice) tradeprice,MAX(TRN_SOURCE) TRN_SOURCE,MAX(PRO_CLIENT)PRO_CLIENT,MAX(CURR)  CURR FROM (select Exchange, tradestatus, instrumenttype INSTRUMENT_TYPE,Symbol,contractid FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'FX')OPTIONTYPE,trn_qty,tradeprice,upper(nvl(orgclientid,clientcode))ORGCLIENTID, TRN_SOURCE ,'1' PRO_CLIENT, curr from rmsc_rmstrdgcx where tradestatus='BF' AND trn_qty<>0 and trn_source='POS' AND  exchange IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND exchange||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE))  GROUP BY Exchange, tradestatus,INSTRUMENT_TYPE,Symbol,FOSYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,ORGCLIENTID having sum(trn_qty)<>0", oCon));
                oDa.Fill(oDs, "ps03");
                if (Variables.cBfclntrow == null)
                {
                    Variables.cBfclntrow = new List<Trades.brfow>();
                }
                foreach (DataRow oitem in oDs.Tables["ps03"].Rows)
                {
                    // A NULL expiry date turns into an empty string, so the length check keeps
                    // such rows from becoming DGCXTrade objects. They are still added to
                    // cBfclntrow below.
                    if (oitem["EXPIRYDATE"].ToString().Length > 5 && oitem["EXCHANGE"].ToString() == "DGCX")
                    {
                        new Trades.DGCXTrade(oitem);
                    }
                    Variables.cBfclntrow.Add(new Trades.brfow(oitem["EXCHANGE"].ToString(), oitem));
                }
                oCon.Close();
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
                MessageBox.Show("Failed to load DGCX P0S  due to :- " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("DGCX Position file Sucessfully Loaded");
        }

        /// <summary>
        /// Builds the exchange-side view from the same brought-forward rows as loadDGCXPS03,
        /// limited to trn_source 'PS03' and without upper-casing the client id. Results go to
        /// cBFexchrow rather than cBfclntrow.
        /// </summary>
        public static void loadDGCXExchPS03()
        {


            OracleConnection oCon = null;
            DataSet oDs = new DataSet();
            OracleDataAccess.GetConnection(ref oCon);

            try
            {

                LogWriter.UpdateStatusMessage("dgcx Exchange Position file  Start Loading");

                OracleDataAdapter oDa = new OracleDataAdapter(new OracleCommand("select segment Exchange, tradestatus, decode(instrumenttype,'OPTION','OPTCOM','FUTCOM') INSTRUMENT_TYPE,nvl(substr(contractid,1,instr(contractid,'-',1)-1), contractid) Symbol,contractid FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'FX')OPTIONTYPE,nvl(posbuydel- posselldel,0)trn_qty,nvl(settlementprice,0)tradeprice,nvl(orgclientid,clientcode)ORGCLIENTID, TRN_SOURCE ,NVL(decode(actype,'N','1','2'),'1')PRO_CLIENT from rmsc_rmstrdgcx where tradestatus='BF' AND trn_source='PS03' AND nvl(posbuydel- posselldel,0)<>0  and segment IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND SEGMENT||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)", oCon));

                oDa.Fill(oDs, "ps03");

                if (Variables.cBFexchrow == null)
                {
                    Variables.cBFexchrow = new List<Trades.brfow>();
                }


                foreach (DataRow oitem in oDs.Tables["ps03"].Rows)
                {

                    // Every row builds a FONETPosition whatever its exchange value, and this
                    // method keeps no reference to the object.
                    new Reports.FONETPosition(oitem);
                    Variables.cBFexchrow.Add(new Trades.brfow(oitem["EXCHANGE"].ToString(), oitem));
                }
                oCon.Close();
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
                MessageBox.Show("Failed to load Exchange dgcx PS03  due to :- " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("dgcx Position file Sucessfully Loaded");
        }

        /// <summary>
        /// Functionality to load parameters from risk param file
        /// </summary>
        public static void LoadRiskParamFileDgcx(string sExchange, string sFileName)
        {
            System.Xml.XmlDocument oXMD = null;
            int i = 0;
            Dictionary<string, Masters.RPF.RPFMaster> oRPF = null;
            Masters.RPF.RPFMaster Rpf = null;
            Masters.RPF.FutureInfo oFI = null;
            Masters.RPF.OptionInfo oOI = null;
            Masters.RPF.ScanArray cScanArray = null;
            Masters.RPF.SpreadLag oSpreadLag = null;
            Masters.RPF.IntraSpreadLeg oIntraSpreadLeg = null;
            Masters.RPF.SpreadLag oSL = null;

            // The global conversion table is cleared on every call, before the empty file name
            // check. A call with an empty name therefore still leaves cConverRate empty.
            Variables.cConverRate = new Dictionary<string, Masters.RPF.CurConv>();
            Reports.FutMarginRequirement oFML = null;
            bool Calculate = false;
            System.Globalization.CultureInfo MyCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            // An empty file name returns without any status message and without touching the risk
            // parameter tables.
            if (sFileName.Length == 0) return;

            try
            {
                if (Variables.cSegmentInfo != null)
                {
                    // The indexer throws when sExchange is missing from a non-null cSegmentInfo.
                    // The outer catch then shows the error and nothing from the file is loaded.
                    Variables.cSegmentInfo[sExchange].LastRpfFile = Path.GetFileName(sFileName);
                }
                LogWriter.UpdateStatusMessage(sExchange + "  " + sFileName + "  Start Loading");

                oXMD = new System.Xml.XmlDocument();
                try
                {
                    // A load failure is logged and the method returns, leaving any tables already
                    // loaded for the exchange in place.
                    oXMD.Load(sFileName);
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                    return;
                }

                //load all paramterfile of respective exchange in dictionary object oRPF
                if (Variables.cRiskParamFile == null) Variables.cRiskParamFile = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Generic.Dictionary<string, Masters.RPF.RPFMaster>>();
                // When the exchange already has a table, it is removed and RpfReload runs first.
                // Calculate is then set, so margins are recalculated once the new table is filled.
                Variables.cRiskParamFile.TryGetValue(sExchange, out oRPF);

                if (oRPF != null)
                {
                    Dictionary<string, Masters.RPF.RPFMaster> lRpf = null;
                    Variables.cRiskParamFile.TryRemove(sExchange, out lRpf);
                    RpfReload();
                    Calculate = true;
                }
                oRPF = new Dictionary<string, Masters.RPF.RPFMaster>();

                // The new, empty table is published before parsing starts, so other readers can
                // see it while it is still being filled.
                Variables.cRiskParamFile.TryAdd(sExchange, oRPF);

                // oRPF was just created empty, so this lookup finds nothing and a fresh CONVERSION
                // master is always built.
                oRPF.TryGetValue("CONVERSION", out Rpf);
                if (Rpf == null)
                    Rpf = new Masters.RPF.RPFMaster("CONVERSION");

                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/curConv"))
                {
                    Masters.RPF.CurConv CC = new Masters.RPF.CurConv();
                    CC.FromCurr = oXMN.SelectSingleNode("fromCur").InnerText;
                    CC.ToCurr = oXMN.SelectSingleNode("toCur").InnerText;
                    CC.Factor = Convert.ToDouble(oXMN.SelectSingleNode("factor").InnerText);
                    if (!Rpf.cCurConv.ContainsKey(CC.FromCurr + CC.ToCurr))
                        Rpf.cCurConv.Add(CC.FromCurr + CC.ToCurr, CC);

                    if (!Variables.cConverRate.ContainsKey(CC.FromCurr + CC.ToCurr))
                        Variables.cConverRate.Add(CC.FromCurr + CC.ToCurr, CC);

                }
                if (!oRPF.ContainsKey("CONVERSION"))
                    oRPF.Add("CONVERSION", Rpf);

                // Each physical portfolio becomes one RPFMaster keyed by pfCode, holding the
                // underlying price. If a pfCode repeats, the first master is kept and the later
                // one is discarded.
                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/phyPf"))
                {
                    Rpf = new Masters.RPF.RPFMaster(oXMN.SelectSingleNode("pfCode").InnerText);
                    Rpf.cUnderLayingInfo.UnderlayingPrice = Decimal.Parse(oXMN.SelectSingleNode("phy/p").InnerText);
                    cScanArray = new Masters.RPF.ScanArray();

                    foreach (System.Xml.XmlNode oXSN in oXMN.SelectNodes("phy/ra"))
                    {
                        // Only the risk array whose r child is "2" is read. Child 0 is r itself,
                        // children 1 to 16 are the sixteen scan values, and the loop leaves i at
                        // 16, so the delta is read from child 17.
                        if (oXSN.SelectSingleNode("r").InnerText == "2")
                        {
                            for (i = 0; i < 16; i++)
                                Rpf.cUnderLayingInfo.cScanArray.Array[i] = Decimal.Parse(oXSN.ChildNodes[i + 1].InnerText);
                            Rpf.cUnderLayingInfo.cScanArray.Delta = Decimal.Parse(oXSN.ChildNodes[i + 1].InnerText);
                        }
                    }

                    if (!oRPF.ContainsKey(Rpf.Symbol))
                        oRPF.Add(Rpf.Symbol, Rpf);
                }

                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/futPf"))
                {
                    // The futures portfolio code is cut at the first '_' to find its physical
                    // master, so "GOLD_F" looks up "GOLD". Portfolios with no matching physical
                    // master are skipped entirely.
                    oRPF.TryGetValue(oXMN.SelectSingleNode("pfCode").InnerText.Split('_')[0], out Rpf);
                    if (Rpf != null)
                    {
                        foreach (System.Xml.XmlNode oXSN in oXMN.SelectNodes("fut"))
                        {
                            oFI = new Masters.RPF.FutureInfo();
                            oFI.Price = Decimal.Parse(oXSN.SelectSingleNode("p").InnerText);
                            oFI.ExpiryDate = DateTime.ParseExact(oXSN.SelectSingleNode("pe").InnerText, "yyyyMMdd", MyCultureInfo);
                            foreach (System.Xml.XmlNode oFSN in oXSN.SelectNodes("ra"))
                            {
                                if (oFSN.SelectSingleNode("r").InnerText == "2")
                                {
                                    for (i = 0; i < 16; i++)
                                        oFI.cScanArray.Array[i] = Decimal.Parse(oFSN.ChildNodes[i + 1].InnerText);
                                    oFI.cScanArray.Delta = Decimal.Parse(oFSN.ChildNodes[i + 1].InnerText);

                                }
                            }
                            // Futures are keyed by expiry date and the first entry for a date is
                            // kept. The margin table below is still updated for a repeated date,
                            // so it ends up holding the last one's values.
                            if (!Rpf.cFutureInfo.ContainsKey(oFI.ExpiryDate.Date))
                                Rpf.cFutureInfo.Add(oFI.ExpiryDate.Date, oFI);


                            if (Variables.cFutureMarginRequirement == null) Variables.cFutureMarginRequirement = new ConcurrentDictionary<string, FutMarginRequirement>();
                            // The margin key is exchange + symbol + expiry ddMMyyyy + "FX" +
                            // "0.00", the future form of a strike and option type suffix. An
                            // existing entry is updated in place: only the underlying price and
                            // MaxScan, the largest of the sixteen scan values, change.
                            if (Variables.cFutureMarginRequirement.TryGetValue(sExchange + Rpf.Symbol + oFI.ExpiryDate.ToString("ddMMyyyy") + "FX" + "0.00", out oFML) == false)
                            {
                                oFML = new FutMarginRequirement(sExchange, Rpf.Symbol, oFI.ExpiryDate, Convert.ToDouble(oFI.cScanArray.Array.Max()), Convert.ToDouble(oFI.Price), 0, "FX", 0);
                                Variables.cFutureMarginRequirement.TryAdd(sExchange + Rpf.Symbol + oFI.ExpiryDate.ToString("ddMMyyyy") + "FX" + "0.00", oFML);
                            }
                            else
                            {
                                oFML.UnderlayingPrice = Convert.ToDouble(oFI.Price);
                                oFML.MaxScan = Convert.ToDouble(oFI.cScanArray.Array.Max());

                            }

                        }
                    }
                }



                // Option portfolios are matched to physical masters the same way as futures. Each
                // series gives one OptionInfo per expiry, holding one scan array per strike and
                // option type.
                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/exchange/oofPf"))
                {
                    oRPF.TryGetValue(oXMN.SelectSingleNode("pfCode").InnerText.Split('_')[0], out Rpf);
                    if (Rpf != null)
                    {
                        foreach (System.Xml.XmlNode oXSN in oXMN.SelectNodes("series"))
                        {
                            oOI = new Masters.RPF.OptionInfo();
                            oOI.ExpiryDate = DateTime.ParseExact(oXSN.SelectSingleNode("pe").InnerText, "yyyyMMdd", MyCultureInfo);
                            foreach (System.Xml.XmlNode oOSN in oXSN.SelectNodes("opt"))
                            {
                                cScanArray = new Masters.RPF.ScanArray();
                                cScanArray.StrikePrice = Decimal.Parse(oOSN.SelectSingleNode("k").InnerText);
                                cScanArray.Price = Decimal.Parse(oOSN.SelectSingleNode("p").InnerText);
                                cScanArray.OptionType = oOSN.SelectSingleNode("o").InnerText;

                                foreach (System.Xml.XmlNode oSSN in oOSN.SelectNodes("ra"))
                                {
                                    if (oSSN.SelectSingleNode("r").InnerText == "2")
                                    {
                                        for (i = 0; i < 16; i++)
                                            cScanArray.Array[i] = Decimal.Parse(oSSN.ChildNodes[i + 1].InnerText);
                                        cScanArray.Delta = Decimal.Parse(oSSN.ChildNodes[i + 1].InnerText);

                                    }
                                }
                                // The key is the strike with two decimals plus the option type, so
                                // strike 1850 and type "C" give "1850.00C". A repeated strike and
                                // type in one series makes Add throw. The outer catch then stops
                                // the rest of the file and skips recalculation.
                                oOI.cScanArray.Add(cScanArray.StrikePrice.ToString("0.00") + cScanArray.OptionType, cScanArray);

                            }

                            if (!Rpf.cOptionInfo.ContainsKey(oOI.ExpiryDate.Date))
                                Rpf.cOptionInfo.Add(oOI.ExpiryDate.Date, oOI);
                        }
                    }
                }

                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/ccDef"))
                {
                    // The ccDef is matched through the text of its first child element rather than
                    // a named element, so that child must hold the portfolio code.
                    oRPF.TryGetValue(oXMN.ChildNodes[0].InnerText, out Rpf);
                    if (Rpf != null)
                    {
                        foreach (System.Xml.XmlNode oXSN in oXMN.SelectNodes("interTiers"))
                        {
                            // When several interTiers exist, the last one's end period is the
                            // value kept.
                            Rpf.InterTire = DateTime.ParseExact(oXSN.SelectSingleNode("tier/ePe").InnerText, "yyyyMMdd", MyCultureInfo);
                        }
                        if (oXMN.SelectSingleNode("somTiers/tier/rate/val") != null)
                            Rpf.SomTires = Decimal.Parse(oXMN.SelectSingleNode("somTiers/tier/rate/val").InnerText);

                        i = 0;
                        // The n-th dSpread is paired with intraTiers/tier[n+1], so tier 0 is never
                        // used for expiries. Leg 1 supplies SymbolA and leg 0 SymbolB. The key is
                        // the portfolio symbol twice, so only the first spread that parses without
                        // error is stored. Any parse failure is swallowed.
                        foreach (System.Xml.XmlNode oXSN in oXMN.SelectNodes("dSpread"))
                        {

                            try
                            {
                                oSpreadLag = new Masters.RPF.SpreadLag();

                                oSpreadLag.SymbolA = oXSN.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                                oSpreadLag.SymbolB = oXSN.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;

                                oSpreadLag.ExpiryA = DateTime.ParseExact(oXMN.SelectNodes("intraTiers/tier")[i + 1].SelectSingleNode("sPe").InnerText, "yyyyMMdd", MyCultureInfo);
                                oSpreadLag.ExpiryB = DateTime.ParseExact(oXMN.SelectNodes("intraTiers/tier")[i + 1].SelectSingleNode("ePe").InnerText, "yyyyMMdd", MyCultureInfo);
                                oSpreadLag.Rate = Decimal.Parse(oXSN.SelectSingleNode("rate/val").InnerText);
                                if (!Rpf.cSpreadLag.TryGetValue(Rpf.Symbol + Rpf.Symbol, out oSL))
                                {
                                    Rpf.cSpreadLag.Add(Rpf.Symbol + Rpf.Symbol, oSpreadLag);
                                }
                            }
                            catch (Exception)
                            { }
                            // Leg is set even when the try above failed part way.
                            oSpreadLag.Leg = "T";

                            i++;



                        }
                    }
                }



                // INTRASPREAD collects spreads between products from interSpreads. Each leg pair
                // is keyed by SymbolA + SymbolB, and the first pair seen wins.
                oRPF.TryGetValue("INTRASPREAD", out Rpf);
                if (Rpf == null)
                    Rpf = new Masters.RPF.RPFMaster("INTRASPREAD");

                foreach (System.Xml.XmlNode oXMN in oXMD.SelectNodes("/spanFile/pointInTime/clearingOrg/interSpreads/dSpread"))
                {
                    oIntraSpreadLeg = new Masters.RPF.IntraSpreadLeg();
                    oIntraSpreadLeg.Index = Int32.Parse(oXMN.SelectSingleNode("spread").InnerText);
                    oIntraSpreadLeg.Rate = Decimal.Parse(oXMN.SelectSingleNode("rate/val").InnerText);
                    // The leg marked "A" in rs becomes SymbolA. If leg 0 is not "A", the legs are
                    // swapped even when neither is marked "A".
                    if (oXMN.SelectNodes("tLeg")[0].SelectSingleNode("rs").InnerText == "A")
                    {
                        oIntraSpreadLeg.SymbolA = oXMN.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                        oIntraSpreadLeg.UnitFactorA = Decimal.Parse(oXMN.SelectNodes("tLeg")[0].SelectSingleNode("i").InnerText);

                        oIntraSpreadLeg.SymbolB = oXMN.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                        oIntraSpreadLeg.UnitFactorB = Decimal.Parse(oXMN.SelectNodes("tLeg")[1].SelectSingleNode("i").InnerText);

                    }
                    else
                    {
                        oIntraSpreadLeg.SymbolA = oXMN.SelectNodes("tLeg")[1].SelectSingleNode("cc").InnerText;
                        oIntraSpreadLeg.UnitFactorA = Decimal.Parse(oXMN.SelectNodes("tLeg")[1].SelectSingleNode("i").InnerText);

                        oIntraSpreadLeg.SymbolB = oXMN.SelectNodes("tLeg")[0].SelectSingleNode("cc").InnerText;
                        oIntraSpreadLeg.UnitFactorB = Decimal.Parse(oXMN.SelectNodes("tLeg")[0].SelectSingleNode("i").InnerText);


                    }
                    // Leg joins the rs values in file order, so legs "A" then "B" give "AB".
                    oIntraSpreadLeg.Leg = oXMN.SelectNodes("tLeg")[0].SelectSingleNode("rs").InnerText + oXMN.SelectNodes("tLeg")[1].SelectSingleNode("rs").InnerText;

                    if (!Rpf.cIntraSpreadLeg.ContainsKey(oIntraSpreadLeg.SymbolA + oIntraSpreadLeg.SymbolB))
                        Rpf.cIntraSpreadLeg.Add(oIntraSpreadLeg.SymbolA + oIntraSpreadLeg.SymbolB, oIntraSpreadLeg);
                }
                if (!oRPF.ContainsKey("INTRASPREAD"))
                    oRPF.Add("INTRASPREAD", Rpf);


                // Recalculation and the reload-complete call happen only when an earlier table for
                // this exchange was replaced and parsing reached the end.
                if (Calculate)
                {
                    RecalculateMargin(sExchange);
                    RpfReloadComplete();

                }

            }

            catch (Exception ex)
            {
                // This catch shows the message and stack trace but writes no log entry, and the
                // success status below still follows.
                MessageBox.Show("Failed to load " + sExchange + " Risk Parameter file due to :- " + ex.Message + " " + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                oXMD = null;
            }
            LogWriter.UpdateStatusMessage(sExchange + "  " + sFileName + "  Sucessfully Loaded");
        }

        /// <summary>
        /// Runs sqlplus silently with no initial login, then writes a connect line, an
        /// analyze_schema call for SYSADM in COMPUTE mode, and exit. sqlplus must be reachable on
        /// the PATH, otherwise Process.Start throws and the catch reports it.
        /// </summary>
        public static void Analizedatabase()
        {
            LogWriter.UpdateStatusMessage("Start Analyzing Database");
            try
            {
                ProcessStartInfo oPsi = new ProcessStartInfo("sqlplus", "-S /nolog");
                oPsi.UseShellExecute = false;
                oPsi.RedirectStandardInput = true;
                // Disposing the Process object does not end sqlplus, and nothing waits for it. The
                // closing status and message box can therefore appear while the analysis is still
                // running.
                using (Process oProc = Process.Start(oPsi))
                {
                    oProc.StandardInput.WriteLine("connect " + Variables.User + "/" + Variables.passwd + "@" + Variables.Db);
                    oProc.StandardInput.WriteLine("exec dbms_utility.analyze_schema('SYSADM','COMPUTE')");
                    oProc.StandardInput.WriteLine("exit");
                    oProc.StandardInput.Close();
                }
            }
            catch (Exception e)
            {
                LogWriter.UpdateStatusMessage(e.Message);
                MessageBox.Show(e.Message);
            }
            LogWriter.UpdateStatusMessage("End Analyzing Database");
            MessageBox.Show("End Analyzing Database");
        }

        
        public static void Backupdatabase()
        {
            LogWriter.UpdateStatusMessage("Start Backup Database");
            // The dump and log names carry only the day, so two backups on the same day use the
            // same file names. The credentials go in through standard input.
            string cmd1 = " FILE=BACKUP_"+DateTime.Now.ToString("ddMMyyyy")+".dat log=log_"+DateTime.Now.ToString("ddMMyyyy")+".log";
            try
            {
                // exp is started with only the file and log arguments, and with no working
                // directory set it inherits this application's current directory, so the dump and
                // log are written there. The connect string is the single line written to its
                // input.
                ProcessStartInfo oPsi = new ProcessStartInfo("exp", cmd1);
                oPsi.UseShellExecute = false;
                oPsi.RedirectStandardInput = true;
                // As with the analysis routine, nothing waits for exp to exit, so "End Backup
                // Database" can be shown before the export has finished.
                using (Process oProc = Process.Start(oPsi))
                {
                    oProc.StandardInput.WriteLine(Variables.User + "/" + Variables.passwd + "@" + Variables.Db);
                    oProc.StandardInput.Close();
                }
            }
            catch (Exception e)
            {
                LogWriter.UpdateStatusMessage(e.Message);
                MessageBox.Show(e.Message);
            }
            LogWriter.UpdateStatusMessage("End Backup Database");
            MessageBox.Show("End Backup Database");
        }
    }
}
