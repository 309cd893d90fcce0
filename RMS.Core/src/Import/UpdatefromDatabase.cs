/*
 * Builds a list of Oracle database links to import from and a list of update actions, both from
 * configuration, then runs each action over every active database. The constructor turns the
 * UpdatefromBackoffice flag string and a few other keys into ActionType, then calls FillGridView
 * to fill dblist from USER_DB_LINKS. The UpdateItrate* loops copy each database's DBMASTER
 * settings into the instance properties just before calling GetUpdate and the matching Update*
 * method, so at each call those properties hold that database's settings. update() runs every
 * listed action and then clears each entry's Action flag; update(string) runs one action and, for
 * some, a follow-up refresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using System.Windows.Forms;
using System.Linq;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {

        /// <summary>
        /// One entry per database to process, filled by FillGridView; the own database comes first
        /// when SELF is Y. update() clears every entry's Action after a full run.
        /// </summary>
        public List<DBMASTER> dblist = new List<DBMASTER>();
        /// <summary>
        /// Names a database link must match to be kept, built by getDbname; matching is exact and
        /// case-sensitive against the uppercased link host.
        /// </summary>
        public List<string> dbl;
        /// <summary>
        /// Ordered action names; update() runs them in this order, and each string must match a
        /// branch in update exactly, including the spelling "Userid Maping".
        /// </summary>
        public List<string> ActionType = new List<string>();
        public List<string> varlst = new List<string>();
        /// <summary>
        /// Three slots chosen by the first letter of a settlement number: 0 for B, 1 for M, 2 for
        /// N. A new array is made on each fillsettno call, so a slot with no matching row stays
        /// null.
        /// </summary>
        private string[] settno;
        private string Statment;
        /// <summary>
        /// Latch so that Delete is copied only from the first dblist entry in each UpdateItrate*
        /// loop; every loop resets it to false at the end.
        /// </summary>
        private bool del;

        /// <summary>
        /// The backing fields below hold the settings of the database currently being processed and
        /// are overwritten for each dblist entry inside the loops.
        /// </summary>
        private string _VarRate;
        private bool _Delete;
        private bool _UnreleasedVoucher;
        private bool _ConsiderMarginAccount;
        private bool _ConsiderPleagebleStock;
        private bool _varfromsharmst;
        /// <summary>
        /// SQL fragments limiting wdate to a financial as-on date; only UpdateItrateDeposit sets
        /// them, and they are empty when that date does not parse.
        /// </summary>
        private string _RateDate;
        private string _faupto;
        private string _fauptoand;
        private string _fauptoT2;
        private string _fauptoandT2;
        public UpdatefromDatabase()
        {
            // The six-element array is replaced by ToCharArray below, so its length does not bound
            // the flag string.
            char[] pupchar = new char[6];
            try
            {
                string pupdetail;
                try
                {
                    // A missing key yields null, and the fallback enables all six flagged actions.
                    pupdetail = System.Configuration.ConfigurationManager.AppSettings["UpdatefromBackoffice"] ?? "YYYYYY";
                }
                catch (Exception er)
                {

                    pupdetail = "YYYYYY";
                    RMS.Logs.LogWriter.WriteLog(this, er);
                }
                // A five-character value gets a sixth 'Y', so RM Master is enabled for it. If
                // writing back to AppSettings throws, the error is logged and the padded string is
                // still used here.
                if (pupdetail.Length == 5)   // for old config file compatibility
                {
                    pupdetail = pupdetail + "Y";
                    try
                    {
                        System.Configuration.ConfigurationManager.AppSettings["UpdatefromBackoffice"] = pupdetail;
                    }
                    catch (Exception er)
                    {
                        RMS.Logs.LogWriter.WriteLog(this, er);
                    }
                }
                // Each position turns one action on. Example: "YNYYNY" adds Client Master, Dp and
                // Ben Stocks, Deposit and RM Master. A string of four characters throws at
                // pupchar[4]; the outer catch then logs it and the rest of the constructor,
                // FillGridView included, is skipped. Characters past the sixth are ignored.
                pupchar = pupdetail.ToCharArray();
                if (pupchar[0] == 'Y')
                {
                    ActionType.Add("Client Master");
                }

                if (pupchar[1] == 'Y')
                {
                    ActionType.Add("Branch Master");
                }

                if (pupchar[2] == 'Y')
                {
                    ActionType.Add("Dp and Ben Stocks");
                }

                if (pupchar[3] == 'Y')
                {
                    ActionType.Add("Deposit");
                }

                if (pupchar[4] == 'Y')
                {
                    ActionType.Add("Collateral");
                }

                if (pupchar[5] == 'Y')
                {
                    ActionType.Add("RM Master");
                }

                varlst.Add("VAR");
                varlst.Add("VAR + ELM");
                try
                {
                    // AppSettings returns null for a missing key without throwing, so "def" is
                    // used only when reading throws.
                    Variables.AccountId = System.Configuration.ConfigurationManager.AppSettings["ACCOUNTID"];
                }
                catch (Exception er)
                {
                    Variables.AccountId = "def";
                    RMS.Logs.LogWriter.WriteLog(this, er);
                }
                try
                {
                    Variables.SegmentWiseDeposit = System.Configuration.ConfigurationManager.AppSettings["SegmentWiseDeposit"];
                }
                catch (Exception er)
                {
                    Variables.SegmentWiseDeposit = "def";
                    RMS.Logs.LogWriter.WriteLog(this, er);
                }
                try
                {
                    // Added only when the value is exactly "Y"; the comparison is case-sensitive
                    // and a missing key adds nothing.
                    if(System.Configuration.ConfigurationManager.AppSettings["Positionfromdata"]=="Y")
                    { ActionType.Add("FoNetPositions"); }

                }
                catch (Exception er)
                {

                    RMS.Logs.LogWriter.WriteLog(this, er);
                }

                try
                {
                    // Added only when the value is exactly "N", so a missing key leaves user id
                    // mapping out.
                    if (System.Configuration.ConfigurationManager.AppSettings["IGNOREUSERIDMAPPING"]== "N")
                    { ActionType.Add("Userid Maping"); }

                }
                catch (Exception er)
                {

                    RMS.Logs.LogWriter.WriteLog(this, er);
                }

                // Always added, and always last. update() has no branch for this name, so it runs
                // only through update(string).
                ActionType.Add("Update Pledge Values");

                // Runs last, so any exception earlier in the outer try leaves dblist empty.
                FillGridView();
            }
            catch (Exception er)
            {
                RMS.Logs.LogWriter.WriteLog(this, er);

            }

        }

        /// <summary>
        /// All property setters below return early on an equal value, which has the same effect as
        /// a plain assignment. The T2 fragments are built from FinancialasonDateT2, while the
        /// others use FinancialasonDate.
        /// </summary>
        public string fauptoT2
        {
            get { return _fauptoT2; }
            set
            {
                if (_fauptoT2 == value)
                    return;

                _fauptoT2 = value;
            }
        }


        public string fauptoandT2
        {
            get { return _fauptoandT2; }
            set
            {
                if (_fauptoandT2 == value)
                    return;

                _fauptoandT2 = value;
            }
        }

        public string fauptoand
        {
            get { return _fauptoand; }
            set
            {
                if (_fauptoand == value)
                    return;

                _fauptoand = value;
            }
        }

        public string faupto
        {
            get { return _faupto; }
            set
            {
                if (_faupto == value)
                    return;

                _faupto = value;
            }
        }


        /// <summary>
        /// Copied from VarFromscripMaster in the collateral loop; FillGridView sets that field to
        /// false for every entry it creates.
        /// </summary>
        public bool varfromsharmst
        {
            get { return _varfromsharmst; }
            set
            {
                if (_varfromsharmst == value)
                    return;

                _varfromsharmst = value;
            }
        }
        public bool UnreleasedVoucher
        {
            get { return _UnreleasedVoucher; }
            set
            {
                if (_UnreleasedVoucher == value)
                    return;

                _UnreleasedVoucher = value;
            }
        }

        public bool ConsiderMarginAccount
        {
            get { return _ConsiderMarginAccount; }
            set
            {
                if (_ConsiderMarginAccount == value)
                    return;

                _ConsiderMarginAccount = value;
            }
        }

        public bool ConsiderPleagebleStock
        {
            get { return _ConsiderPleagebleStock; }
            set
            {
                if (_ConsiderPleagebleStock == value)
                    return;

                _ConsiderPleagebleStock = value;
            }
        }

        /// <summary>
        /// Copied from DBMASTER.RateDate, which FillGridView formats as dd-MMM-yyyy from the
        /// previous NSEFO business date.
        /// </summary>
        public string RateDate
        {
            get { return _RateDate; }
            set
            {
                if (_RateDate == value)
                    return;

                _RateDate = value;
            }
        }

        /// <summary>
        /// Set only from the first dblist entry in each loop because of the del latch; FillGridView
        /// sets Delete to true on every entry.
        /// </summary>
        public bool Delete
        {
            get { return _Delete; }
            set
            {
                if (_Delete == value)
                    return;

                _Delete = value;
            }
        }

        /// <summary>
        /// Encoding differs by loop: the party master loop sets "N" when VArrate is true and "V"
        /// otherwise; the collateral loop sets "V" when true and "N" otherwise; the remaining loops
        /// set an empty string when true and "N" otherwise.
        /// </summary>
        public string VarRate
        {
            get { return _VarRate; }
            set
            {
                if (_VarRate == value)
                    return;

                _VarRate = value;
            }
        }





        /// <summary>
        /// Runs each ActionType entry across all active databases, without the follow-up Functions
        /// refreshes that update(string) adds. Because Action is then cleared on every entry, a
        /// later UpdateItrate* call skips every database until the flags are set again; for
        /// example, a following update("Deposit") would still call Functions.UpdateDeposit but
        /// update no database.
        /// </summary>
        public void update()
        {

            foreach (string ss in ActionType)
            {
                if (ss == "Client Master")
                {
                    UpdateItratepartyMst();
                }

                else if (ss == "Branch Master")
                {
                    UpdateItrateBranch();

                }

                else if (ss == "Userid Maping")
                {
                    UpdateItrateBranchfile();

                }

                else if (ss == "Dp and Ben Stocks")
                {
                    UpdateItrateDpandBen();
                }

                else if (ss == "Deposit")
                {
                    UpdateItrateDeposit();
                }

                else if (ss == "Collateral")
                {
                    UpdateItrateCollateral();
                }

                else if (ss == "FoNetPositions")
                {
                    UpdateItrateNetpos();

                }

                else if (ss == "RM Master")
                {
                    UpdateItrateRmfile();

                }


            }

            foreach (DBMASTER es in dblist)
            {
                es.Action = false;

            }



        }

        /// <summary>
        /// Runs one named action and does not clear the Action flags. An unknown name does nothing.
        /// Holdings, deposit and collateral are each followed by a Functions refresh after the
        /// per-database loop.
        /// </summary>
        public void update(string st)
        {
            if (st == "Client Master")
            {
                UpdateItratepartyMst();
            }

            else if (st == "Branch Master")
            {
                UpdateItrateBranch();

            }

            else if (st == "Userid Maping")
            {
                UpdateItrateBranchfile();

            }

            else if (st == "Dp and Ben Stocks")
            {
                UpdateItrateDpandBen();
                Functions.loadHolding();
            }

            else if (st == "Deposit")
            {
                UpdateItrateDeposit();
                Functions.UpdateDeposit();
            }

            else if (st == "Collateral")
            {
                UpdateItrateCollateral();
                Functions.UpdateCOLLATERAL();
            }

            else if (st == "FoNetPositions")
            {
                UpdateItrateNetpos();

            }

            else if (st == "RM Master")
            {
                UpdateItrateRmfile();

            }

            else if (st == "Update Pledge Values")
            {
                // CCMARGIN exactly "Y" selects the variant that uses the current business date;
                // any other value, or a missing key, uses the per-database financial date.
                if (ConfigurationManager.AppSettings["CCMARGIN"] == "Y")
                {
                    updatepledgevaluesccmargin();
                }
                else
                {
                    updatepledgevalues();
                }


            }


        }

        /// <summary>
        /// Calls Functions.Loadpledgevalue once per dblist entry, whether or not Action is set,
        /// passing true only on the first call. Example: three entries give calls with true, false,
        /// false. The date is the entry's FinancialasonDate when it parses, otherwise the previous
        /// NSEFO business date; the database name is not passed. An empty dblist makes no call.
        /// </summary>
        private void updatepledgevalues()
        { bool s = true;
            foreach (DBMASTER es in dblist)
            {
                DateTime parsedDate;
        if (DateTime.TryParse(es.FinancialasonDate, out parsedDate))
            {
                        Functions.Loadpledgevalue(es.FinancialasonDate, s);
                        s = false;
            }
        else
            { 
                        Functions.Loadpledgevalue(Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy"), s);
                        s = false;
                    }
            }
        }

        /// <summary>
        /// Same once-per-entry pattern, but every call gets the same current business date, so the
        /// entries differ only in the first-call flag.
        /// </summary>
        private void updatepledgevaluesccmargin()
        {
            bool s = true;
            foreach (DBMASTER es in dblist)
            {              
                    Functions.Loadpledgevalueccmargin(Variables.BusinessDate.Date.ToString("dd-MMM-yyyy"), s); 
                    s = false;
                
            }
        }






        /// <summary>
        /// Builds dblist from the Oracle USER_DB_LINKS view, taking each link's uppercased, trimmed
        /// host as the database name and a constant 'Y' as its action flag. Per-database option
        /// flags come from positions in the UPDATEFLAG setting. Exceptions inside the try are
        /// logged and leave dblist with whatever was added before them.
        /// </summary>
        private void FillGridView()
        {
            string Statment = String.Empty;
            // With CTCLTEAMWISE set to "Y", every link is read; otherwise only links owned by
            // SYSADM.
            if (System.Configuration.ConfigurationManager.AppSettings["CTCLTEAMWISE"] == "Y")
            {
                Statment = "SELECT  'Y' ACTION,upper(trim(host))  DATABASE    from USER_DB_LINKS";
            }
            else
            {
                Statment = "SELECT  'Y' ACTION,upper(trim(host))  DATABASE    from USER_DB_LINKS WHERE USERNAME='SYSADM'";
            }
            OracleConnection connection = null;
            // The connection and getDbname run outside the try, so their exceptions reach the
            // constructor's catch. In getDbname, a missing DATABASES key makes ToString throw on
            // null.
            OracleDataAccess.GetConnection(ref connection);

            dbl = new List<string>();
            getDbname();
            string st;
            int hh = 0;
            bool[] nn = new bool[6];


            DataSet dbss = new DataSet();
            settno = new string[3];
            try
            {
                OracleDataAdapter adapter = new OracleDataAdapter(Statment, connection);
                adapter.Fill(dbss, "DBS");

                try
                {
                    // A missing UPDATEFLAG key throws on ToString, which is caught here and turns
                    // every option off.
                    st = ConfigurationManager.AppSettings["UPDATEFLAG"].ToString();

                }
                catch (Exception err)
                {

                    RMS.Logs.LogWriter.WriteLog(this, err);
                    st = "NNNNNN";
                   
                }



                // Maps characters to flags: "YYNYNN" gives margin account true, unreleased voucher
                // false, pledgeable stock true and VArrate false; positions 0 and 5 are not read
                // below. A shorter string leaves the remaining flags false, and a seventh
                // character throws out of bounds, which the outer catch logs before any entry is
                // added.
                foreach (char cr in st.ToCharArray())
                {
                    if (cr == 'Y')
                    {
                        nn[hh] = true;

                    }
                    else
                    {
                        nn[hh] = false;
                    }
                    hh = hh + 1;
                }

                // The own database is added with Action true regardless of the query, ahead of all
                // linked databases, so it is the entry the del latch reads first.
                if (RMS.Global.Variables.para["SELF"] == "Y")
                {
                    DBMASTER dbhost = new DBMASTER();
                    dbhost.Action = true;
                    dbhost.DBname = OracleDataAccess.SqlDatabase;
                    dbhost.Delete = true;
                    dbhost.MarginAccount = nn[1];
                    dbhost.UnrelesedVoucher = nn[2];
                    dbhost.PledgebleStock = nn[3];
                    dbhost.VArrate = nn[4];
                    dbhost.RateDate = Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy");
                    dblist.Add(dbhost);
                    dbhost.VarFromscripMaster = false;

                }



                // Unless DATABASES is "N", a link is kept only when its uppercased host appears in
                // dbl. Example: DATABASES "DB1,DB2" with link hosts db1 and db3 keeps only DB1.
                // Names in the setting must be uppercase and free of spaces around the commas to
                // match.
                foreach (DataRow dr in dbss.Tables["DBS"].Rows)
                {

                    if (System.Configuration.ConfigurationManager.AppSettings["DATABASES"].ToString() != "N")
                    {
                        if (dbl.Contains(dr[1].ToString().ToUpper()))
                        {
                            DBMASTER dbhost = new DBMASTER();
                            // The ACTION column is the constant 'Y' from the query, so every link
                            // row gets the same parsed value.
                            dbhost.Action = BoolParser.GetValue(dr[0].ToString());
                            dbhost.DBname = dr[1].ToString().ToUpper();
                            dbhost.Delete = true;
                            dbhost.MarginAccount = nn[1];
                            dbhost.UnrelesedVoucher = nn[2];
                            dbhost.PledgebleStock = nn[3];
                            dbhost.VArrate = nn[4];
                            dbhost.RateDate = Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy");

                            dblist.Add(dbhost);
                            dbhost.VarFromscripMaster = false;
                        }
                    }
                    else
                    {
                        DBMASTER dbhost = new DBMASTER();
                        dbhost.Action = BoolParser.GetValue(dr[0].ToString());
                        dbhost.DBname = dr[1].ToString().ToUpper();
                        dbhost.Delete = true;
                        dbhost.MarginAccount = nn[1];
                        dbhost.UnrelesedVoucher = nn[2];
                        dbhost.PledgebleStock = nn[3];
                        dbhost.VArrate = nn[4];
                        dbhost.RateDate = Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy");

                        dblist.Add(dbhost);
                        dbhost.VarFromscripMaster = false;

                    }
                }


            }


            catch (Exception er)
            {
                RMS.Logs.LogWriter.WriteLog(this, er);
            }




        }

        /// <summary>
        /// Appends to dbl, which FillGridView has just recreated. Example: SELF "Y" and DATABASES
        /// "A,B" give the connection's own database, A and B. With DATABASES "N", nothing from the
        /// setting is added.
        /// </summary>
        private void getDbname()
        {

            if (RMS.Global.Variables.para["SELF"] == "Y")
            {
                dbl.Add(OracleDataAccess.SqlDatabase);

            }
            if (System.Configuration.ConfigurationManager.AppSettings["DATABASES"].ToString() != "N")
            { dbl.AddRange(ConfigurationManager.AppSettings["DATABASES"].ToString().Split(',')); }
        }


        /// <summary>
        /// Looks up the NN, BR and MN settlement numbers over the database link Db whose period
        /// starts on the previous NSEFO business date, and stores each by its first letter.
        /// Example: "BR" rows go to settno[0]. If several rows share a letter, the last one read
        /// wins. Errors are logged and leave settno as filled so far.
        /// </summary>
        private void fillsettno(string Db)
        {

            string Statment = "select  SETTNO  from settfile@" + Db + " where    periodfrom = '" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' AND substr(settno,1,2)  in ('NN','BR','MN')";
            OracleConnection connection = null;

            OracleDataAccess.GetConnection(ref connection);


            DataSet dbs = new DataSet();
            settno = new string[3];

            try
            {
                OracleDataAdapter adapter = new OracleDataAdapter(Statment, connection);
                adapter.Fill(dbs, "SETTNO");



                foreach (DataRow dr in dbs.Tables["SETTNO"].Rows)
                {
                    if (dr[0].ToString().Substring(0, 1) == "B")
                    { settno[0] = dr[0].ToString(); }
                    else if (dr[0].ToString().Substring(0, 1) == "M")
                    { settno[1] = dr[0].ToString(); }
                    else if (dr[0].ToString().Substring(0, 1) == "N")
                    { settno[2] = dr[0].ToString(); }
                }

            }


            catch (Exception er)
            {
                RMS.Logs.LogWriter.WriteLog(this, er);
            }




        }


        /// <summary>
        /// Same lookup as the overload above, but the period date is the ratedate argument bound as
        /// the :periodfrom parameter rather than the previous business date; the collateral loop
        /// passes RateDate here.
        /// </summary>
        private void fillsettno(string Db, string ratedate)
        {

            string Statment = "select  SETTNO  from settfile@" + Db + " where    periodfrom = :periodfrom AND substr(settno,1,2)  in ('NN','BR','MN')";
            OracleConnection connection = null;

            OracleDataAccess.GetConnection(ref connection);


            DataSet dbs = new DataSet();
            settno = new string[3];

            try
            {
                OracleCommand command = new OracleCommand(Statment, connection);
                command.Parameters.Add("periodfrom", ratedate);
                OracleDataAdapter adapter = new OracleDataAdapter(command);
                adapter.Fill(dbs, "SETTNO");



                foreach (DataRow dr in dbs.Tables["SETTNO"].Rows)
                {
                    if (dr[0].ToString().Substring(0, 1) == "B")
                    { settno[0] = dr[0].ToString(); }
                    else if (dr[0].ToString().Substring(0, 1) == "M")
                    { settno[1] = dr[0].ToString(); }
                    else if (dr[0].ToString().Substring(0, 1) == "N")
                    { settno[2] = dr[0].ToString(); }
                }

            }


            catch (Exception er)
            {
                RMS.Logs.LogWriter.WriteLog(this, er);
            }




        }



        /// <summary>
        /// For each active database, loads its settings into the shared properties, then calls
        /// UpdatePartymst only when GetUpdate approves PARTYMST for that database. Inactive entries
        /// still take part in the del latch.
        /// </summary>
        public void UpdateItratepartyMst()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    // VArrate true gives "N" here, the reverse of the collateral loop.
                    if (es.VArrate)
                    {
                        VarRate = "N";
                    }
                    else
                    {
                        VarRate = "V";
                    }

                    UnreleasedVoucher = es.UnrelesedVoucher;
                    ConsiderMarginAccount = es.MarginAccount;
                    ConsiderPleagebleStock = es.PledgebleStock;
                    RateDate = es.RateDate;

                    if (GetUpdate(es.DBname, updtype.PARTYMST))
                    {
                        UpdatePartymst(es.DBname);
                    }
                }


            }

            // Reset so the next loop latches Delete from its own first entry again.
            del = false;


        }

        /// <summary>
        /// Same per-database pattern as the party master loop, gated on NETPOS and running
        /// UpdateNetpos.
        /// </summary>
        public void UpdateItrateNetpos()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    if (es.VArrate)
                    {
                        VarRate = "";
                    }
                    else
                    {
                        VarRate = "N";
                    }

                    UnreleasedVoucher = es.UnrelesedVoucher;
                    ConsiderMarginAccount = es.MarginAccount;
                    ConsiderPleagebleStock = es.PledgebleStock;
                    RateDate = es.RateDate;

                    if (GetUpdate(es.DBname, updtype.NETPOS))
                    {
                        UpdateNetpos(es.DBname);
                    }
                }


            }

            del = false;


        }

        /// <summary>
        /// Same pattern, gated on BRANCH and running UpdateBranch.
        /// </summary>
        public void UpdateItrateBranch()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    if (es.VArrate)
                    {
                        VarRate = "";
                    }
                    else
                    {
                        VarRate = "N";
                    }

                    UnreleasedVoucher = es.UnrelesedVoucher;
                    ConsiderMarginAccount = es.MarginAccount;
                    ConsiderPleagebleStock = es.PledgebleStock;
                    RateDate = es.RateDate;

                    if (GetUpdate(es.DBname, updtype.BRANCH))
                    {
                        UpdateBranch(es.DBname);
                    }

                }


            }
            del = false;


        }


        /// <summary>
        /// Same pattern, gated on BRANCHFILE and running UpdateBranchfile; update() reaches this
        /// through the "Userid Maping" action.
        /// </summary>
        public void UpdateItrateBranchfile()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    if (es.VArrate)
                    {
                        VarRate = "";
                    }
                    else
                    {
                        VarRate = "N";
                    }

                    UnreleasedVoucher = es.UnrelesedVoucher;
                    ConsiderMarginAccount = es.MarginAccount;
                    ConsiderPleagebleStock = es.PledgebleStock;
                    RateDate = es.RateDate;

                    if (GetUpdate(es.DBname, updtype.BRANCHFILE))
                    {
                        UpdateBranchfile(es.DBname);
                    }

                }


            }
            del = false;


        }

        /// <summary>
        /// Same pattern; a single RMTL approval from GetUpdate runs both UpdateRM and
        /// UpdateSubBranch, in that order.
        /// </summary>
        public void UpdateItrateRmfile()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    if (es.VArrate)
                    {
                        VarRate = "";
                    }
                    else
                    {
                        VarRate = "N";
                    }

                    UnreleasedVoucher = es.UnrelesedVoucher;
                    ConsiderMarginAccount = es.MarginAccount;
                    ConsiderPleagebleStock = es.PledgebleStock;
                    RateDate = es.RateDate;

                    if (GetUpdate(es.DBname, updtype.RMTL))
                    {
                        UpdateRM(es.DBname);
                        UpdateSubBranch(es.DBname);
                    }

                }


            }
            del = false;


        }
        /// <summary>
        /// Per active database, sets the shared properties and wdate fragments, then runs the
        /// deposit update and, when the matching options are on, the margin adjustment, unreleased
        /// voucher and margin trading updates, each but margin trading behind its own GetUpdate
        /// check.
        /// </summary>
        public void UpdateItrateDeposit()
        {

            OracleConnection connection = null;
            OracleDataAccess.GetConnection(ref connection);


            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {
                    // SegmentWiseDeposit "Y" selects the segment-wise deposit, adjustment and
                    // margin trading methods; the setup steps are the same in both branches.
                    if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                    {
                        if (es.VArrate)
                        {
                            VarRate = "";
                        }
                        else
                        {
                            VarRate = "N";
                        }

                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;

                        DateTime parsedDate;
                        // Only FinancialasonDate is checked; when it parses, all four fragments
                        // are built, the T2 pair from FinancialasonDateT2. Example: for an as-on
                        // date D, faupto becomes "where wdate<='D'" and fauptoand "and
                        // wdate<='D'".
                        if (DateTime.TryParse(es.FinancialasonDate, out parsedDate))
                        {
                            faupto = "where wdate<='" + es.FinancialasonDate + "'";
                            fauptoand = "and wdate<='" + es.FinancialasonDate + "'";
                            fauptoT2 = "where wdate<='" + es.FinancialasonDateT2 + "'";
                            fauptoandT2 = "and wdate<='" + es.FinancialasonDateT2 + "'";
                        }
                        else
                        {
                            // Cleared so fragments from the previous database do not carry over to
                            // this one.
                            faupto = string.Empty;
                            fauptoand = string.Empty;
                            fauptoandT2 = string.Empty;
                            fauptoT2 = string.Empty;
                        }


                        RateDate = es.RateDate;

                        if (GetUpdate(es.DBname, updtype.DEPOSIT))
                        {
                            UpdateDepositSegmentWise(es.DBname);
                        }
                        // Reads the property just copied from this entry, so it reflects this
                        // database's margin account flag.
                        if (ConsiderMarginAccount == true)
                        {

                            if (GetUpdate(es.DBname, updtype.ADJUSTMENT))
                            {
                                UpdateMarginadjustSegment(es.DBname);
                            }
                        }
                        if (UnreleasedVoucher == true)
                        {
                            if (GetUpdate(es.DBname, updtype.UNRELEASED))
                            {
                                UpdateUnrleased(es.DBname);
                            }
                        }

                        // Runs without a GetUpdate check, whenever the MTF parameter is "Y".
                        if (RMS.Global.Variables.para["MTF"] == "Y")
                        {
                            UpdateMarginTradingSegment(es.DBname);

                        }
                    }

                    else
                    {
                        if (es.VArrate)
                        {
                            VarRate = "";
                        }
                        else
                        {
                            VarRate = "N";
                        }

                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;

                        DateTime parsedDate;
                        if (DateTime.TryParse(es.FinancialasonDate, out parsedDate))
                        {
                            faupto = "where wdate<='" + es.FinancialasonDate + "'";
                            fauptoand = "and wdate<='" + es.FinancialasonDate + "'";
                            fauptoT2 = "where wdate<='" + es.FinancialasonDateT2 + "'";
                            fauptoandT2 = "and wdate<='" + es.FinancialasonDateT2 + "'";
                        }
                        else
                        {
                            faupto = string.Empty;
                            fauptoand = string.Empty;
                            fauptoandT2 = string.Empty;
                            fauptoT2 = string.Empty;
                        }

                        RateDate = es.RateDate;

                        if (GetUpdate(es.DBname, updtype.DEPOSIT))
                        {
                            UpdateDeposit(es.DBname);
                        }
                        if (ConsiderMarginAccount == true)
                        {

                            if (GetUpdate(es.DBname, updtype.ADJUSTMENT))
                            {
                                UpdateMarginadjust(es.DBname);
                            }
                        }
                        if (UnreleasedVoucher == true)
                        {
                            if (GetUpdate(es.DBname, updtype.UNRELEASED))
                            {
                                UpdateUnrleased(es.DBname);
                            }
                        }

                        if (RMS.Global.Variables.para["MTF"] == "Y")
                        {
                            UpdateMarginTrading(es.DBname);

                        }
                    }

                }


            }
            del = false;

        }

        /// <summary>
        /// Per active database, loads settings and runs the collateral update (segment-wise or not)
        /// behind a COLLATRAL check. Databases outside COMDATA, FXDATA, COMPRO and FXPRO also get
        /// settlement numbers for RateDate, the optional BGFD update and, when CM is "Y", the
        /// stock-in-collateral update.
        /// </summary>
        public void UpdateItrateCollateral()
        {

            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {

                    if (es.DBname != "COMDATA" && es.DBname != "FXDATA" && es.DBname != "COMPRO" && es.DBname != "FXPRO")
                    {
                        if (es.VArrate)
                        {
                            VarRate = "V";
                        }
                        else
                        {
                            VarRate = "N";
                        }
                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;
                        varfromsharmst = es.VarFromscripMaster;
                        RateDate = es.RateDate;
                        // Loaded before the collateral calls so settno holds the settlement
                        // numbers for this database and RateDate.
                        fillsettno(es.DBname, RateDate);
                        if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                        {
                            if (GetUpdate(es.DBname, updtype.COLLATRAL))
                            {
                                UpdateCollateralsegmentwise(es.DBname, RateDate);
                                if (System.Configuration.ConfigurationManager.AppSettings["BGFD"] == "Y")
                                {
                                    UpdateBgfdSegment(es.DBname, RateDate);
                                }
                            }

                        }

                        else
                        {
                            if (GetUpdate(es.DBname, updtype.COLLATRAL))
                            {
                                UpdateCollateral(es.DBname, RateDate);
                                if (System.Configuration.ConfigurationManager.AppSettings["BGFD"] == "Y")
                                {
                                    UpdateBgfd(es.DBname, RateDate);
                                }
                            }
                        }

                        if (RMS.Global.Variables.para["CM"] == "Y")
                        {
                            UpdateStockincolatral(es.DBname);
                        }
                    }
                    else
                    {
                        if (es.VArrate)
                        {
                            VarRate = "V";
                        }
                        else
                        {
                            VarRate = "N";
                        }
                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;
                        varfromsharmst = es.VarFromscripMaster;
                        RateDate = es.RateDate;
                        if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                        {
                            if (GetUpdate(es.DBname, updtype.COLLATRAL))
                            {
                                UpdateCollateralsegmentwise(es.DBname, RateDate);
                            }

                        }

                        else
                        {
                            if (GetUpdate(es.DBname, updtype.COLLATRAL))
                            {
                                UpdateCollateral(es.DBname, RateDate);
                            }
                        }


                    }

                }


            }

            del = false;
        }

        /// <summary>
        /// With ARBITDATA2 "Y", every active database goes to UpdateDpandBenarb directly, with no
        /// property setup and no GetUpdate check. Otherwise the shared properties are set and
        /// UpdateDpandBen runs behind a DPBEN check.
        /// </summary>
        public void UpdateItrateDpandBen()
        {
            foreach (DBMASTER es in dblist)
            {
                if (!del)
                {
                    del = true;
                    Delete = es.Delete;
                }

                if (es.Action)
                {
                    if (RMS.Global.Variables.para["ARBITDATA2"] == "Y")
                    {
                        UpdateDpandBenarb(es.DBname);
                    }

                    else if (es.DBname != "COMDATA" && es.DBname != "FXDATA" && es.DBname != "COMPRO" && es.DBname != "FXPRO")
                    {
                        if (es.VArrate)
                        {
                            VarRate = "";
                        }
                        else
                        {
                            VarRate = "N";
                        }
                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;
                        RateDate = es.RateDate;
                        // Uses the previous NSEFO business date rather than RateDate, and only for
                        // names outside the four excluded ones.
                        fillsettno(es.DBname);

                        if (GetUpdate(es.DBname, updtype.DPBEN))
                        {
                            UpdateDpandBen(es.DBname);
                        }

                    }
                    else
                    {
                        if (es.VArrate)
                        {
                            VarRate = "";
                        }
                        else
                        {
                            VarRate = "N";
                        }
                        UnreleasedVoucher = es.UnrelesedVoucher;
                        ConsiderMarginAccount = es.MarginAccount;
                        ConsiderPleagebleStock = es.PledgebleStock;
                        RateDate = es.RateDate;


                        if (GetUpdate(es.DBname, updtype.DPBEN))
                        {
                            UpdateDpandBen(es.DBname);
                        }

                    }

                }


            }
            // Reset so the next loop latches Delete from its own first entry again.
            del = false;


        }
    }
}
