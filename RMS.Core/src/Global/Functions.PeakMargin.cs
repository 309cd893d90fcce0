/*
 * Runs the peak margin calculation once per configured segment by handing each one to a
 * one-argument overload of the same name. When the clearing map clg is loaded, the EQ, FO and CD
 * segments of the three exchanges are grouped. Each group is then calculated only once, under a
 * single segment name chosen from that group's clearing entry. A local list tracks which mapped
 * names have already been handled. Each calculation sits in its own try/catch, so a failure is
 * logged and the loop goes on to the next segment.
 */
using System;
using System.Collections.Generic;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Takes no input and returns nothing; every input comes from static Variables, and the
        /// work is done through the string overload plus stopstart for some segments.
        /// </summary>
        public static void GetCalculatepeakmargin()
        {
            // The whole pass is skipped unless Debuginfo is exactly "N" or peakmarginrequired is
            // exactly "Y"; either one is enough, and both comparisons are case-sensitive.
            if (Variables.Debuginfo == "N" || Variables.peakmarginrequired == "Y")

            {
                // Holds the mapped segment name chosen for the current segment; it is reset to
                // empty after each segment, so a segment that matches nothing records an empty
                // entry and never the previous name.
                string CAP = string.Empty;
                // Mapped names already calculated in this run. The add happens after the
                // try/catch, so a name is recorded even when its calculation threw, and it is not
                // retried for later segments of the same group.
                List<string> CAPlist = new List<string>();
                foreach (RMS.Masters.SegmentInfo cSegment in Variables.cSegmentInfo.Values)
                {
                    // clg is tested once per segment; when it is null, the grouping and the
                    // CAPlist bookkeeping are skipped entirely.
                    if ((Variables.clg != null))
                    {
                        // Within a group, the clearing value decides the name passed on, not the
                        // segment being iterated. Example: segments NSEEQ then BSEEQ with
                        // clg["CAP"] = "ICCL". At NSEEQ the code calculates "BSEEQ" and lists it.
                        // At BSEEQ the ICCL branch sees "BSEEQ" already listed, the other two
                        // branches fail, and no second calculation runs.
                        if (((cSegment.Segment == "MCXEQ") || (cSegment.Segment == "BSEEQ") || (cSegment.Segment == "NSEEQ")) && Variables.clg.ContainsKey("CAP"))
                        {
                            // NSCCL maps to the NSE name, ICCL to the BSE name and MSEI to the MCX
                            // name. A clearing value outside these three means no calculation for
                            // any segment in the group, and the fallback else below is not taken
                            // either.
                            if ((Variables.clg.ContainsKey("CAP")) && ((Variables.clg["CAP"] == "NSCCL") && (!CAPlist.Contains("NSEEQ"))))
                            {
                                CAP = "NSEEQ";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("NSE EQ");
                                    // Passes the mapped name rather than cSegment.Segment, so the
                                    // calculation may run for a segment other than the one being
                                    // iterated.
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("NSE EQ finish");
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }
                            }

                            else if ((Variables.clg.ContainsKey("CAP")) && ((Variables.clg["CAP"] == "ICCL") && (!CAPlist.Contains("BSEEQ"))))
                            {
                                CAP = "BSEEQ";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("bSE EQ");
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("bSE EQ finish");
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }

                            }
                            else if ((Variables.clg.ContainsKey("CAP")) && ((Variables.clg["CAP"] == "MSEI") && (!CAPlist.Contains("MCXEQ"))))
                            {
                                CAP = "MCXEQ";

                                try
                                {
                                    GetCalculatepeakmargin(CAP);
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }
                            }
                        }
                        else if (((cSegment.Segment == "MCXFO") || (cSegment.Segment == "BSEFO") || (cSegment.Segment == "NSEFO")) && Variables.clg.ContainsKey("FO"))
                        {
                            // Same mapping as for the "CAP" key, applied to the FO segments
                            // through the "FO" entry.
                            if ((Variables.clg.ContainsKey("FO")) && ((Variables.clg["FO"] == "NSCCL") && (!CAPlist.Contains("NSEFO"))))
                            {
                                CAP = "NSEFO";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("nSE fo ");
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("nSE fofinish");
                                    // In the FO group stopstart follows only the NSEFO
                                    // calculation, and it is skipped if that calculation throws.
                                    stopstart();
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }

                            }
                            else if ((Variables.clg.ContainsKey("FO")) && ((Variables.clg["FO"] == "ICCL") && (!CAPlist.Contains("BSEFO"))))
                            {
                                CAP = "BSEFO";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("BSE fo");
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("bSE fo finish");
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }

                            }
                            else if ((Variables.clg.ContainsKey("FO")) && ((Variables.clg["FO"] == "MSEI") && (!CAPlist.Contains("MCXFO"))))
                            {
                                CAP = "MCXFO";

                                try
                                {
                                    GetCalculatepeakmargin(CAP);

                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }
                            }
                        }

                        else if (((cSegment.Segment == "MCXCD") || (cSegment.Segment == "BSECD") || (cSegment.Segment == "NSECD")) && Variables.clg.ContainsKey("CD"))
                        {
                            // Same mapping again for the currency segments through the "CD" entry.
                            if ((Variables.clg.ContainsKey("CD")) && ((Variables.clg["CD"] == "NSCCL") && (!CAPlist.Contains("NSECD"))))
                            {
                                {
                                    CAP = "NSECD";
                                    try
                                    {
                                        RMS.Logs.LogWriter.WriteLog("NSE cd ");
                                        GetCalculatepeakmargin(CAP);
                                        RMS.Logs.LogWriter.WriteLog("NSE cd finish");
                                    }
                                    catch (Exception ex)
                                    {
                                        RMS.Logs.LogWriter.Log(ex);
                                    }
                                }

                            }
                            else if ((Variables.clg.ContainsKey("CD")) && ((Variables.clg["CD"] == "ICCL") && (!CAPlist.Contains("BSECD"))))
                            {
                                CAP = "BSECD";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("NSE cd ");
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("NSE cd  finish");
                                    // In the CD group stopstart follows only the BSECD
                                    // calculation, and only when that calculation did not throw.
                                    stopstart();
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }

                            }
                            else if ((Variables.clg.ContainsKey("CD")) && ((Variables.clg["CD"] == "MSEI") && (!CAPlist.Contains("MCXCD"))))
                            {
                                CAP = "MCXCD";
                                try
                                {
                                    RMS.Logs.LogWriter.WriteLog("mcxcd cd ");
                                    GetCalculatepeakmargin(CAP);
                                    RMS.Logs.LogWriter.WriteLog("mcxcd cd finish");
                                }
                                catch (Exception ex)
                                {
                                    RMS.Logs.LogWriter.Log(ex);
                                }
                            }

                        }
                        else
                        {
                            // Reached for segments outside the three groups, or for a grouped
                            // segment whose key is missing from clg.
                            try
                            {
                                RMS.Logs.LogWriter.WriteLog(cSegment.Segment + "  ");
                                // Here stopstart runs before the calculation, unlike the FO and CD
                                // branches, where it runs after.
                                stopstart();
                                GetCalculatepeakmargin(cSegment.Segment);
                                RMS.Logs.LogWriter.WriteLog(cSegment.Segment + "   finish");
                            }
                            catch (Exception ex)
                            {
                                RMS.Logs.LogWriter.Log(ex);
                            }
                        }

                        // CAP is still empty when no branch matched, when the group was already
                        // covered, or when the fallback path ran. The list can therefore gain
                        // empty entries, which never equal any mapped name.
                        CAPlist.Add(CAP);
                        CAP = string.Empty;
                    }
                    else
                    {
                        // With no clearing map, each segment is calculated under its own name,
                        // with no deduplication and no call to stopstart.
                        try
                        {
                            RMS.Logs.LogWriter.WriteLog(cSegment.Segment + "  ");
                            GetCalculatepeakmargin(cSegment.Segment);
                            RMS.Logs.LogWriter.WriteLog(cSegment.Segment + "  finish");
                        }
                        catch (Exception ex)
                        {
                            RMS.Logs.LogWriter.Log(ex);
                        }
                    }

                }
            }
        }
    }
}
