/*
 * Talks JSON over HTTP with WebClient. Post serializes a body, attaches the bearer token once
 * GetLogin has stored one, and returns the raw reply. The polling loop runs on its own background
 * thread, reads and advances the shared sequence number in Variables.noofrecs, and reports
 * progress and errors only through clMessage.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RMS.Notis
{
    /// <summary>
    /// Client of the exchange's NOTIS trade-inquiry API for one segment. GetLogin logs in at the
    /// base address; while IsLogin stays set, a background thread asks for the trades after the
    /// segment's last sequence number every interval seconds and hands each reply to
    /// TradeInquiryResponsePacket, which counts and writes them.
    /// </summary>
    public class NotisApiReader
    {
        private string memid, userid, pwd, baseadd, segment, token;
        private int interval, msgId;

        /// <summary>
        /// Raised for login results, received counts and errors; handlers run on whichever thread
        /// calls OnMessage, including the polling thread.
        /// </summary>
        public event Action<string> clMessage;

        public bool IsLogin { get; set; }

        public NotisApiReader(string memid, string userid, string pwd, string baseadd, string segment, string interval)
        {
            this.memid = memid;
            this.userid = userid;
            this.pwd = pwd;
            // Trailing slashes are trimmed so that the paths, which start with a slash, join
            // without doubling it.
            this.baseadd = baseadd.TrimEnd('/');
            this.segment = segment;
            // The interval is in seconds; a non-numeric string throws here.
            this.interval = Convert.ToInt32(interval);
            // TradeInquiryResponsePacket appends to these folders.
            Directory.CreateDirectory("Trades");
            Directory.CreateDirectory("dmp");
        }

        public void GetLogin()
        {
            try
            {
                JObject res = JObject.Parse(Post("/inquiry-api/login", new { memberCode = memid, loginId = userid, password = pwd }));
                IsLogin = (string)res["status"] == "success";
                if (IsLogin)
                {
                    token = (string)res["data"]["token"];
                    OnMessage(segment + " Login Successful");
                    // The poller is a background thread, so it does not keep the process alive;
                    // each successful GetLogin call starts another one.
                    new Thread(ReadTrades) { IsBackground = true }.Start();
                }
                else
                    OnMessage(segment + " Login Failed : " + res["messages"]?["code"]);
            }
            catch (Exception ex)
            {
                IsLogin = false;
                OnMessage(segment + " Login Failed : " + ex.Message);
            }
        }

        private void ReadTrades()
        {
            while (IsLogin)
            {
                try
                {
                    TradeInqueryResponse res = JsonConvert.DeserializeObject<TradeInqueryResponse>(Post("/inquiry-api/trade-inquiry",
                        new { segment = segment, msgId = (++msgId).ToString(), seqNo = Variables.noofrecs[segment].lastreq }));
                    if (res.status == "success")
                    {
                        TradeInquiryResponsePacket packet = new TradeInquiryResponsePacket(res.data.tradesInquiry, segment);
                        if (packet.sysinfoResData != null && packet.sysinfoResData.noOfRec > 0)
                        {
                            // The recorded sequence number moves to the reply's maxSeqNo only when
                            // records arrived, so the next request asks for the trades after them.
                            Variables.noofrecs[segment].lastreq = packet.sysinfoResData.maxSeqNo;
                            OnMessage(segment + " Trades Received : " + packet.sysinfoResData.noOfRec);
                        }
                    }
                    else
                        OnMessage(segment + " Trade Inquiry Failed : " + res.messages?.code);
                }
                catch (Exception ex)
                {
                    OnMessage(segment + " " + ex.Message);
                }
                // Errors do not end the loop. It sleeps interval*1000 ms, so 5 gives 5000, then
                // rechecks IsLogin, which means clearing IsLogin stops polling after the current
                // sleep.
                Thread.Sleep(interval * 1000);
            }
        }

        private string Post(string path, object body)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The login request goes out before a token exists, so it carries no Authorization
                // header.
                if (token != null)
                    wc.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                return wc.UploadString(baseadd + path, JsonConvert.SerializeObject(body));
            }
        }

        private void OnMessage(string message)
        {
            if (clMessage != null)
                clMessage(message);
        }
    }
}
