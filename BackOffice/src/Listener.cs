/*
 * Accepts TCP connections on one port, reads one line from each client, shows it on the form, and
 * appends it to a linked-list queue. A worker thread drains that queue and forwards each
 * caret-separated message to the RMS service: "VOU" lines become deposit updates keyed by client
 * code and exchange, and "DEM" lines are passed whole to a demat update. The queue ends and the
 * worker-thread field are shared by accept callbacks and the worker, and both touch them only
 * while holding the MsgList lock. The worker exits when it finds the queue empty, and the next
 * accepted message starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BackOffice;
using BackOffice.Logs;
using System.Configuration;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;

namespace BackOffice
{
    public class Listener
    {
        /// <summary>
        /// Serves as the lock object for the queue and worker field, and also keeps each received
        /// line.
        /// </summary>
        List<string> MsgList = new List<string>();
        public static ManualResetEvent tcpClientConnected = new ManualResetEvent(false);
        TcpListener lsnr;
        /// <summary>
        /// Front is the oldest unsent message and Rear the newest; Rear is only relied on while
        /// Front is non-null.
        /// </summary>
        MessageNode Front, Rear;
        Thread _thread;
        frmRMSUpdater _obj;
        
        string Accountid;
           
        public Listener(int port, ref frmRMSUpdater obj)
        {
            IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, port);
            try
            {
                _obj = obj;
                lsnr = new TcpListener(ipLocal);
                // Allows up to 100 pending connections before the accept loop picks them up.
                lsnr.Start(100);
                // Starts the accept loop; each callback posts the next accept, so one call here
                // keeps the listener accepting.
                lsnr.BeginAcceptTcpClient(new AsyncCallback(DoAcceptClients), lsnr);

                AppSettingsReader setting = new AppSettingsReader();
                // If this read throws, the error is logged but the listener started above keeps
                // running.
                Accountid = (string)setting.GetValue("ACCOUNTID", typeof(string));
                
            }
            catch (Exception e)
            {
                LogWriter.Log(e);
            }
        }

        private void DoAcceptClients(IAsyncResult ar)
        {
            MessageNode msg = null;
            string data = null;
            string remoteEndpoint = null;
            try
            {
                TcpClient client;
                // The next accept is posted before this client's line is read, so a client that
                // sends its line slowly or not at all does not hold up the others.
                try
                {
                    client = ((TcpListener)ar.AsyncState).EndAcceptTcpClient(ar);
                }
                finally
                {
                    if (lsnr != null)
                        lsnr.BeginAcceptTcpClient(new AsyncCallback(DoAcceptClients), lsnr);
                }
                remoteEndpoint = client.Client.RemoteEndPoint.ToString();
                NetworkStream clientStream = client.GetStream();
                if (clientStream.CanRead)
                {
                    StreamReader sr = new StreamReader(clientStream);
                    // Only the first line is used; closing the reader also closes the client's
                    // network stream.
                    data = sr.ReadLine(); 
                    sr.Close();
                    if (!string.IsNullOrEmpty(data))
                    {
                        // Called from the accept callback's thread, outside the queue lock.
                        _obj.AddEntry(remoteEndpoint, data);
                        lock (MsgList)
                        {
                            MsgList.Add(data);
                            msg = new MessageNode();
                            msg.sMsg = data;
                            msg.Link = null;
                            if (Front == null)
                            {
                                Front = msg;
                                Rear = Front;
                            }
                            else
                            {
                                Rear.Link = msg;
                                Rear = msg;
                            }

                            // A new worker is needed when none has run yet or the last one cleared
                            // the field on an empty queue (null), or when it ended through an
                            // exception, which leaves the field set but Stopped.
                            if (_thread == null)
                            {
                                _thread = new Thread(SendMessageToRMSServer);
                                _thread.Start();
                            }
                            else if (_thread.ThreadState == ThreadState.Stopped)
                            {
                                _thread = new Thread(SendMessageToRMSServer);
                                _thread.Start();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.Log(e);
            }
        }

        /// <summary>
        /// Maps an exchange code and database type to the suffix of the client key. For example,
        /// ("MCXSE", "FX") gives "MCXCD", an unknown FX exchange gives "NSECD", and an unknown type
        /// gives an empty string, so the key ends in "#".
        /// </summary>
        private string Getexchange(string st, string dbtype)
        {
            string exch = string.Empty;
            switch (dbtype)
            {
                case "FX":
                    if (st == "NSE")
                        exch = "NSECD";
                    else if (st == "MCXSE")
                        exch = "MCXCD";
                    else if (st == "BSE")
                        exch = "BSECD";
                    else
                        exch = "NSECD";
                    break;
                case "COM":
                    if (st == "MCX")
                        exch = "MCX";
                    else if (st == "NCDEX")
                        exch = "NCDEX";
                    else
                        exch = "MCX";
                    break;
                case "CAP":
                    exch = "CAP";
                    break;
            }
            return exch;
        }
        
        private void SendMessageToRMSServer()
        {
            MessageNode msg;
            // One service client serves one run of the worker, using the "IRmsService" endpoint
            // configuration.
            RMSCOMSERVICE.RmsServiceClient an = new RMSCOMSERVICE.RmsServiceClient("IRmsService");
            try
            {
                while (true)
                {
                    // The queue is read under the listener's lock; the thread ends (and is marked
                    // for a restart) in the same step that finds the queue empty.
                    lock (MsgList)
                    {
                        if (Front == null) { _thread = null; break; }
                        msg = Front;
                        Front = Front.Link;
                    }
                    string[] stMsg = msg.sMsg.ToString().Split('^');
                    if (stMsg[0] == "VOU")
                    {
                        double dDiff;
                        string cltcode = (stMsg[3].ToString() + "#" + Getexchange(stMsg[7], stMsg[8])).ToUpper();
                        if (stMsg[1] == "I")
                        {
                            // For "I" the change is field 5 minus field 4. With 4 = "100" and 5 =
                            // "250", this sends +150; the "D" branch below would send -150.
                            dDiff = Convert.ToDouble(stMsg[5].ToString()) - Convert.ToDouble(stMsg[4].ToString());
                            // With the form's UnpostedVoucher flag off, every voucher is sent;
                            // with it on, vouchers marked "UnPosted" are skipped.
                            if (!_obj.UnpostedVoucher)
                            {
                                an.UpdateDeposit(cltcode, dDiff);
                            }
                            else if (_obj.UnpostedVoucher && stMsg[6].ToString() != "UnPosted")
                            {
                                an.UpdateDeposit(cltcode, dDiff);
                            }
                        }
                        else if (stMsg[1] == "D")
                        {
                            dDiff = Convert.ToDouble(stMsg[4].ToString()) - Convert.ToDouble(stMsg[5].ToString());
                            if (!_obj.UnpostedVoucher)
                            {
                                an.UpdateDeposit(cltcode, dDiff);
                            }
                            else if (_obj.UnpostedVoucher && stMsg[6].ToString() != "UnPosted")
                            {
                                an.UpdateDeposit(cltcode, dDiff);
                            }
                        }
                    }
                    else if (stMsg[0] == "DEM")
                        an.UpdateDemat(msg.sMsg);
                }
            }
            catch (Exception e)
            {
                // Any parse, index or service error ends this worker and drops the message being
                // handled. Messages still queued wait until the next accepted line restarts the
                // worker.
                LogWriter.Log(e);
            }
        }
    }

    /// <summary>
    /// Singly linked node of the listener's message queue.
    /// </summary>
    public class MessageNode
    {
        public string sMsg;
        public MessageNode Link;
    }
}
