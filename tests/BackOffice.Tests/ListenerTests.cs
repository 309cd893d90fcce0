/*
 * Feeds back-office lines over TCP to the listener that frmRMSUpdater starts, and watches the
 * shared engine state in Variables change as a result. The static constructor runs once for every
 * fact in the class. It seeds Variables with parameters, one rate and two clients, and opens a WCF
 * host for RmsService at the address configured for the RMSCOMSERVICE client endpoint
 * "IRmsService". Only then does it create the form and start its listener. Send writes one line
 * per connection to the PORT setting, and Deposit polls a client's deposit until it reaches the
 * expected value. The form, the host and the deposits are shared, so each fact reads deposits
 * first and asserts on the change.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using BackOffice;
using RMS.Global;
using RMS.Masters;
using RMS.Rate;
using Xunit;

namespace BackOffice.Tests
{
    /// <summary>
    /// Begins right behind lic: the RMS server's RmsService hosted as RMS.Program.Open hosts it,
    /// over engine state holding two clients and one NSEEQ rate, and frmRMSUpdater.StartListener.
    /// </summary>
    public class ListenerTests
    {
        /// <summary>
        /// Shared by every fact, so each fact sets UnpostedVoucher itself before sending; xUnit
        /// does not fix the order of facts in a class.
        /// </summary>
        static readonly frmRMSUpdater form;
        /// <summary>
        /// Kept static so the server-down fact can close it and OpenHost can put a fresh one in its
        /// place.
        /// </summary>
        static ServiceHost host;

        static ListenerTests()
        {
            // The shared dictionaries are replaced outright, so the listener starts from exactly
            // these parameters, the one rate and the two clients.
            Variables.para = new ConcurrentDictionary<string, string>(new Dictionary<string, string> { { "PRICE", "N" }, { "MEMBERVAR", "N" }, { "MINVAR", "N" } });
            Variables.cSegmentInfo = new ConcurrentDictionary<string, SegmentInfo>();
            Variables.cNSEEQRateSymbol = new ConcurrentDictionary<string, NSEEQRate>();
            // The DEM line of the first fact carries this ISIN, and the holding it makes is then
            // found under C1INE009A01021NSEEQ.
            Variables.cNSEEQRateSymbol["INFYEQ"] = new NSEEQRate { ISINCode = "INE009A01021", PreclosePrice = 1500 };
            Variables.cClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            Variables.cClientMaster["C1"] = new ClientDetail { ClientCode = "C1", Deposit = 1000 };
            Variables.cClientMaster["C2"] = new ClientDetail { ClientCode = "C2", Deposit = 500 };
            // The host is open before the listener starts, so voucher lines that call the service
            // have a server from the first one on.
            OpenHost();
            form = new frmRMSUpdater();
            form.StartListener();
        }

        static void OpenHost()
        {
            host = new ServiceHost(typeof(WcfRmsService.RmsService));
            // The host listens at whatever URI the configured client endpoint points to, so there
            // is no second address setting to keep in step.
            host.AddServiceEndpoint(typeof(WcfRmsService.IRmsService), new BasicHttpBinding(), new RMSCOMSERVICE.RmsServiceClient("IRmsService").Endpoint.Address.Uri);
            host.Open();
        }

        static void Send(string line)
        {
            // Each line gets a fresh connection. Disposing the writer flushes the line and closes
            // the stream, so the listener sees the line followed by end of stream.
            using (TcpClient c = new TcpClient("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["PORT"])))
            using (StreamWriter w = new StreamWriter(c.GetStream()))
                w.WriteLine(line);
            // Gives the listener time to accept and read before the next connection opens.
            Thread.Sleep(300);
        }

        static double Deposit(string client, double expected)
        {
            // Waits at most 50 times 200 ms, about ten seconds. The value is returned whether or
            // not it matched, so a timed-out Assert.Equal shows the actual deposit. Exact
            // comparison of doubles holds because every amount here is a whole number.
            for (int i = 0; i < 50 && Variables.cClientMaster[client].Deposit != expected; i++)
                Thread.Sleep(200);
            return Variables.cClientMaster[client].Deposit;
        }

        [Fact]
        public void VoucherAndDematLinesChangeDepositsAndHolding()
        {
            double c1 = Variables.cClientMaster["C1"].Deposit, c2 = Variables.cClientMaster["C2"].Deposit;
            // The first control is taken as the list the form adds one item to per received line,
            // so three sends should add three items.
            int shown = ((ListBox)form.Controls[0]).Items.Count;
            form.UnpostedVoucher = false;
            Send("VOU^I^101^c1^0^250^UnPosted^NSE^CAP");
            Send("VOU^D^102^C2^100^40^Posted^NSE^FX");
            Send("DEM^NSEEQ^C1^INFY^10^10^0^10^EQ^INFY^EQ^^^^0^INE009A01021^0");
            Assert.Equal(c1 + 250, Deposit("C1", c1 + 250));
            Assert.Equal(c2 + 60, Deposit("C2", c2 + 60));
            // cEQHolding may stay null until a DEM line is handled, so it is checked for null
            // before ContainsKey.
            for (int i = 0; i < 50 && (Variables.cEQHolding == null || !Variables.cEQHolding.ContainsKey("C1INE009A01021NSEEQ")); i++)
                Thread.Sleep(200);
            Assert.Equal(10, Variables.cEQHolding["C1INE009A01021NSEEQ"].Ben_Holding);
            Assert.Equal(shown + 3, ((ListBox)form.Controls[0]).Items.Count);
        }

        [Fact]
        public void UnpostedVoucherSetSkipsUnPostedVouchers()
        {
            double c1 = Variables.cClientMaster["C1"].Deposit, c2 = Variables.cClientMaster["C2"].Deposit;
            form.UnpostedVoucher = true;
            Send("VOU^I^103^C1^0^999^UnPosted^NSE^CAP");
            Send("VOU^I^104^C2^0^1^Posted^NSE^CAP");
            // The C2 voucher is sent after the skipped C1 one, so waiting on it gives the C1 line
            // time to be handled before C1 is read unchanged.
            Assert.Equal(c2 + 1, Deposit("C2", c2 + 1));
            Assert.Equal(c1, Variables.cClientMaster["C1"].Deposit);
        }

        [Fact]
        public void ClientThatSendsNothingDoesNotStallTheNextClient()
        {
            double c2 = Variables.cClientMaster["C2"].Deposit;
            form.UnpostedVoucher = false;
            // The silent connection stays open through the check. If the listener served one
            // client at a time, the C2 line would wait behind it and Deposit would time out.
            using (TcpClient silent = new TcpClient("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["PORT"])))
            {
                Thread.Sleep(300);
                Send("VOU^I^107^C2^0^4^Posted^NSE^CAP");
                Assert.Equal(c2 + 4, Deposit("C2", c2 + 4));
            }
        }

        [Fact]
        public void VoucherLineWithRmsServerDownIsLoggedBesideTheAssembly()
        {
            string dir = Path.Combine(Path.GetDirectoryName(typeof(frmRMSUpdater).Assembly.Location), "backoffice", DateTime.Now.ToString("dd-MM-yyyy"));
            // Starting one second early absorbs file-time granularity. Only files written since
            // then count, so logs of earlier runs cannot satisfy the check.
            DateTime start = DateTime.Now.AddSeconds(-1);
            double c2 = Variables.cClientMaster["C2"].Deposit;
            form.UnpostedVoucher = false;
            // With the host closed, the service call made for the C1 voucher fails, and the
            // failure is logged under today's backoffice folder.
            host.Close();
            Send("VOU^I^105^C1^0^7^Posted^NSE^CAP");
            Func<bool> logged = () => Directory.Exists(dir) && Array.Exists(Directory.GetFiles(dir), f => File.GetLastWriteTime(f) >= start && File.ReadAllText(f).Contains("EndpointNotFoundException"));
            for (int i = 0; i < 50 && !logged(); i++)
                Thread.Sleep(200);
            // The host is reopened before asserting, so a failed assert does not leave the other
            // facts without a server.
            OpenHost();
            Assert.True(logged());
            // A voucher sent after the failure shows the listener kept running.
            Send("VOU^I^106^C2^0^3^Posted^NSE^CAP");
            Assert.Equal(c2 + 3, Deposit("C2", c2 + 3));
        }
    }
}
