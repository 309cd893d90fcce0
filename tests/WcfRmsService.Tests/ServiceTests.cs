/*
 * Tests the RMS WCF services over real bindings against a prepared in-memory engine. Engine, a
 * class fixture built once and shared by every test in ServiceTests, fills the static Variables
 * with parameters, two clients, margin and risk-parameter data for INFY, three INFY future trades
 * and rate rows. It then hosts the three services on freshly chosen local ports. ServiceTests
 * opens HTTP channels to the two RMS services, and each test checks answers derived from that
 * state, such as net positions built from the trades. Tests that change shared Variables entries
 * restore or remove them in finally blocks, since the same static state is seen by every other
 * test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using RMS.Global;
using RMS.Masters;
using RMS.Masters.RPF;
using RMS.Reports;
using RMS.Trades;
using WcfSubPub;
using Xunit;

namespace WcfRmsService.Tests
{
    /// <summary>
    /// The engine state behind the licence check (start-of-day parameters, client master, the
    /// NSEFO exposure rate and future price), trades read by the engine's trade classes, and the
    /// three services hosted on loopback as the RMS server's start hosts them.
    /// </summary>
    public class Engine : IDisposable
    {
        /// <summary>
        /// The one contract's expiry. CurrentExpiry and every key built from it use it in ddMMyyyy
        /// form.
        /// </summary>
        public static readonly DateTime Expiry = new DateTime(2026, 12, 31);
        /// <summary>
        /// Every opened host, so Dispose can end them all.
        /// </summary>
        readonly List<ServiceHost> hosts = new List<ServiceHost>();
        public readonly string RmsAddress, Rms1Address, AlertAddress;

        public Engine()
        {
            string home = AppDomain.CurrentDomain.BaseDirectory;
            // The current directory and RMS_HOME both point at the test output folder, where files
            // such as the market picture profile are written.
            Environment.CurrentDirectory = home;
            Variables.RMS_HOME = home;
            // Every listed start-of-day parameter is set to "N".
            Variables.para = new ConcurrentDictionary<string, string>("ADDCOLATRALTOBENF ADDCOLATRALTOBENFCUSPA ADJUSTAMT ANALYSIS APPLIEDMARGINEQ ARBITDATA2 ARBITVAL BANALERT BCDLTPNCD BENCUSPA BFPOS CM CTCLINIT CUSTODIAN DROPCOPY DTRNG EXPORTTRADE FOSPEED FPEAK IGNOREIT IGNOREUSERID LOGMSG MARGINTRDCOL MCXCROSS MCXRPFCHANGE MEMBERVAR MINVAR MTF NCDLTPBCD NCMSTRADE NEWAPPLIEDMARGINEQ NOTTRADEDCLIENT PARAM PARAMS PLEDGEABLEHOLDING PLEDGENET PRICE SELF SELFSMS SETLERID SMSBATCHTIME SPANONLY TEAMUSERID TRIGEVENT".Split(' ').ToDictionary(k => k, k => "N"));
            Variables.para["RMS_HOME"] = home;
            Variables.BusinessDate = new DateTime(2026, 12, 11);
            // Validity is one day after the business date.
            Variables.Validity = Variables.BusinessDate.AddDays(1);
            Variables.SmsBatchmode = "N";
            Variables.ValidClientcode = "N";
            Variables.IgnoreCtclid = "N";
            Variables.CurrentExpiry = Expiry.ToString("ddMMyyyy");
            Variables.cTradeParam = new List<TradeParameters>();
            Variables.cClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            Variables.cTradingClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            // C001 and C002 share branch HO, region R1, group G1 and RM RM1, each with a deposit
            // of 1000. This is why group and RM views list both clients.
            foreach (string code in new[] { "C001", "C002" })
                Variables.cClientMaster[code] = new ClientDetail { ClientCode = code, ClientName = code, BranchCode = "HO", Region = "R1", GroupClient = "G1", RMCode = "RM1", Deposit = 1000 };
            Variables.cSegmentInfo = new ConcurrentDictionary<string, SegmentInfo>();
            foreach (string seg in "NSEEQ NSEFO BSEEQ BSEFO MCX MCXFO".Split(' '))
                Variables.cSegmentInfo[seg] = new SegmentInfo { SMSOFTRADEREQ = "N" };
            // Runs after the parameters and masters are set. The code below only indexes
            // cMarginParam and never creates it, so it must exist once this call returns.
            Functions.initilizevar();
            // Margin parameters and the risk-parameter file's future price for INFY: what the
            // NSEFO exposure margin is computed from.
            Variables.cMarginParam["NSEFO"] = new Dictionary<string, MarginParameters>();
            // A future price of 1500 for INFY at Expiry, as the risk-parameter file would give it.
            RPFMaster infy = new RPFMaster("INFY");
            infy.cFutureInfo[Expiry] = new FutureInfo { ExpiryDate = Expiry, Price = 1500 };
            Variables.cRiskParamFile["NSEFO"] = new Dictionary<string, RPFMaster> { { "INFY", infy } };
            // Each trade line is parsed as it is constructed. Judging by the expected positions,
            // C001 sells 300 at 1500, and C002 buys 100 at 1510 and 200 at 1490, all on terminal
            // 12345.
            new NSEFOTrade("2001,11,FUTSTK,INFY,31Dec2026,,XX,,,RL,,12345,1,2,300,1500.00,1,C001,S1,,,11 Dec 2026 10:00:00,11 Dec 2026 10:00:00,O2,NIL,11 Dec 2026 09:59:00,111111111111");
            new NSEFOTrade("2002,11,FUTSTK,INFY,31Dec2026,,XX,,,RL,,12345,1,1,100,1510.00,1,C002,S1,,,11 Dec 2026 10:01:00,11 Dec 2026 10:01:00,O3,NIL,11 Dec 2026 10:00:00,111111111111");
            new NSEFOTrade("2003,11,FUTSTK,INFY,31Dec2026,,XX,,,RL,,12345,1,1,200,1490.00,1,C002,S1,,,11 Dec 2026 10:02:00,11 Dec 2026 10:02:00,O4,NIL,11 Dec 2026 10:01:00,111111111111");
            // The NSEEQ rate master row a demat holding of INFY is valued from.
            Variables.cNSEEQRateToken[1] = new RMS.Rate.NSEEQRate(1, 0);
            // INFY's EQ rate at 1500, used to value demat holdings of INFY.
            new RMS.Rate.NSEEQRate("INFY", "EQ", 1500);
            // The per-contract margin the risk-parameter load keeps (scan 150 a unit, price 1500).
            Variables.cFutureMarginRequirement = new ConcurrentDictionary<string, FutMarginRequirement>();
            // Keyed by segment, symbol, expiry, option type and two-decimal strike. This is the
            // contract's per-unit span of 150 that MarginRequirementAnswersForTheContract reads.
            Variables.cFutureMarginRequirement["NSEFOINFY" + Variables.CurrentExpiry + "FX0.00"] = new FutMarginRequirement("NSEFO", "INFY", Expiry, 150, 1500, 0, "FX", 0);

            // Each service gets its own free port, so runs do not clash with a fixed port.
            RmsAddress = "http://127.0.0.1:" + FreePort() + "/RmsService.svc";
            Rms1Address = "http://127.0.0.1:" + FreePort() + "/RmsService1.svc";
            AlertAddress = "net.tcp://127.0.0.1:" + FreePort() + "/AlertService";
            Open(typeof(RmsService), typeof(IRmsService), Http(), RmsAddress);
            Open(typeof(RmsService1), typeof(IRmsService1), Http(), Rms1Address);
            // The alert service is duplex and needs net.tcp. Security is off, as it is in the
            // client bindings of the alert test.
            Open(typeof(AlertService), typeof(IAlertService), new NetTcpBinding(SecurityMode.None), AlertAddress);
        }

        public static BasicHttpBinding Http()
        {
            // 64 << 20 is 67,108,864 bytes, so large position lists fit in one reply. Host and
            // client use the same binding.
            return new BasicHttpBinding { MaxReceivedMessageSize = 64 << 20 };
        }

        static int FreePort()
        {
            // Port 0 makes the OS choose a free port. It is read back, and the listener is stopped
            // so the service host can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        void Open(Type service, Type contract, System.ServiceModel.Channels.Binding binding, string address)
        {
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, address);
            host.Open();
            hosts.Add(host);
        }

        public void Dispose()
        {
            // Abort ends each host at once without waiting for open sessions to close.
            hosts.ForEach(h => h.Abort());
        }
    }

    /// <summary>
    /// xUnit builds Engine once and hands the same instance to every test of this class.
    /// </summary>
    public class ServiceTests : IClassFixture<Engine>
    {
        readonly Engine engine;
        readonly IRmsService rms;
        readonly IRmsService1 rms1;

        public ServiceTests(Engine engine)
        {
            this.engine = engine;
            // Each test instance gets its own channels, using the same binding as the hosts.
            rms = new ChannelFactory<IRmsService>(Engine.Http(), engine.RmsAddress).CreateChannel();
            rms1 = new ChannelFactory<IRmsService1>(Engine.Http(), engine.Rms1Address).CreateChannel();
        }

        [Fact]
        public void FoNetPositionIsWhatTheTradesMake()
        {
            List<FoNetPosition> pos = rms.GetFoNetPosition("ADMIN", "U1");
            // C001 sold 300 at 1500, giving -300 and 450000. C002 bought 100 at 1510 and 200 at
            // 1490, giving 300 and -(151000 + 298000) = -449000.
            Assert.Equal(new[] { "C001:-300:450000", "C002:300:-449000" },
                pos.Select(p => p.Client + ":" + p.NetQty + ":" + p.NetValue).OrderBy(s => s));
            Assert.Equal(300, rms.GetFoNetPositionClientSymbolSegment("C002", "INFY", "NSEFO").Single().NetQty);
            // All trades are NSEFO, so C002 has nothing on BSEFO.
            Assert.Empty(rms.GetFoNetPositionClientEx("C002", "BSEFO"));
        }

        [Fact]
        public void ClientSeesItsOwnCombinedPosition()
        {
            // A CLIENT user sees only its own row.
            Assert.Equal(new[] { "C001:-300" }, rms.GetCombineNetPosition("CLIENT", "C001").Select(p => p.Client + ":" + p.NetQty));
        }

        [Fact]
        public void GroupAndRelationshipManagerSeeTheCombinedPositionsOfTheirClients()
        {
            // Both clients are in branch HO, group G1 and RM RM1: a group or RM user sees them all.
            Func<FoNetPosition, string> row = p => p.Client + ":" + p.NetQty;
            string[] all = rms.GetCombineNetPosition("ADMIN", "U1").Select(row).OrderBy(s => s).ToArray();
            Assert.NotEmpty(all);
            Assert.Equal(all, rms.GetCombineNetPosition("GROUP", "G1").Select(row).OrderBy(s => s));
            Assert.Equal(all, rms.GetCombineNetPosition("RM", "RM1").Select(row).OrderBy(s => s));
        }

        [Fact]
        public void TerminalNetPositionKeepsAContractWhoseRateIsNotLoaded()
        {
            // The NSEFO rate table holds no row for INFY: the positions still come back, valued at no Ltp.
            ConcurrentDictionary<string, RMS.Rate.NSEFORate> rates = Variables.cNSEFORateSymbol;
            // An empty rate table replaces the shared one. The original is kept in rates and put
            // back in finally, so other tests still see their rates.
            Variables.cNSEFORateSymbol = new ConcurrentDictionary<string, RMS.Rate.NSEFORate>();
            try
            {
                // Both positions come back with Ltp 0 instead of being dropped.
                Assert.Equal(new[] { "C001:-300:0", "C002:300:0" },
                    rms.GetTerminalWiseFoNet("NSEFO", "12345").Select(p => p.Client + ":" + p.NetQty + ":" + p.Ltp).OrderBy(s => s));
            }
            finally
            {
                Variables.cNSEFORateSymbol = rates;
            }
        }

        [Fact]
        public void RelationshipManagerSeesTheDayMtmOfItsClients()
        {
            Func<FoNetPosition, string> row = p => p.Client + ":" + p.DayMTM;
            // Both clients are under RM1, so the RM's DayMTM rows must equal the admin's.
            Assert.Equal(rms.GetFoNetPositionEx("NSEFO", "ADMIN", "U1").Select(row).OrderBy(s => s),
                rms.GetFoNetPositionEx("NSEFO", "RM", "RM1").Select(row).OrderBy(s => s));
        }

        [Fact]
        public void UpdateDepositChangesTheDepositGetMarginReports()
        {
            // The deposit is read before the change rather than assumed to be 1000, since other
            // tests share the client.
            double before = rms.GetMargin("CLIENT", "C001").Single().Deposit;
            // The key is client and segment joined by #. The position lists 250 as the last
            // change, and an unknown client returns false.
            Assert.True(rms.UpdateDeposit("C001#NSEFO", 250));
            Assert.Equal(before + 250, rms.GetMargin("CLIENT", "C001").Single().Deposit);
            Assert.Equal(250, rms.GetDepositChange("C001").Last().Change);
            Assert.False(rms.UpdateDeposit("NOSUCH#NSEFO", 250));
        }

        [Fact]
        public void UpdateDematAddsToTheClientsHolding()
        {
            // Two demat updates for INFY, of 10 and 5, add up to 15 in both Qty and Ben_Holding. A
            // symbol with no rate row returns false.
            Assert.True(rms.UpdateDemat("DEM^NSEEQ^C002^INFY^10^10^0^0^EQ"));
            Assert.True(rms.UpdateDemat("DEM^NSEEQ^C002^INFY^5^5^0^0^EQ"));
            BenHolding h = rms.GetHolding("C002").Single();
            Assert.Equal(new[] { 15, 15 }, new[] { h.Qty, h.Ben_Holding });
            Assert.False(rms.UpdateDemat("DEM^NSEEQ^C002^NOSUCH^5^5^0^0^EQ"));
        }

        [Fact]
        public void MarginRequirementAnswersForTheContract()
        {
            SymbolMarginReq r = rms1.GetMarginRequirment("ADMIN", "U1", "NSEFO").Single();
            // The symbol reads symbol, expiry as ddMMMyy, option type and strike, joined by
            // hyphens.
            Assert.Equal("INFY-31Dec26-FX-0.00", r.Symbol);
            Assert.Equal(150, r.SpanMargin);
            // The lot value is the lot size times the risk-parameter future price of 1500.
            Assert.Equal(r.LotSize * 1500, r.LotValue);
        }

        [Fact]
        public void CustomTradeSearchFiltersByTheExpression()
        {
            // The expression is applied to the FO trades. C002 has 100 and 200, and only 200
            // passes Quantity > 150.
            List<TradeFO1> t = rms1.GetTradeCustomFOSearch("ADMIN", "U1", "NSEFO", "ClientCode == \"C002\" && Quantity > 150");
            Assert.Equal(new[] { 200 }, t.Select(x => x.Quantity));
        }

        [Fact]
        public void MarketPictureProfileNamedWithAnAmpersandIsSavedAsXml()
        {
            // An & must be escaped in XML. XmlDocument.Load would throw on a raw one, and
            // InnerText gives back the unescaped name.
            Assert.True(rms1.GetMarketPictureUpdate("M&M", new MarketPictures { Segment = "NSEEQ", Token = 1 }, "A").Success);
            System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
            saved.Load(System.IO.Path.Combine(Environment.CurrentDirectory, "Profiles", "MarketPicture.xml"));
            Assert.Equal("M&M", saved.SelectSingleNode("/root/Profiles/Profile/Name").InnerText);
        }

        [Fact]
        public void ProfilesAreThoseOfTheUserNotOfALongerUserName()
        {
            // Profile keys are the user name, one separator, then the profile: U12's key starts with "U1" too.
            if (Variables.cMarketPicture == null)
                Variables.cMarketPicture = new ConcurrentDictionary<string, Dictionary<string, MarketPicture>>();
            try
            {
                Variables.cMarketPicture["U1_Watch"] = new Dictionary<string, MarketPicture>();
                Variables.cMarketPicture["U12_Other"] = new Dictionary<string, MarketPicture>();
                // U12_Other also starts with "U1", but only U1's own profile may be listed.
                Assert.Equal(new[] { "U1:Watch" }, rms1.GetProfiles("U1").Select(p => p.UserName + ":" + p.Profile));
            }
            finally
            {
                Dictionary<string, MarketPicture> gone;
                Variables.cMarketPicture.TryRemove("U1_Watch", out gone);
                Variables.cMarketPicture.TryRemove("U12_Other", out gone);
            }
        }

        [Fact]
        public void ArbitrageTotalsAddTheBackAndCurrentEquityRows()
        {
            // C002 holds 10 INFY in the back data and 5 more in today's: every total is over 15.
            Func<int, RMS.Reports.EQNETPosition> eq = q => new RMS.Reports.EQNETPosition { Client = "C002", Segment = "NSEEQ", ISINCode = "INE009A01021", ISINName = "INFY", NetQty = q, NetValue = -1500 * q, ChagesApplicable = q, Stt = q };
            // The dictionaries are created only if the engine has not already made them.
            Variables.cFONETPositiondtrng = Variables.cFONETPositiondtrng ?? new ConcurrentDictionary<string, FONETPosition>();
            Variables.cEQNETPositiondtrngback = Variables.cEQNETPositiondtrngback ?? new ConcurrentDictionary<string, RMS.Reports.EQNETPosition>();
            try
            {
                // The same key goes into the back data with 10 and today's data with 5. The report
                // must add them, not pick one.
                Variables.cEQNETPositiondtrngback["H4ARB"] = eq(10);
                Variables.cEQNETPosition["H4ARB"] = eq(5);
                dtarbitrage a = rms1.GetCombineNetPositionDeltaMaindt(new dtrngparam(), "ADMIN", "U1").Single(x => x.Client == "C002");
                Assert.Equal(new[] { 15m, 15m, 15m, 15m }, new[] { (decimal)a.NetQty, a.NetQtyAfterDelta, (decimal)a.Expenses, (decimal)a.STT });
            }
            finally
            {
                RMS.Reports.EQNETPosition gone;
                Variables.cEQNETPositiondtrngback.TryRemove("H4ARB", out gone);
                Variables.cEQNETPosition.TryRemove("H4ARB", out gone);
            }
        }

        class Inbox : IAlertContract
        {
            /// <summary>
            /// Set by the callback, so the test can wait for delivery.
            /// </summary>
            public readonly ManualResetEventSlim Got = new ManualResetEventSlim();
            public RmsMessage Last;
            /// <summary>
            /// Last is written before Got is set, so after Wait it holds the delivered message.
            /// </summary>
            public void AlertChange(RmsMessage rmsm) { Last = rmsm; Got.Set(); }
        }

        [Fact]
        public void AlertSubscriberReceivesWhatAnotherClientPublishes()
        {
            NetTcpBinding tcp = new NetTcpBinding(SecurityMode.None);
            Inbox inbox = new Inbox();
            // The subscriber's InstanceContext routes alert callbacks to inbox.
            IAlertService subscriber = new DuplexChannelFactory<IAlertService>(new InstanceContext(inbox), tcp, engine.AlertAddress).CreateChannel();
            // The publisher needs its own duplex context, because the contract has a callback even
            // for a caller that only publishes.
            IAlertService publisher = new DuplexChannelFactory<IAlertService>(new InstanceContext(new Inbox()), tcp, engine.AlertAddress).CreateChannel();
            try
            {
                subscriber.Subscribe(new RmsSubscriber { Loginid = "U1", Ip = "127.0.0.1", LoginTime = DateTime.Now });
                publisher.PublishAlertChange(new RmsMessage { UserId = "U2", Message = "C001 margin short", MsgTime = DateTime.Now });
                // Waits up to 10 seconds for the callback. A timeout returns false and fails the
                // test.
                Assert.True(inbox.Got.Wait(10000));
                Assert.Equal("C001 margin short", inbox.Last.Message);
            }
            finally
            {
                ((ICommunicationObject)subscriber).Abort();
                ((ICommunicationObject)publisher).Abort();
            }
        }
    }
}
