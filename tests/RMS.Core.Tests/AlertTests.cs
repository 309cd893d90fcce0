using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using RMS.Communication;
using RMS.Global;
using RMS.Trades;
using Xunit;

namespace RMS.Core.Tests
{
    public class AlertTests
    {
        static string Line(string trade, string client, string buySell, string rate)
        {
            return Day.Line(trade + ",11,INFY,EQ,INFOSYS,RL,RL," + rate + ",12345,1," + buySell + ",10," + rate + ",1," + client + ",TR1,N,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O" + trade + ",,11 Dec 2026 09:59:00,111111111111");
        }

        [Theory]
        [InlineData("CashMtm < -500 and Deposit > 0", true)]
        [InlineData("CashMtmm < -500", false)]
        public void TypedExpressionIsChecked(string expression, bool valid)
        {
            Assert.Equal(valid, new RMS.Masters.ClientDetail().ValidateExpression(expression) == "Verified");
        }

        [Fact]
        public void ClientAlertExpressionPicksLosingClientAndMailsIt()
        {
            Day.Start();
            string mails = Path.Combine(Variables.RMS_HOME, "mails.txt");
            File.Delete(mails);
            // The SMTP sink stands in for the broker's mail server (appSettings smtp/port).
            Process sink = Process.Start(new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(new Uri(typeof(AlertTests).Assembly.CodeBase).LocalPath), "../../../../stubs/MailSink/bin/Debug/MailSink.exe") + " " + ConfigurationManager.AppSettings["port"] + " " + mails) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                sink.StandardOutput.ReadLine();
                Variables.CAlertList = null;
                Variables.CAlert = new ConcurrentDictionary<string, AlertColl>();
                Variables.CAlert["1"] = new AlertColl { Alertid = 1, Alerttype = "Client Alert", Enabled = true, AlertExpression = "CashMtm < -500 && ClientCode.StartsWith(\"A\")", ResetExpression = "CashMtm >= 0", Message = "MTM loss", MessageFormatMail = "", MessageFormatSms = "TEXT", MailType = "HTML" };
                new NSEEQTrade(Line("1", "A001", "1", "1600"));
                new NSEEQTrade(Line("2", "A002", "1", "1300"));

                foreach (var c in Variables.cClientMaster.Values)
                    c.updateClt();

                Assert.Equal(new[] { "A001" }, Variables.CAlertList.Select(a => a.Clientcd).ToArray());
                for (int i = 0; i < 50 && !File.Exists(mails); i++)
                    Thread.Sleep(100);
                string mail = File.ReadAllText(mails);
                Assert.Contains("a001@example.com", mail);
                Assert.DoesNotContain("a002@example.com", mail);
            }
            finally
            {
                sink.Kill();
            }
        }
    }
}
