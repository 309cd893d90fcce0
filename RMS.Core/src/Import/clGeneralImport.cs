/*
 * Imports one delimited text file or Excel workbook into Oracle tables, with the file layout and
 * target chosen by the FileId value that ImportFilearray switches on. A caller sets FileName,
 * FileId, DeleteBeforImport and, for one layout, exchange, subscribes to evGnimport, and then
 * calls ImportFilearray. That method opens a connection, counts the file's lines, parses each row
 * into parallel string arrays and sends each batch as one array-bound Oracle command. Six layouts
 * read the file in chunks of up to 65000 lines through ReadFile, which keeps its byte position in
 * _ltooffset between calls; most others read line by line from one StreamReader, and one reads a
 * workbook. Progress, errors and completion all go through the same event. The record counter,
 * last reported percent, read offset and column map are fields that carry over from one call to
 * the next unless a case resets them.
 */
#region USING
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using Excel;
using RMS.Global;
using RMS.DataAccess;

using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
#endregion
namespace RMS.Import
{
    /// <summary>
    /// One instance holds the settings and running counters of an import. ImportFilearray never
    /// resets _lRecord or _iPercent, and resets _ltooffset in only one case, so a fresh instance is
    /// what gives progress and chunked reading that start from zero.
    /// </summary>
    public class clGeneralImport
    {
        
        /// <summary>
        /// Maps a segment code as it appears in a segment-wise deposit file to the code stored in
        /// the database. It is filled once in the constructor from two comma-separated app settings
        /// and is read only by GetSgment.
        /// </summary>
        Dictionary<string, string> dc;
        #region Event Implementation
        /// <summary>
        /// Signature of evGnimport handlers: the sender is the importing instance and e carries the
        /// progress, error or completion details.
        /// </summary>
        public delegate void GnImportEventHandler(Object sender, evGnImportEventArgs e);
        /// <summary>
        /// Raised through OnevGnimport for every progress step, error and completion. The sType
        /// field on the arguments tells which one it is; the shown code uses the values Progress,
        /// Exception, Complete and Error.
        /// </summary>
        public event GnImportEventHandler evGnimport;
        #endregion
		#region Variable Declaration
		string _sFileName, _sConStr, _exchange;
        int _iFileId;
        bool _bRecordCheck, _bDelete;
        /// <summary>
        /// _ltooffset is the byte position of the last byte ReadFile consumed. It starts at -1
        /// so the first read seeks to byte 0.
        /// </summary>
        long _lNofRecInFile, _lRecord, _ltooffset;
        /// <summary>
        /// Highest whole percent already reported. A progress event is raised only when the new
        /// percent is greater, so each whole-percent step is reported at most once; the shown code
        /// never lowers it.
        /// </summary>
        int _iPercent;
        /// <summary>
        /// Holds the percent as a float, but it is assigned the quotient of two longs, so it always
        /// has a zero fraction. Example: 37 of 120 records gives 3700 / 120 = 30, stored as 30.0.
        /// </summary>
        float _iProglong;
        /// <summary>
        /// The percent cast to int. It is compared against _iPercent and sent as iProgress.
        /// </summary>
        int _iProgress;
        /// <summary>
        /// Rows affected as returned by the last ExecuteNonQuery of an insert or procedure call. It
        /// is set to 0 when that call throws an OracleException, and each completion message shows
        /// it.
        /// </summary>
        int _NoOfRecord;
        /// <summary>
        /// Maps a logical field slot to the column index of that field in a split row. Cases with a
        /// configured header fill it either by matching names to fixed slots or by giving each
        /// non-empty name the next slot in order. Slots that a header does not set keep what an
        /// earlier import left in them; only the ARV case resets its optional slots to -1 first.
        /// </summary>
        short[] _columnid = new short[25];
        DateTime _dDate;
        #endregion
        #region Constructor
        /// <summary>
        /// Sets the starting read offset and builds the segment map from configuration, so a
        /// missing setting makes construction fail.
        /// </summary>
        public clGeneralImport()
        {
            _dDate = new DateTime(1980, 1, 1, 0, 0, 0);
            _ltooffset = -1;
            dc = new Dictionary<string, string>();
            // SEGMENTDEPOSIT holds the codes as they appear in the file and SEGMENTS the codes to
            // store. Both are comma-separated and are paired by position. Example: values "A,B"
            // and "X,Y" give the pairs A to X and B to Y. A key absent from the settings makes
            // AppSettings return null, and ToString then throws a NullReferenceException.
            string[] seg = ConfigurationManager.AppSettings["SEGMENTDEPOSIT"].ToString().Split(',');
            string[] sub = ConfigurationManager.AppSettings["SEGMENTS"].ToString().Split(',');
            // The loop runs over the SEGMENTS list. SEGMENTDEPOSIT therefore needs at least as
            // many entries: a shorter list throws IndexOutOfRangeException, and extra entries in
            // it are ignored. Dictionary.Add throws ArgumentException on a repeated key, so every
            // SEGMENTDEPOSIT code must be distinct.
            for (int i = 0; i < sub.Length; i++)
            {
                dc.Add(seg[i], sub[i]);
            }
        }
        #endregion
        #region Event OnevGnimport
        /// <summary>
        /// Raises evGnimport with this instance as sender, and skips raising when nobody has
        /// subscribed. ImportFilearray passes one arguments object that it changes and raises again
        /// for every event of a call. A handler that keeps the object therefore sees later values,
        /// and a field set for one event type stays set on later events of other types.
        /// </summary>
        public virtual void OnevGnimport(evGnImportEventArgs e)
        {
            if (evGnimport != null)
                evGnimport(this, e);
        }
        #endregion
		#region Propertys
        /// <summary>
        /// Read only by the multi-exchange position case, where its value picks one of three target
        /// tables and is written into the delete and insert statements. Set it before calling
        /// ImportFilearray for that case.
        /// </summary>
        public string exchange
		{
            set
			{
                if (_exchange == value)
                    return;
                _exchange = value;
			}
            get { return _exchange; }
		}

        /// <summary>
        /// Exposes _NoOfRecord, which each completion event copies into Nor. After a chunked import
        /// it holds the count of the most recent executed batch, not a total over all chunks.
        /// </summary>
        public int NoOfRecord
		{
			set
			{
                if (_NoOfRecord == value)
                    return;
                _NoOfRecord = value;
			}
			get
			{
                return _NoOfRecord;
			}
		}
		/// <summary>
		/// Path of the file to import. ImportFilearray checks that it exists, uses its extension to
		/// choose the Excel path, and passes it to CountrecordInFile and ReadFile.
		/// </summary>
		public string FileName
		{
			set
			{
				_sFileName = value;
			}
			get
			{
				return _sFileName;
			}
		}
		/// <summary>
		/// When true, the import clears or resets the target rows just before it handles the first
		/// data line, then sets the flag back to false. The flag is therefore spent after one use
		/// and must be set again for another import. A file with no line after its header leaves
		/// the table untouched and the flag still set.
		/// </summary>
		public bool DeleteBeforImport
		{
			set
			{
				_bDelete = value;
			}
			get
			{
				return _bDelete;
			}
		}
		public string ConnectionString
		{
			set
			{
				_sConStr = value;
			}
			get
			{
				return _sConStr;
			}
		}
		/// <summary>
		/// Sets _bRecordCheck, which makes the next line read be skipped. Most cases overwrite it
		/// with a fixed value before they read. Cases that read a Y or N header setting keep the
		/// value set here only when that setting is neither Y nor N.
		/// </summary>
		public bool HeaderRecord
		{
			set
			{
				_bRecordCheck = value;
			}
			get
			{
				return _bRecordCheck;
			}
        }
        /// <summary>
        /// Chooses the switch case in ImportFilearray. A value with no matching case only counts
        /// the file's lines, writes the status messages and raises no event.
        /// </summary>
        public int FileId
		{
			set
			{
				_iFileId = value;
			}
			get
			{
				return _iFileId;
			}
		}
        #endregion
		#region Functions

