/*
 * Answers HTTP requests on the given port, for each short local host address and for the given
 * base address, with replies built by the process and margin routines. Start registers the
 * prefixes and begins an asynchronous accept; each callback queues the next accept before it
 * handles the current request. ProcessRequest picks the reply by query key: CAPWEB, API, or RMS,
 * and only the RMS branch reads the result of the Authorization check. After a reply that carried
 * a registration id, Requestrecv is raised with that id and the caller's address.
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
using RMS.Reports;
using RMS.Trades;
using RMS.http;

namespace RMS.http
{
    public class HttpServer
    {
        /// <summary>
        /// Raised with the raw context before ProcessRequest answers it, on the thread that runs
        /// the accept callback.
        /// </summary>
        public event delReceiveWebRequest ReceiveWebRequest;
        protected HttpListener Listener;
        public bool IsStarted;

        /// <summary>
        /// Raised after the reply is written, and only when the request carried a non-empty CAPWEB
        /// or RMS value.
        /// </summary>
        public event RequestEventHandler Requestrecv ;
        protected virtual void OnevRequest(evRequest e)
        {
            if (Requestrecv!= null)
                Requestrecv(this, e);
        }
        public HttpServer()
        {

        }

        public void Start(string UrlBase, string port)
        {
            // A second Start while running does nothing. Stop clears IsStarted and the listener,
            // so a later Start builds a fresh listener.
            if (IsStarted)
                return;

            if (Listener == null)
                Listener = new HttpListener();

            IPAddress[] localIPs = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            for (int i = 0; i < localIPs.Length; i++)
            {
                if (localIPs[i].ToString().Length < 16)
                {
                    if (IsValidUri("http://" + localIPs[i].ToString() + ":" + port + "/"))
                    {
                        Listener.Prefixes.Add("http://" + localIPs[i].ToString() + ":" + port + "/");

                    }

                }
            }
            // UrlBase, a host name or address, is added after the local addresses under the same
            // port.
            if (IsValidUri("http://" + UrlBase + ":" + port + "/"))
            {
                Listener.Prefixes.Add("http://" + UrlBase + ":" + port + "/");

            }
            IsStarted = true;

            Listener.Start();
            Listener.BeginGetContext(WebRequestCallback, Listener);
        }

        /// <summary>
        /// Reports only whether the text parses as an absolute Uri. It does not check that the
        /// address is local or that the port is free.
        /// </summary>
        private bool IsValidUri(string uri)
        {
            try
            {
                Uri myUri = new Uri(uri);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// After Close, the null check in WebRequestCallback stops the accept loop when the pending
        /// callback fires.
        /// </summary>
        public void Stop()
        {
            if (Listener != null)
            {
                Listener.Close();
                Listener = null;
                IsStarted = false;
            }
        }

        protected void WebRequestCallback(IAsyncResult result)
        {
            try
            {
                if (Listener == null)
                    return;

                // The next accept is queued before this request is handled, so a slow handler does
                // not hold back new connections.
                HttpListenerContext context = Listener.EndGetContext(result);
                Listener.BeginGetContext(WebRequestCallback, Listener);

                if (ReceiveWebRequest != null)
                {
                    ReceiveWebRequest(context);
                }

                ProcessRequest(context);
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        protected virtual void ProcessRequest(HttpListenerContext Context)
        {
            try
            {
                HttpListenerRequest request = Context.Request;
                HttpListenerResponse response = Context.Response;
                // Runs for every request. It returns "" when there is no header; otherwise it
                // returns the validation result, a colon and the user name.
                string strUser = authentication(request.Headers["Authorization"]);
                string strpass = string.Empty;
                string struname = string.Empty;
                string responseString = "ERROR-10000";
                string IP = request.UserHostAddress;
                string strRegID = string.Empty;

                // CAPWEB carries a registration id and is answered from GetProcess.GetValues; an
                // empty value gets the bad-request text.
                if (request.QueryString.AllKeys.Contains("CAPWEB"))
                {
                    strRegID = request.QueryString["CAPWEB"].ToString();

                    if (strRegID != string.Empty)
                    {
                        responseString = GetProcess.GetValues(strRegID);
                    }
                    else
                    {
                        responseString = "ERROR-100 BAD REQUEST";
                    }


                }
                else if (request.QueryString.AllKeys.Contains("API"))
                {

                    // API reads the whole request body and writes its own reply without setting a
                    // content type. It returns before the shared reply code and Requestrecv.
                    String request1 = new StreamReader(Context.Request.InputStream).ReadToEnd();
                    var output = GetMargin.Getdata(request1);
                    byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                    Context.Response.StatusCode = (int)HttpStatusCode.OK;
                    Context.Response.KeepAlive = false;
                    Context.Response.ContentLength64 = buffer1.Length;
                    Context.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                    Context.Response.Close();
                    return;

                }
                else if(strUser==null || strUser ==string.Empty)
                {
                    responseString = "ERROR-Authentication failed";
                }

                else
                {
                    // authresult[0] is ValidateClient's result and authresult[1] is the user name,
                    // so struname and strpass hold those two, upper-cased. For example, "r:abc"
                    // gives R and ABC.
                    var authresult = strUser.Split(':');
                    struname = authresult[0].ToUpper();
                    strpass = authresult[1].ToUpper();


                    if (request.QueryString.AllKeys.Contains("RMS"))
                    {
                        strRegID = request.QueryString["RMS"].ToString();

                        if (strRegID != string.Empty && strRegID.Contains("~"))
                        {
                            // The value is split at each tilde, e.g. "a~b~c" gives three fields,
                            // and the array is passed whole to GetProcess.
                            string[] Arrstring = strRegID.Split('~');

                            if (Arrstring.Length < 1)
                            {

                                responseString = "ERROR-100 BAD REQUEST";
                            }
                            else
                            {
                                // RMSAPI set to 1 in the application settings selects Getdata1;
                                // any other value, or no setting, selects Getdata.
                                if (ConfigurationManager.AppSettings["RMSAPI"] == "1")
                                    responseString = GetProcess.Getdata1(struname, strpass, Arrstring);
                                else
                                    responseString = GetProcess.Getdata(struname, strpass, Arrstring);
                            }
                        }
                        else
                        {
                            responseString = "ERROR-100 BAD REQUEST";
                        }
                    }
                    else
                    {
                        responseString = "ERROR-100 BAD REQUEST";
                    }
                }

                // Every CAPWEB and RMS request, a refused one too, gets status 200; the outcome is
                // carried in the body text, such as ERROR-100 BAD REQUEST.
                response.StatusCode = 200;
                response.StatusDescription = "OK";
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                response.ContentType = "text/html";
                response.ContentLength64 = buffer.Length;
                Stream output_f = response.OutputStream;
                output_f.Write(buffer, 0, buffer.Length);
                output_f.Close();
                // Requestrecv fires only after the body is sent and the stream closed, so a
                // handler cannot change the reply.
                if(strRegID != string.Empty)
                {
                    evRequest er = new evRequest();
                    er.Host = IP;
                    er.RegId = strRegID;
                    this.OnevRequest(er);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        private string authentication(string auth)
        {
            string _user = string.Empty;
            string _pass = string.Empty;
            string usertype = string.Empty;
            string _final = string.Empty;
            if (auth != null && auth != string.Empty)
            {
                // Strips the Basic scheme, decodes the Base64 credentials as UTF-8 and splits them
                // at colons, dropping empty pieces.
                byte[] credential = Convert.FromBase64String(auth.Replace("Basic ", "").Trim());
                string[] authpars = System.Text.Encoding.UTF8.GetString(credential).Split(new string[] { ":" },


                StringSplitOptions.RemoveEmptyEntries);
                _user = authpars[0];
                _pass = authpars[1];
                USERLogin SC1 = new USERLogin();
                _final = SC1.ValidateClient(_user, _pass);
                // The result becomes the validation text, a colon and then the user name; the
                // password is not kept.
                _final = _final + ":" + _user;
            }



            return _final;
        }
    }
    /// <summary>
    /// Carries the registration id and the caller's address to Requestrecv handlers.
    /// </summary>
    public class evRequest : EventArgs
    {
        public string RegId { get; set; }
        public string Host { get; set; }
    }
}
namespace RMS.http
{
    /// <summary>
    /// Margin figures per client, segment and symbol. DataSumm holds per-segment totals with
    /// premiums and deposit.
    /// </summary>
    public class Data
    {
        public string Region { get; set; }
        public string Branch { get; set; }
        public string ClientCode { get; set; }
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public decimal Nov { get; set; }
        public decimal ExposureMargin { get; set; }
        public decimal SpanMargin { get; set; }
        public double FoDeliveryMargin { get; set; }
        public double CashMargin { get; set; }

    }
    public class DataSumm
    {
        public string Region { get; set; }
        public string Branch { get; set; }
        public string ClientCode { get; set; }
        public string Segment { get; set; }
        public decimal SpanMargin { get; set; }
        public decimal Exposure { get; set; }
        public double BuyPremium { get; set; }
        public double SellPremium { get; set; }
        public double PremiumNetValue { get; set; }
        public double FoDeliveryMargin { get; set; }
        public double Deposit { get; set; }
        public double CashMargin { get; set; }

    }
}
