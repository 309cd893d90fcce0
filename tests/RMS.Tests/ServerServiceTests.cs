/*
 * Starts the MailSink program under mono as the mail server and SMS gateway, then calls the
 * server's WCF and HTTP services and checks what the sink recorded. The sink is handed the SMTP
 * port, a temp file to record into, and the SMS port taken from SMSURL; the constructor returns
 * only after its first output line. Got polls that file until every expected text is there.
 * ServerServiceTests gets the one sink from ServerFixture, so the record file builds up across the
 * whole collection.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using RMS.Global;
using Xunit;

namespace RMS.Tests
{
    // stubs/MailSink on the SMTP port and the SMS gateway of the shipped App.config, recording into a file.
    public class Sink : IDisposable
    {
        readonly string file = Path.GetTempFileName();
        readonly Process process;

        public Sink()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/MailSink/bin/Debug/MailSink.exe");
            process = Process.Start(new ProcessStartInfo("mono", exe + " " + ConfigurationManager.AppSettings["port"] + " " + file + " " + new Uri(ConfigurationManager.AppSettings["SMSURL"]).Port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the sink writes its first line to standard output, so the fixture goes
            // on only after the sink has started.
            process.StandardOutput.ReadLine();
        }

        // Whether every part has arrived, waiting up to 20 s.
        public bool Got(params string[] parts)
        {
            // The whole file is reread on each of up to 200 checks 100 ms apart, and all parts
            // must be present at once, in any order.
            for (int i = 0; i < 200; i++, Thread.Sleep(100))
                if (parts.All(File.ReadAllText(file).Contains))
                    return true;
            return false;
        }

        public void Dispose() => process.Kill();
    }

    [Collection("Server")]
    public class ServerServiceTests
    {
        readonly Sink sink;
        readonly WcfRmsService.IRmsService rms = new ChannelFactory<WcfRmsService.IRmsService>(new BasicHttpBinding(), "http://127.0.0.1:8733/RmsService.svc").CreateChannel();
        readonly WcfRmsService.IRmsService1 rms1 = new ChannelFactory<WcfRmsService.IRmsService1>(new BasicHttpBinding(), "http://127.0.0.1:8734/RmsService1.svc").CreateChannel();

        /// <summary>
        /// The collection fixture supplies the sink, so recorded text from earlier tests stays in
        /// the file and can also match here.
        /// </summary>
        public ServerServiceTests(ServerFixture server) { sink = server.Sink; }

        [Fact]
        public void Shipped_administrator_logs_in_and_reads_the_margins_over_http()
        {
            Assert.Equal("ADMIN", rms.GetLogin("ADMIN", "admin", "Y"));
            Assert.Equal("", rms.GetLogin("ADMIN", "wrong", "Y"));
            // The password "ADMIN" is refused while "admin" is accepted, so the check must treat
            // case as significant.
            Assert.Equal("", rms.GetLogin("ADMIN", "ADMIN", "Y"));
            var web = new WebClient();
            // The HTTP API takes the same credentials as Basic authentication, base64 of
            // "ADMIN:admin".
            web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("ADMIN:admin"));
            string reply = web.DownloadString("http://127.0.0.1:" + ConfigurationManager.AppSettings["HttpPort"] + "/?RMS=MARGIN~ALL");
            Assert.NotNull(JsonConvert.DeserializeObject<RMS.http.Data[]>(reply));
        }

        [Fact]
        public void SendSms_reaches_the_sms_gateway()
        {
            Assert.True(rms1.SendSms("9800000009", "margin call"));
            Assert.True(sink.Got("SMS /sms?mobile=9800000009&text=margin call"));
        }

        // One rule fires at a deposit of 2000; the other, at 10000, is checked on after the first has fired.
        [Fact]
        public void Client_alert_mails_and_texts_each_rule_in_turn()
        {
            foreach (var rule in new[] { "Deposit topped up", "Deposit above limit" })
            {
                // UpdateDeposit gets 1000 for the first rule and 10000 for the second;
                // GetMainViewNot is called before each wait for the client's mail and SMS.
                Assert.True(rms.UpdateDeposit("AL01#NSEEQ", rule == "Deposit topped up" ? 1000 : 10000));
                rms.GetMainViewNot("CLIENT", "AL01");
                Assert.True(sink.Got("RCPT TO:<al01@example.com>", "Subject: " + rule + " AL01", "SMS /sms?mobile=9800000001&text=" + rule));
            }
        }

        // The trade's VaR (250 at 1500, VaR rate 20%: 75000) also raises NSEEQ's exchange alert, mailed to the shipped Toemails.
        [Fact]
        public void Team_and_exchange_alerts_mail_after_a_trade_import()
        {
            Variables.cNSEEQRateSymbol["VARXEQ"] = new RMS.Rate.NSEEQRate { ISINCode = "INVARX000001", Ltp = 1500, VarRate = 20 };
            string day = DateTime.Today.ToString("dd MMM yyyy");
            // The trade line is appended to the file of importer 1, the cash trade file Input
            // wrote, with today's date in the same format the importer reads.
            File.AppendAllText(Variables.objtrade1.Single(t => t.FileId == 1).FilePath, "1,11,VARX,EQ,VARX,RL,RL,1500,12345,1,1,250,1500,1,EQ01,TR1,N,,," + day + " 10:00:00," + day + " 10:00:00,O1,," + day + " 09:59:00,111111111111\n");
            Assert.True(sink.Got("RCPT TO:<t1@example.com>", "Subject: T1 NSEEQ Team deposit", "RCPT TO:<riskdesk@example.com>", "Subject: NSEEQ Segment VaR"));
        }

        // The day's SPAN file (StartOfDayTests.Input) gives NIFTY's future its lot and its worst scenario loss a unit.
        [Fact]
        public void Margin_requirement_lists_the_days_span_contracts()
        {
            var nifty = Assert.Single(rms1.GetMarginRequirment("ADMIN", "ADMIN", "NSEFO"), m => m.Symbol.StartsWith("NIFTY-"));
            Assert.Equal(50, nifty.LotSize);
            Assert.Equal(1200, nifty.SpanMargin);
        }

        [Fact]
        public void GetFunds_answers_from_the_fund_upload()
        {
            // Empty is the expected answer while ccfundupload holds no row.
            Assert.Empty(rms1.GetFunds("ADMIN", "ADMIN"));
        }

        // A fund line of the business date that no export has taken up yet (no status).
        [Fact]
        public void GetFunds_lists_the_days_fund_line_not_yet_exported()
        {
            // The amount 1000 is the eighth comma-separated field of the EXPORT text.
            Db.Exec("insert into ccfundupload(FUNDDATE, CLGCORP, CMCODE, EXPORT) values (:p0, 'NCL', 'M1', :p1)", Variables.BusinessDate.Date, "01-JAN-2025,CM,M1,CP1,X,UCC1,C,1000,,,,,,,A");
            // The finally block empties ccfundupload even if the assert fails, so
            // GetFunds_answers_from_the_fund_upload still sees no row whichever test runs first.
            try { Assert.Equal("1000", Assert.Single(rms1.GetFunds("ADMIN", "ADMIN")).Amount); }
            finally { Db.Exec("delete from ccfundupload"); }
        }
    }
}