        /// <summary>
        /// Counts lines with StreamReader.ReadLine, which ends a line at CR, LF or CRLF and also
        /// counts a last line that has no terminator. Example: "a\nb\n" and "a\nb" both give 2, and
        /// an empty file gives 0. The result sizes the per-row arrays and is the divisor for
        /// progress.
        /// </summary>
        private static long CountrecordInFile(string f)
        {
            long count = 0;
            using (StreamReader r = new StreamReader(f))
            {
                while (r.ReadLine() != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Runs one import end to end for the current FileName and FileId. It returns without
        /// raising any event when the connection is not open. Any path that does not throw ends by
        /// writing a status message and disposing the connection and command.
        /// </summary>
        public void ImportFilearray()
        {
            RMS.Logs.LogWriter.UpdateStatusMessage(_sFileName + " Import Started ");
            OracleConnection cnn = null;
            DataAccess.OracleDataAccess.GetConnection(ref cnn);
            // AppSettingsReader.GetValue throws InvalidOperationException when a key is absent, so
            // each case that reads configuration needs its keys present in the app settings.
            AppSettingsReader sAppreader = new System.Configuration.AppSettingsReader();
            // The import runs only on an open connection. Any other state ends the method here
            // without an event and without touching the file.
            if (cnn.State != ConnectionState.Open)
            {
                cnn = null;
                return;
            }
            OracleCommand cmd = new OracleCommand();
            cmd.CommandType = CommandType.Text;
            // With BindByName, parameters are matched to the :names in the SQL and not by the
            // order they were added. Several statements below add parameters in a different order
            // from their use, and one uses a parameter twice.
            cmd.BindByName = true;
            cmd.Connection = cnn;
            // This one arguments object is reused for every event raised by this call; its fields
            // are overwritten but never cleared.
            evGnImportEventArgs omessges = new evGnImportEventArgs();


            // When the file is absent, only an Error event is raised and no table is touched.
            if (File.Exists(_sFileName))
            {

                string sSql = null;

                string[] sArray = null;
                string _sImportFileHeader, _sImportFileDelimeter;
                short _iNofColInFile = 0;
                // nFi counts the rows stored so far in the current batch. It is the next free
                // index in each parallel array and later becomes ArrayBindCount.
                int nFi = 0;
                string sLine = null;
                string[] sHeader;
                Excel.IExcelDataReader excelReader = null;
                DataSet result = null;
                // This stream serves both the Excel readers and the line-by-line StreamReader used
                // by the fixed-layout cases. Both are closed when this block ends.
                using FileStream tmsscripmast = new FileStream(_sFileName, FileMode.Open, FileAccess.Read);
                using StreamReader sr = new StreamReader(tmsscripmast);

                //Set the file pointer to the beginning of the file
                sr.BaseStream.Seek(0, SeekOrigin.Begin);


                // An Excel file is handed to the reader library over the stream opened above and
                // read whole into result. Only other files are line-counted, so for an Excel file
                // _lNofRecInFile keeps whatever value it held before.
                if (System.IO.Path.GetExtension(FileName).ToUpper() == ".XLS" || System.IO.Path.GetExtension(FileName).ToUpper() == ".XLSX")
                {
                    if (System.IO.Path.GetExtension(FileName).ToUpper() == ".XLS")
                    {
                        // The extension is compared in upper case, so .xls and .XLS both match.
                        // CreateBinaryReader reads the older binary workbook format and
                        // CreateOpenXmlReader the zipped XML format.
                        excelReader = Excel.ExcelReaderFactory.CreateBinaryReader(tmsscripmast);
                    }
                    else if (System.IO.Path.GetExtension(FileName).ToUpper() == ".XLSX")
                    {
                        excelReader = Excel.ExcelReaderFactory.CreateOpenXmlReader(tmsscripmast);
                    }
                    // AsDataSet reads every sheet of the workbook into its own DataTable within
                    // one DataSet.
                    result = excelReader.AsDataSet();
                }
                else
                {
                    _lNofRecInFile = CountrecordInFile(_sFileName);
                }



                // Each case is one file layout with its target table. Most cases follow the same
                // steps: skip a header line if needed, run the optional delete on the first data
                // line, count progress, filter rows and copy fields into parallel arrays, then
                // bind the arrays and run one statement for the whole batch.
                switch (_iFileId)// Switch Case for which Table you want to upload.
                {
                    #region Load Deposit Position

                    // Client deposit and collateral file. Columns are found by name in the header
                    // list of the DepositFile setting, and rows are read in chunks through
                    // ReadFile. Each chunk ends with its own insert and its own completion event.
                    case 14:
                        #region File Import
                        // The header comes from configuration as a comma-separated list of column
                        // names in file order; it is not read from the file.
                        _sImportFileHeader = (string)sAppreader.GetValue("DepositFile", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["DepositFileDeli"].ToString();
                        // The setting is expected to be Y or N. Y adds one to the line count and
                        // marks the first line to be skipped; any other value leaves both as they
                        // were.
                        string _sImportHeader = (string)sAppreader.GetValue("DepositFileHeader", typeof(string));
                        if (_sImportHeader == "N")
                            _bRecordCheck = false;
                        if (_sImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        // Names are compared trimmed and upper-cased, so " code " matches CODE.
                        // Example: a header of "CODE,NAME,DEPOSIT,COLETTRAL" sets slots 0, 1 and 2
                        // to the column indexes 0, 2 and 3, and the NAME column is ignored. An
                        // empty name, as in "CODE,,DEPOSIT", matches nothing but still takes a
                        // column index.
                        for (short g = 0; g < sHeader.Length; g++)
                        {
                            if (sHeader[g].Length > 0)
                            {
                                if (sHeader[g].Trim().ToUpper() == "CODE")
                                {
                                    _columnid[0] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEPOSIT")
                                {
                                    _columnid[1] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "COLETTRAL")
                                {
                                    _columnid[2] = g;
                                }
                            }
                        }


                        // The file length is read once here, so the chunk loop runs against the
                        // size the file had at this moment.
                        FileInfo fInfo = new FileInfo(_sFileName);
                        // The loop ends once the offset of the last consumed byte is the file's
                        // final byte.
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            // Each call returns up to 65000 lines that start after _ltooffset, and
                            // moves _ltooffset forward. Example: a file of 150000 lines takes
                            // three passes, of 65000, 65000 and 20000 lines.
                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            // The arrays are sized to the line count of the whole file, not of the
                            // chunk, so they can hold every row a chunk yields. Only the first nFi
                            // entries are bound.
                            string[] sClientCode = new string[_lNofRecInFile];
                            string[] sDepositQty = new string[_lNofRecInFile];
                            string[] sColetralQty = new string[_lNofRecInFile];
                            nFi = 0;
                            foreach (string crow in list)
                            {
                                // The flag is cleared by the first line seen, so only the first
                                // line of the first chunk is skipped; later chunks keep every
                                // line.
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    // The configured delimiter string is turned into characters,
                                    // and each of them separates fields. Example: a delimiter of
                                    // ",;" splits "A;1,2" into A, 1 and 2. A line without any
                                    // delimiter gives one field.
                                    sArray = crow.Split(_sImportFileDelimeter.ToCharArray());
                                    // This runs on the first data line, before any row of this
                                    // file is inserted. A failing truncate is logged and the
                                    // import goes on, adding rows to whatever the table already
                                    // holds.
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        sSql = "truncate table rmsc_deposit";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    // Example: record 250 counted against 1000 lines gives 250 *
                                    // 100 / 1000 = 25. The multiplication and division are done on
                                    // longs, so the percent is truncated: 999 of 1000 gives 99.
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }
                                    // A line whose first field is empty is dropped. This also
                                    // drops blank lines, because splitting an empty string gives a
                                    // single empty field.
                                    if (sArray[0] != "")
                                    {
                                        // A parse or index error on a row is logged and drops only
                                        // that row; rows already collected stay in the batch.
                                        try
                                        {
                                            //condition cheack if the deposit and colletral is 0 don't import in the table.
                                            if (sArray.Length > 2)
                                            {
                                                if (Convert.ToDouble(sArray[_columnid[1]].ToString()) + Convert.ToDouble(sArray[_columnid[2]].ToString()) != 0)
                                                {
                                                    sClientCode[nFi] = sArray[_columnid[0]].ToString();
                                                    sDepositQty[nFi] = sArray[_columnid[1]].ToString();
                                                    sColetralQty[nFi] = sArray[_columnid[2]].ToString();
                                                    nFi++;
                                                }
                                            }
                                            else
                                            {
                                                // With two or fewer fields, only the deposit is
                                                // tested and collateral is sent as "0". Example:
                                                // with CODE and DEPOSIT as the first two columns,
                                                // "C1,50" keeps C1 with deposit 50 and collateral 0,
                                                // while "C1,0" is dropped.
                                                if (Convert.ToDouble(sArray[_columnid[1]].ToString()) != 0)
                                                {
                                                    sClientCode[nFi] = sArray[_columnid[0]].ToString();
                                                    sDepositQty[nFi] = sArray[_columnid[1]].ToString();
                                                    sColetralQty[nFi] = "0";
                                                    nFi++;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogWriter.Log(ex);
                                        }
                                    }
                                }
                            }

                            // A chunk whose rows were all filtered out runs no insert, but it
                            // still raises a completion event with the last stored count.
                            if (nFi != 0)
                            {
                                // The previous chunk's arrays are unbound before this chunk's are bound.
                                cmd.Parameters.Clear();
                                // Deposit and collateral are string arrays bound as Decimal
                                // parameters. The round calls in the SQL then keep two decimal
                                // places; for example, 12.345 is stored as 12.35.
                                cmd.Parameters.Add("pdepclientcd", OracleDbType.Varchar2, ParameterDirection.Input).Value = sClientCode;
                                cmd.Parameters.Add("pdeposit", OracleDbType.Decimal, ParameterDirection.Input).Value = sDepositQty;
                                cmd.Parameters.Add("pcoltral", OracleDbType.Decimal, ParameterDirection.Input).Value = sColetralQty;
                                sSql = "INSERT INTO rmsc_deposit(CLIENTCD,DEPOSIT,COLLATERAL) VALUES(:pdepclientcd,round(:pdeposit,2),round(:pcoltral,2))";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                // With ArrayBindCount set, Oracle runs the statement once for each
                                // of the first nFi array elements in one call, and ExecuteNonQuery
                                // returns the rows affected over all of them.
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    if (cmd.ArrayBindCount > 0)
                                    {

                                        _NoOfRecord = (int)cmd.ExecuteNonQuery();

                                    }
                                }
                                catch (OracleException e)
                                {
                                    // A failure loses the whole chunk: the count is set to zero,
                                    // the error is logged and reported, and the loop goes on to
                                    // the next chunk.
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }
                            // This completion event is inside the chunk loop. A file read in three
                            // chunks therefore raises three Complete events, each with the count
                            // of its own chunk.
                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);

                        }

                        #endregion
                        break;
                    #endregion
                    #region BloomBerg/Eod Stock position
                    // Holding file with client, exchange, symbol, series, quantity and value per
                    // row. Header names are not matched here: each non-empty name in the StockFile
                    // setting takes the next slot in order, so the order of the setting decides
                    // which file column feeds each field.
                    case 15:
                        #region File Import
                        _sImportFileHeader = (string)sAppreader.GetValue("StockFile", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["StockFileDeli"].ToString();
                        string sImportHeader = (string)sAppreader.GetValue("StockFileHeader", typeof(string));
                        if (sImportHeader == "N")
                            _bRecordCheck = false;
                        if (sImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        // Example: a setting of "CLIENT,,EXCH,SYM" gives slots 0, 1 and 2 the
                        // column indexes 0, 2 and 3, so an empty name skips a file column.
                        for (short g1 = 0; g1 < sHeader.Length; g1++)
                        {
                            if (sHeader[g1].Length > 0)
                            {
                                _columnid[_iNofColInFile] = g1;
                                _iNofColInFile++;
                            }
                        }


                        fInfo = new FileInfo(_sFileName);
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            string[] sClientCode = new string[_lNofRecInFile];
                            string[] sScripCode = new string[_lNofRecInFile];
                            string[] sSymbol = new string[_lNofRecInFile];
                            string[] sSeries = new string[_lNofRecInFile];
                            string[] sQty = new string[_lNofRecInFile];
                            string[] sValue = new string[_lNofRecInFile];

                            nFi = 0;
                            foreach (string crow in list)
                            {
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    sArray = crow.Split(',');
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        // The truncate removes every holding row, not only the
                                        // rows of the exchanges that appear in this file.
                                        sSql = "truncate table rmsc_RMSBENHOLDING";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    // Progress here counts every line after the header, including
                                    // lines the filter below drops, so it follows lines read
                                    // rather than rows kept.
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }

                                    //check the columns is empty or not.
                                    if (sArray[_columnid[0]] != "" && sArray[_columnid[1]] != "")
                                    {
                                        // A row needs both a client code and an exchange value.
                                        // Three short exchange codes are each replaced by that
                                        // code followed by EQ; any other value is stored as it is.
                                        if (sArray[_columnid[1]] == "NSE")
                                        {
                                            sScripCode[nFi] = "NSEEQ";
                                        }
                                        else if (sArray[_columnid[1]] == "BSE")
                                        {
                                            sScripCode[nFi] = "BSEEQ";
                                        }
                                        else if (sArray[_columnid[1]] == "MCX")
                                        {
                                            sScripCode[nFi] = "MCXEQ";
                                        }
                                        else
                                        {
                                            sScripCode[nFi] = sArray[_columnid[1]];
                                        }
                                        sClientCode[nFi] = sArray[_columnid[0]];

                                        // Slots 2 to 5 are read without a length check. Every kept
                                        // row needs more fields than the largest of those column
                                        // indexes, and a shorter row throws
                                        // IndexOutOfRangeException, which this case does not
                                        // catch.
                                        sSymbol[nFi] = sArray[_columnid[2]];
                                        sSeries[nFi] = sArray[_columnid[3]];
                                        sQty[nFi] = sArray[_columnid[4]];
                                        sValue[nFi] = sArray[_columnid[5]];

                                        nFi++;
                                    }
                                }
                            }

                            if (nFi != 0)
                            {
                                cmd.Parameters.Clear();
                                // All six values are bound as Varchar2, so quantity and value
                                // reach the table as the file's text, and every row gets rectype
                                // '1'.
                                cmd.Parameters.Add("pabhSEGMENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = sScripCode;
                                cmd.Parameters.Add("pabhCLIENTCD", OracleDbType.Varchar2, ParameterDirection.Input).Value = sClientCode;

                                cmd.Parameters.Add("pabhSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSymbol;
                                cmd.Parameters.Add("pabhSERIES", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSeries;
                                cmd.Parameters.Add("pabhQTY", OracleDbType.Varchar2, ParameterDirection.Input).Value = sQty;
                                cmd.Parameters.Add("pabhVALUE", OracleDbType.Varchar2, ParameterDirection.Input).Value = sValue;
                                sSql = "INSERT INTO rmsc_RMSBENHOLDING(SEGMENT,CLIENTCD,SYMBOL,SERIES,QTY,VALUE,rectype)" +
                                    "VALUES(:pabhSEGMENT,:pabhCLIENTCD,:pabhSYMBOL,:pabhSERIES,:pabhQTY,:pabhVALUE,'1')";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    _NoOfRecord = (int)cmd.ExecuteNonQuery();
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }

                                // This empties only the current chunk's list; the next pass gets a
                                // new list from ReadFile.
                                list.Clear();
                            }
                        }
                        // Here the completion event is outside the chunk loop. It fires once per
                        // file, with the count of the last chunk inserted.
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);

                        #endregion
                        break;
                    #endregion
                    #region FO Trade File
                    // Derivatives trade file read line by line from sr, with no configured header.
                    // A header line is dropped instead by the test on the first field, and every
                    // kept row goes into one insert at the end.
                    case 16:
                        nFi = 0;
                        _bRecordCheck = false;
                        // The arrays are sized to the full line count because the whole file
                        // becomes a single batch.
                        string[] strInsTypef = new string[_lNofRecInFile];
                        string[] strSymbolf = new string[_lNofRecInFile];
                        string[] strExpiryOptionsf = new string[_lNofRecInFile];
                        string[] strStrikerRatef = new string[_lNofRecInFile];
                        string[] strOptionTypef = new string[_lNofRecInFile];
                        string[] strQuantityf = new string[_lNofRecInFile];
                        string[] strTradePricef = new string[_lNofRecInFile];
                        string[] strNetPricef = new string[_lNofRecInFile];
                        string[] strClientCodef = new string[_lNofRecInFile];
                        string[] strOrgClientIdf = new string[_lNofRecInFile];
                        string[] strTMIdf = new string[_lNofRecInFile];
                        // Peek returns -1 only at the end of the stream, so every line is read,
                        // including a last one with no newline.
                        while (sr.Peek() > -1)
                        {

                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Only rows that came from earlier position files for this
                                    // exchange are removed; rows from other sources stay.
                                    sSql = "DELETE FROM RMSC_RMSTRNFO WHERE TRN_SOURCE='POS' AND EXCHANGE='NSEFO'";
                                    try
                                    {
                                        cmd.CommandText = sSql; // Query for deleting the clients in the table
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (OracleException e)
                                    {
                                        LogWriter.WriteLog(this, e);

                                    }
                                    _bDelete = false;
                                }
                                //update progress bar in screen
                                _lRecord++;
                                // _lRecord carries over between calls on one instance, so a second
                                // import on the same object starts its progress from the earlier
                                // total.
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }

                                // Blank lines and a line whose first field is the word Exchange
                                // are skipped. A kept row needs at least ten fields, since column
                                // 9 is read.
                                if (sArray[0] != "" && sArray[0] != "Exchange")
                                {
                                    strInsTypef[nFi] = sArray[3]; // Instrument Type
                                    strSymbolf[nFi] = sArray[4]; // Symbol
                                    strExpiryOptionsf[nFi] = sArray[5]; //Expiry and Option
                                    strStrikerRatef[nFi] = sArray[7];// StrickRate
                                    strOptionTypef[nFi] = sArray[6]; // OptionType
                                    // The quantity is parsed and printed again, which removes
                                    // leading zeros and surrounding spaces: " 0050" becomes "50".
                                    // A non-integer value such as "5.0" throws FormatException,
                                    // which this case does not catch.
                                    strQuantityf[nFi] = Convert.ToInt32(sArray[8]).ToString(); // Quantity
                                    strTradePricef[nFi] = sArray[9]; // TradePrice
                                    // Trade price and net price both come from column 9, and
                                    // column 2 is not read.
                                    strNetPricef[nFi] = sArray[9]; //NetPrice
                                    strClientCodef[nFi] = sArray[1]; //ClientCode
                                    // The client code is stored twice, as clientcode and as
                                    // ORGCLIENTID, and column 0 becomes TMID.
                                    strOrgClientIdf[nFi] = sArray[1]; //OrgClientCode
                                    strTMIdf[nFi] = sArray[0];
                                    nFi++;
                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            // The parameters are added without a Clear because this command has no
                            // parameters from earlier in this call.
                            cmd.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strInsTypef;
                            cmd.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strSymbolf;
                            cmd.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strExpiryOptionsf;
                            cmd.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strStrikerRatef;
                            cmd.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strOptionTypef;
                            cmd.Parameters.Add("ptrn_qty", OracleDbType.Varchar2, ParameterDirection.Input).Value = strQuantityf;
                            cmd.Parameters.Add("ptrade_price", OracleDbType.Varchar2, ParameterDirection.Input).Value = strTradePricef;
                            cmd.Parameters.Add("pNETPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strNetPricef;
                            cmd.Parameters.Add("pclientcode", OracleDbType.Varchar2, ParameterDirection.Input).Value = strClientCodef;
                            cmd.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strOrgClientIdf;
                            cmd.Parameters.Add("pTMID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strTMIdf;
                            // The trade date comes from the database clock, and fixed literals
                            // give TRN_SOURCE, TRADESTATUS, OPENCLOSFLAG and EXCHANGE the same
                            // values on every row.
                            sSql = "INSERT INTO RMSC_RMSTRNFO(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TMID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE)" +
                                "VALUES(SYSDATE,:PINSTRUMENT_TYPE,:PSYMBOL,:PEXPIRYDATE,:PSTRIKEPRICE,:POPTIONTYPE,:Ptrn_qty,:Ptrade_price,:PNETPRICE,:Pclientcode,:PORGCLIENTID,:PTMID,'POS','BF','OPEN','NSEFO')";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }
                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region BSEFO
                    // Derivatives position file for one exchange, with client, scrip code,
                    // quantity and total value per line. The rate is derived for each row, and the
                    // instrument details are filled in afterwards by an UPDATE against a rate
                    // table.
                    case 17:
                        nFi = 0;
                        _bRecordCheck = false;
                        string[] sBSEClientf = new string[_lNofRecInFile];
                        string[] sBSEScripCodef = new string[_lNofRecInFile];
                        string[] sBSEQuantityf = new string[_lNofRecInFile];
                        string[] sBSERatef = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    sSql = "DELETE FROM RMSC_RMSTRNFO WHERE TRN_SOURCE='POS' AND EXCHANGE='BSEFO'";
                                    try
                                    {
                                        cmd.CommandText = sSql; // Query for deleting the clients in the table
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (OracleException e)
                                    {
                                        LogWriter.WriteLog(this, e);

                                    }
                                    _bDelete = false;
                                }
                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // In this case, only an empty first field drops a line.
                                if (sArray[0] != "")
                                {
                                    sBSEClientf[nFi] = sArray[0];
                                    sBSEScripCodef[nFi] = sArray[2];
                                    sBSEQuantityf[nFi] = sArray[4];
                                    // The rate is value divided by quantity, computed on doubles.
                                    // Example: value 5000 and quantity 50 give "100". A quantity
                                    // of 0 does not throw; it gives infinity or NaN, written as
                                    // text.
                                    sBSERatef[nFi] = (Convert.ToDouble(sArray[5].ToString()) / Convert.ToDouble(sArray[4].ToString())).ToString();
                                    nFi++;
                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            // pbRate and pbclientcd are each used twice in the SQL; with
                            // BindByName, one bound array feeds both places.
                            cmd.Parameters.Add("pbclientcd", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBSEClientf;
                            cmd.Parameters.Add("pbscripcd", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBSEScripCodef;
                            cmd.Parameters.Add("pbqty", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBSEQuantityf;
                            cmd.Parameters.Add("pbRate", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBSERatef;
                            // The TMID literal is the same on every row. The instrument columns
                            // are not part of this insert; the UPDATE below sets them.
                            sSql = "INSERT INTO RMSC_RMSTRNFO(TRADE_DATE,BSESCRIPCD,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TMID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE)" +
                                "VALUES(SYSDATE,:pbscripcd,:pbqty,:pbRate,:pbRate,:pbclientcd,:pbclientcd,'0779','POS','BF','OPEN','BSEFO')";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                                // The UPDATE runs only when the insert succeeds, because both
                                // share one try. It sets instrument type, symbol, expiry, strike,
                                // option type and security name from the rate-table rows whose
                                // token equals the row's scrip code. It takes MAX of each column,
                                // so several matching rows still give one value, and a code with
                                // no match sets those columns to null. It applies to all position
                                // rows of this exchange that have a scrip code, including rows
                                // from earlier imports.
                                cmd.CommandText = "UPDATE RMSC_RMSTRNFO "+
                                 " SET "+
                                 " INSTRUMENT_TYPE=(SELECT MAX(INSTRUMENT_TYPE) FROM RMSC_SPANBSERATE where token= BSESCRIPCD),"+
                                 "SYMBOL=(SELECT MAX(SYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),"+
                                 "EXPIRYDATE=(SELECT MAX(EXPIRYDATE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),"+
                                 "STRIKEPRICE=(SELECT MAX(STRIKEPRICE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),"+
                                 "OPTIONTYPE=(SELECT MAX(OPTION_TYPE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),"+
                                 "SECURITYNAME=(SELECT MAX(FOSYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD)" +
                                 "   WHERE exchange='BSEFO' " +
                                 " and  TRN_SOURCE='POS' "+
                                 "AND  BSESCRIPCD IS NOT NULL";

                                cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region SEGMENT WISE DEPOSIT
                    // Segment-wise deposit file. It works like the deposit case, but adds a
                    // segment column that is translated through GetSgment, and it passes each row
                    // to a stored procedure instead of a plain insert.
                    case 18:
                        #region File Import
                        _sImportFileHeader = (string)sAppreader.GetValue("SegDepositFile", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["SegDepositFileDeli"].ToString();
                        string _segImportHeader = (string)sAppreader.GetValue("SegDepositFileHeader", typeof(string));
                        if (_segImportHeader == "N")
                            _bRecordCheck = false;
                        if (_segImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        // Four names are matched into slots 0 to 3: SEGMENT, CODE, DEPOSIT and
                        // COLETTRAL.
                        for (short g = 0; g < sHeader.Length; g++)
                        {
                            if (sHeader[g].Length > 0)
                            {
                                if (sHeader[g].Trim().ToUpper() == "SEGMENT")
                                {
                                    _columnid[0] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "CODE")
                                {
                                    _columnid[1] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEPOSIT")
                                {
                                    _columnid[2] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "COLETTRAL")
                                {
                                    _columnid[3] = g;
                                }
                            }
                        }


                        fInfo = new FileInfo(_sFileName);
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            #region: this is Code of segmentwise holding calculations.

                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            string[] sSegment = new string[_lNofRecInFile];
                            string[] sClientCode = new string[_lNofRecInFile];
                            string[] sDepositQty = new string[_lNofRecInFile];
                            string[] sColetralQty = new string[_lNofRecInFile];
                            nFi = 0;
                            foreach (string crow in list)
                            {
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    sArray = crow.Split(_sImportFileDelimeter.ToCharArray());
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        // This case truncates the same deposit table that the
                                        // plain deposit case loads.
                                        sSql = "truncate table rmsc_deposit";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }
                                    // The emptiness test is on file column 0, whichever column the
                                    // header maps to SEGMENT.
                                    if (sArray[0] != "")
                                    {
                                        //condition cheack if the deposit and colletral is 0 don't import in the table.
                                        if (sArray.Length > 3)
                                        {
                                            // With more than three fields, a row is kept when
                                            // deposit plus collateral is not zero. With three or
                                            // fewer, only the deposit is tested and collateral
                                            // becomes "0.00". Example: with the header in file
                                            // order, "S1,C1,25" keeps deposit 25 with collateral
                                            // 0.00.
                                            if (Convert.ToDouble(sArray[_columnid[2]].ToString()) + Convert.ToDouble(sArray[_columnid[3]].ToString()) != 0)
                                            {
                                                // GetSgment swaps the segment code from the file for
                                                // its configured counterpart, or keeps it when there
                                                // is no mapping.
                                                sSegment[nFi] = GetSgment(sArray[_columnid[0]].ToString());
                                                sClientCode[nFi] = sArray[_columnid[1]].ToString();
                                                sDepositQty[nFi] = sArray[_columnid[2]].ToString();
                                                sColetralQty[nFi] = sArray[_columnid[3]].ToString();
                                                nFi++;
                                            }
                                        }
                                        else
                                        {
                                            if (Convert.ToDouble(sArray[_columnid[2]].ToString()) != 0)
                                            {
                                                sSegment[nFi] = GetSgment(sArray[_columnid[0]].ToString());
                                                sClientCode[nFi] = sArray[_columnid[1]].ToString();
                                                sDepositQty[nFi] = sArray[_columnid[2]].ToString();
                                                sColetralQty[nFi] = "0.00";
                                                nFi++;
                                            }
                                        }
                                    }
                                }
                            }

                            if (nFi != 0)
                            {

                                cmd.Parameters.Clear();
                                cmd.Parameters.Add("psegment", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSegment;
                                cmd.Parameters.Add("pdepclientcd", OracleDbType.Varchar2, ParameterDirection.Input).Value = sClientCode;
                                cmd.Parameters.Add("pdeposit", OracleDbType.Decimal, ParameterDirection.Input).Value = sDepositQty;
                                cmd.Parameters.Add("pcoltral", OracleDbType.Decimal, ParameterDirection.Input).Value = sColetralQty;
                                // The anonymous PL/SQL block runs once per array element. The
                                // procedure is called once per row, with deposit and collateral
                                // rounded to two decimal places.
                                sSql = "begin RMSC_segmentwisedeposit(:psegment,:pdepclientcd,round(:pdeposit,2),round(:pcoltral,2)); end;";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    if (cmd.ArrayBindCount > 0)
                                    {

                                        _NoOfRecord = (int)cmd.ExecuteNonQuery();

                                    }
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }
                            // As in the deposit case, completion is raised once per chunk.
                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);

                            #endregion

                        }

                        #endregion
                        break;
                    #endregion
                    #region Commodity Bhavcopy

                    // Commodity margin file for one exchange. The first line is always skipped,
                    // lines whose first field is "0" are dropped, and twelve columns go into the
                    // margin detail table in one insert.
                    case 25:
                        nFi = 0;
                        _bRecordCheck = true;

                        string[] strmgndatec = new string[_lNofRecInFile];
                        string[] strInstrumenttypec = new string[_lNofRecInFile];
                        string[] strsymbolc = new string[_lNofRecInFile];
                        string[] strexpirydatec = new string[_lNofRecInFile];
                        string[] strinitmarginc = new string[_lNofRecInFile];
                        string[] strtendermgnc = new string[_lNofRecInFile];
                        string[] strtotalmgnc = new string[_lNofRecInFile];
                        string[] stradddmgnlongc = new string[_lNofRecInFile];
                        string[] stradddmgnshortc = new string[_lNofRecInFile];
                        string[] strspllonglongc = new string[_lNofRecInFile];
                        string[] strsplshortc = new string[_lNofRecInFile];
                        string[] strdeliverymgnc = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // This delete is not in a try, so an OracleException from it
                                    // leaves ImportFilearray uncaught.
                                    sSql = "delete from RMSC_MARGINDETAIL where exchange='MCX'";
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // A kept row needs at least 13 fields, since columns 0 and 2 to 12
                                // are read; column 1 is not stored.
                                if (sArray[0] != "0")
                                {
                                    strmgndatec[nFi] = sArray[0];
                                    strInstrumenttypec[nFi] = sArray[2];
                                    strsymbolc[nFi] = sArray[3];
                                    strexpirydatec[nFi] = sArray[4];
                                    strinitmarginc[nFi] = sArray[5];
                                    strtendermgnc[nFi] = sArray[6];
                                    strtotalmgnc[nFi] = sArray[7];
                                    stradddmgnlongc[nFi] = sArray[8];
                                    stradddmgnshortc[nFi] = sArray[9];
                                    strspllonglongc[nFi] = sArray[10];
                                    strsplshortc[nFi] = sArray[11];
                                    strdeliverymgnc[nFi] = sArray[12];
                                    nFi++;

                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pmgn_date", OracleDbType.Varchar2, ParameterDirection.Input).Value = strmgndatec;
                            cmd.Parameters.Add("pinstrument_type", OracleDbType.Varchar2, ParameterDirection.Input).Value = strInstrumenttypec;
                            cmd.Parameters.Add("psymbol", OracleDbType.Varchar2, ParameterDirection.Input).Value = strsymbolc;
                            cmd.Parameters.Add("pexpirydate", OracleDbType.Varchar2, ParameterDirection.Input).Value = strexpirydatec;
                            cmd.Parameters.Add("pinit_margin", OracleDbType.Varchar2, ParameterDirection.Input).Value = strinitmarginc;
                            cmd.Parameters.Add("pTENDER_MGN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strtendermgnc;
                            cmd.Parameters.Add("ptotal_mgn", OracleDbType.Varchar2, ParameterDirection.Input).Value = strtotalmgnc;
                            cmd.Parameters.Add("padd_mgn_long", OracleDbType.Varchar2, ParameterDirection.Input).Value = stradddmgnlongc;
                            cmd.Parameters.Add("padd_mgn_short", OracleDbType.Varchar2, ParameterDirection.Input).Value = stradddmgnshortc;
                            cmd.Parameters.Add("pSPL_CASH_LONG", OracleDbType.Varchar2, ParameterDirection.Input).Value = strspllonglongc;
                            cmd.Parameters.Add("pSPL_CASH_SHORT", OracleDbType.Varchar2, ParameterDirection.Input).Value = strsplshortc;
                            cmd.Parameters.Add("pDELLIVERY_MGN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strdeliverymgnc;
                            // The margin date is trimmed and parsed by to_date as day-month-year
                            // with hyphens, so a date in another layout makes the whole batch
                            // fail. The other values are stored as trimmed text.
                            sSql = "insert into rmsc_margindetail(mgn_date,instrument_type,symbol,expirydate,init_margin,TENDER_MGN,total_mgn,add_mgn_long,add_mgn_short,SPL_CASH_LONG,"+
                                   "SPL_CASH_SHORT,DELLIVERY_MGN,exchange) values (to_date(trim(:pmgn_date),'dd-MM-yyyy'),trim(:pinstrument_type),trim(:psymbol),trim(:pexpirydate),"+
                                   "trim(:pinit_margin),trim(:pTENDER_MGN),trim(:ptotal_mgn),trim(:padd_mgn_long),trim(:padd_mgn_short),trim(:pSPL_CASH_LONG),"+
                                   "trim(:pSPL_CASH_SHORT),trim(:pDELLIVERY_MGN),'MCX')";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region Displaying Commodity Bhav
                    // Second commodity margin layout. The first line is skipped, and columns 1 to
                    // 11 are loaded, with MGN_DATE taken from the database clock. Column 0 only
                    // serves the "0" filter.
                    case 26:


                        nFi = 0;
                        _bRecordCheck = true;
                        string[] strInstrumentf = new string[_lNofRecInFile];
                        string[] strsymbolf = new string[_lNofRecInFile];
                        string[] strexpitydatef = new string[_lNofRecInFile];
                        string[] strinitialmarginf = new string[_lNofRecInFile];
                        string[] strexposuref = new string[_lNofRecInFile];
                        string[] straddmgnpeexpitydaef = new string[_lNofRecInFile];
                        string[] strtotalmgnf = new string[_lNofRecInFile];
                        string[] stradddmgnlongf = new string[_lNofRecInFile];
                        string[] stradddmgnshortf = new string[_lNofRecInFile];
                        string[] strspllonglongf = new string[_lNofRecInFile];
                        string[] strspllcashshortf = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Only this exchange's rows are removed, and as in the
                                    // previous case the delete is not in a try.
                                    sSql = "delete from RMSC_MARGINDETAIL where exchange='NCDEX'";
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // A kept row needs twelve fields, since column 11 is read.
                                if (sArray[0] != "0")
                                {
                                    strInstrumentf[nFi] = sArray[1];
                                    strsymbolf[nFi] = sArray[2];
                                    strexpitydatef[nFi] = sArray[3];
                                    strinitialmarginf[nFi] = sArray[4];
                                    strexposuref[nFi] = sArray[5];
                                    straddmgnpeexpitydaef[nFi] = sArray[6];
                                    strtotalmgnf[nFi] = sArray[7];
                                    stradddmgnlongf[nFi] = sArray[8];
                                    stradddmgnshortf[nFi] = sArray[9];
                                    strspllonglongf[nFi] = sArray[10];
                                    strspllcashshortf[nFi] = sArray[11];
                                    nFi++;

                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strInstrumentf;
                            cmd.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strsymbolf;
                            cmd.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strexpitydatef;
                            cmd.Parameters.Add("pINIT_MARGIN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strinitialmarginf;
                            cmd.Parameters.Add("pEXP_MGN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strexposuref;
                            cmd.Parameters.Add("pADD_MGN_PREEXPIRY", OracleDbType.Varchar2, ParameterDirection.Input).Value = straddmgnpeexpitydaef;
                            cmd.Parameters.Add("pTOTAL_MGN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strtotalmgnf;
                            cmd.Parameters.Add("pADD_MGN_LONG", OracleDbType.Varchar2, ParameterDirection.Input).Value = stradddmgnlongf;
                            cmd.Parameters.Add("pADD_MGN_SHORT", OracleDbType.Varchar2, ParameterDirection.Input).Value = stradddmgnshortf;
                            cmd.Parameters.Add("pSPL_CASH_LONG", OracleDbType.Varchar2, ParameterDirection.Input).Value = strspllonglongf;
                            cmd.Parameters.Add("pSPL_CASH_SHORT", OracleDbType.Varchar2, ParameterDirection.Input).Value = strspllcashshortf;
                            // Unlike the previous layout, the values are not trimmed before they
                            // are stored.
                            sSql = "insert into rmsc_margindetail(INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,INIT_MARGIN,EXP_MGN,ADD_MGN_PREEXPIRY,TOTAL_MGN,ADD_MGN_LONG,ADD_MGN_SHORT,SPL_CASH_LONG,SPL_CASH_SHORT,EXCHANGE,MGN_DATE)" +
                                    "values (:pINSTRUMENT_TYPE,:pSYMBOL,:pEXPIRYDATE,:pINIT_MARGIN,:pEXP_MGN,:pADD_MGN_PREEXPIRY,:pTOTAL_MGN,:pADD_MGN_LONG,:pADD_MGN_SHORT,:pSPL_CASH_LONG,:pSPL_CASH_SHORT,'NCDEX',SYSDATE)";

                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }
                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region New for Multiple Import
                    // Exposure margin file with exchange, symbol and margin on each line. Exchange
                    // values under four characters are replaced by a fixed default. After the
                    // batch, the margin parameters are reloaded when Variables.bodcompleted is
                    // set.
                    case 27:
                        nFi = 0;
                        _bRecordCheck = false;
                        string[] strExchangef = new string[_lNofRecInFile];
                        string[] strSymbolff = new string[_lNofRecInFile];
                        string[] strInitMarginf = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Only the first data line decides which rows are deleted. A
                                    // first field under four characters deletes the default
                                    // exchange's rows; otherwise that field is bound as the
                                    // exchange to delete. Example: "AB" deletes the default
                                    // exchange's rows, and "XYZW" deletes the rows for XYZW.
                                    if (sArray[0].Length < 4)
                                    {
                                        sSql = "delete from RMSC_MARGINDETAIL where exchange='NSEFO'";
                                    }
                                    else
                                    {
                                        sSql = "delete from RMSC_MARGINDETAIL where exchange=:pDelExchange";
                                        cmd.Parameters.Add("pDelExchange", OracleDbType.Varchar2, ParameterDirection.Input).Value = sArray[0];
                                    }
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    // The delete parameter is removed at once, so it is not bound
                                    // again together with the insert arrays.
                                    cmd.Parameters.Clear();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);

                                }
                                // Lines with a single field, blank ones included, are skipped. A
                                // kept line needs three fields, since column 2 is read.
                                if (sArray.Length > 1)
                                {
                                    if (sArray[1] != "0")
                                    {
                                        strExchangef[nFi] = sArray[0];
                                        // Example: "AB,SYM,12.5" is stored under the default
                                        // exchange, while "XYZW,SYM,12.5" keeps XYZW.
                                        if (strExchangef[nFi].Length < 4)
                                        {
                                            strExchangef[nFi] = "NSEFO";
                                        }

                                        strSymbolff[nFi] = sArray[1];
                                        strInitMarginf[nFi] = sArray[2];

                                        nFi++;

                                    }
                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pExchange", OracleDbType.Varchar2, ParameterDirection.Input).Value = strExchangef;
                            cmd.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strSymbolff;
                            cmd.Parameters.Add("pEXP_MGN", OracleDbType.Varchar2, ParameterDirection.Input).Value = strInitMarginf;
                            // The value from column 2 goes into EXP_MGN, and both MGN_DATE and
                            // EXPIRYDATE take the database time.
                            sSql = "insert into rmsc_margindetail(exchange,SYMBOL,EXP_MGN,MGN_DATE,EXPIRYDATE) values (:pExchange,:pSYMBOL,:pEXP_MGN,SYSDATE,SYSDATE)";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }
                            // This runs after the batch whether or not the insert failed, and
                            // calls Functions.LoadMarginParameters for three fixed exchange codes.
                            if (Variables.bodcompleted)
                            {
                                Functions.LoadMarginParameters("NSEFO");
                                Functions.LoadMarginParameters("BSEFO");
                                Functions.LoadMarginParameters("MCXFO");
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region NSE ili bhavcopy
                    // Illiquid scrip list for one equity exchange. The first line is skipped,
                    // lines whose second field is "0" are dropped, and symbol, name and ISIN come
                    // from columns 1 to 3.
                    case 28:
                        nFi = 0;
                        _bRecordCheck = true;
                        string[] strllSymbolf = new string[_lNofRecInFile];
                        string[] strilNamef = new string[_lNofRecInFile];
                        string[] strissinf = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Only this exchange's illiquid rows are removed, and an
                                    // OracleException here is not caught.
                                    sSql = "delete from rmsc_ILLIQUIDMST where exchange='NSEEQ'";
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // A kept line needs four fields, and column 0 is not stored.
                                if (sArray[1] != "0")
                                {
                                    strllSymbolf[nFi] = sArray[1];
                                    strilNamef[nFi] = sArray[2];
                                    strissinf[nFi] = sArray[3];

                                    nFi++;

                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pilSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strllSymbolf;
                            cmd.Parameters.Add("pilName", OracleDbType.Varchar2, ParameterDirection.Input).Value = strilNamef;
                            cmd.Parameters.Add("pilisin", OracleDbType.Varchar2, ParameterDirection.Input).Value = strissinf;
                            sSql = "insert into rmsc_ILLIQUIDMST(EXCHANGE,SYMBOL,SCRIPNAME,ISIN)values ('NSEEQ',:pilSYMBOL,:pilName,:pilisin)";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region BSE BHAVCOPY
                    // Same layout and table as the previous case, for the other equity exchange,
                    // with its own parameter names and exchange literal.
                    case 29:
                        nFi = 0;
                        _bRecordCheck = true;
                        string[] strll1Symbolf = new string[_lNofRecInFile];
                        string[] strill1Namef = new string[_lNofRecInFile];
                        string[] stris1sinf = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Only this exchange's illiquid rows are removed, and as
                                    // before the delete is not in a try.
                                    sSql = "delete from rmsc_ILLIQUIDMST where exchange='BSEEQ'";
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // Lines whose second field is "0" are dropped, and a kept line
                                // needs four fields.
                                if (sArray[1] != "0")
                                {
                                    strll1Symbolf[nFi] = sArray[1];
                                    strill1Namef[nFi] = sArray[2];
                                    stris1sinf[nFi] = sArray[3];

                                    nFi++;

                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pil1SYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strll1Symbolf;
                            cmd.Parameters.Add("pil1Name", OracleDbType.Varchar2, ParameterDirection.Input).Value = strill1Namef;
                            cmd.Parameters.Add("pil1Isin", OracleDbType.Varchar2, ParameterDirection.Input).Value = stris1sinf;
                            sSql = "insert into rmsc_ILLIQUIDMST(EXCHANGE,SYMBOL,SCRIPNAME,isin)values ('BSEEQ',:pil1SYMBOL,:pil1Name,:pil1Isin)";
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region TRANSACTION IMPORT FOR MULTIPLE EXCHANGE
                    // Position file for whichever exchange was set through the exchange property.
                    // The first line is skipped. The exchange value chooses one of three tables
                    // for both the delete and the insert.
                    case 31:
                        nFi = 0;
                        _bRecordCheck = true;
                        string[] strInsTypem = new string[_lNofRecInFile];
                        string[] strSymbolm = new string[_lNofRecInFile];
                        string[] strExpiryOptionsm = new string[_lNofRecInFile];
                        string[] strStrikerRatem = new string[_lNofRecInFile];
                        string[] strOptionTypem = new string[_lNofRecInFile];
                        string[] strQuantitym = new string[_lNofRecInFile];
                        string[] strTradePricem = new string[_lNofRecInFile];
                        string[] strNetPricem = new string[_lNofRecInFile];
                        string[] strClientCodem = new string[_lNofRecInFile];
                        string[] strOrgClientIdm = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // Nine exchange values are recognised, in three groups of
                                    // exchanges with one transaction table each. The value is
                                    // written into the statement text.
                                    if (_exchange == "NSEFO" || _exchange == "BSEFO" || _exchange == "MCXFO")
                                    {
                                        sSql = "DELETE FROM RMSC_RMSTRNFO WHERE TRN_SOURCE='POS' AND EXCHANGE='" + _exchange + "'";
                                    }
                                    else if (_exchange == "NCDEX" || _exchange == "MCX")
                                    {
                                        sSql = "DELETE FROM RMSC_LCOTRNMAST WHERE TRN_SOURCE='POS' AND EXCHANGE='" + _exchange + "'";
                                    }
                                    else if (_exchange == "NSECD" || _exchange == "MCXCD" || _exchange == "BSECD")
                                    {
                                        sSql = "DELETE FROM RMSC_FXCOTRNMAST WHERE TRN_SOURCE='POS' AND EXCHANGE='" + _exchange + "'";
                                    }
                                    // A failed delete is logged and the import continues.
                                    try
                                    {
                                        cmd.CommandText = sSql; // Query for deleting the clients in the table
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (OracleException e)
                                    {
                                        LogWriter.WriteLog(this, e);

                                    }
                                    _bDelete = false;
                                }
                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }

                                // A row needs non-empty instrument type and symbol in columns 2
                                // and 3. A kept row needs at least ten fields, and eleven when
                                // column 8 is empty.
                                if (sArray[2] != string.Empty && sArray[3] != string.Empty)
                                {
                                    strInsTypem[nFi] = sArray[2]; // Instrument Type
                                    strSymbolm[nFi] = sArray[3]; // Symbol
                                    strExpiryOptionsm[nFi] = sArray[4]; //Expiry and Option
                                    strStrikerRatem[nFi] = sArray[5];// StrickRate
                                    // An option type of FF is stored as FX, and any other value is
                                    // kept.
                                    if (sArray[6] != "FF")
                                    {
                                        strOptionTypem[nFi] = sArray[6]; // OptionType
                                    }
                                    else
                                    {
                                        strOptionTypem[nFi] = "FX";
                                    }
                                    // Quantity is column 7 minus column 9, as integers. Example:
                                    // 100 and 40 give "60", and 40 and 100 give "-60". An empty or
                                    // non-integer value in either column throws FormatException,
                                    // which this case does not catch.
                                    strQuantitym[nFi] = (Convert.ToInt32(sArray[7]) - Convert.ToInt32(sArray[9])).ToString(); // Quantity

                                    // The price is column 8; when column 8 is empty, it comes
                                    // from column 10.
                                    if (sArray[8].ToString() != string.Empty)
                                    {
                                        strTradePricem[nFi] = sArray[8];
                                        strNetPricem[nFi] = sArray[8];
                                    }
                                    else
                                    {
                                        strTradePricem[nFi] = sArray[10]; // TradePrice
                                        strNetPricem[nFi] = sArray[10]; //NetPrice
                                    }
                                    

                                    // The client code from column 1 fills both clientcode and
                                    // ORGCLIENTID, and column 0 is not stored.
                                    strClientCodem[nFi] = sArray[1]; //ClientCode
                                    strOrgClientIdm[nFi] = sArray[1]; //OrgClientCode

                                    nFi++;
                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            cmd.Parameters.Add("pINSTRUMENT_TYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strInsTypem;
                            cmd.Parameters.Add("pSYMBOL", OracleDbType.Varchar2, ParameterDirection.Input).Value = strSymbolm;
                            cmd.Parameters.Add("pEXPIRYDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strExpiryOptionsm;
                            cmd.Parameters.Add("pSTRIKEPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strStrikerRatem;
                            cmd.Parameters.Add("pOPTIONTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strOptionTypem;
                            cmd.Parameters.Add("ptrn_qty", OracleDbType.Varchar2, ParameterDirection.Input).Value = strQuantitym;
                            cmd.Parameters.Add("ptrade_price", OracleDbType.Varchar2, ParameterDirection.Input).Value = strTradePricem;
                            cmd.Parameters.Add("pNETPRICE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strNetPricem;
                            cmd.Parameters.Add("pclientcode", OracleDbType.Varchar2, ParameterDirection.Input).Value = strClientCodem;
                            cmd.Parameters.Add("pORGCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strOrgClientIdm;
                            // All three branches use the same column list and values and differ
                            // only in the table name; the exchange is again written into the
                            // statement text.
                            if (_exchange == "NSEFO" || _exchange == "BSEFO" || _exchange == "MCXFO")
                            {
                                sSql = "INSERT INTO RMSC_RMSTRNFO(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE)" +
                                    "VALUES(SYSDATE,:PINSTRUMENT_TYPE,:PSYMBOL,:PEXPIRYDATE,:PSTRIKEPRICE,:POPTIONTYPE,:Ptrn_qty,:Ptrade_price,:PNETPRICE,:Pclientcode,:PORGCLIENTID,'POS','BF','OPEN','" + _exchange + "')";

                            }
                            else if (_exchange == "NCDEX" || _exchange == "MCX")
                            {
                                sSql = "INSERT INTO RMSC_LCOTRNMAST(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE)" +
                                    "VALUES(SYSDATE,:PINSTRUMENT_TYPE,:PSYMBOL,:PEXPIRYDATE,:PSTRIKEPRICE,:POPTIONTYPE,:Ptrn_qty,:Ptrade_price,:PNETPRICE,:Pclientcode,:PORGCLIENTID,'POS','BF','OPEN','" + _exchange + "')";
                            }
                            else if (_exchange == "NSECD" || _exchange == "MCXCD" || _exchange == "BSECD")
                            {
                                sSql = "INSERT INTO RMSC_FXCOTRNMAST(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE)" +
                                       "VALUES(SYSDATE,:PINSTRUMENT_TYPE,:PSYMBOL,:PEXPIRYDATE,:PSTRIKEPRICE,:POPTIONTYPE,:Ptrn_qty,:Ptrade_price,:PNETPRICE,:Pclientcode,:PORGCLIENTID,'POS','BF','OPEN','" + _exchange + "')";
                            }
                            cmd.CommandText = sSql; // Query for Inserting values in the table
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            try
                            {
                                _NoOfRecord = (int)cmd.ExecuteNonQuery();
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }
                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord.ToString() + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region PARTY MASTER

                    // Party master file. Columns are taken in the order of the PARTYMST setting:
                    // twenty per row, trimmed, and passed to a stored procedure once per row with
                    // RECTYPE fixed at 1.
                    case 32:
                        #region File Import
                        _sImportFileHeader = (string)sAppreader.GetValue("PARTYMST", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["PARTYMSTDeli"].ToString();
                        string _PrtyImportHeader = (string)sAppreader.GetValue("PARTYMSTHeader", typeof(string));
                        if (_PrtyImportHeader == "N")
                            _bRecordCheck = false;
                        if (_PrtyImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        // Each non-empty name takes the next slot. Slots 0 to 19 are all read
                        // below, so the setting needs at least twenty names, or the remaining
                        // slots keep earlier values. _columnid has room for 25.
                        for (short g = 0; g < sHeader.Length; g++)
                        {
                            if (sHeader[g].Length > 0)
                            {
                                _columnid[_iNofColInFile] = g;
                                _iNofColInFile++;
                            }
                        }


                        fInfo = new FileInfo(_sFileName);
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            string[] sCODE = new string[_lNofRecInFile];
                            string[] sPAR_NAME = new string[_lNofRecInFile];
                            string[] sSHORTNM = new string[_lNofRecInFile];
                            string[] sPAR_ADD1 = new string[_lNofRecInFile];
                            string[] sPAR_ADD2 = new string[_lNofRecInFile];
                            string[] sPAR_ADD3 = new string[_lNofRecInFile];
                            string[] sPAR_ADD4 = new string[_lNofRecInFile];
                            string[] sPINCODE = new string[_lNofRecInFile];
                            string[] sPHNOS = new string[_lNofRecInFile];
                            string[] sMOBILENO = new string[_lNofRecInFile];
                            string[] sEMAILNO = new string[_lNofRecInFile];
                            string[] sBRANCHIND = new string[_lNofRecInFile];
                            string[] sSUBBRANCHIND = new string[_lNofRecInFile];
                            string[] sGROUPCLIENT = new string[_lNofRecInFile];
                            string[] sMOBILENOS = new string[_lNofRecInFile];
                            string[] sCATG = new string[_lNofRecInFile];
                            string[] sREGIONID = new string[_lNofRecInFile];
                            string[] sRMTLCODE = new string[_lNofRecInFile];
                            string[] sREMARKS = new string[_lNofRecInFile];
                            string[] sSMSSEND = new string[_lNofRecInFile];
                            string[] sRECTYPE = new string[_lNofRecInFile];

                            nFi = 0;
                            foreach (string crow in list)
                            {
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    sArray = crow.Split(_sImportFileDelimeter.ToCharArray());
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        // Truncates the whole party table before the procedure
                                        // calls, so with the flag set the file replaces its
                                        // contents.
                                        sSql = "truncate table rmsc_rmspartymst";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }

                                    //check the columns is empty or not.
                                    if (sArray[0].Trim() != "" && sArray[1].Trim() != "" && sArray[1].Trim() != "")
                                    {
                                        // A row needs non-empty trimmed values in file columns 0
                                        // and 1. Every mapped column is then read, so a kept row
                                        // needs more fields than its largest mapped index.
                                        sCODE[nFi] = sArray[(int)_columnid[0]].ToString().Trim();
                                        sPAR_NAME[nFi] = sArray[(int)_columnid[1]].ToString().Trim();
                                        sSHORTNM[nFi] = sArray[(int)_columnid[2]].ToString().Trim();
                                        sPAR_ADD1[nFi] = sArray[(int)_columnid[3]].ToString().Trim();
                                        sPAR_ADD2[nFi] = sArray[(int)_columnid[4]].ToString().Trim();
                                        sPAR_ADD3[nFi] = sArray[(int)_columnid[5]].ToString().Trim();
                                        sPAR_ADD4[nFi] = sArray[(int)_columnid[6]].ToString().Trim();
                                        sPINCODE[nFi] = sArray[(int)_columnid[7]].ToString().Trim();
                                        sPHNOS[nFi] = sArray[(int)_columnid[8]].ToString().Trim();
                                        sMOBILENO[nFi] = sArray[(int)_columnid[9]].ToString().Trim();
                                        sEMAILNO[nFi] = sArray[(int)_columnid[10]].ToString().Trim();
                                        sBRANCHIND[nFi] = sArray[(int)_columnid[11]].ToString().Trim();
                                        sSUBBRANCHIND[nFi] = sArray[(int)_columnid[12]].ToString().Trim();
                                        sGROUPCLIENT[nFi] = sArray[(int)_columnid[13]].ToString().Trim();
                                        sMOBILENOS[nFi] = sArray[(int)_columnid[14]].ToString().Trim();
                                        sCATG[nFi] = sArray[(int)_columnid[15]].ToString().Trim();
                                        sREGIONID[nFi] = sArray[(int)_columnid[16]].ToString().Trim();
                                        sRMTLCODE[nFi] = sArray[(int)_columnid[17]].ToString().Trim();
                                        sREMARKS[nFi] = sArray[(int)_columnid[18]].ToString().Trim();
                                        sSMSSEND[nFi] = sArray[(int)_columnid[19]].ToString().Trim();
                                        sRECTYPE[nFi] = "1";

                                        nFi++;
                                    }
                                }
                            }
                            if (nFi != 0)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add("pPAR_CODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = sCODE;
                                cmd.Parameters.Add("pPAR_NAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPAR_NAME;
                                cmd.Parameters.Add("pSHORTNM", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSHORTNM;
                                cmd.Parameters.Add("pPAR_ADD1", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPAR_ADD1;
                                cmd.Parameters.Add("pPAR_ADD2", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPAR_ADD2;
                                cmd.Parameters.Add("pPAR_ADD3", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPAR_ADD3;
                                cmd.Parameters.Add("pPAR_ADD4", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPAR_ADD4;
                                cmd.Parameters.Add("pPINCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPINCODE;
                                cmd.Parameters.Add("pPHNOS", OracleDbType.Varchar2, ParameterDirection.Input).Value = sPHNOS;
                                cmd.Parameters.Add("pMOBILENO", OracleDbType.Varchar2, ParameterDirection.Input).Value = sMOBILENO;
                                cmd.Parameters.Add("pEMAILNO", OracleDbType.Varchar2, ParameterDirection.Input).Value = sEMAILNO;
                                cmd.Parameters.Add("pBRANCHIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBRANCHIND;
                                cmd.Parameters.Add("pSUBBRANCHIND", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSUBBRANCHIND;
                                cmd.Parameters.Add("pGROUPCLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = sGROUPCLIENT;
                                cmd.Parameters.Add("pMOBILENOS", OracleDbType.Varchar2, ParameterDirection.Input).Value = sMOBILENOS;
                                cmd.Parameters.Add("pCATG", OracleDbType.Varchar2, ParameterDirection.Input).Value = sCATG;
                                cmd.Parameters.Add("pREGIONID", OracleDbType.Varchar2, ParameterDirection.Input).Value = sREGIONID;
                                cmd.Parameters.Add("pRMTLCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = sRMTLCODE;
                                cmd.Parameters.Add("pREMARKS", OracleDbType.Varchar2, ParameterDirection.Input).Value = sREMARKS;
                                cmd.Parameters.Add("pSMSSEND", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSMSSEND;
                                cmd.Parameters.Add("pRECTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = sRECTYPE;
                                // Each array element becomes one procedure call, so the procedure
                                // decides how each party row is stored.
                                sSql = "begin RMSPARTYMSTUPDATE(:pPAR_CODE,:pPAR_NAME,:pSHORTNM,:pPAR_ADD1,:pPAR_ADD2,:pPAR_ADD3,:pPAR_ADD4,:pPINCODE,:pPHNOS,:pMOBILENO,:pEMAILNO,:pBRANCHIND,:pSUBBRANCHIND,:pGROUPCLIENT,:pMOBILENOS,:pCATG,:pREGIONID,:pRMTLCODE,:pREMARKS,:pSMSSEND,:pRECTYPE); end;";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    _NoOfRecord = (int)cmd.ExecuteNonQuery();
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }
                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);

                        }

                        #endregion
                        break;
                    #endregion
                    #region Branch File Import
                    // Branch file with seven fixed columns. The first line is skipped, lines whose
                    // second field is "0" are dropped, and each row goes to a stored procedure.
                    case 33:
                        nFi = 0;
                        _bRecordCheck = true;
                        string[] strUserId = new string[_lNofRecInFile];
                        string[] strClientId = new string[_lNofRecInFile];
                        string[] strRecordType = new string[_lNofRecInFile];
                        string[] strStation = new string[_lNofRecInFile];
                        string[] strProClient = new string[_lNofRecInFile];
                        string[] strFixprefix = new string[_lNofRecInFile];
                        string[] strClientsetId = new string[_lNofRecInFile];
                        while (sr.Peek() > -1)
                        {
                            sLine = sr.ReadLine();
                            if (_bRecordCheck == true)
                            {
                                //Read first record and comment it.//Commented because no record in this file;
                                _bRecordCheck = false;
                            }
                            else
                            {
                                sArray = sLine.Split(',');
                                if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                {
                                    // This truncate is not in a try, so an OracleException from it
                                    // leaves the method.
                                    sSql = "truncate table rmsc_BRANCHFILE";
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                    _bDelete = false;
                                }

                                //update progress bar in screen
                                _lRecord++;
                                _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                _iProgress = (int)_iProglong;
                                if (_iProgress > _iPercent)
                                {
                                    _iPercent = _iProgress;
                                    // create the event for progress bar
                                    omessges.iFileId = _iFileId;
                                    omessges.iProgress = _iProgress;
                                    omessges.sType = "Progress";
                                    OnevGnimport(omessges);
                                }
                                // A kept line needs seven fields.
                                if (sArray[1] != "0")
                                {
                                    strUserId[nFi] = sArray[0].ToString();
                                    strClientId[nFi] = sArray[1].ToString();
                                    strRecordType[nFi] = sArray[2].ToString();
                                    strStation[nFi] = sArray[3].ToString();
                                    strProClient[nFi] = sArray[4].ToString();
                                    strFixprefix[nFi] = sArray[5].ToString();
                                    strClientsetId[nFi] = sArray[6].ToString();
                                    nFi++;
                                }
                            }
                        }
                        if (nFi != 0)
                        {
                            // These two settings repeat what was set when cmd was created.
                            cmd.CommandType = CommandType.Text;
                            cmd.BindByName = true;
                            cmd.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strUserId;
                            cmd.Parameters.Add("pCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strClientId;
                            cmd.Parameters.Add("pRECORDTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = strRecordType;
                            cmd.Parameters.Add("pSTATION", OracleDbType.Varchar2, ParameterDirection.Input).Value = strStation;
                            cmd.Parameters.Add("pPROCLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = strProClient;
                            cmd.Parameters.Add("pFIXEDPREFIX", OracleDbType.Varchar2, ParameterDirection.Input).Value = strFixprefix;
                            cmd.Parameters.Add("pCTCLID", OracleDbType.Varchar2, ParameterDirection.Input).Value = strClientsetId;
                            cmd.ArrayBindCount = nFi; // Query for bulk insert
                            cmd.CommandText = @"begin BRANCHFILEUPDATE(:pUSERID,:pCLIENTID,:pRECORDTYPE,:pSTATION,:pPROCLIENT,:pFIXEDPREFIX,:pCTCLID); end;";
                            try
                            {
                                // This case does not keep the count from ExecuteNonQuery, so the
                                // completion message below reports _NoOfRecord as it stood before.
                                if (nFi > 0)
                                {
                                    cmd.ExecuteNonQuery();

                                }
                            }
                            catch (OracleException e)
                            {
                                _NoOfRecord = 0;
                                LogWriter.WriteLog(this, e);
                                omessges.iFileId = _iFileId;
                                omessges.sErorMessgar = e.Message;
                                omessges.sType = "Exception";
                                OnevGnimport(omessges);
                            }

                        }
                        omessges.iFileId = _iFileId;
                        omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                        omessges.sType = "Complete";
                        omessges.bImported = true;
                        omessges.Nor = NoOfRecord;
                        OnevGnimport(omessges);
                        break;
                    #endregion
                    #region ARV File Import
                    // ARV deposit file. Up to five deposit amounts per client go to a stored
                    // procedure, and matching clients in the in-memory client master are updated
                    // at the same time.
                    case 34:
                        #region File Import
                        _sImportFileHeader = (string)sAppreader.GetValue("ArvFile", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["ArvFileDeli"].ToString();
                        string _sArvImportHeader = (string)sAppreader.GetValue("ArvFileHeader", typeof(string));
                        if (_sArvImportHeader == "N")
                            _bRecordCheck = false;
                        if (_sArvImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        // ARV columns are matched by name: CODE and DEP1 to DEP5. A DEP the
                        // header leaves out keeps -1, not a slot of an earlier import.
                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        _columnid[2] = _columnid[3] = _columnid[4] = _columnid[5] = -1;
                        // CODE and DEP1 have no fallback, so slots 0 and 1 keep earlier values
                        // when the header leaves them out.
                        for (short g = 0; g < sHeader.Length; g++)
                        {
                            if (sHeader[g].Length > 0)
                            {
                                if (sHeader[g].Trim().ToUpper() == "CODE")
                                {
                                    _columnid[0] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEP1")
                                {
                                    _columnid[1] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEP2")
                                {
                                    _columnid[2] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEP3")
                                {
                                    _columnid[3] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEP4")
                                {
                                    _columnid[4] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "DEP5")
                                {
                                    _columnid[5] = g;
                                }
                            }
                        }


                        fInfo = new FileInfo(_sFileName);
                        // The offset is rewound here, so this case reads from the start of the
                        // file even when the instance has already read a chunked file.
                        _ltooffset = -1;
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            string[] sClientCode = new string[_lNofRecInFile];
                            string[] sDep1Value = new string[_lNofRecInFile];
                            string[] sDep2Value = new string[_lNofRecInFile];
                            string[] sDep3Value = new string[_lNofRecInFile];
                            string[] sDep4Value = new string[_lNofRecInFile];
                            string[] sDep5Value = new string[_lNofRecInFile];

                            nFi = 0;
                            foreach (string crow in list)
                            {
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    sArray = crow.Split(_sImportFileDelimeter.ToCharArray());
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        // With the delete flag set, all five DEP columns of every
                                        // mapping row are set to zero instead of deleting rows, so
                                        // clients absent from the file end with zero amounts.
                                        sSql = "UPDATE rmsc_tempatemapping SET DEP1=0,DEP2=0,DEP3=0,DEP4=0,DEP5=0";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }
                                    // The test is on file columns 0 and 1, whichever columns the
                                    // header maps to CODE and DEP1.
                                    if (sArray[0] != "" && sArray[1] != "")
                                    {
                                        sClientCode[nFi] = sArray[(int)_columnid[0]].ToString();
                                        sDep1Value[nFi] = sArray[(int)_columnid[1]].ToString();
                                        // DEP2 to DEP5 are read from wherever the header puts
                                        // them. One the header leaves out is sent as "0".
                                        if (_columnid[2] >= 0)
                                        {
                                            sDep2Value[nFi] = sArray[(int)_columnid[2]].ToString();
                                        }
                                        else
                                        {
                                            sDep2Value[nFi] = "0";
                                        }
                                        if (_columnid[3] >= 0)
                                        {
                                            sDep3Value[nFi] = sArray[(int)_columnid[3]].ToString();
                                        }
                                        else
                                        {
                                            sDep3Value[nFi] = "0";
                                        }
                                        if (_columnid[4] >= 0)
                                        {
                                            sDep4Value[nFi] = sArray[(int)_columnid[4]].ToString();
                                        }
                                        else
                                        {
                                            sDep4Value[nFi] = "0";
                                        }
                                        if (_columnid[5] >= 0)
                                        {
                                            sDep5Value[nFi] = sArray[(int)_columnid[5]].ToString();
                                        }
                                        else
                                        {
                                            sDep5Value[nFi] = "0";
                                        }


                                        // reflect the ARV deposit amounts in the loaded client master without a restart
                                        if (Variables.cClientMaster != null && Variables.cClientMaster.ContainsKey(sClientCode[nFi].Trim()))
                                        {
                                            // The lookup uses the trimmed code, while the array
                                            // keeps the untrimmed text that is sent to the
                                            // database. DEP1 is parsed from the file text; a
                                            // non-numeric value throws FormatException here,
                                            // outside any try.
                                            Variables.cClientMaster[sClientCode[nFi].Trim()].DEP1 = System.Convert.ToDouble(sArray[(int)_columnid[1]].ToString());
                                            Variables.cClientMaster[sClientCode[nFi].Trim()].DEP2 = System.Convert.ToDouble(sDep2Value[nFi]);
                                            Variables.cClientMaster[sClientCode[nFi].Trim()].DEP3 = System.Convert.ToDouble(sDep3Value[nFi]);
                                            Variables.cClientMaster[sClientCode[nFi].Trim()].DEP4 = System.Convert.ToDouble(sDep4Value[nFi]);
                                            Variables.cClientMaster[sClientCode[nFi].Trim()].DEP5 = System.Convert.ToDouble(sDep5Value[nFi]);
                                        }

                                        nFi++;
                                    }
                                }
                            }
                            if (nFi != 0)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add("parbCode", OracleDbType.Varchar2, ParameterDirection.Input).Value = sClientCode;
                                // Five Decimal parameters take the amounts as strings, including
                                // "0" for any DEP column the header leaves out.
                                cmd.Parameters.Add("parvdep1", OracleDbType.Decimal, ParameterDirection.Input).Value = sDep1Value;
                                cmd.Parameters.Add("parvdep2", OracleDbType.Decimal, ParameterDirection.Input).Value = sDep2Value;
                                cmd.Parameters.Add("parvdep3", OracleDbType.Decimal, ParameterDirection.Input).Value = sDep3Value;
                                cmd.Parameters.Add("parvdep4", OracleDbType.Decimal, ParameterDirection.Input).Value = sDep4Value;
                                cmd.Parameters.Add("parvdep5", OracleDbType.Decimal, ParameterDirection.Input).Value = sDep5Value;
                                sSql = "begin RMSC_GETUPDATETEMPMAPING(:parbCode,:parvdep1,:parvdep2,:parvdep3,:parvdep4,:parvdep5); end;";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    if (cmd.ArrayBindCount > 0)
                                    {

                                        _NoOfRecord = (int)cmd.ExecuteNonQuery();

                                    }
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }
                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);
                        }
                        #endregion
                        break;
                    #endregion
                    #region CUSTOMMAPPING FILE IMPORT
                    // Mapping file of client to sub-branch, branch and region. Four named columns
                    // go to a stored procedure per row, and the delete flag truncates the mapping
                    // table.
                    case 35:
                        #region File Import
                        _sImportFileHeader = (string)sAppreader.GetValue("CUSTOMMAPPING", typeof(string));
                        _sImportFileDelimeter = ConfigurationManager.AppSettings["CUSTOMMAPPINGDEL"].ToString();
                        string _sCustomImportHeader = (string)sAppreader.GetValue("CUSTOMMAPPINGHEADER", typeof(string));
                        if (_sCustomImportHeader == "N")
                            _bRecordCheck = false;
                        if (_sCustomImportHeader == "Y")
                        {
                            _lNofRecInFile++;
                            _bRecordCheck = true;
                        }

                        sHeader = _sImportFileHeader.Split(',');

                        _iNofColInFile = 0;
                        for (short g = 0; g < sHeader.Length; g++)
                        {
                            if (sHeader[g].Length > 0)
                            {
                                // Four names are matched into slots 0 to 3: CODE, SUBBRANCH,
                                // BRANCH and REGION. A name absent from the header leaves its slot
                                // at an earlier value.
                                if (sHeader[g].Trim().ToUpper() == "CODE")
                                {
                                    _columnid[0] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "SUBBRANCH")
                                {
                                    _columnid[1] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "BRANCH")
                                {
                                    _columnid[2] = g;
                                }
                                else if (sHeader[g].Trim().ToUpper() == "REGION")
                                {
                                    _columnid[3] = g;
                                }

                            }
                        }


                        fInfo = new FileInfo(_sFileName);
                        while (_ltooffset + 1 < fInfo.Length)
                        {
                            List<string> list = (List<string>)ReadFile(_ltooffset, _sFileName);

                            string[] sClientCode = new string[_lNofRecInFile];
                            string[] sSubBranchValue = new string[_lNofRecInFile];
                            string[] sBranchValue = new string[_lNofRecInFile];
                            string[] sRegionValue = new string[_lNofRecInFile];

                            nFi = 0;
                            foreach (string crow in list)
                            {
                                if (_bRecordCheck == true)
                                {
                                    //Read first record and comment it.
                                    _bRecordCheck = false;
                                }
                                else
                                {
                                    sArray = crow.Split(_sImportFileDelimeter.ToCharArray());
                                    if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                                    {
                                        // Truncates the mapping table on the first data line of
                                        // the first chunk.
                                        sSql = "truncate table RMSC_RMSPARTYMST_MAPPING";
                                        try
                                        {
                                            cmd.CommandText = sSql; // Query for deleting the clients in the table
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (OracleException e)
                                        {
                                            LogWriter.WriteLog(this, e);

                                        }
                                        _bDelete = false;
                                    }

                                    //update progress bar in screen
                                    _lRecord++;
                                    _iProglong = (_lRecord * 100) / _lNofRecInFile;
                                    _iProgress = (int)_iProglong;
                                    if (_iProgress > _iPercent)
                                    {
                                        _iPercent = _iProgress;
                                        // create the event for progress bar
                                        omessges.iFileId = _iFileId;
                                        omessges.iProgress = _iProgress;
                                        omessges.sType = "Progress";
                                        OnevGnimport(omessges);
                                    }
                                    // A row needs a non-empty file column 0 and a non-empty column
                                    // at the slot mapped to CODE.
                                    if (sArray[0] != "" && sArray[(int)_columnid[0]].ToString() != String.Empty)
                                    {
                                        sClientCode[nFi] = sArray[(int)_columnid[0]].ToString();
                                        sSubBranchValue[nFi] = sArray[(int)_columnid[1]].ToString();
                                        sBranchValue[nFi] = sArray[(int)_columnid[2]].ToString();
                                        sRegionValue[nFi] = sArray[(int)_columnid[3]].ToString();


                                        nFi++;
                                    }
                                }
                            }
                            if (nFi != 0)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add("pCode", OracleDbType.Varchar2, ParameterDirection.Input).Value = sClientCode;
                                cmd.Parameters.Add("pSubBranch", OracleDbType.Varchar2, ParameterDirection.Input).Value = sSubBranchValue;
                                cmd.Parameters.Add("pBranch", OracleDbType.Varchar2, ParameterDirection.Input).Value = sBranchValue;
                                cmd.Parameters.Add("pRegion", OracleDbType.Varchar2, ParameterDirection.Input).Value = sRegionValue;

                                // Each array element becomes one procedure call with code,
                                // sub-branch, branch and region.
                                sSql = "begin RMSC_GETUPDATECUSTMAPING(:pCode,:pSubBranch,:pBranch,:pRegion); end;";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    if (cmd.ArrayBindCount > 0)
                                    {

                                        _NoOfRecord = (int)cmd.ExecuteNonQuery();

                                    }
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }
                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);
                        }
                        #endregion
                        break;
                    #endregion
                    #region CROSS MARGIN MAPPING IMPORT
                    // Cross-margin mapping from an Excel workbook. Only .xls and .xlsx files do
                    // anything here; any other extension leaves the case without an event. The
                    // arrays hold at most 300 mappings.
                    case 36:
                        nFi = 0;
                        _bRecordCheck = false;
                        string[] strFuturesymbol = new string[300];
                        string[] strDirsymbol = new string[300];
                        string[] strratiourl = new string[300];
                        string[] strRatiocol = new string[300];
                        string[] strpriority = new string[300];
                        // A fixed 300 takes the place of the line count, since a workbook is not
                        // counted, and serves as the progress divisor in this case.
                        _lNofRecInFile = 300;
                        if (Path.GetExtension(FileName).ToUpper() == ".XLS" || Path.GetExtension(FileName).ToUpper() == ".XLSX")
                        {
                            _bRecordCheck = true;
                            if (_bRecordCheck == true)
                            {
                                // With IsFirstRowAsColumnNames set, the next AsDataSet call turns
                                // each sheet's first row into column names instead of a data row.
                                excelReader.IsFirstRowAsColumnNames = true;
                            }
                            // The truncate runs before any sheet is read, so with the flag set the
                            // table is emptied even if the workbook yields no mappings.
                            if (_bDelete == true) // checking the clients wheather you wants to delete the clients
                            {
                                sSql = "TRUNCATE TABLE RMSC_CROSSMARGINMAPPING";
                                try
                                {
                                    cmd.CommandText = sSql; // Query for deleting the clients in the table
                                    cmd.ExecuteNonQuery();
                                }
                                catch (OracleException e)
                                {
                                    LogWriter.WriteLog(this, e);

                                }
                                _bDelete = false;
                            }
                            //update progress bar in screen
                            _lRecord++;
                            _iProglong = (_lRecord * 100) / _lNofRecInFile;
                            _iProgress = (int)_iProglong;
                            if (_iProgress > _iPercent)
                            {
                                _iPercent = _iProgress;
                                // create the event for progress bar
                                omessges.iFileId = _iFileId;
                                omessges.iProgress = _iProgress;
                                omessges.sType = "Progress";
                                OnevGnimport(omessges);
                            }
                            // result is replaced by this read, which is taken with the first-row
                            // setting above.
                            result = excelReader.AsDataSet();

                            try
                            {
                                short noo_des = 0;
                                // Every sheet except one named Correlated Indices stands for one
                                // future symbol. noo_des counts the sheets used and becomes the
                                // priority, so the first sheet included gets 0.
                                foreach (DataTable table in result.Tables)
                                {
                                    if (table.TableName != "Correlated Indices")
                                    {
                                        string symbol = string.Empty;
                                        foreach (DataRow rows in table.Rows)
                                        {
                                            if (rows[0].ToString() != "Symbol")
                                            {
                                                // A row whose first cell equals the sheet name
                                                // supplies the value stored as fratio for the rows
                                                // after it. Example: in sheet X, the rows (X, 0.5)
                                                // and then (Y, 0.8) give one mapping X, Y, 0.8, 0.5
                                                // with priority 0.
                                                if (rows[0].ToString() == table.TableName)
                                                {
                                                    symbol = rows[1].ToString();
                                                }
                                                else
                                                {
                                                    strFuturesymbol[nFi] = table.TableName;
                                                    strDirsymbol[nFi] = rows[0].ToString();
                                                    strratiourl[nFi] = rows[1].ToString();
                                                    strRatiocol[nFi] = symbol;
                                                    strpriority[nFi] = noo_des.ToString();
                                                    nFi++;
                                                }
                                            }
                                        }
                                        noo_des++;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An error while walking the sheets, such as a 301st mapping, is
                                // logged; the mappings gathered before it are still inserted
                                // below.
                                LogWriter.Log(ex);
                            }
                            if (nFi != 0)
                            {
                                cmd.Parameters.Add("pFsysmbol", OracleDbType.Varchar2, ParameterDirection.Input).Value = strFuturesymbol;
                                cmd.Parameters.Add("pDsymbol", OracleDbType.Varchar2, ParameterDirection.Input).Value = strDirsymbol;
                                cmd.Parameters.Add("pratio", OracleDbType.Varchar2, ParameterDirection.Input).Value = strratiourl;
                                cmd.Parameters.Add("pfratio", OracleDbType.Varchar2, ParameterDirection.Input).Value = strRatiocol;
                                cmd.Parameters.Add("pfPriority", OracleDbType.Varchar2, ParameterDirection.Input).Value = strpriority;
                                // to_number converts the text ratios and priority in the database.
                                // An empty fratio, as when no sheet-name row came first, is null
                                // in Oracle and stays null.
                                sSql = "insert into rmsc_crossmarginmapping(Fsymbol,Dsymbol,ratio,fratio,Priority) values(:pFsysmbol,:pDsymbol,to_number(:pratio),to_number(:pfratio),to_number(:pfPriority))";
                                cmd.CommandText = sSql; // Query for Inserting values in the table
                                cmd.ArrayBindCount = nFi; // Query for bulk insert
                                try
                                {
                                    if (cmd.ArrayBindCount > 0)
                                    {

                                        _NoOfRecord = (int)cmd.ExecuteNonQuery();

                                    }
                                }
                                catch (OracleException e)
                                {
                                    _NoOfRecord = 0;
                                    LogWriter.WriteLog(this, e);
                                    omessges.iFileId = _iFileId;
                                    omessges.sErorMessgar = e.Message;
                                    omessges.sType = "Exception";
                                    OnevGnimport(omessges);
                                }
                            }

                            omessges.iFileId = _iFileId;
                            omessges.sCompleteMessage = _NoOfRecord + "  Records Imported sucessfully";
                            omessges.sType = "Complete";
                            omessges.bImported = true;
                            omessges.Nor = NoOfRecord;
                            OnevGnimport(omessges);
                        }
                        break;
                        #endregion
                }

                #region Releasing particular objects to avoid memory leak
                excelReader = null;
                result = null;
                #endregion
            }
            else
            {
                // Nor reports whatever count the instance still holds from an earlier import.
                omessges.iFileId = _iFileId;
                omessges.sErorMessgar = "File FileName not exits";
                omessges.sType = "Error";
                omessges.sErorMessgar = "File FileName not exits";
                omessges.Nor = NoOfRecord;
                OnevGnimport(omessges);
            }


            // This is written after both branches, so it also appears when the file was absent.
            RMS.Logs.LogWriter.UpdateStatusMessage(_sFileName + " Imported Sucessfully ");

            cnn.Dispose();
            cmd.Dispose();

        }

        /// <summary>
        /// Reads lines from the byte after nReadByte. Each byte becomes one char, so multi-byte
        /// encodings are not decoded. CR is dropped and LF ends a line, as does the end of the file.
        /// It returns after every 65000 lines and sets _ltooffset to the offset of the last byte
        /// consumed.
        /// </summary>
        public object ReadFile(long nReadByte, string sFileName)
        {

            List<string> list = null;
            list = new List<string>();
            bool _bFileRead;
            string sLine = null;
            int _iData;
            try
            {
                // FileShare.ReadWrite lets this open succeed while ImportFilearray still holds its
                // own read stream on the same file. Each call opens and closes a new stream.
                FileStream objFileStream = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                //Set the file pointer just after the last byte already read
                objFileStream.Seek(nReadByte + 1, SeekOrigin.Begin);

                // Example: for the six-byte file "ab\r\ncd" and nReadByte -1, reading starts at
                // byte 0. a, b, CR and LF take offsets 0 to 3 and add "ab"; c and d take 4 and 5;
                // the end of the file adds "cd". _ltooffset is left at 5, so the caller's test 5 +
                // 1 < 6 ends its loop.
                _bFileRead = true;
                //Read the contents of the file into a string
                while (_bFileRead)
                {
                    // ReadByte returns the next byte as 0 to 255, or -1 at the end. nReadByte goes
                    // up once for each byte consumed, so it always names the last byte taken.
                    _iData = objFileStream.ReadByte();
                    if (_iData == -1)
                    {
                        // At end of file, text after the final LF is the last line, and the
                        // offset stays at the file's last byte, so the read ends there.
                        _bFileRead = false;
                        if (sLine != null) list.Add(sLine);
                        break;
                    }
                    else if (_iData == 13)
                    {
                        //skip carriage return
                        nReadByte = nReadByte + 1;
                        // A CR anywhere in a line is dropped, not only one before LF: "a\rb\n"
                        // gives "ab".
                        continue;
                    }
                    else if (_iData == 10)
                    {
                        // An empty line is added as an empty string.
                        list.Add(sLine ?? "");
                        sLine = null;
                        nReadByte = nReadByte + 1;

                        // The count is checked only after a line ends, so a chunk always stops on
                        // a line boundary and the next call starts on a new line. Example: after
                        // 65000 lines, _ltooffset is the offset of the 65000th LF.
                        if (list.Count % 65000 == 0)
                        {
                            objFileStream.Close();
                            _ltooffset = nReadByte;
                            return list;
                        }
                        continue;

                    }
                    nReadByte = nReadByte + 1;
                    sLine = sLine + (char)_iData;
                }

                objFileStream.Close();

            }
            catch (Exception ex)
            {
                // An I/O error is logged, and the lines read so far are returned together with the
                // offset reached.
                LogWriter.WriteLog(this, ex);
            }
            _ltooffset = nReadByte;
            return list;

        }
        /// <summary>
        /// Looks the code up in the map filled by the constructor and returns an unknown code
        /// unchanged. Example: with A mapped to X, "A" gives "X" and "Q" gives "Q". The default
        /// comparer is exact and case-sensitive, so "a" does not match A.
        /// </summary>
        public string GetSgment(string seg)
        {
            string value;
            if (dc.TryGetValue(seg, out value))
            {
                return value;
            }
            else
            {
                return seg;
            }
        }

        #endregion
    }
}
