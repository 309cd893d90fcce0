/*
 * Turns exchange position XML files into tilde-separated position records, and reads large text
 * files in line batches that can resume from a byte offset. Getpos and GetposNSECD walk portfolio,
 * ecPort/ccPort and np elements and build one record string per np node. ReadFile keeps its resume
 * point in the shared _ltooffset field, which it sets on every exit. A caller feeds each call's
 * stored offset into the next call to continue where the last batch stopped. GetSgment maps a
 * segment code through a dictionary lookup and falls back to the code itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Net.Security;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml;
using RMS.Logs;
using System.Xml.Serialization;
using Oracle.ManagedDataAccess.Client;
using System.Globalization;
using Microsoft.Win32;


namespace RMS
{
    namespace Import
    {

        // ** File Import
        public partial class clFileImport
        {
            /// <summary>
            /// Builds one record per np node:
            /// date~instrument~symbol~expiry~strike~optionType~net~0~0~account~account~firm~clientFlag.
            /// Returns null when the file does not exist, and an empty list when it has no
            /// portfolios.
            /// </summary>
            private List<string> Getpos(string Filename)
            {
                string sFilename = Filename;
                XmlDocument xDoc = new XmlDocument();
                // A null resolver keeps Load from fetching external DTDs or entities referenced by
                // the file.
                xDoc.XmlResolver = null;
                List<string> iPosList = null;
                string strhead;
                // A symbol in this list is coded as segment IDX; any other symbol is STK.
                List<string> IDX = "NIFTYCPSE,NIFTYIT,NIFTYPSE,DJIA,S&P500,BANKNIFTY,NIFTY,NIFTYINFRA,NIFTYMID50,FTSE100".Split(',').ToList();

                if (File.Exists(sFilename))
                {
                    xDoc.Load(sFilename);
                    iPosList = new List<string>();
                    // The file-level date must be eight digits (yyyyMMdd), or ParseExact throws.
                    // It is reformatted to dd-MMM-yyyy and heads every record from this file.
                    strhead = xDoc.SelectSingleNode("posFile/pointInTime/date").InnerText;
                    DateTime convertedDates = DateTime.ParseExact(strhead, "yyyyMMdd", CultureInfo.InvariantCulture);
                    strhead = convertedDates.ToString("dd-MMM-yyyy");

                    foreach (XmlNode xNode in xDoc.SelectNodes("posFile/pointInTime/portfolio"))
                    {
                        // SelectSingleNode returns null for a missing element, so a portfolio
                        // lacking firm, acctId or ecPort throws when InnerText or SelectNodes is
                        // called on it.
                        string strfirm = xNode.SelectSingleNode("firm").InnerText;
                        string strasai = xNode.SelectSingleNode("acctId").InnerText;
                        string strclient = string.Empty;
                        foreach (var stn in xNode.SelectSingleNode("ecPort").SelectNodes("ccPort"))
                        {
                            foreach (XmlNode posbook in ((XmlNode)(stn)).SelectNodes("np"))
                            {
                                string fileStream = string.Empty;
                                string stracc = string.Empty;
                                // A PROPRIETARY account is booked under the firm with client flag
                                // 2. Any other acctId is its own account with flag 1.
                                if (strasai == "PROPRIETARY")
                                {
                                    stracc = strfirm;
                                    strclient = "2";
                                }
                                else
                                {
                                    stracc = strasai;
                                    strclient = "1";
                                }
                                string Symbol = posbook.SelectSingleNode("pfCode").InnerText;
                                string strSeg = "STK";
                                string StrtyInst = "";
                                string strStrik = "0";
                                string strOpType = "FX";
                                if (IDX.Contains(Symbol))
                                {
                                    strSeg = "IDX";
                                }
                                // Options (pfType OOP) take PE when o is P and CE for any other o,
                                // and read the strike from k. For example, an index symbol with
                                // o=P gives OPTIDX~...~PE. Everything else becomes FUTSTK or
                                // FUTIDX with strike 0 and type FX.
                                if (posbook.SelectSingleNode("pfType").InnerText == "OOP")
                                {
                                    if (posbook.SelectSingleNode("o").InnerText == "P")
                                    {
                                        strOpType = "PE";
                                    }
                                    else
                                    {
                                        strOpType = "CE";
                                    }
                                    StrtyInst = "OPT" + strSeg;
                                    strStrik = posbook.SelectSingleNode("k").InnerText;
                                }
                                else
                                {
                                    strOpType = "FX";
                                    StrtyInst = "FUT" + strSeg;
                                }

                                // The expiry in pe must also be yyyyMMdd. Net quantity is copied
                                // as raw text, and the account appears twice.
                                fileStream = strhead + "~" + StrtyInst + "~" + Symbol + "~" + DateTime.ParseExact(posbook.SelectSingleNode("pe").InnerText, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy") + "~" + strStrik + "~" + strOpType + "~" + posbook.SelectSingleNode("net").InnerText + "~0~0~" + stracc + "~" + stracc + "~" + strfirm + "~" + strclient;
                                iPosList.Add(fileStream);
                            }
                        }
                    }




                }
                return iPosList;
            }

            /// <summary>
            /// Same record layout as Getpos, but every symbol is in segment CUR, so instruments are
            /// OPTCUR or FUTCUR. No index check is made, and the expiry format depends on the
            /// current date.
            /// </summary>
            private List<string> GetposNSECD(string Filename)
            {
                string sFilename = Filename;
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                List<string> iPosList = null;
                string strhead;

                if (File.Exists(sFilename))
                {
                    xDoc.Load(sFilename);
                    iPosList = new List<string>();
                    strhead = xDoc.SelectSingleNode("posFile/pointInTime/date").InnerText;
                    DateTime convertedDates = DateTime.ParseExact(strhead, "yyyyMMdd", CultureInfo.InvariantCulture);
                    strhead = convertedDates.ToString("dd-MMM-yyyy");

                    foreach (XmlNode xNode in xDoc.SelectNodes("posFile/pointInTime/portfolio"))
                    {
                        string strfirm = xNode.SelectSingleNode("firm").InnerText;
                        string strasai = xNode.SelectSingleNode("acctId").InnerText;
                        string strclient = string.Empty;
                        foreach (var stn in xNode.SelectSingleNode("ecPort").SelectNodes("ccPort"))
                        {
                            foreach (XmlNode posbook in ((XmlNode)(stn)).SelectNodes("np"))
                            {
                                string fileStream = string.Empty;
                                string stracc = string.Empty;
                                if (strasai == "PROPRIETARY")
                                {
                                    stracc = strfirm;
                                    strclient = "2";
                                }
                                else
                                {
                                    stracc = strasai;
                                    strclient = "1";
                                }
                                string Symbol = posbook.SelectSingleNode("pfCode").InnerText;
                                string strSeg = "CUR";
                                string StrtyInst = "";
                                string strStrik = "0";
                                string strOpType = "FX";
                                if (posbook.SelectSingleNode("pfType").InnerText == "OOP")
                                {
                                    if (posbook.SelectSingleNode("o").InnerText == "P")
                                    {
                                        strOpType = "PE";
                                    }
                                    else
                                    {
                                        strOpType = "CE";
                                    }
                                    StrtyInst = "OPT" + strSeg;
                                    strStrik = posbook.SelectSingleNode("k").InnerText;
                                }
                                else
                                {
                                    strOpType = "FX";
                                    StrtyInst = "FUT" + strSeg;
                                }
                                string Expday = posbook.SelectSingleNode("pe").InnerText;
                                // Before a fixed cutoff date, pe is read as year and month only.
                                // Appending "01" makes it yyyyMMdd, so a pe of 201807 becomes
                                // 01-Jul-2018. From the cutoff on, pe must be a full yyyyMMdd.
                                if(DateTime.Now.Date < DateTime.ParseExact("20180903", "yyyyMMdd", CultureInfo.InvariantCulture).Date)
                                {
                                    Expday = DateTime.ParseExact(posbook.SelectSingleNode("pe").InnerText+"01", "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy");
                                    fileStream = strhead + "~" + StrtyInst + "~" + Symbol + "~" + Expday + "~" + strStrik + "~" + strOpType + "~" + posbook.SelectSingleNode("net").InnerText + "~0~0~" + stracc + "~" + stracc + "~" + strfirm + "~" + strclient;
                                }
                                else
                                {
                                    Expday = DateTime.ParseExact(Expday, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy");
                                    fileStream = strhead + "~" + StrtyInst + "~" + Symbol + "~" + Expday + "~" + strStrik + "~" + strOpType + "~" + posbook.SelectSingleNode("net").InnerText + "~0~0~" + stracc + "~" + stracc + "~" + strfirm + "~" + strclient;
                                }
                                iPosList.Add(fileStream);
                            }
                        }
                    }
                }
                return iPosList;
            }



            /// <summary>
            /// Reads up to 65000 lines per call, starting one byte after nReadByte. nReadByte is
            /// the position of the last byte consumed, so a caller starting at byte 0 passes -1.
            /// The result is a List&lt;string&gt; returned as object.
            /// </summary>
            public object ReadFile(long nReadByte, string sFileName)
            {
                List<string> lStream = null;
                lStream = new List<string>();
                bool bStatus;
                string sTempString = null;
                int nBytes;
                long No = 0;

                try
                {


                    FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    // For example, a call with 99 reads "AB\r\n" from bytes 100–103 and ends that
                    // line with nReadByte at 103. The next call then seeks to 104.
                    fs.Seek(nReadByte+1, SeekOrigin.Begin);
                    bStatus = true;
                    // No holds the offset of the last complete line end. At end of file the offset
                    // rewinds to it, so a trailing line without LF is discarded and reread on the
                    // next call.
                    No = nReadByte;
                    while (bStatus)
                    {
                        nBytes = fs.ReadByte();
                        if (nBytes == -1)
                        {
                            bStatus = false;
                            nReadByte =No;
                        }

                        else
                        {
                            switch (nBytes)
                            {
                                // A CR is counted in the offset but not added to the text, so CRLF
                                // and LF endings give the same lines.
                                case 13:
                                    nReadByte++;
                                    break;
                                case 10:
                                    // An empty line adds null, because sTempString is reset to
                                    // null rather than to an empty string.
                                    lStream.Add(sTempString);
                                    sTempString = null;
                                    nReadByte++;
                                    No = nReadByte;
                                    // The batch returns each time the list reaches a multiple of
                                    // 65000 lines. _ltooffset then marks where the next call must
                                    // resume.
                                    if (lStream.Count % 65000 == 0)
                                    {
                                        fs.Close();
                                        _ltooffset = nReadByte;
                                        return (lStream);
                                    }                                    
                                    break;
                                default:
                                    nReadByte++;
                                    // Each byte becomes one char with the same code value, so
                                    // multi-byte characters are not combined.
                                    sTempString += Convert.ToChar(nBytes);
                                    break;
                            }
                        }
                    }
                    fs.Close();
                }
                catch (Exception ex)
                {
                    // On any exception the error is logged, and the lines read so far are
                    // returned. _ltooffset is set to the offset reached at that point.
                    LogWriter.WriteLog(this, ex);
                }
                _ltooffset = nReadByte;
                return (lStream);
            }


            /// <summary>
            /// Returns the value found for seg by the TryGetValue lookup, or seg itself when no
            /// entry exists.
            /// </summary>
            public string GetSgment(string seg)
            {
                string val;
                if(dc.TryGetValue(seg, out val))
                {
                    return val;
                }
                    return  seg; 

            }
        }
    }
}
