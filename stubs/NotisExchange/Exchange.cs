// Stands in for the exchange's NOTIS trade-inquiry API (BASEADD, https://www.connect2nse.com):
// an HTTP server on 127.0.0.1 that answers the login and trade-inquiry requests of
// RMS.Notis.NotisApiReader with the trades of its own input files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NotisExchange
{
    public static class Exchange
    {
        /// <summary>
        /// NotisExchange port memberCode loginId password SEGMENT=tradefile ...
        /// A trade file holds one trade a line: the fields after the sequence number, which is the
        /// line's number. The file is read on every inquiry, so lines added later are new trades.
        /// </summary>
        static void Main(string[] args)
        {
            Start(args);
            Console.WriteLine("NOTIS exchange on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            HashSet<string> tokens = new HashSet<string>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        Answer(listener.GetContext(), args, tokens);
                }
                catch (HttpListenerException) { }   // Stop

            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext c, string[] args, HashSet<string> tokens)
        {
            JObject req = JObject.Parse(new StreamReader(c.Request.InputStream).ReadToEnd());
            object reply;
            if (c.Request.Url.AbsolutePath == "/inquiry-api/login")
            {
                if ((string)req["memberCode"] == args[1] && (string)req["loginId"] == args[2] && (string)req["password"] == args[3])
                {
                    string token = Guid.NewGuid().ToString("N");
                    tokens.Add(token);
                    reply = new { status = "success", messages = new { code = "LOGIN_SUCCESS" }, data = new { token } };
                }
                else
                    reply = new { status = "error", messages = new { code = "INVALID_CREDENTIALS" } };
            }
            else if (c.Request.Url.AbsolutePath != "/inquiry-api/trade-inquiry" || !tokens.Contains((c.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "")))
                reply = new { status = "error", messages = new { code = "UNAUTHORISED" } };
            else
            {
                string file = args.Skip(4).Select(a => a.Split(new[] { '=' }, 2)).Where(a => a[0] == (string)req["segment"]).Select(a => a[1]).FirstOrDefault();
                long from = (long)req["seqNo"];
                List<string> trades = (file == null ? new string[0] : File.ReadAllLines(file)).Select((t, i) => (i + 1) + "," + t).Skip((int)from).ToList();
                // System information: market status, trade date, two fillers, max sequence number, records.
                string info = "OPEN," + DateTime.Now.ToString("ddMMyyyy") + ",,," + (from + trades.Count) + "," + trades.Count;
                reply = new { status = "success", messages = new { code = "SUCCESS" }, data = new { msgId = (string)req["msgId"], tradesInquiry = string.Join("^", new[] { info }.Concat(trades)) } };
            }
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            c.Response.ContentType = "application/json";
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }
}
