/*
 * Loads user menu permissions, user-id-wise limits and equity limits from Oracle into shared
 * static collections on Variables, and creates the other global caches that the rest of the
 * program fills. loadSecurities first makes sure the MAINMENUID column exists and re-derives its
 * values from the menu names, then reads each user's enabled menu ids as one '~'-joined string.
 * The three loaders follow the same path: get a connection through OracleDataAccess.GetConnection,
 * fill a DataSet, copy each row into an object and store it under a string key, and on any
 * exception log it and show a message box instead of rethrowing. initilizevar only creates
 * collections that are still null, so calling it again keeps existing contents, while
 * loadUseridWiseLimit and loadEquityLimit build their dictionaries anew on every call.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using RMS.DataAccess;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using RMS.Masters;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Refreshes per-user menu permissions in Variables.cSecurities; the connection is obtained
        /// before the try block and is used only by the aggregate query, while the schema and
        /// update statements go through oraaccess.
        /// </summary>
        public static void loadSecurities()
        {
            OracleConnection conn = null;
            UserSecurities objsecurity = null;
            // The dictionary is created only when missing, so a reload merges into existing
            // entries: users returned by the query get new flags, and users absent from the result
            // keep whatever entry they already had.
            if (Variables.cSecurities == null)
            {
                Variables.cSecurities = new ConcurrentDictionary<string, UserSecurities>();
            }
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                LogWriter.UpdateStatusMessage("User security Info Start Loading");
                // Oracle's cols view lists the current schema's table columns with upper-case
                // names, so this checks whether MAINMENUID exists; the column has to be added
                // first because the updates below assign to it.
                if (oraaccess.NotExist("select * from cols where table_name='RMSC_USERSECURITY1' and column_name='MAINMENUID'"))
                {
                    oraaccess.ExcuteCommand("alter table RMSC_USERSECURITY1 add MAINMENUID number(5)");
                    // Each statement maps one exact main menu name to a fixed numeric id, for
                    // example rows whose mainmenu is 'Nse FO' get mainmenuid 3; rows with any
                    // other name keep their existing value, or null for a newly added column.
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=16  where mainmenu='Bse Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=6  where mainmenu='Bse Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=5  where mainmenu='Bse FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=2  where mainmenu='Combined Reports'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=9  where mainmenu='Mcx Commodity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=12  where mainmenu='Mcx Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=8  where mainmenu='Mcx Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=7  where mainmenu='Mcx FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=10  where mainmenu='Ncdex Commodity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=11  where mainmenu='Nse Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=4  where mainmenu='Nse Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=3  where mainmenu='Nse FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=2  where mainmenu='Combined Reports'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=14  where mainmenu='Nse Com'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=13  where mainmenu='Bse Com'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=17  where mainmenu='DGCX'");
                    // An explicit commit follows the updates so the remapped ids are saved before
                    // the permissions are read.
                    oraaccess.ExcuteCommand("commit");
                }
                else
                {
                    // With the column already present, the same name-to-id mapping is reapplied on
                    // every load, so ids stay in line with menu names even if rows were inserted
                    // without one.
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=16  where mainmenu='Bse Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=6  where mainmenu='Bse Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=5  where mainmenu='Bse FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=2  where mainmenu='Combined Reports'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=9  where mainmenu='Mcx Commodity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=12  where mainmenu='Mcx Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=8  where mainmenu='Mcx Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=7  where mainmenu='Mcx FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=10  where mainmenu='Ncdex Commodity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=11  where mainmenu='Nse Currency'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=4  where mainmenu='Nse Equity'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=3  where mainmenu='Nse FO'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=14  where mainmenu='Nse Com'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=13  where mainmenu='Bse Com'");
                    oraaccess.ExcuteCommand("update RMSC_USERSECURITY1 set mainmenuid=17  where mainmenu='DGCX'");
                    oraaccess.ExcuteCommand("commit");
                }
                // Only rows whose flag is 'Y' count, since NVL turns null into 'N'; per userid,
                // xmlagg joins each menuid followed by '~', extract('//text()') returns the joined
                // text, and rtrim drops the final '~'. Example: enabled menuids 3, 4 and 11 give
                // "3~4~11", with no ORDER BY on the order. Users with no enabled rows return no
                // row at all.
                OracleCommand comm = new OracleCommand("select  userid,rtrim (xmlagg (xmlelement (e, menuid || '~')).extract ('//text()'), '~') flags from  RMSC_USERSECURITY1 where NVL(flag,'N')='Y' group by userid", conn);
                DataSet ds = new DataSet();
                // The adapter runs the query on conn and puts the result in ds.Tables[0]; the
                // column names come back as USERID and FLAGS because unquoted Oracle aliases are
                // upper-cased.
                new OracleDataAdapter(comm).Fill(ds);

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    objsecurity = new UserSecurities();
                    objsecurity.Userid = row["USERID"].ToString();
                    objsecurity.Flags = row["FLAGS"].ToString();

                    // A new user is added; for a known user the stored object's Flags is
                    // overwritten in place, so any code holding a reference to that UserSecurities
                    // object sees the new value.
                    if (Variables.cSecurities.ContainsKey(objsecurity.Userid) == false)
                    {
                        Variables.cSecurities.TryAdd(objsecurity.Userid, objsecurity);
                    }

                    else
                    {
                        Variables.cSecurities[objsecurity.Userid].Flags = objsecurity.Flags;
                    }
                 
                }
                conn.Close();

            }

            catch (Exception Ex)
            {

                // The exception is logged and shown in a modal dialog but not rethrown, so the
                // caller carries on with whatever entries were loaded before the failure.
                LogWriter.WriteLog(Ex);
                MessageBox.Show("Failed to load User security  Info due to :- " + Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("User security  Info  Sucessfully Loaded");
        }
        /// <summary>
        /// Creates every shared cache that is still null and leaves existing ones untouched, which
        /// makes repeated calls harmless to loaded data. The caches mix ConcurrentDictionary and
        /// ConcurrentQueue instances with plain List and Dictionary instances, which have no
        /// locking of their own.
        /// </summary>
        public static void initilizevar()
        {
            if (Variables.cT1t2scrip == null)
            {
                Variables.cT1t2scrip = new ConcurrentDictionary<string, T1t2Scrip>();
            }
            if (Variables.tradensefoq == null)
            {
                // Each trade queue holds trades as List<string> rows, with one queue per exchange
                // segment suffix (nsefo, nsecm, nsecd, bsecd and so on).
                Variables.tradensefoq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.tradensecmq == null)
            {
                Variables.tradensecmq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            
            if (Variables.tradensecdq == null)
            {
                Variables.tradensecdq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.tradebsecdq == null)
            {
                Variables.tradebsecdq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.tradebsefoq == null)
            {
                Variables.tradebsefoq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.tradebseeqq == null)
            {
                Variables.tradebseeqq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.trademcxfoq == null)
            {
                Variables.trademcxfoq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.trademcxeqq == null)
            {
                Variables.trademcxeqq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.trademcxcdq == null)
            {
                Variables.trademcxcdq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.trademcxq == null)
            {
                Variables.trademcxq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.tradencdexq == null)
            {
                Variables.tradencdexq = new ConcurrentQueue<System.Collections.Generic.List<string>>();
            }
            if (Variables.cUserIdLimit == null)
            {
                Variables.cUserIdLimit = new ConcurrentDictionary<string, UseridWiseLimit>();
            }
            if (Variables.cEquityLimit == null)
            {
                Variables.cEquityLimit = new ConcurrentDictionary<string, EquityLimit>();
            }
            if (Variables.cShsreMst == null)
            {
                Variables.cShsreMst = new ConcurrentDictionary<string, ShareMst>();
            }
            if (Variables.cBanScrips == null)
            {
                Variables.cBanScrips = new System.Collections.Generic.List<BanScrip>();
            }
            // The per-segment trade lists are plain Lists, so code that reads and writes them from
            // several threads has to coordinate access itself.
            if (Variables.cNSEEQTrade == null)
            {
                Variables.cNSEEQTrade = new System.Collections.Generic.List<Trades.NSEEQTrade>();
            }
            if (Variables.cMCXEQTrade == null)
            {
                Variables.cMCXEQTrade = new System.Collections.Generic.List<Trades.MCXEQTrade>();
            }
            if (Variables.cMCXFOTrade == null)
            {
                Variables.cMCXFOTrade = new System.Collections.Generic.List<Trades.MCXFOTrade>();
            }
            if (Variables.cBSEEQTrade == null)
            {
                Variables.cBSEEQTrade = new System.Collections.Generic.List<Trades.BSEEQTrade>();
            }
            if (Variables.cNSEFOTrade == null)
            {
                Variables.cNSEFOTrade = new System.Collections.Generic.List<Trades.NSEFOTrade>();
            }
            if (Variables.cBSEFOTrade == null)
            {
                Variables.cBSEFOTrade = new System.Collections.Generic.List<Trades.BSEFOTrade>();
            }
            if (Variables.cMCXTrade == null)
            {
                Variables.cMCXTrade = new System.Collections.Generic.List<Trades.MCXTrade>();
            }
            if (Variables.cMCXCDTrade == null)
            {
                Variables.cMCXCDTrade = new System.Collections.Generic.List<Trades.MCXCDTrade>();
            }
            if (Variables.cNCDEXTrade == null)
            {
                Variables.cNCDEXTrade = new System.Collections.Generic.List<Trades.NCDEXTrade>();
            }
            if (Variables.cNSECDTrade == null)
            {
                Variables.cNSECDTrade = new System.Collections.Generic.List<Trades.NSECDTrade>();
            }
            if (Variables.cBSECDTrade == null)
            {
                Variables.cBSECDTrade = new System.Collections.Generic.List<Trades.BSECDTrade>();
            }
            // Most rate caches come in pairs that hold the same rate type, one keyed by int token
            // and one keyed by string symbol, so a rate can be looked up either way.
            if (Variables.cNSEEQRateToken == null)
            {
                Variables.cNSEEQRateToken= new ConcurrentDictionary<int, Rate.NSEEQRate>();
            }
            if (Variables.cNSEEQRateSymbol == null)
            {
                Variables.cNSEEQRateSymbol = new ConcurrentDictionary<string, Rate.NSEEQRate>();
            }
            if (Variables.cMCXEQRateToken == null)
            {
                Variables.cMCXEQRateToken = new ConcurrentDictionary<int, Rate.MCXEQRate>();
            }
            if (Variables.cMCXEQRateSymbol == null)
            {
                Variables.cMCXEQRateSymbol = new ConcurrentDictionary<string, Rate.MCXEQRate>();
            }
            if (Variables.cBSEEQRateToken == null)
            {
                Variables.cBSEEQRateToken = new ConcurrentDictionary<int, Rate.BSEEQRate>();
            }
            if (Variables.cBSEFORateToken == null)
            {
                Variables.cBSEFORateToken = new ConcurrentDictionary<int, Rate.BSEFORate>();
            }
            if (Variables.cNSEFORateToken == null)
            {
                Variables.cNSEFORateToken = new ConcurrentDictionary<int, Rate.NSEFORate>();
            }
            if (Variables.cMCXFORateToken == null)
            {
                Variables.cMCXFORateToken = new ConcurrentDictionary<int, Rate.MCXFORate>();
            }
            if (Variables.cNSEFORateSymbol == null)
            {
                Variables.cNSEFORateSymbol = new ConcurrentDictionary<string, Rate.NSEFORate>();
            }
            if (Variables.cBSEFORateSymbol == null)
            {
                Variables.cBSEFORateSymbol = new ConcurrentDictionary<string, Rate.BSEFORate>();
            }
            if (Variables.cMCXFORateSymbol == null)
            {
                Variables.cMCXFORateSymbol = new ConcurrentDictionary<string, Rate.MCXFORate>();
            }
            if (Variables.cMCXRate == null)
            {
                Variables.cMCXRate = new ConcurrentDictionary<int, Rate.MCXRate>();
            }
            if (Variables.cNCDEXRate == null)
            {
                Variables.cNCDEXRate = new ConcurrentDictionary<int, Rate.NCDEXRate>();
            }
            if (Variables.cNSECDRate == null)
            {
                Variables.cNSECDRate = new ConcurrentDictionary<int, Rate.NSECDRate>();
            }
            if (Variables.cMCXCDRate == null)
            {
                Variables.cMCXCDRate = new ConcurrentDictionary<int, Rate.MCXCDRate>();
            }
            if (Variables.cMCXFORate == null)
            {
                Variables.cMCXFORate = new ConcurrentDictionary<int, Rate.MCXFORate>();
            }
            if (Variables.cMCXEQRate == null)
            {
                Variables.cMCXEQRate = new ConcurrentDictionary<int, Rate.MCXEQRate>();
            }
            if (Variables.cMCXRateSymbol == null)
            {
                Variables.cMCXRateSymbol = new ConcurrentDictionary<string, Rate.MCXRate>();
            }
            if (Variables.cNCDEXRateSymbol == null)
            {
                Variables.cNCDEXRateSymbol = new ConcurrentDictionary<string, Rate.NCDEXRate>();
            }
            if (Variables.cNSECDRateSymbol == null)
            {
                Variables.cNSECDRateSymbol = new ConcurrentDictionary<string, Rate.NSECDRate>();
            }
            if (Variables.cMCXCDRateSymbol == null)
            {
                Variables.cMCXCDRateSymbol = new ConcurrentDictionary<string, Rate.MCXCDRate>();
            }
            if (Variables.cTradeBase == null)
            {
                Variables.cTradeBase = new ConcurrentDictionary<string, string>();
            }
            if (Variables.cTradeParam == null)
            {
                Variables.cTradeParam = new System.Collections.Generic.List<TradeParameters>();
            }
            if (Variables.cEQNETPosition == null)
            {
                Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
            }
            // cEQHolding is a plain Dictionary that holds the same EQNETPosition type as the
            // concurrent cEQNETPosition.
            if (Variables.cEQHolding == null)
            {
                Variables.cEQHolding = new System.Collections.Generic.Dictionary<string, EQNETPosition>();
            }
            if (Variables.cFONETPosition == null)
            {
                Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
            }
            if (Variables.cFONETBFPosition == null)
            {
                Variables.cFONETBFPosition = new ConcurrentDictionary<string, FONETPosition>();
            }
            if (Variables.cFONETPositionExchange == null)
            {
                Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
            }
            // Two-level cache: each outer string key maps to its own dictionary of RPFMaster
            // entries keyed by string; cMarginParam below follows the same shape but is not
            // concurrent.
            if (Variables.cRiskParamFile == null)
            {
                Variables.cRiskParamFile = new ConcurrentDictionary<string, System.Collections.Generic.Dictionary<string, Masters.RPF.RPFMaster>>();
            }
            if (Variables.cMarginParam == null)
            {
                Variables.cMarginParam = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, Masters.RPF.MarginParameters>>();
            }
            if (Variables.cMarginTable == null)
            {
                Variables.cMarginTable = new ConcurrentDictionary<string, FOMargin>();
            }
            if (Variables.cBFMarginTable == null)
            {
                Variables.cBFMarginTable = new ConcurrentDictionary<string, FOMargin>();
            }
            if (Variables.cDepositChange == null)
            {
                Variables.cDepositChange = new System.Collections.Generic.List<Masters.DepositChangeDetail>();
            }
            if (Variables.cTradeBaseBackoffice == null)
            {
                Variables.cTradeBaseBackoffice = new ConcurrentDictionary<string, clBackofficeTrade>();
            }
            if (Variables.cCrossMargin == null)
            {
                Variables.cCrossMargin = new ConcurrentDictionary<string, CrossMargin>();
            }
            if (Variables.cMcxCrossMargin == null)
            {
                Variables.cMcxCrossMargin = new ConcurrentDictionary<string, McxCrossMargin>();
            }
            if (Variables.cCrossMarginTeam == null)
            {
                Variables.cCrossMarginTeam = new ConcurrentDictionary<string, CrossMargin>();
            }
            if (Variables.cMcxCrossMarginTeam == null)
            {
                Variables.cMcxCrossMarginTeam = new ConcurrentDictionary<string, McxCrossMargin>();
            }
            if (Variables.cPmaxMargin == null)
            {
                Variables.cPmaxMargin = new ConcurrentDictionary<string, PmaxMargin>();
            }
            if (Variables.cPmaxMarginfile == null)
            {
                Variables.cPmaxMarginfile = new ConcurrentDictionary<string, PmaxMarginfile>();
            }
            if (Variables.cError == null)
            {
                Variables.cError = new System.Collections.Generic.List<Utility.ErorFile>();
            }
            if (Variables.cMenu == null)
            {
                Variables.cMenu = new ConcurrentDictionary<string, Masters.menu.usermenu>();
            }
            if (Variables.cDeliveryMargin == null)
            {
                Variables.cDeliveryMargin = new System.Collections.Generic.Dictionary<string, DeliveryMargin>();
            }
            if (Variables.cMarginTableExchange == null)
            {
                Variables.cMarginTableExchange = new ConcurrentDictionary<string, FOMargin>();
            }

            if (Variables.cLotmultiplier == null)
            {
                Variables.cLotmultiplier = new ConcurrentDictionary<string, Rate.Lotmultplier>();
            }
        }
        /// <summary>
        /// Rebuilds Variables.cUserIdLimit from RMSC_USERIDWISE_LIMIT; the dictionary is replaced
        /// with an empty one before querying, so a failed load leaves it empty or only partly
        /// filled.
        /// </summary>
        public static void loadUseridWiseLimit()
        {
            OracleConnection conn = null;
            UseridWiseLimit objWiseLimit = null;
            Variables.cUserIdLimit = new ConcurrentDictionary<string, UseridWiseLimit>();
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                LogWriter.UpdateStatusMessage("Loding  Userid limits Start Loading");
                OracleCommand comm = new OracleCommand("SELECT SEGMENT,USERID,DESCRIPTION,BUYLIMIT,SELLLIMIT,BUYPREMIUM,SELLPREMIUM,nvl(BUYLIMITO,0) BUYLIMITO,nvl(SELLLIMITO,0) SELLLIMITO,nvl(BUYPREMIUMO,0) BUYPREMIUMO,nvl(SELLPREMIUMO,0)SELLPREMIUMO,OPRATERID FROM RMSC_USERIDWISE_LIMIT", conn);
                DataSet ds = new DataSet();
                new OracleDataAdapter(comm).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    objWiseLimit = new UseridWiseLimit();
                    objWiseLimit.Segment = row["SEGMENT"].ToString();
                    objWiseLimit.UserId = row["USERID"].ToString();
                    objWiseLimit.BuyLimit = Convert.ToDouble(row["BUYLIMIT"].ToString());
                    objWiseLimit.SellLimit = Convert.ToDouble(row["SELLLIMIT"].ToString());
                    objWiseLimit.BuyPremium = Convert.ToDouble(row["BUYPREMIUM"].ToString());
                    objWiseLimit.SellPremium = Convert.ToDouble(row["SELLPREMIUM"].ToString());
                    objWiseLimit.BuyLimito = Convert.ToDouble(row["BUYLIMITO"].ToString());
                    objWiseLimit.SellLimito = Convert.ToDouble(row["SELLLIMITO"].ToString());
                    objWiseLimit.BuyPremiumo = Convert.ToDouble(row["BUYPREMIUMO"].ToString());
                    objWiseLimit.SellPremiumo = Convert.ToDouble(row["SELLPREMIUMO"].ToString());
                    objWiseLimit.Description=row["DESCRIPTION"].ToString();
                    objWiseLimit.User = row["OPRATERID"].ToString();

                    // The key is Segment and UserId joined with no separator, for example segment
                    // "FO" and user "U1" give "FOU1"; for duplicate keys the first row is kept and
                    // later rows are skipped.
                    if (Variables.cUserIdLimit.ContainsKey(objWiseLimit.Segment + objWiseLimit.UserId) == false)
                    {
                        Variables.cUserIdLimit.TryAdd(objWiseLimit.Segment + objWiseLimit.UserId, objWiseLimit);
                    }
                }
                // The connection is closed only when every row was read without error.
                conn.Close();
                
            }
            catch (Exception Ex)
            { 
                // As in the other loaders, the error is logged and shown to the user and the
                // method returns normally.
                LogWriter.WriteLog(Ex);
                MessageBox.Show("Failed to load userid limit due to :- " + Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("userid limit Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds Variables.cEquityLimit on every call, reading segment, symbol, series and limit
        /// rows through the same fill-and-copy pattern.
        /// </summary>
        public static void loadEquityLimit()
        {
            OracleConnection conn = null;
            EquityLimit objEquityLimit = null;
            Variables.cEquityLimit = new ConcurrentDictionary<string, EquityLimit>();
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                LogWriter.UpdateStatusMessage("Loding  Equity limits Start Loading");
                OracleCommand comm = new OracleCommand("SELECT segment,symbol,nvl(series,'EQ')series,Limit FROM RMSC_USERIDWISE_LIMIT", conn);
                DataSet ds = new DataSet();
                new OracleDataAdapter(comm).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    objEquityLimit = new EquityLimit();
                    objEquityLimit.Segment = row["SEGMENT"].ToString();
                    objEquityLimit.Symbol = row["symbol"].ToString();
                    objEquityLimit.Series = row["series"].ToString();
                    objEquityLimit.Limit = Convert.ToDouble(row["Limit"].ToString());

                    // Series is stored but not part of the key, which is Segment plus Symbol; two
                    // rows for the same segment and symbol with different series collide and only
                    // the first is kept.
                    if (Variables.cEquityLimit.ContainsKey(objEquityLimit.Segment + objEquityLimit.Symbol) == false)
                    {
                        Variables.cEquityLimit.TryAdd(objEquityLimit.Segment + objEquityLimit.Symbol, objEquityLimit);
                    }
                }
                conn.Close();
            }
            catch (Exception Ex)
            {
                // The failure is logged and shown without rethrowing, so cEquityLimit keeps only
                // the rows added before the exception.
                LogWriter.WriteLog(Ex);
                MessageBox.Show("Failed to load userid limit due to :- " + Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("userid limit Sucessfully Loaded");
        }

    }
}
