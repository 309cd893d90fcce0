/*
 * Turns trade inquiry responses for the NSEFO, NSECM and NSECD segments into comma-separated trade
 * lines, and checks the registry licence that supplies the member id used to filter trades. A
 * response string is split on '^' into one system-info piece and the trade pieces. Each trade
 * piece is passed to the parser class for its segment, which builds a formatted Trade line.
 * Results go to shared state in Variables: the per-segment record counters in noofrecs and, when
 * WriteFile is set, appended daily text and dump files. The lic class sets Variables.MemberId only
 * when the licence is valid, and the NSEFO and NSECD parsers keep only records whose member field
 * matches that value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using RMS;
using RMS.Global;
using RMS.Logs;
using RMS.Notis;
using RMS.Reports;
using RMS.Trades;

namespace RMS.Notis
{

    /// <summary>
    /// Parses one caret-separated inquiry response for one segment, adding its record count to the
    /// shared counters and writing its trades to disk.
    /// </summary>
    public class TradeInquiryResponsePacket
    {
        public SystemInfoResponse sysinfoResData;
        public List<Trades> ArrayOfTrades;

        /// <summary>
        /// A piece that splits into exactly six comma fields is treated as system info, and any
        /// other piece as a trade. For example "a,b,c,d,9,2^t1^t2" gives one system-info piece and
        /// two trades. The trade branch checks the whole response, not the current piece, so a
        /// response that is only the system-info piece, or whose second piece is empty, produces no
        /// trades.
        /// </summary>
        public TradeInquiryResponsePacket(string str,string seg)
        {
            string[] stringarr = str.Split('^');
            List<string> tradeList = new List<string>();
            List<string> tradingList=new List<string>();
            for (int i = 0; i < stringarr.Length; i++)
            {
                if (stringarr[i].Split(',').Length == 6)
                {
                    sysinfoResData = new SystemInfoResponse(stringarr[i]);
                    // A segment that has no entry in noofrecs gets no count added; entries are not
                    // created here.
                    if(Variables.noofrecs.ContainsKey(seg))  // update no of records count for particular segment
                    {
                        // Counts accumulate across responses. For example, 100 already stored plus
                        // a response reporting 50 leaves 150.
                        Variables.noofrecs[seg].nofrecs = Variables.noofrecs[seg].nofrecs + sysinfoResData.noOfRec;
                    }
                }
                else
                {
                    if (stringarr.Length > 1 && stringarr[1] != "")
                    {
                        if (seg == "NSEFO")
                        {
                            // Trade stays null when the member id does not match or parsing fails,
                            // and null + "\r\n" is just "\r\n", so such records still add a line
                            // to both lists.
                            Trades t = new Trades(stringarr[i]);
                            if (Variables.WriteFile)
                            {

                                tradeList.Add(t.Trade + "\r\n");
                                NSEFOTrade NSEFOTrade = new NSEFOTrade(t.Trade);
                                // The raw piece is added in the same step as the formatted line,
                                // so the .txt and .dmp files stay aligned line for line.
                                tradingList.Add(stringarr[i] + "\r\n");
                            }
                           
                        }

                        else if (seg == "NSECM")
                        {
                            // Unlike the other two segments, the NSECM parser does not filter by
                            // member id.
                            Tradescm ct = new Tradescm(stringarr[i]);
                            if (Variables.WriteFile)
                            {
                                tradeList.Add(ct.Trade + "\r\n");
                                NSEEQTrade NSEEQTrade = new NSEEQTrade(ct.Trade);

                                tradingList.Add(stringarr[i] + "\r\n");
                            }
                           
                        }
                        else if (seg == "NSECD")
                        {
                            Tradescd cd = new Tradescd(stringarr[i]);
                            if (Variables.WriteFile)
                            {
                                tradeList.Add(cd.Trade + "\r\n");
                                NSECDTrade NSEEQTrade = new NSECDTrade(cd.Trade);
                                tradingList.Add(stringarr[i] + "\r\n");

                            }
                          
                        }
                    }
                }
            }
            // Both lists are filled only inside the WriteFile checks and always together, so this
            // is true only when at least one trade piece was handled with WriteFile on.
            if(tradingList.Count>0 && tradeList.Count>0)
            {
                if (seg == "NSEFO")
                {
                    if (Variables.WriteFile == true)
                    {
                        // The file name takes today's date as ddMMyyyy, so each calendar day gets
                        // a new file pair. The paths are relative to the working directory, and
                        // File.AppendAllLines creates a missing file but throws if the Trades or
                        // dmp folder does not exist.
                        File.AppendAllLines(@"Trades\TradeFo_" + DateTime.Now.ToString("ddMMyyyy") + ".txt", tradeList.ToArray());
                        // The .dmp file receives the raw response pieces, next to the formatted
                        // lines written to the .txt file just above.
                        File.AppendAllLines(@"dmp\TradeFo_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp", tradingList.ToArray());

                    }
                        
                       
                }
                else if (seg == "NSECM")
                {
                    if (Variables.WriteFile == true)
                    {
                        File.AppendAllLines(@"Trades\TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".txt", tradeList.ToArray());
                        File.AppendAllLines(@"dmp\TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp", tradingList.ToArray());
                    }
                   
                }
                else if (seg == "NSECD")
                {
                    if (Variables.WriteFile == true)
                    {
                        File.AppendAllLines(@"Trades\TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".txt", tradeList.ToArray());
                        File.AppendAllLines(@"dmp\TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp", tradingList.ToArray());
                    }
                      
                }
            }           
        }
    }
    /// <summary>
    /// Holds the six-field system-info piece of an inquiry response; noOfRec feeds the per-segment
    /// record counters.
    /// </summary>
    public class SystemInfoResponse
    {
        private string _mktSts;     //Market status
        private string _currTrdDate;  //Current Trade Date
        private Int64 _maxSeqNo;     // Max Sequence Number
        private int _noOfRec;  // No of Records
        //private place for extra values
        public string sfill1 { get; set; }
        public string sfill2 { get; set; }     //not used

        #region Constructot

        /// <summary>
        /// The input needs at least six comma fields, otherwise indexing throws an
        /// IndexOutOfRangeException. An empty sequence or count field becomes 0, so "a,b,c,d,,25"
        /// gives maxSeqNo 0 and noOfRec 25. A non-numeric value throws a FormatException.
        /// </summary>
        public SystemInfoResponse(string Str)
        {
            // String splited based on comma seperator
            string[] s = Str.Split(',');
            _mktSts = s[0];
            _currTrdDate = s[1];
            sfill1 = s[2];
            sfill1 = s[3];
            if (s[4] == null || s[4] == "")
            {
                _maxSeqNo = 0;
            }
            else
            {
                _maxSeqNo = Convert.ToInt64(s[4]);
            }
            if (s[5] == null || s[5] == "")
            {
                _noOfRec = 0;
            }
            else
            {
                _noOfRec = Convert.ToInt32(s[5]);
            }
        }

        #endregion

        #region gettersetter

        public string mktSts
        {
            get { return _mktSts; }
            set { _mktSts = value; }
        }

        public string currTrdDate
        {
            get { return _currTrdDate; }
            set { _currTrdDate = value; }
        }


        public Int64 maxSeqNo
        {
            get { return _maxSeqNo; }
            set { _maxSeqNo = value; }
        }

        public int noOfRec
        {
            get { return _noOfRec; }
            set { _noOfRec = value; }
        }

        #endregion

    }
    /// <summary>
    /// Formats one NSEFO trade record into a fixed-order comma line, kept only for the licensed
    /// member.
    /// </summary>
    public class Trades
    {
        CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// A null or empty input leaves seqNo at 0 and Trade null. The record needs at least 29
        /// fields (index 28). Any exception is logged under NSEFO with the raw input; Trade then
        /// stays null, though seqNo may already be set from field 0.
        /// </summary>
        public Trades(string str)
        {
            if (str != null && str != "" && str != string.Empty)
            {
                try
                {
                    string[] s = str.Split(',');
                    seqNo = Convert.ToInt64(s[0]);
                    // Records belonging to another member leave Trade null; the caller still adds
                    // a blank line for them.
                    if (s[22].Trim() == Variables.MemberId.Trim())
                    {
                        StringBuilder stb = new StringBuilder();
                        stb.Append(s[2].PadRight(8, ' ') + ",");//5
                        stb.Append("11" + ",");//20
                        stb.Append(s[25] + ",");//200
                        stb.Append(s[23].PadRight(10, ' ') + ",");//2
                        stb.Append(Variables.jiffy(s[26], "ddMMMyyyy").ToUpper() + ",");//23
                        // A value of "-1" in field 27 writes ten blanks. Any other value is
                        // divided by 100, so 1850000 becomes 18500, padded left to 10 characters.
                        if (s[27] == "-1")
                            stb.Append("".PadLeft(10, ' ') + ",");
                        else
                            stb.Append((Convert.ToDouble(s[27]) / 100).ToString().PadLeft(10, ' ') + ",");//7

                        // "XX" is removed, so "XX" becomes two spaces after padding, while a value
                        // such as "CE" passes through unchanged.
                        stb.Append(s[28].Replace("XX", "").PadLeft(2, ' ') + ",");//5
                        stb.Append("".PadRight(25, ' ') + ",");//51
                        stb.Append(s[18].PadRight(2, ' ') + ",");//5
                        stb.Append("RL" + " ,");//512
                        stb.Append(s[1].PadRight(2, ' ') + ",");//52
                        stb.Append(s[10].PadLeft(5, ' '));
                        stb.Append("," + s[9].PadRight(3, ' ') + ",");//54
                        stb.Append(s[7] + ",");//5
                        stb.Append(s[5].PadRight(9) + ",");//55//20
                        // Field 6 is divided by 100 and shown with two decimals, so 123450 becomes
                        // "1234.50", right-aligned in 12 characters.
                        stb.Append((Convert.ToDouble(s[6]) / 100).ToString("0.00").PadLeft(12, ' ') + ",");//6
                        stb.Append(s[11] + ",");//5
                        stb.Append(s[12].PadRight(10, ' ') + ",");//8
                        stb.Append(s[13].PadRight(12, ' ') + ",");//9
                        stb.Append("OPEN" + " ,");//7
                        stb.Append("UNCOVER" + ",");//10
                        // The same time field s[3] is written twice, filling two adjacent columns
                        // with one value.
                        stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(s[8].PadRight(16, ' ') + ",");//16
                        stb.Append(s[22].PadRight(5, ' ') + ",");//5
                        stb.Append(Variables.jiffy(s[17], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(s[20]);//50
                        Trade = stb.ToString();
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(str + "\r\n" + ex.Message, "NSEFO"); ;
                }
            }
        }
        public Int64 seqNo { get; set; }

        public string Trade { get; set; }

    }
    /// <summary>
    /// Same column layout as the NSEFO parser, with scaling for NSECD values: divisions by
    /// 10,000,000, 11-character widths and four decimals.
    /// </summary>
    public class Tradescd
    {
        CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Needs at least 29 fields. Failures are logged under NSECD, leaving Trade null.
        /// </summary>
        public Tradescd(string str)
        {
            if (str != null && str != "" && str != string.Empty)
            {
                try
                {
                    string[] s = str.Split(',');
                    seqNo = Convert.ToInt64(s[0]);
                    if (s[22].Trim() == Variables.MemberId.Trim())
                    {
                        StringBuilder stb = new StringBuilder();
                        stb.Append(s[2].PadRight(8, ' ') + ",");//5
                        stb.Append("11" + ",");//20
                        stb.Append(s[25] + ",");//200
                        stb.Append(s[23].PadRight(10, ' ') + ",");//2
                        stb.Append(Variables.jiffy(s[26], "ddMMMyyyy").ToUpper() + ",");//23
                        // For example, 825000000 / 10000000 gives 82.5. A "-1" writes eleven
                        // blanks instead.
                        if (s[27] == "-1")
                            stb.Append("".PadLeft(11, ' ') + ",");
                        else
                            stb.Append((Convert.ToDouble(s[27]) / 10000000).ToString().PadLeft(11, ' ') + ",");//7
                        // Here "XX" becomes two spaces rather than being removed, which keeps the
                        // field two characters wide.
                        stb.Append(s[28].Replace("XX", "  ") + ",");//5
                        stb.Append("".PadRight(25, ' ') + ",");//51
                        stb.Append(s[18].PadRight(2, ' ') + ",");//5
                        stb.Append("RL" + " ,");//512
                        stb.Append(s[1].PadRight(2, ' ') + ",");//52
                        stb.Append(s[10] + ",");
                        stb.Append(s[9].PadRight(3, ' ') + ",");//54
                        stb.Append(s[7] + ",");//5
                        stb.Append(s[5].PadRight(9) + ",");//55//20
                        // Four decimals here, so 825000000 becomes "82.5000", padded to 11
                        // characters.
                        stb.Append((Convert.ToDouble(s[6]) / 10000000).ToString("0.0000").PadLeft(11, ' ') + ",");//6
                        stb.Append(s[11] + ",");//5
                        stb.Append(s[12].PadRight(10, ' ') + ",");//8
                        stb.Append(s[13].PadRight(12, ' ') + ",");//9
                        stb.Append("OPEN" + " ,");//7
                        stb.Append("UNCOVER" + ",");//10
                        stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(s[8].PadRight(16, ' ') + ",");//16
                        stb.Append(s[22].PadRight(5, ' ') + ",");//5
                        stb.Append(Variables.jiffy(s[17], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                        stb.Append(s[20]);//50
                        Trade = stb.ToString();
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(str + "\r\n" + ex.Message, "NSECD");
                }
            }
        }

        public Int64 seqNo { get; set; }

        public string Trade { get; set; }
    }

    /// <summary>
    /// Formats one NSECM trade record into a comma line for every record, with symbol details taken
    /// from the shared symbol table where the token is known.
    /// </summary>
    public class Tradescm
    {
        CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
        public Tradescm(string str)
        {
            if (str != null && str != "" && str != string.Empty)
            {
                try
                {
                    // Parse or index failures are caught and logged under NSECM, leaving Trade
                    // null.
                    string[] s = str.Split(',');
                    seqNo = Convert.ToInt64(s[0]);
                    StringBuilder stb = new StringBuilder();
                    // Field 2 must be at least 16 characters. Characters 8 to 15 are taken and
                    // leading zeros stripped, so "ABCDEFGH00012345" gives "12345", padded to 16.
                    stb.Append(s[2].Substring(8, 8).TrimStart('0').PadRight(16, ' ') + ",");//5
                    stb.Append("11" + ",");//20
                    // Field 4 is read as the integer token key into Variables.nseeq. When the
                    // token is missing, fields 26 and 27 and a blank name are used instead, so the
                    // record then needs at least 28 fields.
                    if (Variables.nseeq.ContainsKey(Convert.ToInt32(s[4])))
                    {
                        stb.Append(Variables.nseeq[Convert.ToInt32(s[4])].Symbol.PadRight(10, ' ') + ",");//200
                        stb.Append(Variables.nseeq[Convert.ToInt32(s[4])].Series.PadRight(2, ' ') + ",");//2
                        stb.Append(Variables.nseeq[Convert.ToInt32(s[4])].NAME.PadRight(25, ' ') + ",");//331
                    }
                    else
                    {
                        stb.Append(s[26] + ",");//200
                        stb.Append(s[27].PadRight(2, ' ') + ",");//2
                        stb.Append("".PadRight(25, ' ') + ",");//331
                    }
                    stb.Append("0".PadRight(2, ' ') + ",");//5
                    stb.Append(s[18].PadRight(2, ' ') + ",");//5
                    // Field 18 is written twice, into two adjacent columns.
                    stb.Append(s[18].PadRight(2, ' ') + ",");//5
                    stb.Append(s[10].PadRight(5, ' '));
                    stb.Append("," + s[9].PadRight(3, ' ') + ",");//54
                    stb.Append(s[7] + ",");//5
                    stb.Append(s[5].PadRight(9, ' ') + ",");//55//20
                    stb.Append((Convert.ToDouble(s[6]) / 100).ToString("0.00").PadLeft(12, ' ') + ",");//6
                    stb.Append(s[11] + ",");//5
                    stb.Append(s[12].PadRight(10, ' ') + ",");//8
                    stb.Append(s[13].PadRight(12, ' ') + ",");//9
                    stb.Append("N" + ",");//7
                    // A single append writes two columns, "0   " and "7 ".
                    stb.Append("0".PadRight(4, ' ') + "," + "7" + " ,");//10//5
                    stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                    stb.Append(Variables.tradetime(s[3], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");//25
                    stb.Append(s[8].PadRight(16, ' ') + ",");//16
                    stb.Append("Nil".PadRight(5, ' ') + ",");//5

                    stb.Append(Variables.jiffy(s[17], "dd MMM yyyy HH:mm:ss").ToUpper() + ",");

                    // NumberStyles.Float accepts an exponent, so "1.5E3" is written as 1500.
                    stb.Append(decimal.Parse(s[23], System.Globalization.NumberStyles.Float).ToString());

                    Trade = stb.ToString();
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(str + "\r\n" + ex.Message, "NSECM");
                }
            }
        }

        public Int64 seqNo { get; set; }

        public string Trade { get; set; }
    }

    /// <summary>
    /// Shape of an inquiry reply: a status, a message code and a data part carrying a message id
    /// and the tradesInquiry string.
    /// </summary>
    public class TradeInqueryResponse
    {
        public string status { get; set; }
        public InqueryResponse messages { get; set; }
        public InqueryData data { get; set; }
    }
    public class InqueryResponse
    {
        public string code { get; set; }


    }

    public class InqueryData
    {
        public string msgId { get; set; }
        public string tradesInquiry { get; set; }



    }
    /// <summary>
    /// One NSECM symbol master entry, found in Variables.nseeq by token when NSECM trades are
    /// formatted.
    /// </summary>
    public class Nsecmsymbol
    {
        public int token { get; set; }
        public string Symbol { get; set; }
        public string Series { get; set; }
        public string NAME { get; set; }
        public string Isincode { get; set; }

    }
    /// <summary>
    /// Per-segment counter kept in Variables.noofrecs; nofrecs grows as system-info pieces arrive.
    /// </summary>
    public class segmentrecs
    {
        /// <summary>
        /// lastreq always starts at 0, whatever count is passed in.
        /// </summary>
        public segmentrecs(Int64 nor)
        {
            this.nofrecs = nor;
            this.lastreq=0;
        }
        public Int64 nofrecs { get; set; }
        public Int64 lastreq { get; set; }
    }
    /// <summary>
    /// Reads the licence number and encrypted licence from the registry. The decrypted licence must
    /// be "memberid,dd-MMM-yyyy"; a valid one sets Variables.MemberId and IsValid. Missing,
    /// malformed or near-expiry licences open the update form.
    /// </summary>
    public class lic
    {
        private bool _IsValid;
        private string Validity, licno, licence;
        private string UncruptedString;
        private string[] TokniseString = new string[4];
        CultureInfo Provider = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Runs the check once, and whenever the update form is shown, checks again once through
        /// getlic. That gives at most two form displays from the constructor.
        /// </summary>
        public lic()
        {
            try
            {
                // A missing LICNO value makes ToString throw; the catch turns it into an empty
                // string, which leads to the update form below.
                licno = Variables.GetRegistryValue(Variables.baseRegistryKey, "LICNO").ToString().ToUpper();
            }
            catch (Exception ex)
            {
                licno = string.Empty;
            }
            try
            {
                // A null registry value passes the empty-string test below but skips decryption.
                // ValidateDate then receives a null Validity, throws, and the catch shows the
                // form.
                licence = (string)Variables.GetRegistryValue(Variables.baseRegistryKey, "LICENCE");
            }
            catch (Exception ex)
            {
                licence = string.Empty;
                MessageBox.Show(" INCORRECT  lICENCE" + ex.Message);
            }
            if (licno != "N" && licno != string.Empty && licence != string.Empty)
            {
                try
                {
                    if (licence != null && licence.Length > 5)
                    {
                        TokniseString = Variables.Decrypt(licence).Split(',');
                        // Anything other than exactly two comma fields marks the licence invalid.
                        if (TokniseString.Length == 2)
                        {
                            Validity = TokniseString[1];
                            if (!checkvalidity())
                            {
                                IsValid = false;
                            }
                            else
                            {
                                // MemberId is set only on this path, so the member filters in the
                                // trade parsers depend on a valid licence.
                                Variables.MemberId = TokniseString[0];
                                IsValid = true;
                            }

                        }
                        else
                        {
                            IsValid = false;
                        }
                    }
                    // This also runs after an expired result: ValidateDate returns -1, so the form
                    // appears. A date due today or tomorrow gives 0 days, because the remaining
                    // hours truncate, so the form also appears then.
                    if (ValidateDate(Validity) < 2)
                    {
                        frmUpdateLic f = new frmUpdateLic(licno);
                        f.ShowDialog();
                        getlic();
                    }
                }
                catch (Exception ex)
                {
                    frmUpdateLic f = new frmUpdateLic(licno);
                    f.ShowDialog();
                    getlic();
                }
            }
            else
            {
                frmUpdateLic f = new frmUpdateLic(licno);
                f.ShowDialog();
                getlic();

            }
        }
        /// <summary>
        /// Repeats the constructor's registry read and check, but only shows the update form
        /// without rechecking, so it does not loop.
        /// </summary>
        public void getlic()
        {
            try
            {
                licno = Variables.GetRegistryValue(Variables.baseRegistryKey, "LICNO").ToString().ToUpper();
            }
            catch (Exception ex)
            {
                licno = string.Empty;
            }
            try
            {
                licence = (string)Variables.GetRegistryValue(Variables.baseRegistryKey, "LICENCE");
            }
            catch (Exception ex)
            {
                licence = string.Empty;
                MessageBox.Show(" INCORRECT  lICENCE" + ex.Message);
            }
            if (licno != "N" && licno != string.Empty && licence != string.Empty)
            {
                try
                {
                    if (licence != null && licence.Length > 5)
                    {
                        TokniseString = Variables.Decrypt(licence).Split(',');
                        if (TokniseString.Length == 2)
                        {
                            Validity = TokniseString[1];
                            if (!checkvalidity())
                            {
                                IsValid = false;
                            }
                            else
                            {
                                Variables.MemberId = TokniseString[0];
                                IsValid = true;
                            }

                        }
                        else
                        {
                            IsValid = false;
                        }
                    }
                    if (ValidateDate(Validity) < 2)
                    {
                        frmUpdateLic f = new frmUpdateLic(licno);
                        f.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    frmUpdateLic f = new frmUpdateLic(licno);
                    f.ShowDialog();
                }
            }
            else
            {
                frmUpdateLic f = new frmUpdateLic(licno);
                f.ShowDialog();
            }
        }
        /// <summary>
        /// The setter skips the assignment when the value is unchanged; either way the stored value
        /// ends up equal to value.
        /// </summary>
        public Boolean IsValid
        {
            get { return _IsValid; }
            set
            {
                if (_IsValid == value)
                    return;
                _IsValid = value;
            }
        }
        /// <summary>
        /// The date is parsed with the invariant culture, for example "15-Mar-2030". As a side
        /// effect the result is stored in Variables.Validity. The method returns whole days from
        /// now, truncated, or -1 for a past date. A badly formatted or null date throws to the
        /// caller's catch.
        /// </summary>
        int ValidateDate(string date)
        {
            Variables.Validity = DateTime.ParseExact(date, "dd-MMM-yyyy", Provider);
            if (Variables.Validity >= DateTime.Now.Date)
                return Variables.Validity.Subtract(DateTime.Now).Days;
            else
                return -1;

        }
        /// <summary>
        /// ValidateDate runs before the "01-JAN-2000" comparison, so a malformed date throws before
        /// any message is shown. Results from 1 to 10 days warn but still pass, and 0 days passes
        /// without a warning.
        /// </summary>
        Boolean checkvalidity()
        {
            int LicDays = ValidateDate(Validity);
            // This exact date string is rejected with the not-activated message instead of the
            // expiry message.
            if (Validity == "01-JAN-2000")
            {
                MessageBox.Show("NOTIS NOT ACTIVATED ON THIS LICENCE");
                return false;
            }

            else if (LicDays < 0)
            {
                MessageBox.Show("Validity Expire Please Contact Vendor for Validity");
                return false;
            }
            else if (LicDays <= 10 && LicDays > 0)
            {
                MessageBox.Show("Your Validity will Expire after " + LicDays + " days. Please Contact Vendor for Validity");
                return true;
            }
            else
                return true;
        }
        /// <summary>
        /// Writes the licence string currently held back to LICENCE under the base registry key.
        /// </summary>
        void SetRegistrySetting()
        {
            Variables.UpdateRegistry(Variables.baseRegistryKey, "LICENCE", licence);
        }
    }
}
