/*
 * Watches one trade file per exchange segment and imports only the bytes added since the last run,
 * then refreshes that segment's risk files and alerts. A size-change event from the clf helper
 * walks the global Variables.objtrade1 list. For each instance with the matching file id that is
 * not already busy, it points that instance's clTradeImport at the file from the FileImported
 * offset and runs the import on a background task, followed by updaterpft. When the importer
 * raises bytereades, TradeCount records the offset reached and the segment's trade count, and
 * restofprocess runs margin, exchange-alert and position-limit work gated by global flags.
 * ThreadRunning is the shared busy flag. The static UpdateDayRpf loads downloaded risk files under
 * a lock, using ZipFileinFile to map an archive to the name stored inside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RMS.Global;
using RMS.Logs;
using RMS.Trades;

namespace RMS.Import
{
    /// <summary>
    /// One instance tracks one trade file, picked by FileId; the constructor creates its importer
    /// and size helper and wires both to this instance's handlers.
    /// </summary>
    public class clTradeImportMaster1
    {
        /// <summary>
        /// File id that selects the segment in updaterpft, restofprocess and TradeCount: 1 NSEEQ, 2
        /// BSEEQ, 3 NSEFO, 4 BSEFO, 5 NSECD, 6 MCXEQ, 7 MCXFO, 8 MCX, 9 NCDEX, 10 MCXCD, 11 BSECD,
        /// 10001 DGCX, 10002 BSECOM, 10003 NSECOM; any other value maps to no segment.
        /// </summary>
        private int _iFileId;
        private Boolean _cRefresh;
        /// <summary>
        /// Backing field of ThreadRunning; _clf1_onfilechanged skips an instance while this is true
        /// instead of giving it a second import task.
        /// </summary>
        private Boolean _bTrun;
        private string _sFilename;
        /// <summary>
        /// Backing field of FileSize, a byte length.
        /// </summary>
        private long _lNORINFILE;
        /// <summary>
        /// Backing field of FileImported, the byte offset handed to the importer as its start
        /// point.
        /// </summary>
        private long _lNORIMPORTED;
        private string _sDescription;
        private long _Threadid;
        private Boolean _bReadLock;
        /// <summary>
        /// Trade count of this file's segment, refreshed by TradeCount and read by the MCX alert
        /// gate in restofprocess.
        /// </summary>
        private int _nNoOfTrade;
        private int _nNoOfClientNet;
        private int _nNoOfClientTrade;
        private string _Dbname;
        private string _dbPassword;
        private string _dbUser;
        private clTradeImport _clt;
        private clfilesizechznged1 _clf1;
        private readonly object implock = new object();


        public event Statuschangehandle Statuschange;
        public event DoRestofworkhandler Dowork;
        /// <summary>
        /// Replaced with a new watcher on the file's directory whenever FilePath changes to a file
        /// that exists.
        /// </summary>
        public FileSystemWatcher fs;
       /// <summary>
       /// Per-instance gate for MCX exchange alerts in restofprocess: the first MCX pass with
       /// alerts enabled only sets it, and in this class it is set false only here in the
       /// constructor.
       /// </summary>
       Boolean generate;
        public clTradeImportMaster1()
        {
            _bReadLock = false;
            generate = false;
            // Each instance owns its importer; bytereades reports progress back to clt_bytereades,
            // which ignores events carrying another file id.
            cltrade = new clTradeImport();
            cltrade.bytereades += clt_bytereades;
            // The helper's onfilechanged starts imports; because the handler scans the global
            // list, one instance's event can start work on any registered instance with the
            // matching id.
            clf = new clfilesizechznged1();
            clf.onfilechanged += _clf1_onfilechanged;
        }


        /// <summary>
        /// Raises Dowork to subscribers; with no handler attached nothing happens.
        /// </summary>
        public virtual void OnDowork(evDorestwork e)
        {
            if (Dowork != null)
            {
                Dowork(this, e);
            }
        }

        /// <summary>
        /// Both callers in this class pass a freshly created evTradeimportEventArgs with no fields
        /// set, so the event signals a change and handlers read progress from properties such as
        /// FileImported, FileSize and NoOfTrade.
        /// </summary>
        public virtual void OnStatuschange(evTradeimportEventArgs e)
        {
            if (Statuschange != null)
            {
                Statuschange(this, e);
            }
        }

        /// <summary>
        /// Starts an import on every registered instance whose FileId matches the event and which
        /// is not marked running, then raises Statuschange once, whether or not any import started.
        /// </summary>
        private void _clf1_onfilechanged(object sender, evfilechangedEventArgs e)
        {
            try
            {
                // Variables.objtrade1 is shared global state; an instance not in that list never
                // gets an import from this path.
                foreach (clTradeImportMaster1 ct in RMS.Global.Variables.objtrade1)
                {
                    // A running instance is skipped, not queued; its next import still starts at
                    // its FileImported offset.
                    if ((ct.FileId == e.Fileid) && (ct.ThreadRunning == false))
                    {
                        // Stores the size reported by the helper; TradeCount can later raise it
                        // above the imported offset.
                        ct.FileSize = e.new_FileSize;

                        ct.cltrade.iFileId = ct.FileId;
                        ct.cltrade.Batch = RMS.Global.Variables.TradeBatch;
                        // The importer is given FileImported, the offset recorded by TradeCount,
                        // as its starting point; for example, after a bytereades event reported
                        // 4096 bytes the next run is given 4096.
                        ct.cltrade.lfromoffset = ct.FileImported;
                        ct.cltrade.sFileName = ct.FilePath;
                        ct.cltrade.dbUser = ct.dbUser;
                        ct.cltrade.Dbname = ct.Dbname;
                        ct.cltrade.dbPassword = ct.dbPassword;
                        // Marked busy before the task is queued, so a size event arriving while
                        // the task waits or runs skips this instance.
                        ct.ThreadRunning = true;
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // The reload through updaterpft runs only if the import returns
                                // without throwing.
                                ct.cltrade.importtradefile();

                                // Called on the handling instance rather than on ct, but
                                // updaterpft reads only global state and the static UpdateDayRpf,
                                // so only the file id passed affects the result.
                                updaterpft(ct.FileId);
                            }
                            catch (Exception ex)
                            {
                                // Errors from the import or the reload are logged and swallowed,
                                // so the task never ends faulted and nothing awaits it.
                                LogWriter.Log(ex);
                            }
                            finally
                            {
                                // This is cleared only after both the import and the file reload
                                // finish, or after either of them throws.
                                ct.ThreadRunning = false;
                            }
                        });
                    }
                }
                // Raised right after the tasks are queued, before any of them finishes, so
                // listeners see the new FileSize but not the outcome of the import.
                var e1 = new evTradeimportEventArgs();
                OnStatuschange(e1);
            }
            catch (Exception er)
            {
                // Failures while walking the list or configuring an importer are logged; tasks
                // already started keep running.
                LogWriter.Log(er);
            }
        }


        /// <summary>
        /// Handles progress from this instance's importer: records offset and trade count, runs the
        /// segment's follow-up work, then clears ThreadRunning, also after a failure.
        /// </summary>
        private void clt_bytereades(object sender, evTradeimpEventArgs e)
        {
            // Events for another file id are ignored entirely, including the ThreadRunning reset.
            if (FileId == e.iFileid)
            {
                try
                {
                    // Order matters: NoOfTrade must be current before restofprocess, whose MCX
                    // branch tests NoOfTrade > 0.
                    TradeCount(e);

                    restofprocess(e.iFileid);
                }
                catch (Exception et)
                {
                    LogWriter.Log(et);
                    ThreadRunning = false;
                }
                // This clears the busy flag independently of the import task's finally block, so
                // it can turn false before that task has returned.
                ThreadRunning = false;
            }
        }

        /// <summary>
        /// Reloads the day's risk files for the segment mapped from the file id; for NSEEQ it also
        /// computes exchange alerts and, in SMS batch mode, sends the batch. Nothing runs while
        /// peekmargin is set or when the segment's trade collection is null.
        /// </summary>
        private void updaterpft(int iFileid)
        {

            if (!Variables.peekmargin)
            {
                // Only the first matching branch runs; an id outside the mapping does nothing.
                if (iFileid == 1 && RMS.Global.Variables.cNSEEQTrade!=null)
                {
                    UpdateDayRpf("NSEEQ");
                    // Alerts need the segment's ExchangeAlert to be exactly "Y" and BODInprogress
                    // false; the peekmargin test repeats the outer one.
                    if (Variables.cSegmentInfo["NSEEQ"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NSEEQ", "EQ");


                    }

                    // Exact, case-sensitive match on "Y"; any other value skips the SMS batch.
                    if(Variables.SmsBatchmode== "Y")
                        Functions.SendsmsBatch("NSEEQ");
                   
                }
                else if (iFileid == 2 && RMS.Global.Variables.cBSEEQTrade!=null)
                {
                    // The remaining segments only reload risk files here; their alerts run in
                    // restofprocess.
                    UpdateDayRpf("BSEEQ");
                }
                else if (iFileid == 3 && RMS.Global.Variables.cNSEFOTrade!=null)
                {
                    UpdateDayRpf("NSEFO");
                }
                else if (iFileid == 4 && RMS.Global.Variables.cBSEFOTrade!=null)
                {
                    UpdateDayRpf("BSEFO");
                }
                else if (iFileid == 5 && RMS.Global.Variables.cNSECDTrade!=null)
                {
                    UpdateDayRpf("NSECD");
                }
                else if (iFileid == 6 && RMS.Global.Variables.cMCXEQTrade!=null)
                {
                    UpdateDayRpf("MCXEQ");
                }
                else if (iFileid == 7 && RMS.Global.Variables.cMCXFOTrade!=null)
                {
                    UpdateDayRpf("MCXFO");
                }
                else if (iFileid == 8 && RMS.Global.Variables.cMCXTrade!=null)
                {
                    UpdateDayRpf("MCX");
                }
                else if (iFileid == 9 && RMS.Global.Variables.cNCDEXTrade!=null)
                {
                    UpdateDayRpf("NCDEX");
                }
                else if (iFileid == 10 && RMS.Global.Variables.cMCXCDTrade!=null)
                {
                    UpdateDayRpf("MCXCD");
                }
                else if (iFileid == 11 && RMS.Global.Variables.cBSECDTrade!=null)
                {
                    UpdateDayRpf("BSECD");
                }
                else if (iFileid == 10001 && RMS.Global.Variables.cDGCXTrade!=null)
                {
                    UpdateDayRpf("DGCX");
                }
                else if (iFileid == 10002 && RMS.Global.Variables.cBSECOMTrade!=null)
                {
                    UpdateDayRpf("BSECOM");
                }
                else if (iFileid == 10003 && RMS.Global.Variables.cNSECOMTrade!=null)
                {
                    UpdateDayRpf("NSECOM");
                }
            }
        }
        /// <summary>
        /// Per-segment follow-up after import progress: runtime margin recalculation when para
        /// FOSPEED is "Y", exchange alerts when the segment's ExchangeAlert is "Y", position limits
        /// when PositionAlert is "Y", each skipped while BODInprogress or peekmargin is set. Equity
        /// segments pass "EQ" to the alert routine, the rest "FO".
        /// </summary>
        private void restofprocess(int iFileid)
        {
            if (!Variables.peekmargin)
            {
                // NSEEQ gets exchange alerts and the SMS batch only, with no margin recalculation
                // or position limits.
                if (iFileid == 1 && RMS.Global.Variables.cNSEEQTrade != null)
                {

                   
                    if (Variables.cSegmentInfo["NSEEQ"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NSEEQ", "EQ");


                    }
                    if (Variables.SmsBatchmode == "Y")
                        Functions.SendsmsBatch("NSEEQ");
                }
                else if (iFileid == 2 && RMS.Global.Variables.cBSEEQTrade != null)
                {
                    // BSEEQ alerts and its SMS batch run only in this method, not in updaterpft.
                    if (Variables.cSegmentInfo["BSEEQ"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("BSEEQ", "EQ");


                    }
                    if (Variables.SmsBatchmode == "Y")
                        Functions.SendsmsBatch("BSEEQ");
            }
                else if (iFileid == 3 && RMS.Global.Variables.cNSEFOTrade != null)
                {
                    // Margin recalculation follows the single global FOSPEED switch in para, not a
                    // per-segment setting.
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("NSEFO");

                    }

                    if (Variables.cSegmentInfo["NSEFO"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NSEFO", "FO");


                    }
                    
                    if (Variables.cSegmentInfo["NSEFO"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("NSEFO");

                    }
                    // The ban-script alert depends only on BANALERT, with no BODInprogress check.
                    if (Variables.para["BANALERT"] == "Y")
                    {
                        Functions.GenrateBanscripAlert();
                    }
                    
                }
                else if (iFileid == 4 && RMS.Global.Variables.cBSEFOTrade != null)
                {
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("BSEFO");

                    }

                    if (Variables.cSegmentInfo["BSEFO"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("BSEFO", "FO");


                    }
                    if (Variables.cSegmentInfo["BSEFO"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("BSEFO");

                    }
                }
                else if (iFileid == 5 && RMS.Global.Variables.cNSECDTrade != null)
                {
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("NSECD");

                    }

                    if (Variables.cSegmentInfo["NSECD"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NSECD", "FO");


                    }
                    if (Variables.cSegmentInfo["NSECD"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("NSECD");

                    }
                }
                else if (iFileid == 6 && RMS.Global.Variables.cMCXEQTrade != null)
                {
                    // MCXEQ is the one branch that also reloads risk files here, before its
                    // alerts, in addition to the reload in updaterpft.
                    UpdateDayRpf("MCXEQ");

                    if (Variables.cSegmentInfo["MCXEQ"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("MCXEQ", "EQ");


                    }
                    if (Variables.SmsBatchmode == "Y")
                        Functions.SendsmsBatch("MCXEQ");
                }
                else if (iFileid == 7 && RMS.Global.Variables.cMCXFOTrade != null)
                {
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("MCXFO");

                    }

                    if (Variables.cSegmentInfo["MCXFO"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("MCXFO", "FO");


                    }
                    if (Variables.cSegmentInfo["MCXFO"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("MCXFO");

                    }
                }
                else if (iFileid == 8 && RMS.Global.Variables.cMCXTrade != null)
                {
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("MCX");
                    }

                    if (Variables.cSegmentInfo["MCX"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        
                        // The first MCX pass with alerts enabled only arms the gate; later passes
                        // alert when at least one trade is loaded. Example: pass 1 sets generate
                        // true; pass 2 with NoOfTrade 12 calculates alerts; pass 3 with NoOfTrade
                        // 0 skips them.
                        if (generate && NoOfTrade > 0)
                            {
                                Functions.calculateExchangealerts("MCX", "FO");
                                
                            }
                        else
                        {
                            generate = true;
                        }

                    }
                    if (Variables.cSegmentInfo["MCX"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("MCX");

                    }
                }
                else if (iFileid == 9 && RMS.Global.Variables.cNCDEXTrade != null)
                {

                    // NCDEX has no margin recalculation; only exchange alerts and position limits
                    // run.
                    if (Variables.cSegmentInfo["NCDEX"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NCDEX", "FO");


                    }
                    if (Variables.cSegmentInfo["NCDEX"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("NCDEX");

                    }
                }
                else if (iFileid == 10 && RMS.Global.Variables.cMCXCDTrade != null)
                {

                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("MCXCD");

                    }

                    if (Variables.cSegmentInfo["MCXCD"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("MCXCD", "FO");


                    }
                    if (Variables.cSegmentInfo["MCXCD"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("MCXCD");

                    }
                }
                else if (iFileid == 11 && RMS.Global.Variables.cBSECDTrade != null)
                {
                    if (Variables.para["FOSPEED"] == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.RecalculateMarginruntime("BSECD");

                    }

                    if (Variables.cSegmentInfo["BSECD"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("BSECD", "FO");


                    }
                    if (Variables.cSegmentInfo["BSECD"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("BSECD");

                    }
                }
                else if (iFileid == 10001 && RMS.Global.Variables.cDGCXTrade != null)
                {
                    // DGCX, BSECOM and NSECOM, like NCDEX, skip margin recalculation.
                    if (Variables.cSegmentInfo["DGCX"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("DGCX", "FO");


                    }
                    if (Variables.cSegmentInfo["DGCX"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("DGCX");

                    }
                }
                else if (iFileid == 10002 && RMS.Global.Variables.cBSECOMTrade != null)
                {
                    if (Variables.cSegmentInfo["BSECOM"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("BSECOM", "FO");


                    }
                    if (Variables.cSegmentInfo["BSECOM"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("BSECOM");

                    }
                }
                else if (iFileid == 10003 && RMS.Global.Variables.cNSECOMTrade != null)
                {
                    if (Variables.cSegmentInfo["NSECOM"].ExchangeAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculateExchangealerts("NSECOM", "FO");


                    }
                    if (Variables.cSegmentInfo["NSECOM"].PositionAlert == "Y" && !Variables.BODInprogress && !Variables.peekmargin)
                    {
                        Functions.calculatepositionlimit("NSECOM");

                    }
                }
            }
        }
        #region  rpfmath
        /// <summary>
        /// Same id-to-segment mapping as updaterpft, but with no peekmargin check and no alert or
        /// SMS work; it only reloads risk files.
        /// </summary>
        private void updaterpf(int iFileid)
        {
            if (iFileid == 1 && RMS.Global.Variables.cNSEEQTrade != null)
            {
                UpdateDayRpf("NSEEQ");
            }
            else if (iFileid == 2 && RMS.Global.Variables.cBSEEQTrade != null)
            {
                UpdateDayRpf("BSEEQ");
            }
            else if (iFileid == 3 && RMS.Global.Variables.cNSEFOTrade != null)
            {
                UpdateDayRpf("NSEFO");
            }
            else if (iFileid == 4 && RMS.Global.Variables.cBSEFOTrade != null)
            {
                UpdateDayRpf("BSEFO");
            }
            else if (iFileid == 5 && RMS.Global.Variables.cNSECDTrade != null)
            {
                UpdateDayRpf("NSECD");
            }
            else if (iFileid == 6 && RMS.Global.Variables.cMCXEQTrade != null)
            {
                UpdateDayRpf("MCXEQ");
            }
            else if (iFileid == 7 && RMS.Global.Variables.cMCXFOTrade != null)
            {
                UpdateDayRpf("MCXFO");
            }
            else if (iFileid == 8 && RMS.Global.Variables.cMCXTrade != null)
            {
                UpdateDayRpf("MCX");
            }
            else if (iFileid == 9 && RMS.Global.Variables.cNCDEXTrade != null)
            {
                UpdateDayRpf("NCDEX");
            }
            else if (iFileid == 10 && RMS.Global.Variables.cMCXCDTrade != null)
            {
                UpdateDayRpf("MCXCD");
            }
            else if (iFileid == 11 && RMS.Global.Variables.cBSECDTrade != null)
            {
                UpdateDayRpf("BSECD");
            }
            else if (iFileid == 10001 && RMS.Global.Variables.cDGCXTrade != null)
            {
                UpdateDayRpf("DGCX");
            }
            else if (iFileid == 10002 && RMS.Global.Variables.cBSECOMTrade != null)
            {
                UpdateDayRpf("BSECOM");
            }
            else if (iFileid == 10003 && RMS.Global.Variables.cNSECOMTrade != null)
            {
                UpdateDayRpf("NSECOM");
            }
        }
        #endregion
        /// <summary>
        /// Updates this file's progress from a bytereades event and raises Statuschange; for a
        /// mismatched id nothing is updated but the event is still raised.
        /// </summary>
        private void TradeCount(evTradeimpEventArgs e)
        {

            if (FileId == e.iFileid)
            {

                // lbyteread becomes the start offset for the next import queued by
                // _clf1_onfilechanged.
                FileImported = e.lbyteread;
                // Keeps FileSize above the imported offset when the import ran past the last
                // reported size. Example: FileSize 1000 and lbyteread 1200 give FileSize 1201;
                // lbyteread 800 leaves 1000.
                if (FileSize < FileImported)
                {
                    FileSize = FileImported + 1;
                }

                // NoOfTrade is the count of the segment's global trade collection, not of this
                // batch; an unmapped id or a null collection gives 0.
                if (e.iFileid == 1 && RMS.Global.Variables.cNSEEQTrade != null)
                    NoOfTrade = RMS.Global.Variables.cNSEEQTrade.Count;
                else if (e.iFileid == 2 && RMS.Global.Variables.cBSEEQTrade != null)
                    NoOfTrade = RMS.Global.Variables.cBSEEQTrade.Count;
                else if (e.iFileid == 3 && RMS.Global.Variables.cNSEFOTrade != null)
                    NoOfTrade = RMS.Global.Variables.cNSEFOTrade.Count;
                else if (e.iFileid == 4 && RMS.Global.Variables.cBSEFOTrade != null)
                    NoOfTrade = RMS.Global.Variables.cBSEFOTrade.Count;
                else if (e.iFileid == 5 && RMS.Global.Variables.cNSECDTrade != null)
                    NoOfTrade = RMS.Global.Variables.cNSECDTrade.Count;
                else if (e.iFileid == 6 && RMS.Global.Variables.cMCXEQTrade != null)
                    NoOfTrade = RMS.Global.Variables.cMCXEQTrade.Count;
                else if (e.iFileid == 7 && RMS.Global.Variables.cMCXFOTrade != null)
                    NoOfTrade = RMS.Global.Variables.cMCXFOTrade.Count;
                else if (e.iFileid == 8 && RMS.Global.Variables.cMCXTrade != null)
                    NoOfTrade = RMS.Global.Variables.cMCXTrade.Count;
                else if (e.iFileid == 9 && RMS.Global.Variables.cNCDEXTrade != null)
                    NoOfTrade = RMS.Global.Variables.cNCDEXTrade.Count;
                else if (e.iFileid == 10 && RMS.Global.Variables.cMCXCDTrade != null)
                    NoOfTrade = RMS.Global.Variables.cMCXCDTrade.Count;
                else if (e.iFileid == 11 && RMS.Global.Variables.cBSECDTrade != null)
                    NoOfTrade = RMS.Global.Variables.cBSECDTrade.Count();
                else if (e.iFileid == 10001 && RMS.Global.Variables.cDGCXTrade != null)
                    NoOfTrade = RMS.Global.Variables.cDGCXTrade.Count;
                else if (e.iFileid == 10002 && RMS.Global.Variables.cBSECOMTrade != null)
                    NoOfTrade = RMS.Global.Variables.cBSECOMTrade.Count;
                else if (e.iFileid == 10003 && RMS.Global.Variables.cNSECOMTrade != null)
                    NoOfTrade = RMS.Global.Variables.cNSECOMTrade.Count;
                else
                    NoOfTrade = 0;

            }
            // Outside the id check, so every call raises the event.
            var e1 = new evTradeimportEventArgs();
            OnStatuschange(e1);
        }




        #region exporting
        /// <summary>
        /// Reads only an archive's header and returns the source path with its file name swapped
        /// for the name stored inside; it returns empty when the file is missing, empty, starts
        /// with EF BB, or carries no stored name. Nothing is extracted, so callers check that the
        /// returned path exists.
        /// </summary>
        private static string ZipFileinFile(string sSourceFile)
        {

            var sFileName = string.Empty;
            // Zero-filled 500-byte buffer; the ZIP path fills bytes 0 to 29 plus the name, the
            // other path bytes 0 to 201.
            byte[] bData = new byte[500];

            if (File.Exists(sSourceFile) == false)
                return string.Empty;
            var fi = new FileInfo(sSourceFile);
            // A zero-length file returns empty before any stream is opened.
            if (fi.Length <= 0)
                return string.Empty;
            Stream zipStream = File.Open(sSourceFile, FileMode.Open, FileAccess.Read);
            try
            {
                // The first two bytes choose how the rest is parsed.
                zipStream.Read(bData, 0, 2);

                // ZIP local file header signature "PK": the 16-bit name length sits at offset 26
                // of the 30-byte fixed header and the name follows at offset 30. Example: a length
                // of 12 takes bytes 30 to 41 as the name.
                if (bData[0] == 0x50 & bData[1] == 0x4B)
                {
                    var fileNameBuffer = new byte[2];
                    var iFilenameLength = 0;
                    // Fills the rest of the fixed header, bytes 2 to 29.
                    zipStream.Read(bData, 2, 28);
                    Buffer.BlockCopy(bData, 26, fileNameBuffer, 0, 2);
                    // BitConverter uses host byte order, which matches the field's little-endian
                    // layout on little-endian machines.
                    iFilenameLength = BitConverter.ToInt16(fileNameBuffer, 0);
                    zipStream.Read(bData, 30, iFilenameLength);
                    var aFileName = new byte[iFilenameLength];
                    Buffer.BlockCopy(bData, 30, aFileName, 0, iFilenameLength);
                    // Decoded as ASCII, so bytes above 0x7F become '?'.
                    sFileName = System.Text.Encoding.ASCII.GetString(aFileName);
                    zipStream.Flush();
                    zipStream.Close();
                }
                else if (bData[0] == 0xEF & bData[1] == 0xBB)
                {
                    // A file starting with EF BB, the UTF-8 byte-order mark, is treated as not an
                    // archive: it is closed, deleted, and empty is returned.
                    if (System.IO.File.Exists(sSourceFile))
                    {
                        zipStream.Flush();
                        zipStream.Close();
                        System.IO.File.Delete(sSourceFile);
                        sFileName = string.Empty;
                    }
                }
                else
                {
                    // Any other signature is parsed as a gzip header: the stored original name
                    // starts after the 10-byte fixed header and ends at the first zero byte.
                    zipStream.Read(bData, 2, 200);
                    // Example: name bytes at 10 to 16 and a zero at 17 give a 7-byte name, and
                    // setting i to the buffer length stops the scan. With no zero in the bytes
                    // read, the zeroed buffer ends the name at offset 202 at the latest; a zero at
                    // offset 10 gives an empty name.
                    for (int i = 10, loopTo = bData.Length - 1; i <= loopTo; i++)
                    {
                        if (bData[i] == 0x0)
                        {
                            byte[] aFileName = new byte[i - 10];
                            Buffer.BlockCopy(bData, 10, aFileName, 0, aFileName.Length);
                            sFileName = System.Text.Encoding.ASCII.GetString(aFileName);
                            i = bData.Length;
                        }
                    }
                    // Flag byte at offset 3: bit 0x08 marks that a name is stored, and without it
                    // the collected bytes are discarded. Example: flags 0x08 keep the name, flags
                    // 0x00 give empty.
                    if ((bData[3] & 0x08) == 0)
                        sFileName = string.Empty;
                    zipStream.Flush();
                    zipStream.Close();
                }



            }
            catch (Exception ex)
            {
                // Closes the stream before the exception goes back to the caller.
                zipStream.Close();
                throw ex;
            }
            // If no name was found, an empty string is returned.
            if (string.IsNullOrEmpty(sFileName))
                return string.Empty;
            // Replace swaps every occurrence of the archive's file name in the full path, folder
            // part included. Example: D:\f\a.zip holding a.csv gives D:\f\a.csv.
            return (sSourceFile.Replace(Path.GetFileName(sSourceFile), sFileName));
        }



        #endregion

        /// <summary>
        /// Static lock object, so every instance and thread shares one UpdateDayRpf pass at a time.
        /// </summary>
        private static readonly object rpfloc = new object();
        /// <summary>
        /// Loads downloaded risk files for one segment: each scheduled, downloaded, not yet
        /// refreshed entry of Variables.DnldFiles has its path resolved and is loaded as risk
        /// parameters (.SPN or .XML), as NSEEQ rates (.DAT) or as peak margin. Each loaded entry
        /// gets rRefresh set, so later calls skip it.
        /// </summary>
        public static void UpdateDayRpf(string Seg)
        {
            string name=string.Empty;
            try
            {
                lock (rpfloc)
                {
                    // Returns at once while BODInprogress is set or a pass is marked running;
                    // inside the lock the flag also turns away a nested call on the same thread,
                    // since lock is re-entrant.
                    if (Variables.BODInprogress || Variables.rpfschedulerstarted==true)
                        return;
                    if (Variables.rpfschedulerstarted == false)
                    {
                        Variables.rpfschedulerstarted = true;

                        // Picks entries with ScheduleTime at least 0 and below 99, DownLoad set,
                        // rRefresh false and exactly this segment; ToList fixes the set before the
                        // loop changes those flags.
                        var fData = Variables.DnldFiles.Where(x => x.ScheduleTime >= 0 && x.ScheduleTime < 99 && x.DownLoad && x.rRefresh==false && x.Segment==Seg).ToList();
                        foreach (var Fl in fData)
                        {
                            try
                            {
                               
                                // Case-insensitive test on the last three or two characters; a
                                // file name shorter than three characters makes Substring throw,
                                // and the per-file catch then logs it and disables the entry.
                                if (Fl.FileName.Substring(Fl.FileName.Length - 3, 3).ToUpper() == "ZIP" || Fl.FileName.Substring(Fl.FileName.Length - 2, 2).ToUpper() == "GZ")
                                {

                                    // ZipFileinFile can also delete a file that starts with EF BB
                                    // and return empty, which leads to the rRefresh = false branch
                                    // below.
                                    name = ZipFileinFile(Fl.DestFolder + Fl.FileName);
                                }
                                else
                                {
                                    // DestFolder is joined by plain concatenation, so it must end
                                    // with its separator.
                                    name = Fl.DestFolder + Fl.FileName;
                                }

                               

                                // An empty name, as from an archive with no stored name, leaves
                                // the entry unrefreshed so it is tried again on a later call.
                                if (name.ToUpper() != "" && Fl.rRefresh == false)
                                {
                                   // Both loading blocks skip NCDEX, so this method never marks an
                                   // NCDEX entry refreshed.
                                   if(Fl.Segment!= "NCDEX")
                                    {
                                        if (name.ToUpper().Contains(".SPN") || name.ToUpper().Contains(".XML"))
                                        {
                                            // Any of these markers, matched in upper case, sets
                                            // Updltpfromspan true for the load; for example
                                            // X.S.spn and X_FINAL.xml set it, X.I1.spn does not.
                                            if (name.ToUpper().Contains(".S.") ||
                                             name.ToUpper().Contains(".S_1.") || name.ToUpper().Contains("FINAL") ||
                                             name.ToUpper().Contains("-E.") ||
                                             name.ToUpper().Contains("-E.") || name.ToUpper().Contains(".PS."))
                                            {
                                                Variables.Updltpfromspan = true;
                                            }
                                            else
                                            {
                                                Variables.Updltpfromspan = false;
                                            }

                                            // A missing file changes nothing, so the entry is
                                            // retried on a later call.
                                            if (File.Exists(name) == true)
                                            {
                                                try
                                                {
                                                    
                                                        if (Fl.Segment == "DGCX")
                                                        {
                                                            Functions.LoadRiskParamFileDgcx(Fl.Segment, name);
                                                        }
                                                        else
                                                        {
                                                            Functions.LoadRiskParamFile(Fl.Segment, name);
                                                        }
                                                        // Set only when the load returns without throwing.
                                                        Fl.rRefresh = true;
                                                    
                                                  

                                                }
                                                catch (Exception)
                                                {
                                                    // A file that fails to load is deleted and its
                                                    // entry's DownLoad cleared, which keeps it out of
                                                    // the selection until DownLoad is set again
                                                    // elsewhere.
                                                    File.Delete(name);
                                                    Fl.DownLoad = false;
                                                    Fl.rRefresh = false;
                                                }
                                            }

                                            // Cleared after every .SPN or .XML entry, loaded or
                                            // not; continue then skips the rate and peak-margin
                                            // step below.
                                            Variables.Updltpfromspan = false;
                                           continue;
                                        }
                                    }
                                    if (Fl.Segment != "NCDEX")
                                    {

                                        // A .DAT file only updates rates for NSEEQ; a .DAT file
                                        // for another segment is left unrefreshed.
                                        if (File.Exists(name) == true && Path.GetExtension(name).ToUpper() == ".DAT")
                                        {
                                            if (Fl.Segment == "NSEEQ")
                                            {
                                                Functions.UpdateVarRate(Fl.Segment, name);
                                                Fl.rRefresh = true;
                                            }
                                         }
                                        else
                                        {
                                            // Every other case reaches LoadPeakMargin, including a
                                            // file that does not exist, and the entry is marked
                                            // refreshed if that call returns.
                                            Functions.LoadPeakMargin(Fl.Segment, name);
                                            Fl.rRefresh = true;
                                        }
                                    }
                                   
                                }
                                else
                                {
                                    // Resets the flag so the entry stays in the selection for the
                                    // next call.
                                    Fl.rRefresh = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWriter.Log(ex);
                                // Logs, clears the running flag and disables the entry, then the
                                // loop goes on to the next file.
                                Variables.rpfschedulerstarted = false;
                                Fl.DownLoad = false;
                                Fl.rRefresh = false;
                            }

                        }
                        // Cleared after the loop so the next call, for any segment, can run a
                        // pass.
                        Variables.rpfschedulerstarted = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Also cleared on failures outside the per-file catch, so one failure cannot block
                // later passes.
                Variables.rpfschedulerstarted = false;
                LogWriter.Log(ex);
            }



        }
        #region propertydeclarion



        /// <summary>
        /// Database name copied into the importer before each import; this setter, like most below,
        /// ignores an unchanged value and raises no notification.
        /// </summary>
        public string Dbname
        {
            get => _Dbname;
            set
            {
                if (_Dbname == value)
                    return;
                _Dbname = value;
            }
        }

        public string dbPassword
        {
            get => _dbPassword;
            set
            {
                if (_dbPassword == value)
                    return;
                _dbPassword = value;
            }
        }

        /// <summary>
        /// Size-change helper; assigning a new one does not subscribe _clf1_onfilechanged to it.
        /// </summary>
        public clfilesizechznged1 clf
        {
            get => _clf1;

            set => _clf1=value;
           
        }
       

        /// <summary>
        /// Importer configured and run by _clf1_onfilechanged; an assigned replacement is not
        /// subscribed to bytereades.
        /// </summary>
        public clTradeImport cltrade
        {
            get => _clt;
            set => _clt = value;
        }
        public string dbUser
        {
            get => _dbUser;
            set
            {
                if (_dbUser == value)
                    return;
                _dbUser = value;
            }
        }
        public int NoOfClientNet
        {
            get => _nNoOfClientNet;
            set
            {
                if (_nNoOfClientNet == value)
                    return;
                _nNoOfClientNet = value;
            }
        }
        public int NoOfClientTrade
        {
            get => _nNoOfClientTrade;
            set
            {
                if (_nNoOfClientTrade == value)
                    return;
                _nNoOfClientTrade = value;
            }
        }

        /// <summary>
        /// Written by TradeCount; the MCX branch of restofprocess alerts only when this is above 0.
        /// </summary>
        public int NoOfTrade
        {
            get => _nNoOfTrade;

            set
            {
                if (_nNoOfTrade == value)
                    return;
                _nNoOfTrade = value;
            }
        }

        public Boolean ReadLock
        {
            get => _bReadLock;

            set
            {
                if (_bReadLock == value)
                    return;

                _bReadLock = value;
            }
        }
        public long Threadid
        {
            get => _Threadid;

            set
            {
                if (_Threadid == value)
                    return;
                _Threadid = value;
            }
        }
        /// <summary>
        /// Busy flag: set by _clf1_onfilechanged before queuing an import, cleared in that task's
        /// finally block and in clt_bytereades.
        /// </summary>
        public Boolean ThreadRunning
        {
            get => _bTrun;

            set
            {
                if (_bTrun == value)
                    return;

                _bTrun = value;
            }
        }

        /// <summary>
        /// Matched against event file ids to route size changes and importer progress to this
        /// instance.
        /// </summary>
        public int FileId
        {
            get => _iFileId;

            set
            {
                if (_iFileId == value)
                    return;

                _iFileId = value;
            }
        }
        public Boolean Refresh
        {
            get => _cRefresh;

            set
            {
                if (_cRefresh == value)
                    return;

                _cRefresh = value;
            }
        }
        /// <summary>
        /// Path of the trade file handed to the importer; on change, when the file exists, fs is
        /// replaced with a new FileSystemWatcher on its directory.
        /// </summary>
        public string FilePath
        {
            get => _sFilename;

            set
            {
                try
                {
                    if (_sFilename == value)
                        return;

                    _sFilename = value;
                    if (File.Exists(_sFilename))
                    {
                        fs = new FileSystemWatcher(Path.GetDirectoryName(_sFilename));

                    }

                }
                catch (Exception ex)
                {
                    // Errors such as an invalid directory are logged; the new path is kept because
                    // it is stored before the watcher is created.
                    LogWriter.Log(ex);
                }
            }
        }
        /// <summary>
        /// Size of trade file.
        /// </summary>
        public long FileSize
        {

            // Written from the helper's reported size and raised by TradeCount when an import
            // passes it.
            get => _lNORINFILE;


            set
            {
                if (_lNORINFILE == value)
                    return;

                _lNORINFILE = value;
            }
        }
        
        /// <summary>
        /// To get how many byte of trade file processed till now.
        /// </summary>

        public long FileImported
        {

            // Read by _clf1_onfilechanged as the importer's start offset and written by TradeCount
            // from each bytereades event.
            get => _lNORIMPORTED;

            set
            {
                if (_lNORIMPORTED == value)
                    return;

                _lNORIMPORTED = value;
            }
        }

        public string Description
        {
            get => _sDescription;

            set
            {
                if (_sDescription == value)
                    return;
                _sDescription = value;
            }
        }
        #endregion
        /// <summary>
        /// Handler signature for Statuschange.
        /// </summary>
        public delegate void Statuschangehandle(object sender, evTradeimportEventArgs e);
        /// <summary>
        /// Handler signature for Dowork.
        /// </summary>
        public delegate void DoRestofworkhandler(object sender, evDorestwork e);

    }
}
