using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using RMS.Global;
using RMS.Import;
using RMS.Logs;
using RMS.Rate;

namespace RMS
{
    public static class Program
    {
        public static List<ServiceHost> Hosts = new List<ServiceHost>();
        public static RMS.http.HttpServer Server;

        /// <summary>
        /// The RMS server: the licence check of RMS.Global.lic, then the engine, then the main
        /// window. Without a valid licence it stops with the refusal and starts nothing.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The application folder, where the licence and the start of day find RMSMAIN.XML.
            Variables.RMS_HOME = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            lic l = null;
            try
            {
                l = new lic();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            if (l == null || !l.IsValid)
            {
                MessageBox.Show("Unauthorised Access of services");
                return;
            }
            StartServer();
            Application.Run(new RMS.UI.frmMain());
        }

        /// <summary>
        /// Sets the engine going once the licence has passed: the day's masters, rates and positions,
        /// the trade-file importers, the rate receiver, the three services and the HTTP server.
        /// </summary>
        public static void StartServer()
        {
            Functions.loadconfig();
            Variables.cEmailSender = new RMS.Communication.EmailSender();
            Variables.cSMSSender = new RMS.Communication.SMSSender();
            // The day being run is today; each segment's previous business day is the day before,
            // the Friday for a Monday, as the trade-file names count it.
            Variables.BusinessDate = DateTime.Today;
            Variables.PrevBusinessDate = new ConcurrentDictionary<string, DateTime>();
            foreach (string segment in new[] { "NSEEQ", "BSEEQ", "MCXEQ", "NSEFO", "BSEFO", "MCXFO", "NSECD", "BSECD", "MCXCD", "MCX", "NCDEX", "NSECOM", "BSECOM", "DGCX" })
                Variables.PrevBusinessDate[segment] = Variables.BusinessDate.AddDays(Variables.BusinessDate.DayOfWeek == DayOfWeek.Monday ? -3 : -1);
            // Each IMPORT file of RMSC_FILE_DETAIL (Variables.objlist, which Loadrate keeps) that is
            // there is imported once into its table, the kind chosen by its FileId, before the
            // clients, deposits and positions it feeds are loaded; a file that fails is logged. Each
            // import first clears the rows of its kind, so a restart the same day loads them once.
            Functions.loadFileimportandTradeImport();
            foreach (clImportMaster f in Variables.objlist.Where(f => File.Exists(f.FileName)))
                try { new clGeneralImport { FileId = f.FileId, FileName = f.FileName, DeleteBeforImport = true }.ImportFilearray(); }
                catch (Exception ex) { LogWriter.WriteLog(f.FileName, ex); }
            Functions.Loadrate();
            Functions.Loadrate1();
            // One importer per trade file of RMSC_FILE_DETAIL; their shared timer watches the files
            // and imports what is appended, TradeBatch lines a read.
            Variables.TradeBatch = int.Parse(ConfigurationManager.AppSettings["TradeBatch"]);
            Variables.objtrade1 = Variables.objtrade.Select(t => new clTradeImportMaster1
            {
                FileId = t.FileId, FilePath = t.FilePath, Description = t.Description, FileImported = t.FileImported, FileSize = t.FileSize,
                Dbname = t.Dbname, dbUser = t.dbUser, dbPassword = t.dbPassword
            }).ToList();
            Variables.cBroadcast = new Broadcast();
            Variables.cBroadcast.StartServer(ConfigurationManager.AppSettings["BroadcastIP"], int.Parse(ConfigurationManager.AppSettings["BroadcastPort"]));
            string ip = ConfigurationManager.AppSettings["ServerIP"];
            Open(typeof(WcfRmsService.RmsService), typeof(WcfRmsService.IRmsService), new BasicHttpBinding(), "http://" + ip + ":" + ConfigurationManager.AppSettings["RmsServicePort"] + "/RmsService.svc");
            Open(typeof(WcfRmsService.RmsService1), typeof(WcfRmsService.IRmsService1), new BasicHttpBinding(), "http://" + ip + ":" + ConfigurationManager.AppSettings["RmsService1Port"] + "/RmsService1.svc");
            Open(typeof(WcfSubPub.AlertService), typeof(WcfSubPub.IAlertService), new NetTcpBinding(SecurityMode.None), "net.tcp://" + ip + ":" + ConfigurationManager.AppSettings["AlertServicePort"] + "/AlertService");
            // Under Mono, opening the net.tcp host leaves an ambient transaction on this thread; a
            // connection opened here later would enlist in it and its writes would never commit.
            System.Transactions.Transaction.Current = null;
            Server = new RMS.http.HttpServer();
            Server.Start(ip, ConfigurationManager.AppSettings["HttpPort"]);
        }

        static void Open(Type service, Type contract, System.ServiceModel.Channels.Binding binding, string address)
        {
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, address);
            host.Open();
            Hosts.Add(host);
        }
    }
}
