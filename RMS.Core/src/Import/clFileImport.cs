/*
 * Holds the settings for importing a delimited file into a database, and maps each SEGMENTDEPOSIT
 * setting entry to the SEGMENTS entry at the same position. The constructor builds that map.
 * Properties carry the file name, delimiter, header flag, delete-first flag, connection string and
 * file id. A static helper counts the lines in a file, and a protected method raises the import
 * event.
 */
using System;
using System.Configuration;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using Newtonsoft.Json;

namespace RMS.Import
{
    public partial class clFileImport
    {
         public event ImportEventHandler evFileimport;
        string _sFileName;
        string _exchange;
        string _sConStr;
        int _iFileId;
        char _cDelimiter;
        bool _bRecordCheck;
        bool _bDelete;
        Int64 _lNofRecInFile;
        Int64 _lRecord;
        Int32 _iPercent;
        int _NoofRecord;
        float _iProglong;
        int _iProgress;
        Int64 _ltooffset;
        DateTime _dDate;

        Dictionary<string, string> dc;

        CultureInfo provider = CultureInfo.InvariantCulture;
        short[] _columnid = new short[25];

        public clFileImport()
        {
            _dDate = new DateTime(1980, 1, 1, 0, 0, 0);
            dc = new Dictionary<string, string>();
            // Both settings are comma-separated lists paired by position, so "A,B" with "X,Y"
            // gives A→X and B→Y. A missing setting makes ToString throw NullReferenceException.
            string[] seg = System.Configuration.ConfigurationManager.AppSettings["SEGMENTDEPOSIT"].ToString().Split(',');
            string[] exch = System.Configuration.ConfigurationManager.AppSettings["SEGMENTS"].ToString().Split(',');
            // The loop runs over the SEGMENTS count. A shorter SEGMENTDEPOSIT list throws
            // IndexOutOfRangeException, and a repeated SEGMENTDEPOSIT entry makes Add throw
            // ArgumentException.
            for (int i = 0;i < exch.Length; i++)
            {
                dc.Add(seg[i],exch[i]);
            }
        }

        protected virtual void OnevImportfile(evImportEventArgs e)
        {
            // With no subscribers the event field is null, so the check skips raising it.
            if (evFileimport != null)
                evFileimport(this, e);
        }
        public int NoofRecord
        {
            get { return _NoofRecord; }
            set
            {
                if (_NoofRecord == value) return;
                _NoofRecord = value;
            }
            
        }
        public string FileName
        {
            get { return _sFileName; }
            set 
            { 
                _sFileName = value;
            }
        }
       
        public string exchange
        {
            get { return _exchange; }
            set 
            {
                if (_exchange == value) return;
                _exchange = value;
            }
        }

        public char Delimeter
        {
            get { return _cDelimiter; }
            set { _cDelimiter = value; }
        }
        public bool DeleteBeforImport
        {
            get { return _bDelete; }
            set { _bDelete = value; }
        }
        public String ConnectionString
        {
            get { return _sConStr; }
            set { _sConStr = value; }
        }
        
        public Boolean HeaderRecord
        {
            get { return _bRecordCheck; }
            set { _bRecordCheck = value; }
        }
        public int FileId
        {
            get { return _iFileId; }
            set { _iFileId = value; }
        }
          
        /// <summary>
        /// Reads to the end and counts every line, header included. An empty file gives 0, and a
        /// last line with no trailing newline still counts.
        /// </summary>
        static Int64 CountrecordInFile(string f)
        {
            Int64 c = 0;
            using (StreamReader reader = new StreamReader(f))
            {
                while (reader.ReadLine() != null)
                {
                    c++;
                }
            }
            return c;
        }
    }
}
