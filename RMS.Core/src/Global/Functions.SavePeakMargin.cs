/*
 * Saves the day's peak-margin figures to Oracle and loads cross-margin symbol mappings into shared
 * static state. GetSavePeekMargin clears per-segment alert flags and calls GetCalculatepeakmargin,
 * which fills Variables.cPeakMarginClient and Variables.cPeakMarginSegment. It turns both into
 * dPeakMargin rows, then in one transaction deletes the business date's rows for those segments
 * and inserts every row with a single array-bound command. GetLoadCrossMapping reads
 * rmsc_Crossmarginmapping and appends CrossMarginMap entries to Variables.cCross. Both methods
 * read or write Variables statics such as BusinessDate and cSegmentInfo, so those must be set
 * before either runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Net.Mail;
using RMS.Masters;
using RMS.Logs;
using RMS.DataAccess;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        #region GetSavePeekMargin
        /// <summary>
        /// Recalculates peak margins and replaces the stored rows for the current business date.
        /// Per-client and per-segment figures go into the same table, and segment rows carry the
        /// segment name in the Client column.
        /// </summary>
        public static void GetSavePeekMargin()
        {
            // The work runs when Debuginfo is "N" or peakmarginrequired is "Y". In any other
            // combination the method does nothing, not even the flag resets.
            if (Variables.Debuginfo == "N" || Variables.peakmarginrequired == "Y")
            {
                List<dPeakMargin> oMargin = null;
                List<dPeakMargin> oClientMargin = null;
                List<dPeakMargin> oSegmentMargin = null;
                // Every segment's three alert flags are set to "N" before the calculation. The
                // same reset repeats at the end, except when the connection fails to open, where
                // the method returns first.
                foreach (string segment in Variables.cSegmentInfo.Keys)
                {
                    Variables.cSegmentInfo[segment].AlertReq = "N";
                    Variables.cSegmentInfo[segment].ExchangeAlert = "N";
                    Variables.cSegmentInfo[segment].PositionAlert = "N";
                }
                // Fills Variables.cPeakMarginClient and Variables.cPeakMarginSegment, the two
                // dictionaries read below; either may still be null afterwards.
                GetCalculatepeakmargin();
                if (Variables.cPeakMarginClient != null)
                {
                    // Margin amounts are rounded to two decimals, so 1234.567 becomes 1234.57.
                    // Deposit and Collatral are copied without rounding, and OtherMargin takes the
                    // source's PeakOtherMargin.
                    oClientMargin = Variables.cPeakMarginClient.Select(ml => new dPeakMargin
                    {
                        pdate = Variables.BusinessDate,
                        Client = ml.Value.Client,
                        Segment = ml.Value.Segment,
                        LastTradeTime = ml.Value.TradeTime,
                        PeakMarginTradeTime = ml.Value.TradeTimePeak,
                        CurrentMargin = Math.Round(ml.Value.CurrentMargin, 2),
                        PeakMargin = Math.Round(ml.Value.PeakMargin, 2),
                        CurExpMargin = Math.Round(ml.Value.CurExpMargin, 2),
                        PeakExpMargin = Math.Round(ml.Value.PeakExpMargin, 2),
                        CurrSpanMargin = Math.Round(ml.Value.CurrSpanMargin, 2),
                        PeakSpanMargin = Math.Round(ml.Value.PeakSpanMargin, 2),
                        TradeTimePeakExp = ml.Value.TradeTimePeakExp,
                        TradeTimePeakSpan = ml.Value.TradeTimePeakSpan,
                        LeastMargin = Math.Round(ml.Value.LeastMargin, 2),
                        LeastExpMargin = Math.Round(ml.Value.LeastExpMargin, 2),
                        LeastSpanMargin = Math.Round(ml.Value.LeastSpanMargin, 2),
                        TradeTimeLeast = ml.Value.TradeTimeLeast,
                        TradeTimeLeastExp = ml.Value.TradeTimeLeastExp,
                        TradeTimeLeastSpan = ml.Value.TradeTimeLeastSpan,
                        Deposit = ml.Value.Deposit,
                        Collatral = ml.Value.Collatral,
                        CurrOtherMargin = Math.Round(ml.Value.CurrOtherMargin, 2),
                        OtherMargin = Math.Round(ml.Value.PeakOtherMargin, 2),
                        TradeTimepeakother = ml.Value.TradeTimePeakOtherMargin
                    }).ToList();
                }
                if (Variables.cPeakMarginSegment != null)
                {
                    // Same mapping as the client rows, except Client is filled with the segment
                    // name. Segment totals then sit in the Client column next to real client
                    // codes.
                    oSegmentMargin = Variables.cPeakMarginSegment.Select(ml => new dPeakMargin
                    {
                        pdate = Variables.BusinessDate,
                        Segment = ml.Value.Segment,
                        Client = ml.Value.Segment,
                        LastTradeTime = ml.Value.TradeTime,
                        PeakMarginTradeTime = ml.Value.TradeTimePeak,
                        CurrentMargin = Math.Round(ml.Value.CurrentMargin, 2),
                        PeakMargin = Math.Round(ml.Value.PeakMargin, 2),
                        CurExpMargin = Math.Round(ml.Value.CurExpMargin, 2),
                        PeakExpMargin = Math.Round(ml.Value.PeakExpMargin, 2),
                        CurrSpanMargin = Math.Round(ml.Value.CurrSpanMargin, 2),
                        PeakSpanMargin = Math.Round(ml.Value.PeakSpanMargin, 2),
                        TradeTimePeakExp = ml.Value.TradeTimePeakExp,
                        TradeTimePeakSpan = ml.Value.TradeTimePeakSpan,
                        LeastMargin = Math.Round(ml.Value.LeastMargin, 2),
                        LeastExpMargin = Math.Round(ml.Value.LeastExpMargin, 2),
                        LeastSpanMargin = Math.Round(ml.Value.LeastSpanMargin, 2),
                        TradeTimeLeast = ml.Value.TradeTimeLeast,
                        TradeTimeLeastExp = ml.Value.TradeTimeLeastExp,
                        TradeTimeLeastSpan = ml.Value.TradeTimeLeastSpan,
                        Deposit = ml.Value.Deposit,
                        Collatral = ml.Value.Collatral,
                        CurrOtherMargin = Math.Round(ml.Value.CurrOtherMargin, 2),
                        OtherMargin = Math.Round(ml.Value.PeakOtherMargin, 2),
                        TradeTimepeakother = ml.Value.TradeTimePeakOtherMargin
                    }).ToList();
                }
                // Rows are combined only when both lists exist. If either dictionary was null,
                // oMargin stays null and nothing is deleted or inserted.
                if (oSegmentMargin != null && oClientMargin != null)
                {
                    oMargin = oClientMargin.Union(oSegmentMargin).ToList();
                }


                // An open connection and a non-empty row list are both required before any
                // database work. Otherwise only the final flag reset happens.
                if (oMargin != null && oMargin.Count > 0)
                {
                    OracleConnection Conn = null;
                    OracleDataAccess.GetConnection(ref Conn);
                    // If the connection is not open, the method returns without saving and without
                    // the final alert-flag reset.
                    if (Conn.State != ConnectionState.Open)
                    {
                        Conn = null;
                        return;
                    }
                    // The transaction belongs to the connection, so both the delete command and
                    // the insert command run inside it without setting a transaction on either
                    // command.
                    OracleTransaction Txn = Conn.BeginTransaction();
                    OracleCommand Cmd = new OracleCommand();
                    Cmd.CommandType = CommandType.Text;
                    Cmd.Connection = Conn;
                    // One delete is issued per row rather than per distinct segment. Repeats for a
                    // segment already cleared find nothing left to delete.
                    foreach (string segment in oMargin.Select(x => x.Segment).ToArray())
                    {
                        // The deletes and the insert run in one transaction. A failed insert is
                        // logged and rolled back, so the earlier rows for these segments stay.
                        Cmd.CommandText = "delete from rmsc_peakmargin where pdate=:pPdate and segment=:pSegment";
                        // Clearing is needed because the same command object is reused on every
                        // pass; otherwise parameters from earlier passes would pile up.
                        Cmd.Parameters.Clear();
                        // The date is sent as text in dd-MMM-yyyy form, and the insert formats
                        // pdate the same way. The delete command does not set BindByName, so its
                        // parameters are added in the same order as their placeholders.
                        Cmd.Parameters.Add("pPdate", OracleDbType.Varchar2, Variables.BusinessDate.ToString("dd-MMM-yyyy"), ParameterDirection.Input);
                        Cmd.Parameters.Add("pSegment", OracleDbType.Varchar2, segment, ParameterDirection.Input);
                        try
                        {
                            Cmd.ExecuteNonQuery();
                        }
                        catch (OracleException e)
                        {
                            // A failed delete is logged and the loop continues, so the insert
                            // below still runs for all rows.
                            LogWriter.WriteLog(e);
                        }
                    }
                    OracleCommand Cmd1 = new OracleCommand();
                    Cmd1.CommandType = CommandType.Text;
                    // Binding by name lets the parameters match the :p placeholders by name rather
                    // than by the order they are added.
                    Cmd1.BindByName = true;
                    Cmd1.Connection = Conn;
                    Cmd1.Connection = Conn;
                    Cmd1.CommandText = "INSERT INTO rmsc_peakmargin(Pdate,Segment,Client,LastTradeTime,PeakMarginTradeTime,PeakMargin,CurrentMargin," +
                                        "pmexposurett,pmspantt,pmspan,pmexposure,currexposure,currspan,lmexposurett,lmspantt,lmargintt,lmargin,lmspan,lmexposure,ldeposit,lcollatral,PMOTHERTT,PMOTHER,CURROTHER)" +
                                        " values(:pPdate,:pSegment,:pClient,:pLastTradeTime,:pPeakMarginTradeTime,:pPeakMargin,:pCurrentMargin," +
                                        ":ppmexposurett,:ppmspantt,:ppmspan,:ppmexposure,:pcurrexposure,:pcurrspan,:plmexposurett,:plmspantt,:plmargintt,:plmargin,:plmspan,:plmexposure,:pldeposit,:plcollatral,:pPeakotherTradeTime,:pPeakother,:pCurrother)";

                    // Each parameter receives an array with one element per oMargin row, all in
                    // the same list order. Element i of every array therefore describes row i.
                    Cmd1.Parameters.Add("pPdate", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.pdate.ToString("dd-MMM-yyyy")).ToArray();
                    Cmd1.Parameters.Add("pSegment", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.Segment).ToArray();
                    Cmd1.Parameters.Add("pClient", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.Client).ToArray();
                    Cmd1.Parameters.Add("pLastTradeTime", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.LastTradeTime).ToArray();
                    Cmd1.Parameters.Add("pPeakMarginTradeTime", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.PeakMarginTradeTime).ToArray();
                    // Numeric values are turned into strings with ToString(), so their text
                    // follows the current culture's number format before Oracle converts them.
                    Cmd1.Parameters.Add("pPeakMargin", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.PeakMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("pCurrentMargin", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.CurrentMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("ppmexposurett", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimePeakExp).ToArray();
                    Cmd1.Parameters.Add("ppmspantt", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimePeakSpan).ToArray();
                    Cmd1.Parameters.Add("ppmspan", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.PeakSpanMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("ppmexposure", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.PeakExpMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("pcurrexposure", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.CurExpMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("pcurrspan", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.CurrSpanMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("plmexposurett", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimeLeastExp).ToArray();
                    Cmd1.Parameters.Add("plmspantt", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimeLeastSpan).ToArray();
                    Cmd1.Parameters.Add("plmargintt", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimeLeast).ToArray();
                    Cmd1.Parameters.Add("plmargin", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.LeastMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("plmspan", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.LeastSpanMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("plmexposure", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.LeastExpMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("pldeposit", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.Deposit.ToString()).ToArray();
                    Cmd1.Parameters.Add("plcollatral", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.Collatral.ToString()).ToArray();
                    Cmd1.Parameters.Add("pPeakotherTradeTime", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.TradeTimepeakother).ToArray();
                    Cmd1.Parameters.Add("pPeakother", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.OtherMargin.ToString()).ToArray();
                    Cmd1.Parameters.Add("pCurrother", OracleDbType.Varchar2, ParameterDirection.Input).Value = oMargin.Select(x => x.CurrOtherMargin.ToString()).ToArray();

                    // ArrayBindCount makes the single ExecuteNonQuery insert one row per array
                    // element. Every array is built from oMargin, so each length matches this
                    // count.
                    Cmd1.ArrayBindCount = oMargin.Count();
                    try
                    {
                        Cmd1.ExecuteNonQuery();
                        Txn.Commit();
                    }
                    catch (OracleException e)
                    {
                        Txn.Rollback();
                        LogWriter.WriteLog(e);
                    }
                }
                // Sets all alert flags back to "N" after the save attempt, whether or not the
                // insert committed.
                foreach (string segment in Variables.cSegmentInfo.Keys)
                {
                    Variables.cSegmentInfo[segment].AlertReq = "N";
                    Variables.cSegmentInfo[segment].ExchangeAlert = "N";
                    Variables.cSegmentInfo[segment].PositionAlert = "N";
                }
            }
        }
        #endregion GetSavePeekMargin

        #region GetLoadCrossMapping
        /// <summary>
        /// Adds one CrossMarginMap to Variables.cCross for each distinct row the query returns. Any
        /// exception, including one from a bad row, is logged and stops the load, leaving entries
        /// added so far in place.
        /// </summary>
        public static void GetLoadCrossMapping()
        {
            try
            {
                OracleConnection Conn = null;
                DataSet ds = new DataSet();
                OracleDataAccess.GetConnection(ref Conn);
                OracleCommand Cmd = new OracleCommand();
                Cmd.CommandType = CommandType.Text;
                // The first SELECT keeps each row's own PRIORITY and ratio from fratio, with
                // DSYMBOL taken from FSYMBOL. The second gives every row priority 6, its own
                // DSYMBOL and ratio. Null FSYMBOL becomes 'TEMP', and UNION drops duplicate rows.
                string QN = "SELECT DISTINCT PRIORITY, TRIM(nvl(FSYMBOL,'TEMP')) FSYMBOL, TRIM(FSYMBOL) DSYMBOL, fratio ratio FROM rmsc_Crossmarginmapping "
                        + " UNION "
                        + " select distinct 6 PRIORITY, TRIM(nvl(FSYMBOL,'TEMP')) FSYMBOL, TRIM(DSYMBOL) DSYMBOL, ratio from rmsc_Crossmarginmapping ";
                try
                {
                    Cmd.CommandText = QN;
                    Cmd.Connection = Conn;
                    OracleDataAdapter Adpt = new OracleDataAdapter(Cmd);
                    Adpt.Fill(ds, "Symbol");
                }
                catch (Exception e)
                {
                    // A failed query is shown in a message box and logged. The "Symbol" table is
                    // then absent, so the loop below throws and the outer catch logs that too.
                    System.Windows.Forms.MessageBox.Show(e.Message);
                    LogWriter.WriteLog(e);
                }

                // An existing list is kept, and rows are appended to it rather than replacing it.
                if (Variables.cCross == null)
                {
                    Variables.cCross = new List<CrossMarginMap>();
                }
                // Columns are read by name, and the query's aliases FSYMBOL, DSYMBOL, RATIO and
                // PRIORITY decide those names.
                foreach (DataRow dr in ds.Tables["Symbol"].Rows)
                {
                    CrossMarginMap dr_ = new CrossMarginMap();
                    // A null DSYMBOL, possible in the first SELECT when FSYMBOL is null, comes
                    // through as DBNull, whose ToString gives an empty string.
                    dr_.Fsymbol = dr["FSYMBOL"].ToString();
                    dr_.Dsymbol = dr["DSYMBOL"].ToString();
                    dr_.Ratio = Convert.ToDouble(dr["RATIO"].ToString());
                    dr_.Priority = Convert.ToInt32(dr["PRIORITY"].ToString());
                    Variables.cCross.Add(dr_);
                }
            }
            catch (Exception error)
            {
                LogWriter.Log(error);
            }
            return;
        }
        #endregion GetLoadCrossMapping
    }
}
