/*
 * Reads batches of trade lines from a trade file, or from shared in-memory queues, and passes each
 * line either to a segment-specific trade constructor or to an array-bound Oracle INSERT. The file
 * is opened so that other processes can keep writing it. A caller sets the file name, file id,
 * start offset, Batch and database login, then calls startimp, which runs importtradefile and logs
 * whatever it throws. importtradefile maps the file id onto a segment case, has ReadFile collect
 * up to Batch complete lines and store the end offset in ltooffset, then processes those lines.
 * Progress goes out through the bytereades event with that offset, and UpdateTrade drops repeated
 * trades in the two day-table cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RMS.Global;
using System.Xml.Serialization;
using System.Data;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Concurrent;
using System.Windows;
using RMS.DataAccess;
using System.Globalization;

namespace RMS.Import
{
    /// <summary>
    /// Each call to importtradefile overwrites _ltooffset, counter and fileidnew. The event reads
    /// _ltooffset, so the offset a handler sees always belongs to the most recent ReadFile on this
    /// instance. Overlapping calls on one object would therefore mix their offsets and counts.
    /// </summary>
    public class clTradeImport
    {
        /// <summary>
        /// File id as the caller set it. Values 12 to 9999 are folded onto 1 to 11 before a case is
        /// chosen. The unfolded value is what the progress event reports, so handlers can tell id
        /// 14 apart from id 3 even though both run case 3.
        /// </summary>
        private int _iFileId;
        private string _sFileName;
        private string _sConStr;
        /// <summary>
        /// Offset passed to ReadFile as the point to continue from. The import methods read it but
        /// never change it; only the property setter writes it.
        /// </summary>
        private long _lfromoffset;
        /// <summary>
        /// Offset reached by the last ReadFile: the end of the last complete line it returned, kept
        /// one behind the stream position as ReadFile describes. Every file-based progress event
        /// reports this value as lbyteread.
        /// </summary>
        private long _ltooffset;
        /// <summary>
        /// Number of entries the last ReadFile returned in the cases that set it, with the null
        /// entries from blank lines included. The database branches size every column array with
        /// it.
        /// </summary>
        private long counter;
        /// <summary>
        /// Number of lines per ReadFile call. ReadFile uses it as a modulo divisor, so its value
        /// decides both the batch size and what happens when it is zero.
        /// </summary>
        private int _nBatch;
        /// <summary>
        /// Database name, password and user are used only when TradeUpdateinDataBase is set. They
        /// are handed to OracleDataAccess.GetConnOther whenever importtradefile needs a connection.
        /// </summary>
        private string _Dbname;
        private string _dbPassword;
        private string _dbUser;
        /// <summary>
        /// Culture used by the ParseExact calls on timestamps in the dd MMM yyyy HH:mm:ss layout,
        /// so it decides how month abbreviations are read. Nothing in this class assigns it. A null
        /// provider makes ParseExact fall back to the current culture.
        /// </summary>
        protected CultureInfo Provider;
        /// <summary>
        /// Segment case derived from _iFileId. Both importfeed and importtradefile write it just
        /// before their switch, so it always holds the id of the latest call.
        /// </summary>
        private int fileidnew;

        /// <summary>
        /// Entry point for a file import. Any exception thrown by importtradefile is logged here
        /// and not rethrown, including those from the inserts, from trade constructors and from
        /// bytereades handlers. The caller gets no exception back, and a failed batch shows up only
        /// as a missing progress event for it. ReadFile logs its own read errors before this catch
        /// is reached.
        /// </summary>
        public void startimp()
        {

            try
            {
                importtradefile();
            }
            catch (System.Exception ex)
            {

                LogWriter.Log(ex);
            }

        }

        /// <summary>
        /// Maximum number of lines ReadFile returns in one call. Zero makes ReadFile's modulo throw
        /// on the first newline, and its catch then turns every call into a one-line batch.
        /// </summary>
        public int Batch
        {
            get
            {
                return _nBatch;
            }
            set
            {
                if (_nBatch == value) return;
                _nBatch = value;
            }
        }
        /// <summary>
        /// Signature for progress handlers: the sender is this importer, and e carries the unfolded
        /// file id and the offset the batch reached.
        /// </summary>
        public delegate void Tradechangehandler(object sender, evTradeimpEventArgs e);

        /// <summary>
        /// Raised after a batch is handled. In file imports lbyteread is the ltooffset of that
        /// batch. In importfeed it is 0, since queued rows have no file position.
        /// </summary>
        public event Tradechangehandler bytereades;


        /// <summary>
        /// Runs the handlers synchronously on the importing thread. A handler that throws therefore
        /// unwinds the import itself, and when the import was started through startimp that
        /// exception ends in its log call. Because the method is virtual, a subclass can change or
        /// suppress the notification.
        /// </summary>
        public virtual void Onbytereades(evTradeimpEventArgs e)
        {
            if (bytereades != null)
                bytereades(this, e);
        }



        /// <summary>
        /// Set by ReadFile to the offset after the last line it returned. Passing this value back
        /// as lfromoffset continues with the first line not yet read, and a line that was still
        /// incomplete is read again from its start.
        /// </summary>
        public long ltooffset
        {
            get
            {
                return _ltooffset;
            }
            set
            {
                if (_ltooffset == value) return;
                _ltooffset = value;
            }
        }

        /// <summary>
        /// Where the next ReadFile starts. Following ReadFile's offset convention, reading begins
        /// one byte after this value.
        /// </summary>
        public long lfromoffset
        {
            get
            {
                return _lfromoffset;
            }
            set
            {
                if (_lfromoffset == value) return;
                _lfromoffset = value;
            }
        }

        /// <summary>
        /// Selects the segment case. Ids 1 to 11 are used directly, 12 to 9999 after folding, and
        /// 10001 to 10006 as given. Any other value, such as 0 or 10000, reads nothing and raises
        /// no event.
        /// </summary>
        public int iFileId
        {
            get
            {
                return _iFileId;
            }
            set
            {
                if (_iFileId == value) return;
                _iFileId = value;
            }
        }

        /// <summary>
        /// Path of the trade file. When no file exists at this path, importtradefile neither reads
        /// nor raises an event, and ltooffset keeps its old value.
        /// </summary>
        public string sFileName
        {
            get
            {
                return _sFileName;
            }
            set
            {
                if (_sFileName == value) return;
                _sFileName = value;
            }
        }

        public string sConStr
        {
            get
            {
                return _sConStr;
            }
            set
            {
                if (_sConStr == value) return;
                _sConStr = value;
            }
        }

        /// <summary>
        /// Passed to GetConnOther together with dbPassword and dbUser each time importtradefile
        /// asks for a connection.
        /// </summary>
        public string Dbname
        {
            get
            {
                return _Dbname;
            }
            set
            {
                if (_Dbname == value) return;
                _Dbname = value;
            }
        }

        public string dbPassword
        {
            get
            {
                return _dbPassword;
            }
            set
            {
                if (_dbPassword == value) return;
                _dbPassword = value;
            }
        }

        public string dbUser
        {
            get
            {
                return _dbUser;
            }
            set
            {
                if (_dbUser == value) return;
                _dbUser = value;
            }

        }
        private static long CountrecordInFile(string f)
        {
            return 0;
        }
        /// <summary>
        /// Reports a finished non-database batch, with lbyteread set to the offset ReadFile left.
        /// When para TRIGEVENT is Y, a null or empty batch raises nothing, so handlers hear only of
        /// batches that had lines. With any other value every batch is reported, including an empty
        /// one, whose offset equals the one it started from. row is passed by ref but only read.
        /// </summary>
        public void trigevent(ref List<string> row)
        {
            evTradeimpEventArgs pa = new evTradeimpEventArgs();
            // iFileid carries the unfolded id, not fileidnew, so two files that fold onto the same
            // case still report separately.
            pa.iFileid = _iFileId;
            pa.lbyteread = _ltooffset;
            // The comparison is exact and case-sensitive, so y or Yes behave like any other value
            // and every batch is reported.
            if (Global.Variables.para["TRIGEVENT"] == "Y")
            {
                if (row != null)
                {
                    if(row.Count > 0)
                        Onbytereades(pa);
                }
            }
            else
                Onbytereades(pa);
           
        }

        /// <summary>
        /// Settings arrive through the properties. With the defaults, a null file name and file id
        /// 0, importtradefile reads nothing, because File.Exists returns false for a null path.
        /// </summary>
        public clTradeImport()
        {

        }

        /// <summary>
        /// Consumes trade lines that were pushed into shared concurrent queues instead of reading a
        /// file. Each dequeued item is a list of lines, and each non-null line whose first field is
        /// not 0 becomes a trade object for its segment. Only folded ids 1, 3 and 5 have queues.
        /// Ids 2 and 4, and any other folded id, return at once without raising an event.
        /// </summary>
        public void importfeed()
        {
            // Ids from 12 to 9999 are further files of the base segments 1 to 11, counted on by
            // 11: they fold back onto their segment. For example, 14 becomes 3, 16 becomes 5 and
            // 22 becomes 11. Ids of 10000 and up keep their own value.
            if ((_iFileId > 11) && (_iFileId < 10000))
            {
                fileidnew = ((_iFileId - 1) % 11) + 1;
            }
            else
            {
                fileidnew = _iFileId;
            }

            switch (fileidnew)
            {
                case 1:
                    {
                        List<string> row = null;
                        // The loop ends as soon as the queue is seen empty, and lines queued after
                        // that wait for the next call. Another consumer can empty the queue
                        // between the IsEmpty test and TryDequeue. In that case TryDequeue leaves
                        // row null, the inner loop is skipped and the event still fires.
                        while (!Variables.tradensecmq.IsEmpty)
                        {
                            evTradeimpEventArgs pa;
                            if (Variables.tradensecmq.TryDequeue(out row))
                            {
                                foreach (string linestring in row)
                                {
                                    if (linestring != null)
                                    {
                                        // A first comma-separated field of 0 marks a line that is
                                        // not turned into a trade. The file import applies the
                                        // same test in most of its cases.
                                        if (linestring.Split(',')[0] != "0" && linestring != null)
                                        {
                                            // The created object is not kept by this method.
                                            new RMS.Trades.NSEEQTrade(linestring);
                                        }
                                    }
                                }
                            }

                            // One event per dequeue attempt, with lbyteread 0 because queued rows
                            // carry no file offset. Handlers cannot tell from it how many lines
                            // the list held.
                            pa = new evTradeimpEventArgs();
                            pa.iFileid = _iFileId;
                            pa.lbyteread = 0;
                            Onbytereades(pa);
                           
                        }
                    }
                    break;
                case 3:
                    {
                        List<string> rowfo = null;
                        // Same flow as case 1, on the queue and trade type of the derivatives
                        // segment.
                        while (!Variables.tradensefoq.IsEmpty)
                        {
                            evTradeimpEventArgs pa;
                            if (Variables.tradensefoq.TryDequeue(out rowfo))
                            {
                                foreach (string linestring in rowfo)
                                {
                                    if (linestring != null)
                                    {
                                        if (linestring.Split(',')[0] != "0" && linestring != null)
                                        {
                                            new RMS.Trades.NSEFOTrade(linestring);
                                        }
                                    }
                                }
                            }
                            pa = new evTradeimpEventArgs();
                            pa.iFileid = _iFileId;
                            pa.lbyteread = 0;
                            Onbytereades(pa);
                        }
                    }
                    break;
                case 5:
                     {
                        List<string> rowcd = null;
                        // Same flow as case 1, on the queue and trade type of folded id 5.
                        while (!Variables.tradensecdq.IsEmpty)
                        {
                            evTradeimpEventArgs pa;
                            if (Variables.tradensecdq.TryDequeue(out rowcd))
                            {
                                foreach (string linestring in rowcd)
                                {
                                    if (linestring != null)
                                    {
                                        if (linestring.Split(',')[0] != "0" && linestring != null)
                                        {
                                            new RMS.Trades.NSECDTrade(linestring);
                                        }
                                    }
                                }
                            }
                            pa = new evTradeimpEventArgs();
                            pa.iFileid = _iFileId;
                            pa.lbyteread = 0;
                            Onbytereades(pa);
                        }
                     }
                    break;
                // Folded ids 2 and 4 have no queue here, so nothing is consumed and no event is
                // raised.
                case 2:
                    break;
                case 4:
                    break;

            }
        }

        /// <summary>
        /// Processes one batch from sFileName starting at lfromoffset. When TradeUpdateinDataBase
        /// is set, the database command is prepared first. The folded id then picks a case, which
        /// reads up to Batch lines through ReadFile. Each case either builds trade objects and
        /// calls trigevent, or fills one string array per column and runs a single array-bound
        /// INSERT, raising bytereades with ltooffset after it succeeds. Several early returns leave
        /// a batch unreported even though ltooffset has already moved past it.
        /// </summary>
        public void importtradefile()
        {

            // cmds and conn stay null unless TradeUpdateinDataBase is set, and only the database
            // branches below use them. The command is created afresh on each call, so no
            // parameters carry over from an earlier batch.
            OracleCommand cmds = null;
            OracleConnection conn = null;
            // The flag is read again inside each case. Both reads must agree for cmds to exist
            // when a database branch runs.
            if (Variables.TradeUpdateinDataBase)
            {
                cmds = new OracleCommand();
                cmds.CommandType = CommandType.Text;
                // Parameters are matched to their :name in the SQL, not by position. Some
                // statements below bind parameters in a different order from their placeholders,
                // and some use one parameter twice, such as the buy/sell flag that is both stored
                // and tested inside DECODE.
                cmds.BindByName = true;
                try
                {
                    // When DataConn is set, conn is still null at the State check below, so a
                    // connection is requested there.
                    if (Variables.DataConn == null)
                    {
                        OracleDataAccess.GetConnOther(Dbname, dbPassword, dbUser, ref conn);
                    }
                    // A connection that is missing or not open is dropped and requested once more.
                    // Whatever GetConnOther leaves in conn is then attached to the command as it
                    // is.
                    if (conn == null || conn.State != System.Data.ConnectionState.Open)
                    {
                        conn = null;
                        OracleDataAccess.GetConnOther(Dbname, dbPassword, dbUser, ref conn);
                    }
                    cmds.Connection = conn;
                }
                catch (System.Exception ex)
                {
                    // Connection errors are written only to the console, and the import goes on.
                    // The inserts below then run with whatever connection the command holds.
                    Console.WriteLine(ex.Message);

                }
            }
            // A missing file ends the call with no read and no event, and ltooffset keeps its
            // previous value.
            if (File.Exists(_sFileName))
            {

                counter = clTradeImport.CountrecordInFile(_sFileName);


                // row holds the split fields of the current line. infoCounter counts rows placed
                // in the main column arrays, and detailsCounter counts those in the second array
                // set used by case 2. Each of them becomes the ArrayBindCount of its own INSERT.
                string[] row;
                int infoCounter = 0;
                int detailsCounter = 0;

                // Same folding as importfeed. For example, id 25 gives ((25 - 1) % 11) + 1 = 3 and
                // so runs case 3.
                if ((_iFileId > 11) && (_iFileId < 10000))
                {
                    fileidnew = ((_iFileId - 1) % 11) + 1;
                }
                else
                {
                    fileidnew = _iFileId;
                }

                

                // A folded id that matches no case below, such as 0, 10000 or 10007, skips
                // ReadFile entirely. Nothing is read and ltooffset is unchanged.
                switch (fileidnew)
                {
                    case 1:
                        {
                            infoCounter = 0;
                            
                            
                            // ReadFile is declared to return object, so the cast relies on it
                            // always returning a List<string>. It does so even after a read error,
                            // in which case the list may be empty.
                            List<string> rowseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            // counter now holds this batch's entry count, including the null
                            // entries from blank lines, and sizes every column array below.
                            counter = rowseq.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                {
                                    // The non-database path has no day-table, date or duplicate
                                    // check. Apart from blank lines, only the field-0 test stands
                                    // between a line and the trade constructor.
                                    foreach (string s in rowseq)
                                    {
                                        // Null entries come from empty lines, which ReadFile adds
                                        // as null.
                                        if (s != null)
                                        {
                                            row = s.Split(',');
                                            if (row[0] != "0")
                                            {
                                                if (s != null)
                                                {
                                                    new RMS.Trades.NSEEQTrade(s);
                                                }
                                            }
                                        }
                                    }
                                    // Reported once per batch after all lines have been handled,
                                    // whatever the individual constructors did.
                                    trigevent(ref rowseq);
                                }
                            }
                            else
                            {
                                // GetTableDef is asked about the day table for the business date
                                // before any row is written. On false the batch is dropped without
                                // an event, although ReadFile has already moved ltooffset past it.
                                if (!RMS.Backoffice.DayTable.GetTableDef(Variables.BusinessDate, "NSEEQ", ref conn))
                                {
                                    return;
                                }

                                // One array per inserted column, each sized to the whole batch,
                                // with only the first infoCounter slots filled. For example, a
                                // batch of 500 entries with 3 blank lines, 2 lines whose first
                                // field is 0 and 10 repeated trades leaves infoCounter at 485, and
                                // only those 485 rows are sent.
                                string[] TR_TRDNO = new string[counter];
                                string[] TR_SYMBOL = new string[counter];
                                string[] TR_SERIES = new string[counter];
                                string[] TR_USERID = new string[counter];
                                string[] TR_BRANCH = new string[counter];
                                string[] TR_QTY = new string[counter];
                                string[] TR_BALQTY = new string[counter];
                                string[] TR_MKTRATE = new string[counter];
                                string[] TR_NETRATE = new string[counter];
                                string[] TR_PRO = new string[counter];
                                string[] TR_ORGCLIENTID = new string[counter];
                                string[] TR_TRDID = new string[counter];
                                string[] TR_TRNTYPE = new string[counter];
                                string[] TR_DATE = new string[counter];
                                string[] TR_TIME = new string[counter];
                                string[] TR_ORDNO = new string[counter];
                                string[] TR_ORDTIME = new string[counter];
                                string[] TR_CTCLTERMID = new string[counter];

                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        // Each line's timestamp in field 19 must fall on the
                                        // business date. The check comes before the field-0 test,
                                        // so the first line on any other date ends the whole
                                        // method: nothing from this batch is inserted and no event
                                        // is raised. A field that does not match dd MMM yyyy
                                        // HH:mm:ss makes ParseExact throw, which reaches
                                        // startimp's catch.
                                        DateTime dt = DateTime.ParseExact(row[19].Trim(), "dd MMM yyyy HH:mm:ss" ,Provider);
                                        if (dt.Date != Variables.BusinessDate.Date)
                                        {
                                           return;
                                        }

                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                // The segment code, order number from field 21,
                                                // trade number from field 0 and symbol from field 2
                                                // together form the duplicate key checked by
                                                // UpdateTrade.
                                                string segment = "NSEEQ";
                                                string orderno = row[21].Trim();
                                                string tradeno = row[0].Trim();
                                                string symbol = row[2].Trim();
                                                dt = DateTime.ParseExact(row[19].Trim(), "dd MMM yyyy HH:mm:ss", Provider);
                                                DateTime TradeDate = dt.Date;
                                                // UpdateTrade records the key the first time it sees
                                                // it and returns true only then, so a trade already
                                                // seen in this process is skipped. The key is
                                                // recorded before the INSERT below runs. If that
                                                // insert fails and the same lines are read again,
                                                // they already count as seen.
                                                if (UpdateTrade(segment, orderno, tradeno, symbol, TradeDate))
                                                {

                                                    TR_TRDNO[infoCounter] = row[0].Trim();
                                                    TR_SYMBOL[infoCounter] = row[2].Trim();
                                                    TR_SERIES[infoCounter] = row[3].Trim();
                                                    TR_USERID[infoCounter] = row[8].Trim();
                                                    TR_BRANCH[infoCounter] = row[9].Trim();
                                                    // Buy/sell flag 2 makes the stored quantity
                                                    // negative, so flag 2 with quantity 150 gives -150.
                                                    // Convert.ToInt32 throws on a quantity that is not a
                                                    // whole number, and the call then ends through
                                                    // startimp's catch.
                                                    if (row[10].Trim() == "2")
                                                    {

                                                        TR_QTY[infoCounter] = (Convert.ToInt32(row[11].Trim()) * -1).ToString();
                                                    }
                                                    else
                                                    {
                                                        TR_QTY[infoCounter] = row[11].Trim();
                                                    }


                                                    // The balance quantity starts out equal to the
                                                    // signed trade quantity.
                                                    TR_BALQTY[infoCounter] = TR_QTY[infoCounter].Trim();
                                                    TR_MKTRATE[infoCounter] = row[12].Trim();
                                                    // The net rate is seeded from the same field as the
                                                    // market rate.
                                                    TR_NETRATE[infoCounter] = row[12].Trim();
                                                    TR_PRO[infoCounter] = row[13].Trim();
                                                    TR_ORGCLIENTID[infoCounter] = row[14].Trim();
                                                    TR_TRDID[infoCounter] = row[15].Trim();
                                                    TR_TRNTYPE[infoCounter] = row[16].Trim();
                                                    // dd MMM yyyy is exactly 11 characters, so this
                                                    // keeps only the date part of the timestamp. A field
                                                    // shorter than 11 characters throws here.
                                                    TR_DATE[infoCounter] = row[19].Substring(0, 11).Trim();
                                                    // In a dd MMM yyyy HH:mm:ss value the time starts at
                                                    // index 12, after 11 date characters and a space,
                                                    // and is 8 characters long. Fields 20 and 23 are
                                                    // read with that same layout.
                                                    TR_TIME[infoCounter] = row[20].Substring(12, 8).Trim();
                                                    TR_ORDNO[infoCounter] = row[21].Trim();
                                                    TR_ORDTIME[infoCounter] = row[23].Substring(12, 8).Trim();
                                                    TR_CTCLTERMID[infoCounter] = row[24].Trim();
                                                    // infoCounter advances only for accepted rows, which
                                                    // keeps the filled slots contiguous from index 0.
                                                    infoCounter++;

                                                }
                                            }

                                        }
                                    }
                                }
                                // A batch in which every line was skipped or repeated reaches no
                                // INSERT and raises no event.
                                if (infoCounter != 0)
                                {



                                    // Each parameter carries a whole column array. With
                                    // ArrayBindCount set, ODP.NET runs the INSERT once for each
                                    // array element up to that count, in a single round trip.
                                    cmds.Parameters.Add("pTR_TRDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRDNO;
                                    cmds.Parameters.Add("pTR_SYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SYMBOL;
                                    cmds.Parameters.Add("pTR_SERIES", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SERIES;
                                    cmds.Parameters.Add("pTR_USERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_USERID;
                                    cmds.Parameters.Add("pTR_BRANCH", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BRANCH;
                                    cmds.Parameters.Add("pTR_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_QTY;
                                    cmds.Parameters.Add("pTR_BALQTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BALQTY;
                                    cmds.Parameters.Add("pTR_MKTRATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_MKTRATE;
                                    cmds.Parameters.Add("pTR_NETRATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_NETRATE;
                                    cmds.Parameters.Add("pTR_PRO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_PRO;
                                    cmds.Parameters.Add("pTR_ORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORGCLIENTID;
                                    cmds.Parameters.Add("pTR_TRDID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRDID;
                                    cmds.Parameters.Add("pTR_TRNTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRNTYPE;
                                    cmds.Parameters.Add("pTR_DATE", OracleDbType.Date, ParameterDirection.Input).Value = TR_DATE;
                                    cmds.Parameters.Add("pTR_MODIFYTIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TIME;
                                    cmds.Parameters.Add("pTR_ORDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDNO;
                                    cmds.Parameters.Add("pTR_ORDTIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDTIME;
                                    cmds.Parameters.Add("pTR_CTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_CTCLTERMID;


                                    // The target table is N followed by the business date
                                    // formatted as ddMMyyyy. Text fields are trimmed again in SQL,
                                    // while the quantity and rate parameters are passed without
                                    // Trim.
                                    string commandText = "INSERT INTO N" + Variables.BusinessDate.ToString("ddMMyyyy") + "(TR_TRDNO,TR_SYMBOL,TR_SERIES,TR_USERID,TR_BRANCH,TR_QTY,TR_BALQTY,TR_MKTRATE,TR_NETRATE,TR_PRO,TR_ORGCLIENTID,TR_TRDID,TR_TRNTYPE,TR_DATE,TR_TIME,TR_ORDNO,TR_ORDTIME,TR_CTCLTERMID) values(Trim(:pTR_TRDNO),Trim(:pTR_SYMBOL),Trim(:pTR_SERIES),Trim(:pTR_USERID),Trim(:pTR_BRANCH),:pTR_QTY,:pTR_BALQTY,:pTR_MKTRATE,:pTR_NETRATE,Trim(:pTR_PRO),Trim(:pTR_ORGCLIENTID),Trim(:pTR_TRDID),Trim(:pTR_TRNTYPE),Trim(:pTR_DATE),Trim(:pTR_MODIFYTIME),Trim(:pTR_ORDNO),Trim(:pTR_ORDTIME),Trim(:pTR_CTCLTERMID))";


                                    cmds.CommandText = commandText;
                                    // Only the filled prefix of each array is sent, and the null
                                    // slots beyond infoCounter are ignored.
                                    cmds.ArrayBindCount = infoCounter;

                                    try
                                    {

                                        cmds.ExecuteNonQuery();

                                        // Handlers learn the offset this batch reached only after
                                        // a successful insert.
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);

                                    }
                                    catch (OracleException oe)
                                    {
                                        // An Oracle error is logged here and swallowed. Exceptions
                                        // of other types from ExecuteNonQuery are not caught here
                                        // and leave through startimp.
                                        LogWriter.WriteLog(this, oe);
                                    }

                                }

                            }
                            rowseq.Clear();
                        }
                        break;
                    // Id 2 lines are split on commas or pipes in the non-database path, as chosen
                    // by BseOnlineEqFileDeli. The database path always splits on commas and uses
                    // field 22 to route each line to the RMSC_RMSTRNSE insert or the RMSC_RMSTRNFO
                    // insert. This case checks neither the day table, nor the trade date, nor
                    // duplicates.
                    case 2:
                        {
                            infoCounter = 0;
                            detailsCounter = 0;
                            List<string> rowbse = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowbse.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowbse)
                                {
                                    if (s != null)
                                    {
                                        // Pipe mode builds a trade for every line except field-0
                                        // markers and MemId lines, with no field 22 test. Comma
                                        // mode also requires field 22 to be 1, so a
                                        // comma-separated line needs at least 23 fields.
                                        if (Global.Variables.BseOnlineEqFileDeli == "PIPE")
                                        {

                                            row = s.Split('|');
                                            if (row[0] != "0")
                                            {
                                                if (row[0].Trim() != "MemId")
                                                {
                                                    new RMS.Trades.BSEEQTrade(s);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            row = s.Split(',');
                                            if (row[0] != "0")
                                            {
                                                if (row[0].Trim() != "MemId")
                                                {
                                                    if (row[22].Trim() == "1")
                                                    {
                                                        new RMS.Trades.BSEEQTrade(s);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                trigevent(ref rowbse);
                            }
                            else
                            {


                                // Two array sets, each sized to the whole batch. The TR_ arrays
                                // take lines whose field 22 is 1 and the FO_ arrays take lines
                                // whose field 22 is 2, filled independently through infoCounter
                                // and detailsCounter.
                                string[] TR_TRDNO = new string[counter];
                                string[] TR_STATUS = new string[counter];
                                string[] TR_SYMBOL = new string[counter];
                                string[] TR_USERID = new string[counter];
                                string[] TR_BUYSELL = new string[counter];
                                string[] TR_QTY = new string[counter];
                                string[] TR_MKTRATE = new string[counter];
                                string[] TR_PRO = new string[counter];
                                string[] TR_ORGCLIENTID = new string[counter];
                                string[] TR_SCRIPCD = new string[counter];
                                string[] TR_DATE = new string[counter];
                                string[] TR_TIME = new string[counter];
                                string[] TR_ISINCODE = new string[counter];
                                string[] TR_ORDNO = new string[counter];
                                string[] TR_ORDTIME = new string[counter];
                                string[] TR_CTCLTERMID = new string[counter];



                                string[] FO_TMID = new string[counter];
                                string[] FO_TRADENO = new string[counter];
                                string[] FO_TRADESTATUS = new string[counter];
                                string[] FO_SYMBOL = new string[counter];
                                string[] FO_USERID = new string[counter];
                                string[] FO_BUYSELL = new string[counter];
                                string[] FO_TRN_QTY = new string[counter];
                                string[] FO_TRADEPRICE = new string[counter];
                                string[] FO_PRO_CLIENT = new string[counter];
                                string[] FO_ORGCLIENTID = new string[counter];
                                string[] FO_BSESCRIPCD = new string[counter];
                                string[] FO_TRADE_DATE = new string[counter];
                                string[] FO_TRADE_TIME = new string[counter];
                                string[] FO_ORDERNO = new string[counter];
                                string[] FO_ORDER_TIME = new string[counter];
                                string[] FO_CTCLTERMID = new string[counter];
                                foreach (string s in rowbse)
                                {
                                    if (s != null)
                                    {
                                        // Unlike the non-database path, this split always uses
                                        // commas. Each line needs at least 23 fields, or the field
                                        // 22 test throws.
                                        row = s.Split(',');

                                        // Values are stored untrimmed here. The SQL trims them,
                                        // negates the quantity when the buy/sell field is S and
                                        // divides the rate by 100.
                                        if (row[0] != "0" && row[22].ToString() == "1" && row[0].Trim() != "MemId")
                                        {

                                            TR_TRDNO[infoCounter] = row[14];
                                            TR_STATUS[infoCounter] = row[20];
                                            TR_SYMBOL[infoCounter] = row[3];
                                            TR_USERID[infoCounter] = row[1];
                                            TR_BUYSELL[infoCounter] = row[13];
                                            TR_QTY[infoCounter] = row[5];
                                            TR_MKTRATE[infoCounter] = row[4];
                                            TR_PRO[infoCounter] = row[15];
                                            TR_ORGCLIENTID[infoCounter] = row[10];
                                            TR_SCRIPCD[infoCounter] = row[2];
                                            TR_DATE[infoCounter] = row[9];
                                            TR_TIME[infoCounter] = row[8];
                                            TR_ISINCODE[infoCounter] = row[16];
                                            TR_ORDNO[infoCounter] = row[11];
                                            // Field 19 is read as a timestamp whose time starts at
                                            // index 11, as in yyyy-mm-dd HH:mm:ss, and the next 8
                                            // characters are kept.
                                            TR_ORDTIME[infoCounter] = row[19].Substring(11, 8);
                                            TR_CTCLTERMID[infoCounter] = row[21];
                                            infoCounter++;

                                        }
                                        else if (row[0] != "0" && row[22].ToString() == "2" && row[0].Trim() != "MemId")
                                        {

                                            FO_TMID[detailsCounter] = row[0].ToString();
                                            FO_TRADENO[detailsCounter] = row[14].ToString();
                                            FO_TRADESTATUS[detailsCounter] = row[20].ToString();
                                            FO_SYMBOL[detailsCounter] = row[3].ToString();
                                            FO_USERID[detailsCounter] = row[1].ToString();
                                            // For this table, sign and flag are converted in C#. S
                                            // becomes flag 2 with a negated quantity, so S with 40
                                            // gives 2 and -40. Any other value becomes flag 1 with
                                            // the quantity unchanged.
                                            if (row[13] == "S")
                                            {
                                                FO_BUYSELL[detailsCounter] = "2";
                                                FO_TRN_QTY[detailsCounter] = (Convert.ToInt32(row[5].ToString()) * -1).ToString();
                                            }
                                            else
                                            {
                                                FO_BUYSELL[detailsCounter] = "1";
                                                FO_TRN_QTY[detailsCounter] = row[5].ToString();
                                            }
                                            // The file gives prices in hundredths, so 12345
                                            // becomes 123.45. Both the parse and ToString use the
                                            // current culture, so the decimal separator follows
                                            // the machine's settings.
                                            FO_TRADEPRICE[detailsCounter] = ((Convert.ToDouble(row[4].ToString())) / 100).ToString();
                                            // CLIENT becomes 2, and every other value becomes 1.
                                            if (row[15] == "CLIENT")
                                            {
                                                FO_PRO_CLIENT[detailsCounter] = "2";
                                            }
                                            else
                                            {
                                                FO_PRO_CLIENT[detailsCounter] = "1";
                                            }

                                            FO_ORGCLIENTID[detailsCounter] = row[10].ToString();
                                            FO_BSESCRIPCD[detailsCounter] = row[2].ToString();
                                            FO_TRADE_DATE[detailsCounter] = row[9].ToString();
                                            FO_TRADE_TIME[detailsCounter] = row[8].ToString();
                                            FO_ORDERNO[detailsCounter] = row[11].ToString();
                                            FO_ORDER_TIME[detailsCounter] = row[19].Substring(11, 8).ToString();
                                            FO_CTCLTERMID[detailsCounter] = row[21].ToString();
                                            detailsCounter++;
                                        }
                                    }

                                }
                                // The first insert runs only when at least one line had field 22
                                // equal to 1.
                                if (infoCounter != 0)
                                {


                                    cmds.Parameters.Add("p2TR_TRDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRDNO;
                                    cmds.Parameters.Add("p2TR_STATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_STATUS;
                                    cmds.Parameters.Add("p2TR_SYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SYMBOL;

                                    cmds.Parameters.Add("p2TR_USERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_USERID;
                                    cmds.Parameters.Add("p2TR_BUYSELL", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BUYSELL;
                                    cmds.Parameters.Add("p2TR_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_QTY;
                                    cmds.Parameters.Add("p2TR_MKTRATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_MKTRATE;

                                    cmds.Parameters.Add("p2TR_PRO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_PRO;
                                    cmds.Parameters.Add("p2TR_ORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORGCLIENTID;
                                    cmds.Parameters.Add("p2TR_SCRIPCD", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SCRIPCD;
                                    cmds.Parameters.Add("p2TR_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_DATE;
                                    cmds.Parameters.Add("p2TR_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TIME;
                                    cmds.Parameters.Add("p2TR_ISINCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ISINCODE;
                                    cmds.Parameters.Add("p2TR_ORDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDNO;
                                    cmds.Parameters.Add("p2TR_ORDTIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDTIME;
                                    cmds.Parameters.Add("p2TR_CTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_CTCLTERMID;

                                    // TO_DATE with yyyy-mm-dd expects field 9 in that layout.
                                    // DECODE turns an S flag into a negative quantity, and
                                    // to_number divides the rate by 100, so 12345 is stored as
                                    // 123.45. EXCHANGE is a fixed literal, and TR_CLIENTCD is an
                                    // empty string, which Oracle stores as NULL.
                                    string commandText = "INSERT INTO RMSC_RMSTRNSE(TR_TRDNO,TR_STATUS,TR_SYMBOL,TR_USERID,TR_QTY,TR_MKTRATE,TR_PRO,TR_ORGCLIENTID,TR_SCRIPCD,TR_DATE,TR_TIME,TR_ISINCODE,TR_ORDNO,TR_ORDTIME,TR_CTCLTERMID,EXCHANGE,TR_CLIENTCD) values(Trim(:p2TR_TRDNO),Trim(:p2TR_STATUS),Trim(:p2TR_SYMBOL),Trim(:p2TR_USERID),DECODE(:p2TR_BUYSELL,'S',Trim(:p2TR_QTY)*-1,Trim(:p2TR_QTY)),to_number(:p2TR_MKTRATE)/100,Trim(:p2TR_PRO),Trim(:p2TR_ORGCLIENTID),Trim(:p2TR_SCRIPCD),TO_DATE(:p2TR_DATE,'yyyy-mm-dd'),Trim(:p2TR_TIME),Trim(:p2TR_ISINCODE),Trim(:p2TR_ORDNO),Trim(:p2TR_ORDTIME),Trim(:p2TR_CTCLTERMID),'BSE','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        if (detailsCounter == 0)
                                        {
                                            evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                            pa.iFileid = _iFileId;
                                            pa.lbyteread = _ltooffset;
                                            Onbytereades(pa);
                                        }

                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                                // A batch with derivative rows raises the progress event only on a
                                // successful derivatives insert. A batch that contains only equity
                                // rows reports its offset after the equity insert.
                                if (detailsCounter != 0)
                                {
                                    // The first insert's parameters are still attached to the
                                    // shared command. Clearing them keeps them out of the second
                                    // statement, whose parameter names all differ.
                                    cmds.Parameters.Clear();
                                    cmds.Parameters.Add("p4TMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TMID;
                                    cmds.Parameters.Add("p4TRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRADENO;
                                    cmds.Parameters.Add("p4TRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRADESTATUS;
                                    cmds.Parameters.Add("p4SYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_SYMBOL;
                                    cmds.Parameters.Add("p4USERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_USERID;
                                    cmds.Parameters.Add("p4BUYSELL", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_BUYSELL;
                                    cmds.Parameters.Add("p4TRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRN_QTY;
                                    cmds.Parameters.Add("p4TRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRADEPRICE;
                                    cmds.Parameters.Add("p4PRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_PRO_CLIENT;
                                    cmds.Parameters.Add("p4ORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_ORGCLIENTID;
                                    cmds.Parameters.Add("p4BSESCRIPCD", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_BSESCRIPCD;
                                    cmds.Parameters.Add("p4TRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRADE_DATE;
                                    cmds.Parameters.Add("p4TRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_TRADE_TIME;
                                    cmds.Parameters.Add("p4ORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_ORDERNO;
                                    cmds.Parameters.Add("p4ORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_ORDER_TIME;
                                    cmds.Parameters.Add("p4CTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = FO_CTCLTERMID;

                                    // Oracle date formats ignore case, so yyyy-MM-dd reads the
                                    // month just as the first insert's yyyy-mm-dd does. Sign and
                                    // price are already converted here, so the SQL passes them
                                    // unchanged.
                                    string commandText = "INSERT INTO RMSC_RMSTRNFO(TMID,TRADENO,TRADESTATUS,SYMBOL,USERID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,BSESCRIPCD,TRADE_DATE,TRADE_TIME,ORDERNO,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) values (:p4TMID,:p4TRADENO,:p4TRADESTATUS,:p4SYMBOL,:p4USERID,:p4BUYSELL,:p4TRN_QTY,:p4TRADEPRICE,:p4PRO_CLIENT,:p4ORGCLIENTID,:p4BSESCRIPCD,TO_DATE(:p4TRADE_DATE,'yyyy-MM-dd'),:p4TRADE_TIME,:p4ORDERNO,:p4ORDER_TIME,:p4CTCLTERMID,'BSEFO','')";
                                    cmds.CommandText = commandText;
                                    // The array length comes from detailsCounter alone,
                                    // independent of how many rows the first insert sent.
                                    cmds.ArrayBindCount = detailsCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);

                                    }
                                    catch (Exception e)
                                    {
                                        // This catch takes any exception, unlike the
                                        // OracleException-only catch around the first insert.
                                        LogWriter.WriteLog(this, e);
                                    }
                                }
                            }
                            rowbse.Clear();
                        }
                        break;
                    // Id 3 follows the pattern of case 1 on its own field layout: a day-table
                    // check, a business-date check on field 21, the UpdateTrade duplicate filter,
                    // and an insert into the FNO day table.
                    case 3:
                        {

                            infoCounter = 0;

                            List<string> rowfo = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowfo.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            // As in case 1, the non-database path filters only on
                                            // the field-0 test, with no date or duplicate check.
                                            new RMS.Trades.NSEFOTrade(s);

                                        }
                                    }
                                }
                                trigevent(ref rowfo);
                            }
                            else
                            {
                                // As in case 1, a false result drops the batch without an event
                                // after ReadFile has already advanced ltooffset.
                                if (!RMS.Backoffice.DayTable.GetTableDef(Variables.BusinessDate, "NSEFO", ref conn))
                                {
                                    return;
                                }

                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] NETPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] OPENCLOSFLAG = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];

                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        // The timestamp in field 21 is checked before the field-0
                                        // test. Any line on another date, marker lines included,
                                        // ends the method without inserting or reporting the
                                        // batch.
                                        DateTime dt = DateTime.ParseExact(row[21].Trim(), "dd MMM yyyy HH:mm:ss", Provider);
                                        if (dt.Date != Variables.BusinessDate.Date)
                                        {
                                            return;

                                        }

                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                string segment = "NSEFO";
                                                // UpdateTrade keys this segment on the order number
                                                // from field 23, the trade number from field 0 and
                                                // the symbol from field 3.
                                                string orderno = row[23].Trim();
                                                string tradeno = row[0].Trim();
                                                string symbol = row[3].Trim();
                                                dt = DateTime.ParseExact(row[21].Trim(), "dd MMM yyyy HH:mm:ss", Provider);
                                                DateTime TradeDate = dt.Date;
                                                if (UpdateTrade(segment, orderno, tradeno, symbol, TradeDate))
                                                {


                                                    TRADENO[infoCounter] = row[0].Trim();
                                                    TRADESTATUS[infoCounter] = row[1].Trim();
                                                    INSTRUMENT_TYPE[infoCounter] = row[2].Trim();
                                                    SYMBOL[infoCounter] = row[3].Trim();
                                                    EXPIRYDATE[infoCounter] = row[4].Trim();
                                                    STRIKEPRICE[infoCounter] = row[5].Trim();
                                                    // A blank option type is stored as FX. Because the
                                                    // field is trimmed first, a field of only spaces
                                                    // also counts as blank.
                                                    if (row[6].Trim().Length > 0)
                                                    {
                                                        OPTIONTYPE[infoCounter] = row[6].Trim();
                                                    }
                                                    else
                                                    {
                                                        OPTIONTYPE[infoCounter] = "FX";
                                                    }

                                                    BOOKTYPE[infoCounter] = row[8].Trim();
                                                    BOOKTYPENAME[infoCounter] = row[9].Trim();
                                                    MKT_TYPE[infoCounter] = row[10].Trim();
                                                    USERID[infoCounter] = row[11].Trim();
                                                    BRANCHID[infoCounter] = row[12].Trim();
                                                    BUYSELLIND[infoCounter] = row[13].Trim();
                                                    TRN_QTY[infoCounter] = row[14].Trim();
                                                    TRADEPRICE[infoCounter] = row[15].Trim();
                                                    // NETPRICE takes the trade price from the same
                                                    // field.
                                                    NETPRICE[infoCounter] = row[15].Trim();
                                                    PRO_CLIENT[infoCounter] = row[16].Trim();
                                                    ORGCLIENTID[infoCounter] = row[17].Trim();
                                                    TMID[infoCounter] = row[18].Trim();
                                                    OPENCLOSFLAG[infoCounter] = row[19].Trim();
                                                    // Times use the dd MMM yyyy HH:mm:ss layout, with
                                                    // the 8-character time starting at index 12.
                                                    // TRADE_DATE takes 12 characters, the date plus the
                                                    // space after it, which Trim then removes.
                                                    TRADE_TIME[infoCounter] = row[22].Substring(12, 8).Trim();
                                                    ORDERNO[infoCounter] = row[23].Trim();
                                                    TRADE_DATE[infoCounter] = row[21].Substring(0, 12).Trim();
                                                    ORDER_TIME[infoCounter] = row[25].Substring(12, 8).Trim();
                                                    CTCLTERMID[infoCounter] = row[26].Trim();

                                                    infoCounter++;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {

                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pNETPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = NETPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pOPENCLOSFLAG", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPENCLOSFLAG;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // The table name is FNO followed by the business date as
                                    // ddMMyyyy. nvl turns a blank strike into '0', because Oracle
                                    // treats an empty string as NULL. DECODE negates the quantity
                                    // when the buy/sell flag is 2, so flag 2 with 75 stores -75.
                                    string commandText = "INSERT INTO  FNO" + Variables.BusinessDate.ToString("ddMMyyyy") + "(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,NETPRICE,PRO_CLIENT,ORGCLIENTID,TMID,OPENCLOSFLAG,TRADE_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),nvl(trim(:pSTRIKEPRICE),'0'),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pNETPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pOPENCLOSFLAG),trim(:pTRADE_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),trim(:pCTCLTERMID),'NSE')";

                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();

                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);

                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }

                                }

                            }

                            rowfo.Clear();

                        }
                        break;
                    // Id 4: the non-database path builds trades only for lines whose field 3 is D.
                    // The database path takes every line whose first field is not 0, with no
                    // day-table, date or duplicate checks.
                    case 4:
                        {

                            infoCounter = 0;


                            List<string> rowfo = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowfo.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            if (row[3] == "D")
                                            {
                                                new RMS.Trades.BSEFOTrade(s);
                                            }
                                        }
                                    }
                                }
                                trigevent(ref rowfo);
                            }
                            else
                            {

                                string[] TMID = new string[counter];
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] BSESCRIPCD = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];
                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            // Several columns join two neighboring fields with no
                                            // separator, such as TMID from fields 12 and 13, so a
                                            // blank field simply drops out of the joined value.
                                            TMID[infoCounter] = row[12].ToString() + row[13].ToString();
                                            TRADENO[infoCounter] = row[0].ToString();
                                            TRADESTATUS[infoCounter] = row[2].ToString();
                                            SYMBOL[infoCounter] = row[31].ToString() + row[32].ToString();
                                            USERID[infoCounter] = row[31].ToString() + row[32].ToString();
                                            // An empty field 31 gives flag 2 and a negated
                                            // quantity, so 25 becomes -25. Otherwise the flag is 1
                                            // and the quantity is kept as is. Convert.ToInt32
                                            // throws on a quantity that is not a whole number.
                                            if (row[31] == "")
                                            {
                                                BUYSELLIND[infoCounter] = "2";
                                                TRN_QTY[infoCounter] = (Convert.ToInt32(row[15].ToString()) * -1).ToString();
                                            }
                                            else
                                            {
                                                BUYSELLIND[infoCounter] = "1";
                                                TRN_QTY[infoCounter] = row[15].ToString();
                                            }
                                            // The price arrives in hundredths and is scaled here
                                            // in C#. As in case 2, both the parse and the output
                                            // use the current culture.
                                            TRADEPRICE[infoCounter] = ((Convert.ToDouble(row[14].ToString())) / 100).ToString();
                                            PRO_CLIENT[infoCounter] = row[41].ToString() + row[42].ToString();
                                            ORGCLIENTID[infoCounter] = row[35].ToString() + row[36].ToString();
                                            BSESCRIPCD[infoCounter] = row[17].ToString();
                                            // Field 1 is read as one leading character, then a
                                            // 10-character date that must be yyyy-mm-dd for
                                            // TO_DATE, then the time at index 11.
                                            TRADE_DATE[infoCounter] = row[1].Substring(1, 10);
                                            TRADE_TIME[infoCounter] = row[1].Substring(11, 8);
                                            ORDERNO[infoCounter] = row[33].ToString() + row[34].ToString();
                                            // Fields 43 and 44 each need at least 19 characters.
                                            // Their two 8-character times are joined into one
                                            // value.
                                            ORDER_TIME[infoCounter] = row[43].Substring(11, 8).ToString() + row[44].Substring(11, 8).ToString();
                                            CTCLTERMID[infoCounter] = row[17].ToString() + row[20].ToString();
                                            infoCounter++;

                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBUYSELL", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pBSESCRIPCD", OracleDbType.Varchar2, ParameterDirection.Input).Value = BSESCRIPCD;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // The rows go to RMSC_RMSTRNFO with a fixed EXCHANGE literal.
                                    // Sign and price scaling already happened in C#, so the SQL
                                    // only trims.
                                    string commandText = "INSERT INTO RMSC_RMSTRNFO(TMID,TRADENO,TRADESTATUS,SYMBOL,USERID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,BSESCRIPCD,TRADE_DATE,TRADE_TIME,ORDERNO,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) values(Trim(:pTMID),Trim(:pTRADENO),Trim(:pTRADESTATUS),Trim(:pSYMBOL),Trim(:pUSERID),Trim(:pBUYSELL),Trim(:pTRN_QTY),Trim(:pTRADEPRICE),Trim(:pPRO_CLIENT),Trim(:pORGCLIENTID),Trim(:pBSESCRIPCD),TO_DATE(:pTRADE_DATE,'yyyy-mm-dd'),Trim(:pTRADE_TIME),Trim(:pORDERNO),Trim(:pORDER_TIME),Trim(:pCTCLTERMID),'BFO','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);

                                    }
                                    catch (Exception e)
                                    {
                                        // Any exception from this insert is logged here and
                                        // swallowed.
                                        LogWriter.WriteLog(this, e);
                                    }
                                }
                            }
                            rowfo.Clear();
                        }
                        break;
                    // Id 5: the non-database path turns every non-null line into a trade object,
                    // with no field-0 test. The database path keeps the field-0 test but has no
                    // date or duplicate checks.
                    case 5:
                        {
                            infoCounter = 0;
                            List<string> rowcd = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowcd.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowcd)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.NSECDTrade(s);
                                    }
                                }
                                trigevent(ref rowcd);
                            }
                            else
                            {

                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] OPENCLOSFLAG = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] MODIFY_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];

                                foreach (string s in rowcd)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                // Values are copied untrimmed, and every column is
                                                // trimmed in the SQL instead.
                                                TRADENO[infoCounter] = row[0];
                                                TRADESTATUS[infoCounter] = row[1];
                                                INSTRUMENT_TYPE[infoCounter] = row[2];
                                                SYMBOL[infoCounter] = row[3];
                                                EXPIRYDATE[infoCounter] = row[4];
                                                STRIKEPRICE[infoCounter] = row[5];
                                                if (row[6].Trim().Length > 0)
                                                {
                                                    OPTIONTYPE[infoCounter] = row[6];
                                                }
                                                else
                                                {
                                                    OPTIONTYPE[infoCounter] = "FX";
                                                }

                                                BOOKTYPE[infoCounter] = row[8];
                                                BOOKTYPENAME[infoCounter] = row[9];
                                                MKT_TYPE[infoCounter] = row[10];
                                                USERID[infoCounter] = row[11];
                                                BRANCHID[infoCounter] = row[12];
                                                BUYSELLIND[infoCounter] = row[13];
                                                TRN_QTY[infoCounter] = row[14];
                                                TRADEPRICE[infoCounter] = row[15];
                                                PRO_CLIENT[infoCounter] = row[16];
                                                ORGCLIENTID[infoCounter] = row[17];
                                                TMID[infoCounter] = row[18];
                                                OPENCLOSFLAG[infoCounter] = row[19];
                                                // Field 21 holds the trade timestamp and field 22
                                                // the modify timestamp, both with the time at index
                                                // 12. TRADE_DATE keeps the first 12 characters of
                                                // field 21, and the SQL trim shortens them.
                                                TRADE_TIME[infoCounter] = row[21].Substring(12, 8);
                                                MODIFY_TIME[infoCounter] = row[22].Substring(12, 8);
                                                ORDERNO[infoCounter] = row[23];
                                                TRADE_DATE[infoCounter] = row[21].Substring(0, 12);
                                                ORDER_TIME[infoCounter] = row[25].Substring(12, 8);
                                                CTCLTERMID[infoCounter] = row[26];
                                                infoCounter++;
                                            }
                                        }
                                    }

                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pOPENCLOSFLAG", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPENCLOSFLAG;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pMODIFY_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = MODIFY_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // Rows go to RMSC_fxcotrnmast. DECODE negates the quantity for
                                    // flag 2, and CLIENTCODE is an empty string, which Oracle
                                    // stores as NULL.
                                    string commandText = "INSERT INTO RMSC_fxcotrnmast(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,TMID,OPENCLOSFLAG,TRADE_TIME,MODIFY_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),trim(:pSTRIKEPRICE),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pOPENCLOSFLAG),trim(:pTRADE_TIME),trim(:pMODIFY_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),trim(:pCTCLTERMID),'NSECD','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowcd.Clear();
                        }
                        break;
                    // Id 6 writes to the same RMSC_RMSTRNSE table as case 2's first insert, but
                    // with a wider column list and without the day-table, date or duplicate
                    // checks.
                    case 6:
                        {
                            infoCounter = 0;


                            List<string> rowseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowseq.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        // Every non-null line is passed on without a field-0 test,
                                        // as in cases 5, 7, 8, 9 and 10.
                                        new RMS.Trades.MCXEQTrade(s);
                                    }
                                }
                                trigevent(ref rowseq);
                            }
                            else
                            {
                                string[] TR_TRDNO = new string[counter];
                                string[] TR_STATUS = new string[counter];
                                string[] TR_SYMBOL = new string[counter];
                                string[] TR_SERIES = new string[counter];
                                string[] TR_INSTRUMENT_TYPE = new string[counter];
                                string[] TR_BOOKTYPE = new string[counter];
                                string[] TR_MKTTYPE = new string[counter];
                                string[] TR_USERID = new string[counter];
                                string[] TR_BRANCH = new string[counter];
                                string[] TR_BUYSELL = new string[counter];
                                string[] TR_QTY = new string[counter];
                                string[] TR_MKTRATE = new string[counter];
                                string[] TR_PRO = new string[counter];
                                string[] TR_ORGCLIENTID = new string[counter];
                                string[] TR_TRDID = new string[counter];
                                string[] TR_TRNTYPE = new string[counter];
                                string[] TR_DATE = new string[counter];
                                string[] TR_TIME = new string[counter];
                                string[] TR_MODIFYTIME = new string[counter];
                                string[] TR_ORDNO = new string[counter];
                                string[] TR_ORDTIME = new string[counter];
                                string[] TR_CTCLTERMID = new string[counter];
                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                TR_TRDNO[infoCounter] = row[0].Trim();
                                                TR_STATUS[infoCounter] = row[1].Trim();
                                                TR_SYMBOL[infoCounter] = row[4].Trim();
                                                TR_SERIES[infoCounter] = row[6].Trim();
                                                TR_INSTRUMENT_TYPE[infoCounter] = row[2].Trim();
                                                TR_BOOKTYPE[infoCounter] = row[10].Trim();
                                                TR_MKTTYPE[infoCounter] = row[12].Trim();
                                                TR_USERID[infoCounter] = row[13].Trim();
                                                TR_BRANCH[infoCounter] = row[14].Trim();
                                                // TR_BUYSELL is bound only so that DECODE can sign
                                                // the quantity; no column receives it.
                                                TR_BUYSELL[infoCounter] = row[15].Trim();
                                                TR_QTY[infoCounter] = row[16].Trim();
                                                TR_MKTRATE[infoCounter] = row[17].Trim();
                                                TR_PRO[infoCounter] = row[18].Trim();
                                                TR_ORGCLIENTID[infoCounter] = row[20].Trim();
                                                TR_TRDID[infoCounter] = row[22].Trim();
                                                // TR_TRNTYPE and TR_CTCLTERMID are bound as empty
                                                // strings, which Oracle stores as NULL.
                                                TR_TRNTYPE[infoCounter] = "";
                                                // The date comes from field 30 and the times from
                                                // fields 24, 25 and 29. Each field needs the full dd
                                                // MMM yyyy HH:mm:ss length, or Substring throws.
                                                TR_DATE[infoCounter] = row[30].Substring(0, 11);
                                                TR_TIME[infoCounter] = row[24].Substring(12, 8);
                                                TR_MODIFYTIME[infoCounter] = row[25].Substring(12, 8);
                                                TR_ORDNO[infoCounter] = row[26].Trim();
                                                TR_ORDTIME[infoCounter] = row[29].Substring(12, 8);
                                                TR_CTCLTERMID[infoCounter] = "";
                                                infoCounter++;
                                            }

                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTR_TRDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRDNO;
                                    cmds.Parameters.Add("pTR_STATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_STATUS;
                                    cmds.Parameters.Add("pTR_SYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SYMBOL;
                                    cmds.Parameters.Add("pTR_SERIES", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_SERIES;
                                    cmds.Parameters.Add("pTR_INSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pTR_BOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BOOKTYPE;
                                    cmds.Parameters.Add("pTR_MKTTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_MKTTYPE;
                                    cmds.Parameters.Add("pTR_USERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_USERID;
                                    cmds.Parameters.Add("pTR_BRANCH", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BRANCH;
                                    cmds.Parameters.Add("pTR_BUYSELL", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_BUYSELL;
                                    cmds.Parameters.Add("pTR_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_QTY;
                                    cmds.Parameters.Add("pTR_MKTRATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_MKTRATE;
                                    cmds.Parameters.Add("pTR_PRO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_PRO;
                                    cmds.Parameters.Add("pTR_ORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORGCLIENTID;
                                    cmds.Parameters.Add("pTR_TRDID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRDID;
                                    cmds.Parameters.Add("pTR_TRNTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TRNTYPE;
                                    cmds.Parameters.Add("pTR_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_DATE;
                                    cmds.Parameters.Add("pTR_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_TIME;
                                    cmds.Parameters.Add("pTR_MODIFYTIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_MODIFYTIME;
                                    cmds.Parameters.Add("pTR_ORDNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDNO;
                                    cmds.Parameters.Add("pTR_ORDTIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_ORDTIME;
                                    cmds.Parameters.Add("pTR_CTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TR_CTCLTERMID;


                                    // The quantity sign comes from DECODE on flag 2. TR_CLIENTCD
                                    // and TR_ISINCODE are fixed empty strings.
                                    string commandText = "INSERT INTO RMSC_RMSTRNSE(TR_TRDNO,TR_STATUS,TR_SYMBOL,TR_SERIES,TR_INSTRUMENT_TYPE,TR_BOOKTYPE,TR_MKTTYPE,TR_USERID,TR_BRANCH,TR_QTY,TR_MKTRATE,TR_PRO,TR_ORGCLIENTID,TR_TRDID,TR_TRNTYPE,TR_DATE,TR_TIME,TR_MODIFYTIME,TR_ORDNO,TR_ORDTIME,TR_CTCLTERMID,exchange,TR_CLIENTCD,TR_ISINCODE) values(Trim(:pTR_TRDNO),Trim(:pTR_STATUS),Trim(:pTR_SYMBOL),Trim(:pTR_SERIES),Trim(:pTR_INSTRUMENT_TYPE),Trim(:pTR_BOOKTYPE),Trim(:pTR_MKTTYPE),Trim(:pTR_USERID),Trim(:pTR_BRANCH),DECODE(:pTR_BUYSELL,'2',Trim(:pTR_QTY)*-1,Trim(:pTR_QTY)),Trim(:pTR_MKTRATE),Trim(:pTR_PRO),Trim(:pTR_ORGCLIENTID),Trim(:pTR_TRDID),Trim(:pTR_TRNTYPE),Trim(:pTR_DATE),Trim(:pTR_TIME),Trim(:pTR_MODIFYTIME),Trim(:pTR_ORDNO),Trim(:pTR_ORDTIME),Trim(:pTR_CTCLTERMID),'MCX','','')";

                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowseq.Clear();

                        }
                        break;
                    // Id 7: unlike the other cases, the database path also builds a trade object
                    // for each non-null line. It does so before the field-0 test, so lines whose
                    // first field is 0 reach the constructor as well.
                    case 7:
                        {
                            infoCounter = 0;

                            List<string> rowfo = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowfo.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.MCXFOTrade(s);
                                    }
                                }
                                trigevent(ref rowfo);
                            }
                            else
                            {
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] OPENCLOSFLAG = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] MODIFY_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];

                                foreach (string s in rowfo)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.MCXFOTrade(s);
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {
                                            TRADENO[infoCounter] = row[0];
                                            TRADESTATUS[infoCounter] = row[1];
                                            INSTRUMENT_TYPE[infoCounter] = row[2];
                                            SYMBOL[infoCounter] = row[4];
                                            EXPIRYDATE[infoCounter] = row[5];
                                            STRIKEPRICE[infoCounter] = row[7];
                                            if (row[8].Trim().Length > 0)
                                            {
                                                OPTIONTYPE[infoCounter] = row[8];
                                            }
                                            else
                                            {
                                                OPTIONTYPE[infoCounter] = "FX";
                                            }

                                            BOOKTYPE[infoCounter] = row[10];
                                            BOOKTYPENAME[infoCounter] = row[11];
                                            MKT_TYPE[infoCounter] = row[12];
                                            USERID[infoCounter] = row[13];
                                            BRANCHID[infoCounter] = row[14];
                                            BUYSELLIND[infoCounter] = row[15];
                                            TRN_QTY[infoCounter] = row[16];
                                            TRADEPRICE[infoCounter] = row[17];
                                            PRO_CLIENT[infoCounter] = row[18];
                                            ORGCLIENTID[infoCounter] = row[19];
                                            TMID[infoCounter] = row[22];
                                            // OPENCLOSFLAG and CTCLTERMID are bound as empty
                                            // strings for this layout.
                                            OPENCLOSFLAG[infoCounter] = "";
                                            TRADE_TIME[infoCounter] = row[24].Substring(12, 8);
                                            MODIFY_TIME[infoCounter] = row[25].Substring(12, 8);
                                            ORDERNO[infoCounter] = row[26];
                                            // TRADE_DATE takes 11 characters, the dd MMM yyyy part
                                            // of field 24.
                                            TRADE_DATE[infoCounter] = row[24].Substring(0, 11);
                                            ORDER_TIME[infoCounter] = row[29].Substring(12, 8);
                                            CTCLTERMID[infoCounter] = "";
                                            infoCounter++;
                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pOPENCLOSFLAG", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPENCLOSFLAG;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pMODIFY_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = MODIFY_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // Rows go to RMSC_RMSTRNFO, with the quantity signed by DECODE
                                    // on flag 2.
                                    string commandText = "INSERT INTO RMSC_RMSTRNFO(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,TMID,OPENCLOSFLAG,TRADE_TIME,MODIFY_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),trim(:pSTRIKEPRICE),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pOPENCLOSFLAG),trim(:pTRADE_TIME),trim(:pMODIFY_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),trim(:pCTCLTERMID),'MCXFO','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowfo.Clear();
                        }
                        break;
                    // Id 8 builds trade objects or inserts into rmsc_lcotrnmast, with no date or
                    // duplicate checks. Its field positions match case 10, including the terminal
                    // id from field 34.
                    case 8:
                        {
                            infoCounter = 0;
                            List<string> rowlcoseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowlcoseq.Count;

                            if (!Variables.TradeUpdateinDataBase)
                            {


                                foreach (string s in rowlcoseq)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.MCXTrade(s);
                                    }
                                }
                                trigevent(ref rowlcoseq);
                            }
                            else
                            {
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] MODIFY_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];


                                foreach (string s in rowlcoseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                TRADENO[infoCounter] = row[0];
                                                TRADESTATUS[infoCounter] = row[1];
                                                INSTRUMENT_TYPE[infoCounter] = row[3];
                                                SYMBOL[infoCounter] = row[4];
                                                EXPIRYDATE[infoCounter] = row[5];
                                                STRIKEPRICE[infoCounter] = row[7];
                                                if (row[8].Trim().Length > 0)
                                                {
                                                    OPTIONTYPE[infoCounter] = row[8];
                                                }
                                                else
                                                {
                                                    OPTIONTYPE[infoCounter] = "FX";
                                                }

                                                BOOKTYPE[infoCounter] = row[10];
                                                BOOKTYPENAME[infoCounter] = row[11];
                                                MKT_TYPE[infoCounter] = row[12];
                                                USERID[infoCounter] = row[13];
                                                BRANCHID[infoCounter] = row[14];
                                                BUYSELLIND[infoCounter] = row[15];
                                                TRN_QTY[infoCounter] = row[16];
                                                TRADEPRICE[infoCounter] = row[17];
                                                PRO_CLIENT[infoCounter] = row[18];
                                                ORGCLIENTID[infoCounter] = row[19];
                                                TMID[infoCounter] = row[22];
                                                TRADE_TIME[infoCounter] = row[24].Substring(12, 8);
                                                MODIFY_TIME[infoCounter] = row[25].Substring(12, 8);
                                                ORDERNO[infoCounter] = row[26];
                                                TRADE_DATE[infoCounter] = row[24].Substring(0, 11);
                                                ORDER_TIME[infoCounter] = row[29].Substring(12, 8);
                                                // The terminal id comes from field 34, so an
                                                // accepted line needs at least 35 fields.
                                                CTCLTERMID[infoCounter] = row[34];
                                                infoCounter++;
                                            }

                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pMODIFY_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = MODIFY_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // The quantity is signed by DECODE on flag 2 before it is
                                    // stored.
                                    string commandText = "INSERT INTO rmsc_lcotrnmast(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,TMID,TRADE_TIME,MODIFY_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),trim(:pSTRIKEPRICE),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pTRADE_TIME),trim(:pMODIFY_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),trim(:pCTCLTERMID),'MCX','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowlcoseq.Clear();
                        }
                        break;
                    // Id 9 uses the field positions of case 5 but writes to rmsc_lcotrnmast.
                    // ORDER_TIME is read from field 22, the same field as MODIFY_TIME. CTCLTERMID
                    // is an empty literal in the SQL rather than a bound parameter.
                    case 9:
                        {
                            infoCounter = 0;
                            List<string> rowlcofo = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowlcofo.Count;

                            if (!Variables.TradeUpdateinDataBase)
                            {

                                foreach (string s in rowlcofo)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.NCDEXTrade(s);
                                    }
                                }
                                trigevent(ref rowlcofo);
                            }
                            else
                            {
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] OPENCLOSFLAG = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] MODIFY_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];

                                foreach (string s in rowlcofo)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {
                                            if (s != null)
                                            {
                                                TRADENO[infoCounter] = row[0];
                                                TRADESTATUS[infoCounter] = row[1];
                                                INSTRUMENT_TYPE[infoCounter] = row[2];
                                                SYMBOL[infoCounter] = row[3];
                                                EXPIRYDATE[infoCounter] = row[4];
                                                STRIKEPRICE[infoCounter] = row[5];
                                                if (row[6].Trim().Length > 0)
                                                {
                                                    OPTIONTYPE[infoCounter] = row[6];
                                                }
                                                else
                                                {
                                                    OPTIONTYPE[infoCounter] = "FX";
                                                }

                                                BOOKTYPE[infoCounter] = row[8];
                                                BOOKTYPENAME[infoCounter] = row[9];
                                                MKT_TYPE[infoCounter] = row[10];
                                                USERID[infoCounter] = row[11];
                                                BRANCHID[infoCounter] = row[12];
                                                BUYSELLIND[infoCounter] = row[13];
                                                TRN_QTY[infoCounter] = row[14];
                                                TRADEPRICE[infoCounter] = row[15];
                                                PRO_CLIENT[infoCounter] = row[16];
                                                ORGCLIENTID[infoCounter] = row[17];
                                                TMID[infoCounter] = row[18];
                                                OPENCLOSFLAG[infoCounter] = row[19];
                                                TRADE_TIME[infoCounter] = row[21].Substring(12, 8);
                                                MODIFY_TIME[infoCounter] = row[22].Substring(12, 8);
                                                ORDERNO[infoCounter] = row[23];
                                                TRADE_DATE[infoCounter] = row[21].Substring(0, 12);
                                                ORDER_TIME[infoCounter] = row[22].Substring(12, 8);
                                                infoCounter++;
                                            }

                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pOPENCLOSFLAG", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPENCLOSFLAG;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pMODIFY_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = MODIFY_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    // The quantity is signed by DECODE on flag 2, and both
                                    // CTCLTERMID and CLIENTCODE are stored as NULL through empty
                                    // literals.
                                    string commandText = "INSERT INTO rmsc_lcotrnmast(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,TMID,OPENCLOSFLAG,TRADE_TIME,MODIFY_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),trim(:pSTRIKEPRICE),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pOPENCLOSFLAG),trim(:pTRADE_TIME),trim(:pMODIFY_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),'','NCDEX','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowlcofo.Clear();
                        }
                        break;
                    // Id 10 uses the field positions of case 8 and writes to RMSC_fxcotrnmast, the
                    // table case 5 uses.
                    case 10:
                        {
                            infoCounter = 0;

                            List<string> rowcdmcx = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowcdmcx.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowcdmcx)
                                {
                                    if (s != null)
                                    {
                                        new RMS.Trades.MCXCDTrade(s);
                                    }
                                }
                                trigevent(ref rowcdmcx);
                            }
                            else
                            {
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] INSTRUMENT_TYPE = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] EXPIRYDATE = new string[counter];
                                string[] STRIKEPRICE = new string[counter];
                                string[] OPTIONTYPE = new string[counter];
                                string[] BOOKTYPE = new string[counter];
                                string[] BOOKTYPENAME = new string[counter];
                                string[] MKT_TYPE = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BRANCHID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] TMID = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] MODIFY_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];

                                foreach (string s in rowcdmcx)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {

                                            TRADENO[infoCounter] = row[0];
                                            TRADESTATUS[infoCounter] = row[1];
                                            INSTRUMENT_TYPE[infoCounter] = row[3];
                                            SYMBOL[infoCounter] = row[4];
                                            EXPIRYDATE[infoCounter] = row[5];
                                            STRIKEPRICE[infoCounter] = row[7];
                                            if (row[8].Trim().Length > 0)
                                            {
                                                OPTIONTYPE[infoCounter] = row[8];
                                            }
                                            else
                                            {
                                                OPTIONTYPE[infoCounter] = "FX";
                                            }

                                            BOOKTYPE[infoCounter] = row[10];
                                            BOOKTYPENAME[infoCounter] = row[11];
                                            MKT_TYPE[infoCounter] = row[12];
                                            USERID[infoCounter] = row[13];
                                            BRANCHID[infoCounter] = row[14];
                                            BUYSELLIND[infoCounter] = row[15];
                                            TRN_QTY[infoCounter] = row[16];
                                            TRADEPRICE[infoCounter] = row[17];
                                            PRO_CLIENT[infoCounter] = row[18];
                                            ORGCLIENTID[infoCounter] = row[19];
                                            TMID[infoCounter] = row[22];
                                            TRADE_TIME[infoCounter] = row[24].Substring(12, 8);
                                            MODIFY_TIME[infoCounter] = row[25].Substring(12, 8);
                                            ORDERNO[infoCounter] = row[26];
                                            TRADE_DATE[infoCounter] = row[24].Substring(0, 11);
                                            ORDER_TIME[infoCounter] = row[29].Substring(12, 8);
                                            CTCLTERMID[infoCounter] = row[34];
                                            infoCounter++;


                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = INSTRUMENT_TYPE;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = EXPIRYDATE;
                                    cmds.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = STRIKEPRICE;
                                    cmds.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = OPTIONTYPE;
                                    cmds.Parameters.Add("pBOOKTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPE;
                                    cmds.Parameters.Add("pBOOKTYPENAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = BOOKTYPENAME;
                                    cmds.Parameters.Add("pMKT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = MKT_TYPE;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBRANCHID", OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHID;
                                    cmds.Parameters.Add("pBUYSELLIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pMODIFY_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = MODIFY_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    // The quantity is signed by DECODE on flag 2, and the EXCHANGE
                                    // literal separates these rows from case 5's rows in the same
                                    // table.
                                    string commandText = "INSERT INTO RMSC_fxcotrnmast(TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,TMID,TRADE_TIME,MODIFY_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) VALUES (trim(:pTRADENO),trim(:pTRADESTATUS),trim(:pINSTRUMENT_TYPE),trim(:pSYMBOL),trim(:pEXPIRYDATE),trim(:pSTRIKEPRICE),trim(:pOPTIONTYPE),trim(:pBOOKTYPE),trim(:pBOOKTYPENAME),trim(:pMKT_TYPE),trim(:pUSERID),trim(:pBRANCHID),trim(:pBUYSELLIND),DECODE(:pBUYSELLIND,'2',Trim(:pTRN_QTY)*-1,Trim(:pTRN_QTY)),trim(:pTRADEPRICE),trim(:pPRO_CLIENT),trim(:pORGCLIENTID),trim(:pTMID),trim(:pTRADE_TIME),trim(:pMODIFY_TIME),trim(:pORDERNO),trim(:pTRADE_DATE),trim(:pORDER_TIME),trim(:pCTCLTERMID),'MCXCD','')";

                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (OracleException oe)
                                    {
                                        LogWriter.WriteLog(this, oe);
                                    }
                                }
                            }
                            rowcdmcx.Clear();
                        }
                        break;
                    // Id 11: when para NCMSTRADE is Y, each trade object gets the NCMS tag as a
                    // second argument. The database path follows case 4's joined columns and sign
                    // rule on shifted field positions.
                    case 11:
                        {
                            infoCounter = 0;

                            List<string> rowcd = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            counter = rowcd.Count;
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowcd)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            if (Global.Variables.para["NCMSTRADE"] == "Y")
                                            {
                                                new RMS.Trades.BSECDTrade(s, "NCMS");
                                            }
                                            else
                                            {
                                                new RMS.Trades.BSECDTrade(s);
                                            }
                                        }
                                    }
                                }
                                trigevent(ref rowcd);
                            }
                            else
                            {
                                string[] TMID = new string[counter];
                                string[] TRADENO = new string[counter];
                                string[] TRADESTATUS = new string[counter];
                                string[] SYMBOL = new string[counter];
                                string[] USERID = new string[counter];
                                string[] BUYSELLIND = new string[counter];
                                string[] TRN_QTY = new string[counter];
                                string[] TRADEPRICE = new string[counter];
                                string[] PRO_CLIENT = new string[counter];
                                string[] ORGCLIENTID = new string[counter];
                                string[] BSESCRIPCD = new string[counter];
                                string[] TRADE_DATE = new string[counter];
                                string[] TRADE_TIME = new string[counter];
                                string[] ORDERNO = new string[counter];
                                string[] ORDER_TIME = new string[counter];
                                string[] CTCLTERMID = new string[counter];

                                foreach (string s in rowcd)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');

                                        if (row[0] != "0")
                                        {
                                            // TMID, USERID, PRO_CLIENT, ORGCLIENTID, ORDERNO and
                                            // CTCLTERMID each join two neighboring fields without
                                            // a separator.
                                            TMID[infoCounter] = row[10].ToString() + row[11].ToString();
                                            TRADENO[infoCounter] = row[0].ToString();
                                            TRADESTATUS[infoCounter] = row[2].ToString();
                                            SYMBOL[infoCounter] = row[5].ToString();
                                            USERID[infoCounter] = row[30].ToString() + row[31].ToString();
                                            // An empty field 31 gives flag 2 and a negated
                                            // quantity from field 12. Otherwise the flag is 1 and
                                            // the quantity is kept as is.
                                            if (row[31] == "")
                                            {
                                                BUYSELLIND[infoCounter] = "2";
                                                TRN_QTY[infoCounter] = (Convert.ToInt32(row[12].ToString()) * -1).ToString();
                                            }
                                            else
                                            {
                                                BUYSELLIND[infoCounter] = "1";
                                                TRN_QTY[infoCounter] = row[12].ToString();
                                            }
                                            TRADEPRICE[infoCounter] = Convert.ToDouble(row[12].ToString()).ToString();
                                            PRO_CLIENT[infoCounter] = row[40].ToString() + row[41].ToString();
                                            ORGCLIENTID[infoCounter] = row[34].ToString() + row[35].ToString();
                                            BSESCRIPCD[infoCounter] = row[17].ToString();
                                            // All of field 1 goes to TO_DATE, which needs it in
                                            // yyyy-mm-dd form.
                                            TRADE_DATE[infoCounter] = row[1].ToString();
                                            TRADE_TIME[infoCounter] = row[13].Substring(11, 8);
                                            ORDERNO[infoCounter] = row[32].ToString() + row[33].ToString();
                                            ORDER_TIME[infoCounter] = row[43].Substring(11, 8).ToString();
                                            CTCLTERMID[infoCounter] = row[17].ToString() + row[20].ToString();
                                            infoCounter++;

                                        }
                                    }
                                }
                                if (infoCounter != 0)
                                {
                                    cmds.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = TMID;
                                    cmds.Parameters.Add("pTRADENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADENO;
                                    cmds.Parameters.Add("pTRADESTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADESTATUS;
                                    cmds.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = SYMBOL;
                                    cmds.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                                    cmds.Parameters.Add("pBUYSELL", OracleDbType.Varchar2, ParameterDirection.Input).Value = BUYSELLIND;
                                    cmds.Parameters.Add("pTRN_QTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRN_QTY;
                                    cmds.Parameters.Add("pTRADEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADEPRICE;
                                    cmds.Parameters.Add("pPRO_CLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = PRO_CLIENT;
                                    cmds.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORGCLIENTID;
                                    cmds.Parameters.Add("pBSESCRIPCD", OracleDbType.Varchar2, ParameterDirection.Input).Value = BSESCRIPCD;
                                    cmds.Parameters.Add("pTRADE_DATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_DATE;
                                    cmds.Parameters.Add("pTRADE_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = TRADE_TIME;
                                    cmds.Parameters.Add("pORDERNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDERNO;
                                    cmds.Parameters.Add("pORDER_TIME", OracleDbType.Varchar2, ParameterDirection.Input).Value = ORDER_TIME;
                                    cmds.Parameters.Add("pCTCLTERMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLTERMID;

                                    string commandText = "INSERT INTO RMSC_RMSTRNFO(TMID,TRADENO,TRADESTATUS,SYMBOL,USERID,BUYSELLIND,TRN_QTY,TRADEPRICE,PRO_CLIENT,ORGCLIENTID,BSESCRIPCD,TRADE_DATE,TRADE_TIME,ORDERNO,ORDER_TIME,CTCLTERMID,EXCHANGE,CLIENTCODE) values(Trim(:pTMID),Trim(:pTRADENO),Trim(:pTRADESTATUS),Trim(:pSYMBOL),Trim(:pUSERID),Trim(:pBUYSELL),Trim(:pTRN_QTY),Trim(:pTRADEPRICE),Trim(:pPRO_CLIENT),Trim(:pORGCLIENTID),Trim(:pBSESCRIPCD),TO_DATE(:pTRADE_DATE,'yyyy-mm-dd'),Trim(:pTRADE_TIME),Trim(:pORDERNO),Trim(:pORDER_TIME),Trim(:pCTCLTERMID),'BSECD','')";
                                    cmds.CommandText = commandText;
                                    cmds.ArrayBindCount = infoCounter;
                                    try
                                    {
                                        cmds.ExecuteNonQuery();
                                        evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                        pa.iFileid = _iFileId;
                                        pa.lbyteread = _ltooffset;
                                        Onbytereades(pa);
                                    }
                                    catch (Exception e)
                                    {
                                        // Any exception from this insert is logged here and
                                        // swallowed.
                                        LogWriter.WriteLog(this, e);
                                    }
                                }
                            }
                            rowcd.Clear();
                        }
                        break;
                    // Ids from 10001 up have only a non-database path. With TradeUpdateinDataBase
                    // set, the batch is still read and ltooffset advances, but the lines are
                    // cleared without an event. counter is not updated for these ids.
                    case 10001:
                        {
                            infoCounter = 0;
                            List<string> rowtst = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowtst)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {

                                            // When para DROPCOPY is Y, the trade gets the DROPCOPY
                                            // tag as a second argument.
                                            if (Global.Variables.para["DROPCOPY"] == "Y")
                                            {
                                                new RMS.Trades.DGCXTrade(s, "DROPCOPY");
                                            }
                                            else
                                            {
                                                new RMS.Trades.DGCXTrade(s);
                                            }
                                        }
                                    }
                                }
                                trigevent(ref rowtst);
                            }

                            rowtst.Clear();

                        }
                        break;
                    case 10002:
                        {
                            infoCounter = 0;
                            List<string> rowcom = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowcom)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            new RMS.Trades.BSECOMTrade(s);
                                        }
                                    }
                                }
                                trigevent(ref rowcom);

                            }

                            rowcom.Clear();



                        }
                        break;
                    case 10003:
                        {
                            infoCounter = 0;
                            List<string> rowcom = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            // An empty batch ends here without calling trigevent, so this id never
                            // reports an empty batch, whatever TRIGEVENT says.
                            if (rowcom.Count > 0)
                            {
                                if (!Variables.TradeUpdateinDataBase)
                                {
                                    foreach (string s in rowcom)
                                    {
                                        if (s != null)
                                        {
                                            row = s.Split(',');
                                            if (row[0] != "0")
                                            {
                                                new RMS.Trades.NSECOMTrade(s);
                                            }
                                        }
                                    }
                                    trigevent(ref rowcom);
                                }
                            }
                            rowcom.Clear();
                        }
                        break;
                    // Ids 10004 to 10006 raise the progress event directly after the loop, for
                    // every batch including an empty one, instead of following trigevent's
                    // TRIGEVENT rule. Each non-null line whose first field is not 0 needs at least
                    // 26 fields for the field 25 lookup.
                    case 10004:
                        {
                            infoCounter = 0;
                            List<string> rowseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            switch (row[25])
                                            {
                                                case "NSE":
                                                    {

                                                    }
                                                    break;
                                                case "BSE":
                                                    {


                                                    }
                                                    break;
                                                case "MSE":
                                                    {

                                                    }
                                                    break;
                                            }

                                        }
                                    }
                                }
                                evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                pa.iFileid = _iFileId;
                                pa.lbyteread = _ltooffset;
                                Onbytereades(pa);
                            }

                            rowseq.Clear();
                        }
                        break;
                    // Same flow as id 10004.
                    case 10005:
                        {
                            infoCounter = 0;
                            List<string> rowseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            switch (row[25])
                                            {
                                                case "NSE":
                                                    {

                                                    }
                                                    break;
                                                case "BSE":
                                                    {


                                                    }
                                                    break;
                                                case "MSE":
                                                    {

                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                                evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                pa.iFileid = _iFileId;
                                pa.lbyteread = _ltooffset;
                                Onbytereades(pa);
                            }

                            rowseq.Clear();
                        }
                        break;
                    // Same flow as id 10004.
                    case 10006:
                        {
                            infoCounter = 0;
                            List<string> rowseq = (List<string>)ReadFile(_lfromoffset, _sFileName);
                            if (!Variables.TradeUpdateinDataBase)
                            {
                                foreach (string s in rowseq)
                                {
                                    if (s != null)
                                    {
                                        row = s.Split(',');
                                        if (row[0] != "0")
                                        {
                                            switch (row[25])
                                            {
                                                case "NSE":
                                                    {

                                                    }
                                                    break;
                                                case "BSE":
                                                    {


                                                    }
                                                    break;
                                                case "MSE":
                                                    {

                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                                evTradeimpEventArgs pa = new evTradeimpEventArgs();
                                pa.iFileid = _iFileId;
                                pa.lbyteread = _ltooffset;
                                Onbytereades(pa);
                            }

                            rowseq.Clear();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads complete lines from sFileName starting just after nReadByte, and stops after Batch
        /// lines or at end of file. Each byte becomes one char, so only single-byte text keeps its
        /// characters. Carriage returns are dropped, each newline closes a line, and an empty line
        /// is added as null. The end offset is stored in _ltooffset, and the list is returned as
        /// object.
        /// </summary>
        public object ReadFile(long nReadByte, string sFileName)
        {
            int ch;

            string s = null;
            List<string> rowslist = null;
            rowslist = new List<string>();

            bool bContinueRead;
            // fseekvar holds the offset at the end of the last complete line, which is the
            // fallback used at end of file.
            long fseekvar = 0;
            try
            {
                // FileShare.ReadWrite lets another process keep the file open for writing while
                // this reads it.
                using (FileStream fs = new FileStream(sFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                {
                    // Offsets here run one behind the stream position: reading starts at nReadByte
                    // + 1, and each byte consumed adds one to nReadByte. For example, a
                    // from-offset of 99 starts at byte 100. After a 50-byte line ending in a
                    // newline, _ltooffset becomes 149, and the next call with 149 seeks to 150,
                    // the byte right after that newline.
                    fs.Seek(nReadByte + 1, System.IO.SeekOrigin.Begin);
                    bContinueRead = true;

                    fseekvar = nReadByte;
                    while (bContinueRead)
                    {
                        // ReadByte returns -1 at end of file. FileStream's internal buffer serves
                        // these one-byte reads from memory.
                        ch = fs.ReadByte();
                        // At end of file the offset falls back to the end of the last complete
                        // line, and the unfinished text in s is discarded. A line still being
                        // written without its newline is therefore read again in full on the next
                        // call. For example, 30 trailing bytes with no newline are not counted in
                        // _ltooffset.
                        if (ch == -1)
                        {
                            bContinueRead = false;
                            nReadByte = fseekvar;
                            continue;
                        }
                        switch (ch)
                        {
                            case '\n' :
                                // s is null for an empty line, because nothing was appended to it;
                                // callers skip such entries.
                                rowslist.Add(s);
                                s = null;
                                nReadByte++;
                                fseekvar = nReadByte;
                                // A full batch returns at once, with the offset just past this
                                // newline. A Batch of 0 makes this modulo throw
                                // DivideByZeroException on the first newline. The catch below then
                                // returns that single line, with the offset already past it.
                                if(rowslist.Count % Batch == 0)
                                {
                                    fs.Close();
                                    _ltooffset = nReadByte;
                                    return rowslist;
                                }
                                break;
                            case '\r':
                                // A carriage return counts toward the offset but is not kept, so
                                // CRLF and LF lines give the same text.
                                nReadByte++;
                                break;
                            default:
                                nReadByte++;
                                // The line is built by concatenation starting from null, which C#
                                // treats as an empty string.
                                s = s + ((char)ch).ToString();
                                break;
                        }
                    }

                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors while opening or reading are logged and swallowed. The lines gathered so
                // far are returned with nReadByte as it stood. A file that cannot be opened gives
                // an empty list and an unchanged offset.
                LogWriter.WriteLog(this, ex);
            }
            // Reached at end of file or after an error; both cases hand back the offset and the
            // lines completed so far.
            _ltooffset = nReadByte;
            return rowslist;
        }

        /// <summary>
        /// Duplicate filter kept in Variables.cTradeBaseBackoffice, so it spans every instance.
        /// Each segment has one clBackofficeTrade, whose CSegmentTrade holds keys built from the
        /// trimmed segment, order number, trade number and symbol joined without a separator. The
        /// method returns true only when TryAdd accepts the key, so the first sighting of a trade
        /// passes and later ones are refused. For example, NSEEQ, 1001, 55 and ABC give the key
        /// NSEEQ100155ABC.
        /// </summary>
        public bool UpdateTrade(string segment, string orderno, string tradeno, string symbol, DateTime TradeDate)
        {
            bool ret = false;
            if (TradeDate > Variables.Validity)
            {
                ret = false;
            }
            // The lock orders the lazy creation of the shared dictionary and of each segment's
            // container for calls on this object. Updatelock is an instance field, so calls on
            // other instances are not ordered by it.
            lock (Updatelock)
            {
                // The shared dictionary is created on first use. Checking for it under the lock
                // keeps two calls on this object from each creating one and replacing the other's.
                if(Variables.cTradeBaseBackoffice==null)
                {
                    Variables.cTradeBaseBackoffice = new ConcurrentDictionary<string, Masters.clBackofficeTrade>();
                }
                Masters.clBackofficeTrade tbase = null;
                // An existing segment container is reused, and only the key test decides the
                // result.
                if (Variables.cTradeBaseBackoffice.TryGetValue(segment, out tbase))
                {
                    // Trimming each part means padding in the file does not produce a new key.
                    if (tbase.CSegmentTrade.TryAdd(segment.Trim() + orderno.Trim() + tradeno.Trim() + symbol.Trim(), segment))
                    {
                        ret = true;
                    }

                }
                else
                {
                    // The first trade of a segment creates its container, registers it and records
                    // the key in the same step. The first call for a new segment therefore returns
                    // true when its TryAdd succeeds.
                    tbase = new RMS.Masters.clBackofficeTrade(segment);
                    Variables.cTradeBaseBackoffice.TryAdd(segment, tbase);
                    if (tbase.CSegmentTrade.TryAdd(segment.Trim() + orderno.Trim() + tradeno.Trim() + symbol.Trim(), segment))
                    {
                        ret = true;
                    }
                }
            }
            return ret;


        }

        private readonly object Updatelock = new object();
    }
}
