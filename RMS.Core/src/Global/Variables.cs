/*
 * Keeps process-wide shared state as public static fields of one class: settings and flags, caches
 * keyed by string or int, trade lists, position and margin tables, and queues of string-list
 * batches. The class has no methods, so nothing here fills, clears or locks these fields, and any
 * code can read or replace one at any time. A field with no initializer starts as null, false,
 * zero or DateTime.MinValue, so readers must expect those values until the field is assigned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.ServiceModel;
using Microsoft.Win32;
using Oracle.ManagedDataAccess.Client;
using RMS.Communication;
using RMS.DataAccess;
using RMS.Import;
using RMS.Masters;
using RMS.Masters.menu;
using RMS.Masters.RPF;
using RMS.Rate;
using RMS.Reports;
using RMS.Trades;
using RMS.Utility;
using usermenu = RMS.Masters.menu.usermenu;

namespace RMS.Global
{
    /// <summary>
    /// The class has only static members, so every field is one value shared by all threads in the
    /// process, not per object. Replacing a collection field swaps the reference for all readers at
    /// once, while a reader that already holds the old reference keeps using it.
    /// </summary>
    public class Variables
    {
		/// <summary>
		/// These three maps hold the same value type under three different string keys. They are
		/// plain Dictionary objects, so concurrent writers, or a writer alongside readers, need
		/// outside coordination. Keeping all three in step is left to the code that fills them.
		/// </summary>
		public static Dictionary<string, DgcxRate> cDGCXRatetoken;
		public static Dictionary<string, DgcxRate> cDGCXRatesymbol;
		public static Dictionary<string, DgcxRate> cDGCXRateorderbookid;
		/// <summary>
		/// The explicit null matches the default for a reference field, so code must check for null
		/// or assign a list before calling Add on it.
		/// </summary>
		public static List<DGCXTrade> cDGCXTrade = null;

		public static Dictionary<string,CurConv> cConverRate;
			public static UseridMapping um;
		public static string nPacketpeak;
		public static string SmsBatchmode;
		public static bool alertstatus = false;
		/// <summary>
		/// The null initializer makes no difference, because an uninitialized static reference is
		/// already null.
		/// </summary>
		public static ConcurrentDictionary<string, string> clg= null;
		public static string CurrentExpiry;
		public static bool clientalertstatus = false;
		/// <summary>
		/// One statement declares seven string fields, and each starts as null, not as an empty
		/// string.
		/// </summary>
		public static string LicenceNo, FromMailid, ToMailids,smtp,userid,password,port;
		public static bool ClientAlert = false;
		/// <summary>
		/// The flag is the text "N" rather than a bool, so checks compare strings and depend on
		/// exact case and spelling. The same style is used by peakmarginrequired, crossmargin,
		/// ClientSelection and varonly.
		/// </summary>
		public static string Debuginfo = "N";
		public static bool ClientAlertGen = false;
		public static bool service = false;
		/// <summary>
		/// Without an initializer this bool starts false, like TradeTimer further down.
		/// </summary>
		public static bool SSL;
		/// <summary>
		/// Until assigned, this DateTime holds DateTime.MinValue, the default for the struct. The
		/// same holds for BusinessDate, LastArbitclgDate and dTradeDate.
		/// </summary>
		public static DateTime Validity;
		public static string ClientType;
		public static string RMS_HOME;
		public static string Clientcode;
		public static bool AutoBod = false;
		public static bool rpfschedulerstarted = false;
		public static string AutoBodFlag = "";
		public static string EmailBCCToBranch;
		public static DateTime BusinessDate;
        /// <summary>
        /// This map holds one DateTime per string key in a ConcurrentDictionary, so single reads
        /// and writes from several threads need no extra lock. It is null until a dictionary is
        /// assigned.
        /// </summary>
        public static ConcurrentDictionary<string, DateTime> PrevBusinessDate;

        public static DateTime LastArbitclgDate;
		public static int RpfFileupdateTimer;
		public static RegistryKey rk;
		public static RegistryKey sk1;
		public static string Db;
		public static bool NetPositionAvgRate = false;
		public static bool NetOpPositionAvgRate = false;
		/// <summary>
		/// These values are mutable static fields, not const, so code can overwrite them at run
		/// time.
		/// </summary>
		public static string ProductName = "RMS Server";
		public static string ProductVersion = "2.0.0.0";
		public static string Buidno = "1025";
		public static bool peekmargin=false;
		public static bool peekmarginSave=false;
		public static string peakmarginrequired = "N";
		public static string crossmargin="N";
		public static String ProxyUser, ProxyPassword, User, passwd, smssufix, smsprfix;
		public static int Timeinterval;
		public static int TradeBatch;
		public static bool TradeTimer;
		public static Broadcast cBroadcast;
		public static string ExtractFolder;
		public static string DownloadFolder;
		public static string ValidClientcode;
		public static string logininfo="";
		public static string ClientSelection="N";
		public static string IgnoreCtclid;
		public static DateTime dTradeDate;
		/// <summary>
		/// A long field starts at zero when it has no initializer.
		/// </summary>
		public static long nObjectId;
		public static long MOB = 0;
		/// <summary>
		/// Until an object is assigned here the field is null, and a lock statement on a null
		/// reference throws ArgumentNullException. Assign the object before any thread locks on it.
		/// </summary>
		public static object oObjlock;
		public static List<Communication.DownloadInfo> DnldFiles = null;
		public static ConcurrentDictionary<string, SegmentInfo> cSegmentInfo;
		public static ConcurrentDictionary<string, UserSecurities> cSecurities = null;
		public static List<Rpffiles> objrpf;
		public static List<clImportMaster> GNlist;
		public static List<clTradeImportMaster> objtrade;
		public static List<clTradeImportMaster1> objtrade1;
		public static List<clImportMaster> objlist;
		/// <summary>
		/// A single OracleConnection reference serves the whole process and starts as null.
		/// OracleConnection objects do not support running commands from several threads at once,
		/// so shared use needs coordination.
		/// </summary>
		public static OracleConnection DataConn =null;
		public static List<brfow> cBFexchrow;
		public static List<brfow> cBfclntrow;
		public static ConcurrentDictionary<string, ClientDetail> cClientMaster;
		public static ConcurrentDictionary<string, RMMaster> cRmMaster;
		public static ConcurrentDictionary<string, ClientDetail> cTradingClientMaster;
		/// <summary>
		/// This is a relative path under a registry hive, written with escaped backslashes. It
		/// names no hive, so the code that opens the key chooses one.
		/// </summary>
		public static string baseRegistryKey = "SOFTWARE\\ZENDETIA\\RMS";
		public static List<DepositChangeDetail> cDepositChange;
		public static List<ClientRemarks> cRemarkmst;
		public static bool rpfloaded = false;
		public static bool Updltpfromspan = false;
		public static bool bodcompleted = false;
		public static bool MasterLoded = false;
		public static bool TradeUpdateinDataBase = false;
		public static bool TradeInDatabase = false;
		public static ConcurrentDictionary<string, UserProfile> cUserProfile;
		public static ConcurrentDictionary<string, UserInfos> CUserinfo;
		public static List<MainView> cMainView;
		public static ConcurrentDictionary<string, UseridWiseLimit> cUserIdLimit;
		public static ConcurrentDictionary<string, EquityLimit> cEquityLimit;
		/// <summary>
		/// The same element type is kept both in a string-keyed concurrent map and in the plain
		/// list on the next line. The two collections are separate objects and stay consistent only
		/// if both are updated.
		/// </summary>
		public static ConcurrentDictionary<string, group> cGroup;
		public static List<group> cGroup1;
		public static ConcurrentDictionary<string, Databaselink> cDblink;
		public static SMSSender cSMSSender;
		public static EmailSender cEmailSender;
		public static List<NSEEQTrade> cNSEEQTrade;
		public static List<MCXEQTrade> cMCXEQTrade;
		public static List<MCXFOTrade> cMCXFOTrade;
		public static List<BSEEQTrade> cBSEEQTrade;
		public static List<NSEFOTrade> cNSEFOTrade;
		public static List<BSEFOTrade> cBSEFOTrade;
		public static List<MCXTrade> cMCXTrade;
		public static List<MCXCDTrade> cMCXCDTrade;
		public static List<NCDEXTrade> cNCDEXTrade;
		public static List<NSECDTrade> cNSECDTrade;
		public static List<BSECDTrade> cBSECDTrade;
		public static List<BSECOMTrade> cBSECOMTrade;
		public static List<NSECOMTrade> cNSECOMTrade;
		public static ConcurrentDictionary<string, string> cSmsBase;
		public static ConcurrentDictionary<string, string> cTradeBase;
		public static ConcurrentDictionary<string, clBackofficeTrade> cTradeBaseBackoffice;
		/// <summary>
		/// Rate caches for a segment come in pairs: one keyed by an int token and others keyed by a
		/// string such as a symbol or ISIN. A lookup must use the map whose key type and meaning
		/// match the value in hand.
		/// </summary>
		public static ConcurrentDictionary<int, NSEEQRate> cNSEEQRateToken;
		public static ConcurrentDictionary<string, NSEEQRate> cNSEEQRateSymbol;
		public static ConcurrentDictionary<string, NSEEQRate> cNSEEQRateIsin;
		public static ConcurrentDictionary<int, MCXEQRate> cMCXEQRateToken;
		public static ConcurrentDictionary<string, MCXEQRate> cMCXEQRateSymbol;
		public static ConcurrentDictionary<int, BSEEQRate> cBSEEQRateToken;
		public static ConcurrentDictionary<string, BSEEQRate> cBSEEQRateIsin;
		public static ConcurrentDictionary<int, BSEFORate> cBSEFORateToken;
		public static ConcurrentDictionary<int, NSEFORate> cNSEFORateToken;
		public static ConcurrentDictionary<int, MCXFORate> cMCXFORateToken;
		public static ConcurrentDictionary<string, NSEFORate> cNSEFORateSymbol;
		public static ConcurrentDictionary<string, BSEFORate> cBSEFORateSymbol;
		public static ConcurrentDictionary<string, MCXFORate> cMCXFORateSymbol;
		public static ConcurrentDictionary<int, MCXRate> cMCXRate;
		public static ConcurrentDictionary<int, NCDEXRate> cNCDEXRate;
		public static ConcurrentDictionary<string, NCDEXRate> cNCDEXRateTokenchar;
		public static ConcurrentDictionary<int, NSECDRate> cNSECDRate;
		public static ConcurrentDictionary<int, MCXCDRate> cMCXCDRate;
		public static ConcurrentDictionary<int, BSECDRate> cBSECDRate;
		public static ConcurrentDictionary<int, BSECOMRate> cBSECOMRate;
		public static ConcurrentDictionary<int, NSECOMRate> cNSECOMRate;
		public static ConcurrentDictionary<string, BSECOMRate> cBSECOMRateSymbol;
		public static ConcurrentDictionary<string, NSECOMRate> cNSECOMRateSymbol;
		public static ConcurrentDictionary<int, MCXFORate> cMCXFORate;
		public static ConcurrentDictionary<int, MCXEQRate> cMCXEQRate;
		public static ConcurrentDictionary<string, MCXRate> cMCXRateSymbol;
		public static ConcurrentDictionary<string, NCDEXRate> cNCDEXRateSymbol;
		public static ConcurrentDictionary<string, NSECDRate> cNSECDRateSymbol;
		public static ConcurrentDictionary<string, MCXCDRate> cMCXCDRateSymbol;
		public static ConcurrentDictionary<string, BSECDRate> cBSECDRateSymbol;
		public static ConcurrentDictionary<string, illiquied> cIlliquiedSymbol;
		public static ConcurrentDictionary<string, illiquied> cIlliquiedIsin;
		public static ConcurrentDictionary<string, IndexData> cIndexData;
		public static ConcurrentDictionary<string, IndexData> csymbolIndexData;
		public static ConcurrentDictionary<string, ShareMst> cShsreMst;
		public static ConcurrentDictionary<string, ChargeMaster> cChargeMaster;
		public static ConcurrentDictionary<string, AlertColl> CAlert;
		public static ConcurrentDictionary<string, TmCodeMapping> cTmCode;
		public static ConcurrentDictionary<string, string> cTmCodes;
		public static ConcurrentDictionary<string, TmCodeMappingSegment> cTmCodeSegs;
		public static List<TmCodeMappingSegment> cTmCodeSeg;
		public static List<ErorFile> cError;
		public static List<AlertGenerate> CAlertList;
		public static List<TradeParameters> cTradeParam;
		public static ConcurrentDictionary<string, EQNETPosition> cEQNETPosition;
		public static ConcurrentDictionary<string, EQNETPosition> ccEQNETPosition;
		public static ConcurrentDictionary<string, EqNetPosCross> cCrossNetEq;
		public static ConcurrentDictionary<string, EQNETPosition> cPEQNETPosition;
		/// <summary>
		/// Unlike the position maps around it, this field is a plain Dictionary, so concurrent
		/// access must be coordinated by its users.
		/// </summary>
		public static Dictionary<string, EQNETPosition> cEQHolding;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPosition;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositionnOV;
		public static ConcurrentDictionary<string, FONETPosition> cFONETBFPosition;
		public static ConcurrentDictionary<string, FONETPosition> cFONETRequirment;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositionExchange;
		public static ConcurrentDictionary<string, FONETPosition> cPFONETPosition;
		public static ConcurrentDictionary<string, FONETPosition> cPFONETPositionExchange;
		public static ConcurrentDictionary<string, Adj_contract> cAdjContracts;
		public static ConcurrentDictionary<string, Adj_contract1> cAdjContracts1;
		public static ConcurrentDictionary<string, Adj_Symbolclose> cAdjsymbolClose;
		public static ConcurrentDictionary<string, Lotmultplier> cLotmultiplier;
		public static ConcurrentDictionary<string, PositionLimit> cPositionlimit;
		public static ConcurrentDictionary<string, PositionLimit> cPositionlimitalt;
		public static List<CrossMarginMap> cCross;
		public static ConcurrentDictionary<string, CrossMarginNetpos> cCrossNet;
		public static ConcurrentDictionary<string, AlertGenerator> cExchangeAlert;
		public static ConcurrentDictionary<string, AlertGeneratorTeam> cTeamAlert;
		public static List<BanScrip> cBanScrips;
		public static List<string> cHighRiskisin;
		public static List<Marginlist> cMarginlist;
		public static ConcurrentDictionary<string, GRmsSubscriber> subs;
		public static ConcurrentDictionary<string, GRmsMessage> rmsmsg;
		/// <summary>
		/// Only the outer map is concurrent. Each inner Dictionary is an ordinary one, so changes
		/// inside an inner map need their own coordination even when the outer lookup runs from
		/// many threads.
		/// </summary>
		public static ConcurrentDictionary<string, Dictionary<string, RPFMaster>> cRiskParamFile;
		/// <summary>
		/// Both the outer map and each inner map here are plain Dictionary objects.
		/// </summary>
		public static Dictionary<string, Dictionary<string, MarginParameters>> cMarginParam;
		public static ConcurrentDictionary<string, FOMargin> cMarginTable;
		public static ConcurrentDictionary<string, MaxMinMarginIntraday> cMarginAnalisys;
		public static ConcurrentDictionary<string, FOMargin> cBFMarginTable;
		public static ConcurrentDictionary<string, FOMargin> cPeakMarginTable;
		public static ConcurrentDictionary<string, FOMargin> cPeakExchangeMarginTable;
		public static ConcurrentDictionary<string, PeakMarginClient> cPeakMarginClient;
		public static ConcurrentDictionary<string, PeakMarginSegment> cPeakMarginSegment;
		public static ConcurrentDictionary<string, FOMargin> cMarginTableExchange;
		public static ConcurrentDictionary<string, CrossMargin> cCrossMargin;
		public static ConcurrentDictionary<string, CrossMargin> cCrossMarginTeam;
		public static ConcurrentDictionary<string, McxCrossMargin> cMcxCrossMargin;
		public static ConcurrentDictionary<string, McxCrossMargin> cMcxCrossMarginTeam;
		/// <summary>
		/// This margin table is a plain Dictionary, unlike most margin tables in this class.
		/// </summary>
		public static Dictionary<string, DeliveryMargin> cDeliveryMargin;
		public static ConcurrentDictionary<string, string> para;
		public static ConcurrentDictionary<string, MarginAnalysis> CMarginAnalysis;
		public static List<FONETPosition> cSymbolWiseMargin;
		public static ConcurrentDictionary<string, MemberVar> cMemeberVar;
		public static List<string> cSelfMobile;
		public static ConcurrentDictionary<string, usermenu> cMenu;
		public static ConcurrentDictionary<string, Albanscrip> CalbanScrip;
		public static ConcurrentDictionary<String, mcxmargin> spmargin;
		public static ConcurrentDictionary<String, DeliveryMarginRate> dlmarginrate;
		public static ConcurrentDictionary<String, custmapping> CustMaping;
		public static ConcurrentDictionary<string, PreCashMargin> CpreCashMargin;
		public static ConcurrentDictionary<string, ExchangePeakmargin> cExchangePeak;
		public static ConcurrentDictionary<string, IndexSymbolMap> cIndexSymbolmap;
		public static ConcurrentDictionary<string, mcxCrossMarginNetpos> cMcxCrossNet;
		public static ConcurrentDictionary<string, PmaxMargin> cPmaxMargin;
		public static ConcurrentDictionary<string, PmaxMarginfile> cPmaxMarginfile;
		public static ConcurrentDictionary<string, T1t2Scrip> cT1t2scrip;
		/// <summary>
		/// These eleven queues each carry lists of strings. ConcurrentQueue makes Enqueue and
		/// TryDequeue safe from several threads, but it does not protect the List placed inside. A
		/// producer should not change a list after enqueuing it.
		/// </summary>
		public static ConcurrentQueue<List<string>> tradensefoq;
		public static ConcurrentQueue<List<string>> tradensecmq;
		public static ConcurrentQueue<List<string>> tradensecdq;
		public static ConcurrentQueue<List<string>> tradebsecdq;
		public static ConcurrentQueue<List<string>> tradebsefoq;
		public static ConcurrentQueue<List<string>> tradebseeqq;
		public static ConcurrentQueue<List<string>> trademcxfoq;
		public static ConcurrentQueue<List<string>> trademcxeqq;
		public static ConcurrentQueue<List<string>> trademcxcdq;
		public static ConcurrentQueue<List<string>> trademcxq;
		public static ConcurrentQueue<List<string>> tradencdexq;
		/// <summary>
		/// These two strings start as "def" rather than null, so they read as non-empty before any
		/// value is assigned.
		/// </summary>
		public static string AccountId = "def";
		public static string SegmentWiseDeposit = "def";
		public static string BseOnlineEqFileDeli = "";
		/// <summary>
		/// Among the bool fields declared here, this is the only one initialized to true.
		/// </summary>
		public static bool bMarginCalculation = true;
		public static string sSecKey = "YOUR_SECRET_KEY";
		public static bool BODInprogress = false;
		public static bool SPEEDFO = false;
		public static string varonly = "N";
		/// <summary>
		/// string.Empty and "" give the same value, so this starts empty just like AutoBodFlag and
		/// logininfo.
		/// </summary>
		public static string Bodinformation = string.Empty;
		/// <summary>
		/// The outer map is concurrent and each value is a plain Dictionary, as with the parameter
		/// file map above. The explicit null again matches the default.
		/// </summary>
		public static ConcurrentDictionary<string, Dictionary<string, MarketPicture>> cMarketPicture = null;
		public static ConcurrentDictionary<string, FutMarginRequirement> cFutureMarginRequirement = null;
		/// <summary>
		/// Several FONETPosition maps here repeat the type of cFONETPosition, but each is a
		/// separate dictionary that starts as null. Writing to one has no effect on the others.
		/// </summary>
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositiondtrng = null;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositiondtrnggaldatec = null;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositiondtrngback = null;
		public static ConcurrentDictionary<string, FONETPosition> cFONETPositiondtrngpratham = null;
		/// <summary>
		/// This map has the same value type as cClientMaster but is a separate field, and it starts
		/// as null.
		/// </summary>
		public static ConcurrentDictionary<string, ClientDetail> dtrngClientCode = null;
		public static ConcurrentDictionary<string, EQNETPosition> cEQNETPositiondtrngback= null;
		public static ConcurrentDictionary<string, CttMaster> cCttMaster = null;
		public static ConcurrentDictionary<string, rbirate> cRbirefrate = null;
		public static bool selfsms = false;
		public static List<FundsReport> fundsreport;
		/// <summary>
		/// The field starts false. Nothing in this class sets it, so whatever meaning it carries
		/// comes from the code that assigns it.
		/// </summary>
		public static bool SavedLtp = false;
	}
}
