#region

using DevExpress.DalratraGrid;
using DevExpress.DalratraGrid.Views.Grid;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

#endregion

namespace RMS.UI.Master
{
    /// <summary>
    /// Copies master, holding, deposit, collateral and position data from the linked back-office
    /// databases into the rmsc tables. Each action visits the ticked links in grid order.
    /// </summary>
    public class UpdateFromDataBase : Form
    {
        /// <summary>
        /// One row per database link; Action marks the links the next action will visit.
        /// </summary>
        private readonly List<DBMASTER> dblist;

        /// <summary>
        /// Settlement numbers from fillsettno: [0] starts with B, [1] with M and [2] with N. The
        /// holding and collateral SQL pass them in N, B, M order.
        /// </summary>
        private string[] settno;
        private string _VarRate;
        /// <summary>
        /// Holds a row query between building it and wrapping it in a count, for the deposit,
        /// margin and unreleased methods.
        /// </summary>
        private string Statment;

        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private GridView gridView1;
        private ComboBox ActionType;
        private Button button1;
        private CheckBox Delete;
        private Label Label1;
        private DateTimePicker dateTimePicker1;
        private Label label2;
        private DateTimePicker dateTimePicker2;
        private ComboBox comboBox1;
        private CheckBox checkBox1;
        private SplitContainer splitContainer1;
        private CheckBox checkBox3;
        private CheckBox checkBox4;
        
        #region Constructor
        

        public UpdateFromDataBase() {            
            InitializeComponent();

            dblist = new List<DBMASTER>();

            AppSettingsReader configurationAppSettings = new AppSettingsReader();
            try
            {
                try
                {
                    // AppSettingsReader.GetValue throws when the key is absent. "def" then selects
                    // the default branches of UpdateDeposit and UpdateDepositSegmentWise.
                    Global.Variables.AccountId = (string)configurationAppSettings.GetValue("ACCOUNTID", typeof(string));
                }
                catch (Exception ex)
                {
                    Global.Variables.AccountId = "def";
                    Logs.LogWriter.WriteLog(this, ex);
                }
                try
                {
                    Global.Variables.SegmentWiseDeposit = (string)configurationAppSettings.GetValue("SegmentWiseDeposit", typeof(string));
                }
                catch (Exception ex)
                {
                    // Any value other than "Y", including this fallback, sends Deposit and
                    // Collateral down the non-segment path.
                    Global.Variables.SegmentWiseDeposit = "def";
                    Logs.LogWriter.WriteLog(this, ex);
                }
                try {
                    // The FoNetPositions action exists only when Positionfromdata is exactly "Y";
                    // the comparison is case-sensitive.
                    if ((string)configurationAppSettings.GetValue("Positionfromdata", typeof(string)) == "Y")
                        ActionType.Items.Add("FoNetPositions");
                }
                catch(Exception ex) {
                    Logs.LogWriter.WriteLog(this, ex);
                }
                try
                {                    
                    // A missing key throws and is logged, and the action list stays as the
                    // designer built it.
                    if ((string)configurationAppSettings.GetValue("IGNOREUSERIDMAPPING", typeof(string)) == "N")
                        ActionType.Items.Add("Userid Maping");
                }
                catch (Exception ex)
                {
                    Logs.LogWriter.WriteLog(this, ex);
                }
            }
            catch(Exception ex) {
                Logs.LogWriter.WriteLog(this, ex);
            }

            // InitializeComponent has to run first. The config block adds items to ActionType, and
            // FillGridView binds gridControl1, and both controls are created there.
            FillGridView();
        }

        #endregion

        #region Variable Declaration
             
        /// <summary>
        /// Loads the settlement numbers whose period starts on the rate date. A query failure is
        /// shown in a message box, and settno is left as the new empty array.
        /// </summary>
        private void fillsettno(string Db) {
            // periodfrom is compared with the picker's text. The picker's custom format makes that
            // text dd-MMM-yyyy, so the database session has to read that format, with month names
            // in the same language as the workstation culture.
            string Sql = "select  SETTNO  from settfile@" + Db + " where    periodfrom = '" +
                         dateTimePicker1.Text + "' AND substr(settno,1,2)  in ('NN','BR','MN')";

            OracleConnection oracleConnection=null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            // Nothing is loaded when the connection is not open.
            if(oracleConnection.State !=ConnectionState.Open) {
                oracleConnection = null;
                return;
            }


            DataSet dataSet = new DataSet();
            settno = new string[3];

            try
            {
                OracleDataAdapter oracleDataAdapter = new OracleDataAdapter(Sql, oracleConnection);
                oracleDataAdapter.Fill(dataSet, "SETTNO");

                // The SQL keeps only values starting NN, BR or MN, so every value has at least two
                // characters and Substring(0, 1) cannot fail on an empty value.
                foreach (DataRow dataRow1 in dataSet.Tables["SETTNO"].Rows) {
                    // settno keeps one settlement number per leading letter: [0] for B, [1] for M,
                    // [2] for N. When several rows share a letter, the last one read wins. A
                    // letter with no row leaves its slot null, and string concatenation then puts
                    // '' into the SQL that uses it.
                    if (dataRow1[0].ToString().Substring(0, 1) == "B")
                    {
                        settno[0] = dataRow1[0].ToString();
                    }else if(dataRow1[0].ToString().Substring(0, 1) == "M")
                    {
                        settno[1] = dataRow1[0].ToString();
                    }
                    else if (dataRow1[0].ToString().Substring(0, 1) == "N")
                    {
                        settno[2] = dataRow1[0].ToString();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Fills the grid with the database links. A query failure is shown to the operator, and
        /// the grid stays unbound.
        /// </summary>
        private void FillGridView()
        {
            // Each database link owned by SYSADM becomes one grid row. The trimmed host is used as
            // the link name after @ in every query.
            string Sql =
                "SELECT  'N' ACTION,trim(host)  DATABASE    from USER_DB_LINKS WHERE USERNAME='SYSADM'";

            OracleConnection oracleConnection = null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }


            DataSet dataSet = new DataSet();
            settno = new string[3];

            try
            {
                OracleDataAdapter oracleDataAdapter = new OracleDataAdapter(Sql, oracleConnection);
                oracleDataAdapter.Fill(dataSet, "DBS");

                foreach (DataRow dataRow1 in dataSet.Tables["DBS"].Rows) {
                    DBMASTER dbmaster = new DBMASTER
                    {
                        Action = Import.BoolParser.GetValue(dataRow1[0].ToString()),
                        DBname = dataRow1[1].ToString().ToUpper()
                    };

                    dblist.Add(dbmaster);
                }
                // The grid is bound to dblist itself, so the loops below read Action from the same
                // objects the operator edits in the grid.
                gridControl1.DataSource = dblist;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// The UpdateItrate methods call their per-link method for each ticked row, in grid order.
        /// </summary>
        private void UpdateItratepartyMst() {
            foreach(DBMASTER dbmaster in dblist) {
                if (dbmaster.Action)
                    UpdatePartymst(dbmaster.DBname);
            }
        }
        private void UpdateItrateNetpos() {
            foreach (DBMASTER dbmaster in dblist)
            {
                if (dbmaster.Action)
                    UpdateNetpos(dbmaster.DBname);
            }
        }
        private void UpdateItrateBranch() {
            foreach (DBMASTER dbmaster in dblist)
            {
                if (dbmaster.Action)
                    UpdateBranch(dbmaster.DBname);
            }
        }

        private void UpdateItrateBranchfile() {
            foreach (DBMASTER dbmaster in dblist)
            {
                    if (dbmaster.Action)
                    UpdateBranchfile(dbmaster.DBname);
            }
        }
        private void UpdateItrateRmfile() {
            foreach (DBMASTER dbmaster in dblist)
            {
                    if (dbmaster.Action)
                    UpdateRM(dbmaster.DBname);
            }
        }
        
        /// <summary>
        /// Runs deposits for each ticked link, then, if chosen, the margin-account adjustment and
        /// the unreleased vouchers. SegmentWiseDeposit decides whether amounts are kept per
        /// segment.
        /// </summary>
        private void UpdateItrateDeposit() {
            OracleConnection oracleConnection=null;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }
            // TRUNCATE is DDL in Oracle and commits at once. The old deposit rows are gone even if
            // every link below then fails.
            OracleCommand oracleCommand2 = new OracleCommand("truncate table rmsc_Deposit", oracleConnection);
            oracleCommand2.ExecuteNonQuery();
            // Deposit rows from every ticked link have to add up in one table, so rmsc_Deposit is
            // emptied once, here, and Delete is cleared before the loop. The per-link deposit
            // methods therefore never truncate during this action, whatever the operator ticked.
            Delete.Checked = false;

            foreach (DBMASTER dbmaster in dblist) {
                if (dbmaster.Action)
                    {
                        if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                        {
                            UpdateDepositSegmentWise(dbmaster.DBname);
                            if (checkBox1.Checked) {
                                UpdateMarginadjustSegment(dbmaster.DBname);
                            }
                            if(checkBox4.Checked) {
                                UpdateUnrleased(dbmaster.DBname);
                            }
                        }
                        else {
                            UpdateDeposit(dbmaster.DBname);
                            if (checkBox1.Checked)
                            {
                                UpdateMarginadjust(dbmaster.DBname);
                            }
                            if (checkBox4.Checked)
                            {
                                UpdateUnrleased(dbmaster.DBname);
                            }
                        }
                    }
            }
        }
        /// <summary>
        /// Loads collateral for each ticked link. SegmentWiseDeposit chooses between the
        /// per-segment and the per-client load.
        /// </summary>
        private void UpdateItrateCollateral() {
            #region

            foreach (DBMASTER dbmaster in dblist)
            {
                if (dbmaster.Action) {
                    // The other links need the settlement numbers from fillsettno because their
                    // collateral SQL embeds them. COMDATA, FXDATA, COMPRO and FXPRO are valued
                    // from securityvalueprice, which needs none, so the branches differ only in
                    // that call.
                    if (dbmaster.DBname != "COMDATA" && dbmaster.DBname != "FXDATA" && dbmaster.DBname != "COMPRO" && dbmaster.DBname != "FXPRO") {
                        fillsettno(dbmaster.DBname);
                        if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                        {
                            UpdateCollateralsegmentwise(dbmaster.DBname);
                        }
                        else {
                            UpdateCollateral(dbmaster.DBname);
                        }
                    }
                    else {
                        if (RMS.Global.Variables.SegmentWiseDeposit == "Y")
                        {
                            UpdateCollateralsegmentwise(dbmaster.DBname);
                        }
                        else
                        {
                            UpdateCollateral(dbmaster.DBname);
                        }
                    }
                }
            }
            #endregion
        }

        private void UpdateItrateDpandBen() {
            
            foreach (DBMASTER dbmaster in dblist) {
                if (dbmaster.Action) {
                    // As with collateral, only the other links load settlement numbers, because
                    // only their holding SQL prices through fun_getclosrateNew.
                    if (dbmaster.DBname != "COMDATA" && dbmaster.DBname != "FXDATA" && dbmaster.DBname != "COMPRO" && dbmaster.DBname != "FXPRO") {
                        fillsettno(dbmaster.DBname);
                        UpdateDpandBen(dbmaster.DBname);
                       
                    }
                    else {
                        UpdateDpandBen(dbmaster.DBname);
                       
                    }
                }
            }
        }

        /// <summary>
        /// Copies active "Sundry Debtors/Creditors" parties of one link into the party master
        /// through RMSPARTYMSTUPDATE. Every branch requires the party's branch to exist in the
        /// branch master, and region code defaults to NOREGION.
        /// </summary>
        private void UpdatePartymst(string Db)
        {
            OracleConnection oracleConnection = null;
            OracleCommand oracleCommand;
            OracleDataReader oracleDataReader;
            int count = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }


            try
            {
                    // Only the first ticked link sees Delete checked. That link truncates the
                    // table and clears the box, so every later link in the same run appends to it.
                    // With no link ticked, nothing runs and the table keeps its rows.
                    if (Delete.Checked) {
                        oracleCommand = new OracleCommand("truncate table rmsc_rmspartymst", oracleConnection);
                        oracleCommand.ExecuteNonQuery();
                        Delete.Checked = false;
                    }

                    // COMDATA, FXDATA, FXPRO and COMPRO take active parties from PARTYMST_FIXES. A
                    // party with two enabled short codes there yields two rows, and the count
                    // query counts both.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO" || Db.ToUpper() == "COMPRO") {

                        oracleCommand = new OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", " +
                                                         "(SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B," +
                                                         "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                         " PARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                         " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors'", oracleConnection);
                    }
                    else if (Db.ToUpper() == "NSEPRO") {

                        // The status filter sits on partymst itself here, because NSEPRO is not
                        // joined to PARTYMST_FIXES.
                        oracleCommand = new OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", " +
                                                         "(SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B" +
                                                         " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%'", oracleConnection);
                    }
                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                    {
                        // The count adds up the CO, FX and plain parties in the same three parts,
                        // and with the same filters, as the row query below.
                        oracleCommand = new OracleCommand(" select sum(noofrecord)as noofrecord from " +
                                                          " (select count(*)as noofrecord from COpartymst@" + Db + ", " +
                                                          "(SELECT CODE ,REGIONCODE FROM COBRANCHMST@" + Db +
                                                          ") B," +
                                                          "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                          " COPARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                          " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' " +
                                                          " UNION ALL " +
                                                          " select count(*)as noofrecord from FXpartymst@" + Db + ", " +
                                                          "(SELECT CODE ,REGIONCODE FROM FXBRANCHMST@" + Db +
                                                          ") B," +
                                                          "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                          " FXPARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                          " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' " +
                                                          " union all " +
                                                          " select count(*)as noofrecord from partymst@" + Db + ", " +
                                                          "(SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db +
                                                          ") B" +
                                                          " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%') ", oracleConnection);
                    }
                    else {
                        oracleCommand = new OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", " +
                                                         "(SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B" +
                                                         " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%'", oracleConnection);
                    }
                    oracleDataReader = oracleCommand.ExecuteReader();
                    oracleDataReader.Read();
                    // The arrays are sized from this count, so the count query must keep the same
                    // tables, joins and filters as the row query built below. If the row query
                    // returns more rows than counted, the array write throws and the outer catch
                    // logs it. The rest of this link's rows are then not sent.
                    int i = int.Parse(oracleDataReader["noofrecord"].ToString());

                    string[] PAR_CODE = new string[i];
                    string[] PAR_NAME = new string[i];
                    string[] SHORTNM = new string[i];
                    string[] PAR_ADD1 = new string[i];
                    string[] PAR_ADD2 = new string[i];
                    string[] PAR_ADD3 = new string[i];
                    string[] PAR_ADD4 = new string[i];
                    string[] PINCODE = new string[i];
                    string[] PHNOS = new string[i];
                    string[] MOBILENO = new string[i];
                    string[] EMAILNO = new string[i];
                    string[] BRANCHIND = new string[i];
                    string[] SUBBRANCHIND = new string[i];
                    string[] GROUPCLIENT = new string[i];
                    string[] MOBILENOS = new string[i];
                    string[] CATG = new string[i];
                    string[] REGIONID = new string[i];
                    string[] RMTLCODE = new string[i];
                    string[] REMARKS = new string[i];
                    string[] SMSSEND = new string[i];
                    string[] RECTYPE = new string[i];
                    // Each branch here must match the count branch above it.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO" || Db.ToUpper() == "COMPRO") {
                        // distinct shortcode is considered , logic used in ALL client FO_NET option
                        oracleCommand = new OracleCommand("select " + (Db.ToUpper().StartsWith("CO") ? "3" : "2") + " rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                         ",BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db +
                                                          ") B," +
                                                          "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                          " PARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                          " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors'", oracleConnection);
                        
                    }
                    else if (Db.ToUpper() == "NSEPRO") {
                        // NSEPRO has no RMTLCODE or SMSSEND columns here, so literals keep every
                        // column name the reader expects.
                        oracleCommand = new OracleCommand("select '1' rectype,PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                         ",SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,'' RMTLCODE,REMARKS,'' AS SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B" +
                                                         " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%'", oracleConnection);

                    }
                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                    {
                        // distinct shortcode is considered , logic used in ALL client FO_NET option
                        oracleCommand = new OracleCommand(" select '3' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                        ",BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from COpartymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM COBRANCHMST@" + Db +
                                                         ") B," +
                                                         "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                         " COPARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                         " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' " +
                                                         " UNION ALL " +
                                                         " select '2' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                        ",BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from FXpartymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM FXBRANCHMST@" + Db +
                                                         ") B," +
                                                         "(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM " +
                                                         " FXPARTYMST_FIXES@" + Db + " WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%') C " +
                                                         " WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' " +
                                                         " UNION ALL " +
                                                         " select '1' rectype,PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                         ",SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS, NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B" +
                                                         " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%' ", oracleConnection);
                    }
                    else
                    {
                        oracleCommand = new OracleCommand("select '1' rectype,PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, PHNOS,MOBILENO,EMAILNO,BRANCHIND" +
                                                         ",SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS, NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db +
                                                         ") B" +
                                                         " WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%'", oracleConnection);

                    }
                    oracleDataReader = oracleCommand.ExecuteReader();
                    while (oracleDataReader.Read()) {
                        PAR_CODE[count] = oracleDataReader["PAR_CODE"].ToString();
                        PAR_NAME[count] = oracleDataReader["PAR_NAME"].ToString();
                        SHORTNM[count] = oracleDataReader["SHORTNM"].ToString();
                        PAR_ADD1[count] = oracleDataReader["PAR_ADD1"].ToString();
                        PAR_ADD2[count] = oracleDataReader["PAR_ADD2"].ToString();
                        PAR_ADD3[count] = oracleDataReader["PAR_ADD3"].ToString();
                        PAR_ADD4[count] = oracleDataReader["PAR_ADD4"].ToString();
                        PINCODE[count] = oracleDataReader["PINCODE"].ToString();
                        PHNOS[count] = oracleDataReader["PHNOS"].ToString();
                        MOBILENO[count] = oracleDataReader["MOBILENO"].ToString();
                        EMAILNO[count] = oracleDataReader["EMAILNO"].ToString();
                        BRANCHIND[count] = oracleDataReader["BRANCHIND"].ToString();
                        SUBBRANCHIND[count] = oracleDataReader["SUBBRANCHIND"].ToString();
                        GROUPCLIENT[count] = oracleDataReader["GROUPCLIENT"].ToString();
                        MOBILENOS[count] = oracleDataReader["MOBILENOS"].ToString();
                        CATG[count] = oracleDataReader["CATG"].ToString();
                        REGIONID[count] = oracleDataReader["REGIONID"].ToString();
                        RMTLCODE[count] = oracleDataReader["RMTLCODE"].ToString();
                        REMARKS[count] = oracleDataReader["REMARKS"].ToString();
                        SMSSEND[count] = oracleDataReader["SMSSEND"].ToString();
                        RECTYPE[count] = oracleDataReader["RECTYPE"].ToString();
                        count++;
                        // Rows go to the database in batches of 50000. With 120000 rows, calls go
                        // out after rows 50000 and 100000, and the call after the loop sends the
                        // last 20000. Each call shows its own message box, so the operator sees
                        // one per batch.
                        if (count % 50000 == 0) {
                            using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                                oracleCommand2.CommandType = CommandType.Text;
                                // With BindByName the :p names in the PL/SQL text are matched by
                                // name, not by the order the parameters are added in.
                                oracleCommand2.BindByName = true;
                                oracleCommand2.Parameters.Add("pPAR_CODE",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                                oracleCommand2.Parameters.Add("pPAR_NAME",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_NAME;
                                oracleCommand2.Parameters.Add("pSHORTNM",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = SHORTNM;
                                oracleCommand2.Parameters.Add("pPAR_ADD1",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD1;
                                oracleCommand2.Parameters.Add("pPAR_ADD2",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD2;
                                oracleCommand2.Parameters.Add("pPAR_ADD3",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD3;
                                oracleCommand2.Parameters.Add("pPAR_ADD4",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD4;
                                oracleCommand2.Parameters.Add("pPINCODE",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PINCODE;
                                oracleCommand2.Parameters.Add("pPHNOS",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = PHNOS;
                                oracleCommand2.Parameters.Add("pMOBILENO",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = MOBILENO;
                                oracleCommand2.Parameters.Add("pEMAILNO",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = EMAILNO;
                                oracleCommand2.Parameters.Add("pBRANCHIND",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHIND;
                                oracleCommand2.Parameters.Add("pSUBBRANCHIND",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = SUBBRANCHIND;
                                oracleCommand2.Parameters.Add("pGROUPCLIENT",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = GROUPCLIENT;
                                oracleCommand2.Parameters.Add("pMOBILENOS",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = MOBILENOS;
                                oracleCommand2.Parameters.Add("pCATG",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = CATG;
                                oracleCommand2.Parameters.Add("pREGIONID",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = REGIONID;
                                oracleCommand2.Parameters.Add("pRMTLCODE",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = RMTLCODE;
                                oracleCommand2.Parameters.Add("pREMARKS",
                                    OracleDbType.Varchar2, ParameterDirection.Input).Value = REMARKS;

                                oracleCommand2.Parameters.Add("pSMSSEND",
                                  OracleDbType.Varchar2, ParameterDirection.Input).Value = SMSSEND;
                                oracleCommand2.Parameters.Add("pRECTYPE",
                                  OracleDbType.Varchar2, ParameterDirection.Input).Value = RECTYPE;
                                

                                // ArrayBindCount limits the call to the first count entries of
                                // each array. After a reset, indices past count still hold rows
                                // from the previous batch, and this keeps them from being sent
                                // twice.
                                oracleCommand2.ArrayBindCount = count;
                                oracleCommand2.CommandText = "begin RMSPARTYMSTUPDATE(:pPAR_CODE,:pPAR_NAME,:pSHORTNM,:pPAR_ADD1,:pPAR_ADD2,:pPAR_ADD3,:pPAR_ADD4,:pPINCODE,:pPHNOS,:pMOBILENO,:pEMAILNO,:pBRANCHIND,:pSUBBRANCHIND,:pGROUPCLIENT,:pMOBILENOS,:pCATG,:pREGIONID,:pRMTLCODE,:pREMARKS,:pSMSSEND,:pRECTYPE); end;";

                                // A failed batch is logged and reported, and reading goes on with
                                // the next batch. Rows of the failed batch are not written, while
                                // later batches still are.
                                try {
                                    if (count > 0) {
                                        oracleCommand2.ExecuteNonQuery();
                                        MessageBox.Show("Partymst updated");
                                    }
                                }
                                catch (OracleException ex) {
                                    Logs.LogWriter.WriteLog(this, ex);
                                    MessageBox.Show("Partymst Updated error");
                                }
                            }
                            // Restarting at index 0 reuses the same arrays for the next batch. The
                            // arrays never need more than i entries.
                            count = 0;
                        }

                    }
                        // This call sends whatever is left after the last full batch. When the row
                        // total is an exact multiple of 50000, for example 100000, count is 0 here
                        // and the guard below skips the call.
                        using (OracleCommand oracleCommand2 =
                            oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pPAR_CODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            oracleCommand2.Parameters.Add("pPAR_NAME",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_NAME;
                            oracleCommand2.Parameters.Add("pSHORTNM",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = SHORTNM;
                            oracleCommand2.Parameters.Add("pPAR_ADD1",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD1;
                            oracleCommand2.Parameters.Add("pPAR_ADD2",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD2;
                            oracleCommand2.Parameters.Add("pPAR_ADD3",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD3;
                            oracleCommand2.Parameters.Add("pPAR_ADD4",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_ADD4;
                            oracleCommand2.Parameters.Add("pPINCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PINCODE;
                            oracleCommand2.Parameters.Add("pPHNOS",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PHNOS;
                            oracleCommand2.Parameters.Add("pMOBILENO",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = MOBILENO;
                            oracleCommand2.Parameters.Add("pEMAILNO",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = EMAILNO;
                            oracleCommand2.Parameters.Add("pBRANCHIND",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = BRANCHIND;
                            oracleCommand2.Parameters.Add("pSUBBRANCHIND",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = SUBBRANCHIND;
                            oracleCommand2.Parameters.Add("pGROUPCLIENT",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = GROUPCLIENT;
                            oracleCommand2.Parameters.Add("pMOBILENOS",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = MOBILENOS;
                            oracleCommand2.Parameters.Add("pCATG",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = CATG;
                            oracleCommand2.Parameters.Add("pREGIONID",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = REGIONID;
                            oracleCommand2.Parameters.Add("pRMTLCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = RMTLCODE;
                            oracleCommand2.Parameters.Add("pREMARKS",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = REMARKS;
                            oracleCommand2.Parameters.Add("pSMSSEND",
                                  OracleDbType.Varchar2, ParameterDirection.Input).Value = SMSSEND;
                            oracleCommand2.Parameters.Add("pRECTYPE",
                                  OracleDbType.Varchar2, ParameterDirection.Input).Value = RECTYPE;


                            oracleCommand2.ArrayBindCount = count;
                            oracleCommand2.CommandText =
                                "begin RMSPARTYMSTUPDATE(:pPAR_CODE,:pPAR_NAME,:pSHORTNM,:pPAR_ADD1,:pPAR_ADD2,:pPAR_ADD3,:pPAR_ADD4,:pPINCODE,:pPHNOS,:pMOBILENO,:pEMAILNO,:pBRANCHIND,:pSUBBRANCHIND,:pGROUPCLIENT,:pMOBILENOS,:pCATG,:pREGIONID,:pRMTLCODE,:pREMARKS,:pSMSSEND,:pRECTYPE); end;";
                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();
                                    MessageBox.Show("Partymst updated");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Partymst Updated error");
                            }
                        }
            }
            catch (Exception ex) {
                // Errors other than the batch call end this link's load. They are only logged, and
                // the loop moves on to the next link.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Copies one link's branch master through BRANCHUPDATE.
        /// </summary>
        private void UpdateBranch(string Db)
        {
            OracleConnection oracleConnection = null;
            OracleCommand oracleCommand;
            OracleDataReader oracleDataReader;
            int count = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }


            try
            {
                if (Delete.Checked) {
                    oracleCommand = new OracleCommand("truncate table rmsc_RMSBRANCHMST", oracleConnection);
                    oracleCommand.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    // The count only has to equal the row total; the union order below can differ.
                    oracleCommand = new OracleCommand("SELECT SUM(noofrecord) noofrecord FROM(select count(*)as noofrecord from   COBRANCHMST@" + Db + " UNION ALL select count(*)as noofrecord from   FXBRANCHMST@" + Db + " UNION ALL select count(*)as noofrecord from   BRANCHMST@" + Db +
                                                         ")", oracleConnection);
                }
                else
                {
                    oracleCommand = new OracleCommand("select count(*)as noofrecord from   BRANCHMST@" + Db,
                                                   oracleConnection);
                }
                 
                oracleDataReader = oracleCommand.ExecuteReader();
                oracleDataReader.Read();
                int i = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] CODE = new string[i];
                string[] NAME = new string[i];
                string[] ADD1 = new string[i];
                string[] ADD2 = new string[i];
                string[] ADD3 = new string[i];
                string[] ADD4 = new string[i];
                string[] PHNOS = new string[i];
                string[] STAMP = new string[i];
                string[] EMAIL = new string[i];
                if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    oracleCommand = new OracleCommand("SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  BRANCHMST@" + Db + " union all SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  coBRANCHMST@" + Db + " union all SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  fxBRANCHMST@" + Db,
                                                 oracleConnection);

                }
                else {
                    oracleCommand = new OracleCommand("SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  BRANCHMST@" + Db,
                                                     oracleConnection);
                }
                oracleDataReader = oracleCommand.ExecuteReader();
                // All branch rows are sent in one call after reading; there is no batching.
                while (oracleDataReader.Read()) {
                    CODE[count] = oracleDataReader["CODE"].ToString();
                    NAME[count] = oracleDataReader["NAME"].ToString();
                    ADD1[count] = oracleDataReader["ADD1"].ToString();
                    ADD2[count] = oracleDataReader["ADD2"].ToString();
                    ADD3[count] = oracleDataReader["ADD3"].ToString();
                    ADD4[count] = oracleDataReader["ADD4"].ToString();
                    PHNOS[count] = oracleDataReader["PHNOS"].ToString();
                    EMAIL[count] = oracleDataReader["EMAIL"].ToString();
                    count++;
                }
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("pCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = CODE;
                    oracleCommand2.Parameters.Add("pNAME",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = NAME;
                    oracleCommand2.Parameters.Add("pADD1",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = ADD1;
                    oracleCommand2.Parameters.Add("pADD2",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = ADD2;
                    oracleCommand2.Parameters.Add("pADD3",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = ADD3;
                    oracleCommand2.Parameters.Add("pADD4",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = ADD4;
                    oracleCommand2.Parameters.Add("pPHNOS",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PHNOS;
                    oracleCommand2.Parameters.Add("pEMAIL",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = EMAIL;


                    oracleCommand2.ArrayBindCount = count;
                    oracleCommand2.CommandText = " begin BRANCHUPDATE(:pCODE,:pNAME,:pADD1,:pADD2,:pADD3,:pADD4,:pPHNOS,:pEMAIL); end;";

                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Branch updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Branch Updated error");
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Copies one link's user-to-client mapping, equity and FO files together, through
        /// BRANCHFILEUPDATE. NSEPRO is the exception and is inserted directly.
        /// </summary>
        private void UpdateBranchfile(string Db) {
            OracleConnection oracleConnection = null;
            OracleCommand oracleCommand;
            OracleDataReader oracleDataReader;
            int i1 = 0;
            int count = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }


            try {
                if(Delete.Checked) {
                    oracleCommand = new OracleCommand("truncate table rmsc_BRANCHFILE", oracleConnection);
                    oracleCommand.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (Db.ToUpper() == "NSEPRO") {
                    // NSEPRO is loaded straight into RMSC_BRANCHFILE in one INSERT ... SELECT,
                    // without the arrays or BRANCHFILEUPDATE. RECORDTYPE is 'F' when any of
                    // CTCLID, PREFIX or FIXEDPREFIX has a non-blank value, and NULL when all three
                    // are blank or missing, since TRIM of an all-space value is NULL in Oracle.
                    // The equity file keeps USERID and takes BRANCHCODE as CLIENTID, while the FO
                    // file takes BRANCHCODE as USERID. An unmatched STATION or EXCHANGE code
                    // becomes NULL.
                    oracleCommand = new OracleCommand("INSERT INTO  RMSC_BRANCHFILE select USERID,bRANCHCODE CLIENTID,DECODE(NVL(NVL(TRIM(CTCLID), NVL(TRIM(PREFIX), TRIM(FIXEDPREFIX))),'#'),'#',NULL,'F')" +
                                                      "  RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION," +
                                                      " PROCLIENT,NVL(PREFIX,FIXEDPREFIX)FIXEDPREFIX,CTCLID" +
                                                      " from branchfile@" + Db + "  " +
                                                      " UNION ALL" +
                                                      " SELECT bRANCHCODE USERID, CLIENTID,DECODE(NVL(NVL(TRIM(CTCLID), NVL(TRIM(PREFIX), TRIM(FIXEDPREFIX))),'#'),'#',NULL,'F')" +
                                                      " RECORDTYPE,DECODE(EXCHANGE,'MFO','MCXFO','NFO','NSEFO','BFO','BSEFO'),PROCLIENT,NVL(PREFIX,FIXEDPREFIX)FIXEDPREFIX,CTCLID" +
                                                      " FROM FObranchfile@" + Db,
                                                   oracleConnection);
                    oracleCommand.ExecuteNonQuery();
                    RMS.Logs.LogWriter.WriteLog(i1.ToString() + Db.ToUpper());

                }
                else {
                    // These links hold only the CO branch file, so count and rows both come from
                    // CObranchfile.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                        oracleCommand = new OracleCommand("SELECT count(*) as noofrecord FROM CObranchfile@" + Db,
                                                         oracleConnection);
                    }
                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                        oracleCommand = new OracleCommand("SELECT SUM(noofrecord)noofrecord FROM (SELECT count(*) as noofrecord FROM CObranchfile@" + Db + " UNION ALL SELECT count(*) as noofrecord FROM FXbranchfile@" + Db + " UNION ALL select count(*) as noofrecord from branchfile@" + Db + " UNION ALL SELECT count(*) as noofrecord FROM FObranchfile@" + Db + ")",
                                                        oracleConnection);
                    }
                    else {
                        // The count wraps the same union as the row query read further down, so
                        // the arrays match it.
                        oracleCommand = new OracleCommand("select count(*) as noofrecord from(" +
                                                         "select USERID,bRANCHCODE CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION," +
                                                         " PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                         " from branchfile@" + Db + "  " +
                                                         " UNION ALL" +
                                                         " SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE," +
                                                         "DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db + ")"

                                                         , oracleConnection);
                    }

                oracleDataReader = oracleCommand.ExecuteReader();
                oracleDataReader.Read();
                i1 = int.Parse(oracleDataReader["noofrecord"].ToString());



                string[] USERID = new string[i1];
                string[] CLIENTID = new string[i1];
                string[] RECORDTYPE = new string[i1];
                string[] STATION = new string[i1];
                string[] PROCLIENT = new string[i1];
                string[] FIXEDPREFIX = new string[i1];
                string[] CTCLID = new string[i1];

                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                    // NSE, MCXSE and BSE become the CD segment codes, and any other exchange name
                    // is kept as stored.
                    oracleCommand = new OracleCommand("SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                   " FROM CObranchfile@" + Db,
                                                   oracleConnection);

                }
                else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                    oracleCommand = new OracleCommand("SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                   " FROM CObranchfile@" + Db + " UNION ALL " +
                                                   " SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                   " FROM FXbranchfile@" + Db + " UNION ALL " +
                                                    "select USERID,bRANCHCODE CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION," +
                                                   " PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                   " from branchfile@" + Db + "  " +
                                                   " UNION ALL" +
                                                   " SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db
                                                   , oracleConnection);
                }
                else {
                    // In the equity file USERID stays USERID and BRANCHCODE becomes CLIENTID,
                    // while in the FO file the roles are reversed.
                    oracleCommand = new OracleCommand("select USERID,bRANCHCODE CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION," +
                                                   " PROCLIENT,FIXEDPREFIX,CTCLID" +
                                                   " from branchfile@" + Db + "  " +
                                                   " UNION ALL" +
                                                   " SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db,
                                                   oracleConnection);

                }
                oracleDataReader = oracleCommand.ExecuteReader();
                while (oracleDataReader.Read()) {
                    USERID[count] = oracleDataReader["USERID"].ToString();
                    CLIENTID[count] = oracleDataReader["CLIENTID"].ToString();
                    RECORDTYPE[count] = oracleDataReader["RECORDTYPE"].ToString();
                    STATION[count] = oracleDataReader["STATION"].ToString();
                    PROCLIENT[count] = oracleDataReader["PROCLIENT"].ToString();
                    FIXEDPREFIX[count] = oracleDataReader["FIXEDPREFIX"].ToString();
                    CTCLID[count] = oracleDataReader["CTCLID"].ToString();
                    count++;
                }

                RMS.Logs.LogWriter.WriteLog("OUT1" + i1.ToString() + Db.ToUpper());
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("pUSERID",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = USERID;
                    oracleCommand2.Parameters.Add("pCLIENTID",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = CLIENTID;
                    oracleCommand2.Parameters.Add("pRECORDTYPE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = RECORDTYPE;
                    oracleCommand2.Parameters.Add("pSTATION",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = STATION;
                    oracleCommand2.Parameters.Add("pPROCLIENT",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PROCLIENT;
                    oracleCommand2.Parameters.Add("pFIXEDPREFIX",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = FIXEDPREFIX;
                    oracleCommand2.Parameters.Add("pCTCLID",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = CTCLID;


                    oracleCommand2.ArrayBindCount = count;
                    oracleCommand2.CommandText = "begin BRANCHFILEUPDATE(:pUSERID,:pCLIENTID,:pRECORDTYPE,:pSTATION,:pPROCLIENT,:pFIXEDPREFIX,:pCTCLID); end;";

                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Userid  Mapping updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Userid  Mapping Updated error");
                    }
                }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }


        /// <summary>
        /// Loads depository and beneficiary holdings with their closing value into
        /// RMSC_RMSBENHOLDING.
        /// </summary>
        private void UpdateDpandBen(string Db) {
            OracleConnection oracleConnection = null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }


            try {
                if(Delete.Checked) {
                    OracleCommand oracleCommand2 = new OracleCommand("truncate table RMSC_RMSBENHOLDING", oracleConnection);
                    oracleCommand2.ExecuteNonQuery();
                    Delete.Checked = false;
                }

                // For COMDATA, FXDATA, COMPRO and FXPRO only the Delete truncation above runs; no
                // holding rows are loaded from them.
                if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO") {
                    // The holding is built from two sources. The first is DEMATLGR: net credit
                    // minus debit per client and scrip for TRXTYPE 'C', and it also fills
                    // BEN_HOLDING. The second is HOLDINGMST_CTCL: HOLDING split into POA_DPHOLDING
                    // or NONPOA_DPHOLDING by the POA flag, with a missing flag counted as 'N'. For
                    // example, holding 100 with POA 'Y' gives POA 100 and non-POA 0. The scrip map
                    // keeps one row per sh_code through MAX. Because 'N' sorts after 'B' and 'B'
                    // after 'A', a scrip listed in sharemst and in nodfile gets STN 'N' and is
                    // reported as NSEEQ with the NSE symbol. Scrips found in neither list drop out
                    // of the inner join. VALUE is qty times the closing rate, with settno passed
                    // in N, B, M order. Qty 40 at a rate of 250 gives 10000, and no rate gives 0.
                    OracleCommand oracleCommand = new OracleCommand("insert into Rmsc_RMSBENHOLDING( CLIENTCD,SEGMENT, SYMBOL,series, QTY,BEN_HOLDING" +
                    ",NONPOA_DPHOLDING,POA_DPHOLDING, VALUE)"
                    +" SELECT  CLIENTCD,DECODE(STN,'N','NSEEQ','B','BSEEQ','A','MCXEQ') EXCHANGE, DECODE(STN,'N',NSESYMBOL,'B',BSESYMBOL,'A',MCXSYMBOL) SYMBOL,"
                     + "DECODE(STN,'N',NSESERIES,'B','BO','A',MCXSERIES) SERIES,QTY,BEN_HOLDING,NONPOA_DPHOLDING,POA_DPHOLDING, qty*nvl(fun_getclosrateNew@" +Db+"(scripcd,'"+settno[2]+"','"+settno[0]+"','"+settno[1]+"','',''),0) value    "
                     + " FROM  (SELECT CLIENTCD,SCRIPCD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) QTY,0 value,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING"
                     + " FROM  DEMATLGR@" + Db + "   WHERE TRXTYPE='C'"
                     + "  GROUP BY  CLIENTCD,SCRIPCD  Having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all select PARTY_CODE,SCRIP_CODE,HOLDING qty,0 AS VALUE,0 BEN_HOLDING,DECODE(NVL(" +
                     "POA,'N'),'N',HOLDING,0) NONPOA_DPHOLDING,DECODE(NVL(POA,'N'),'Y',HOLDING,0) POA_DPHOLDING  from HOLDINGMST_CTCL@" + Db + "  WHERE PARTY_CODE IS NOT NULL)"
                     + ", (select sh_code ,max(nsesymbol) NSESYMBOL,max(nseseries) NSESERIES ,max(mcxsymbol) MCXSYMBOL,max(mcxseries) MCXSERIES,max(bsesymbol) BSESYMBOL,MAX(STN) STN"
                     + " from   (  "
                     + " select sh_code,sh_symbol nsesymbol,sh_series nseseries ,'' mcxsymbol,'' mcxseries,'' bsesymbol, 'N' STN  from sharemst@" + Db + " where sh_symbol is not null"
                     + "  union all "
                     + " select scripcd sh_code,'' nsesymbol ,'' nseseries,symbol mcxsymbol,series mcxseries,'' bsesymbol,STNCODE from nodfile@" + Db + "  where stncode='A' and symbol is not null"
                     + "  union all "
                     + " select scripcd sh_code,'' nsesymbol ,'' nseseries,'' mcxsymbol,'' mcxseries,symbol bsesymbol,STNCODE from nodfile@" + Db + "  where stncode='B' and symbol is not null"
                     + "  )"
                + " group by sh_code) where sh_code=scripcd"
               , oracleConnection);
                    oracleCommand.ExecuteNonQuery();

                    // Only an exact "Y" in ARBITPOSITION adds the arbitrage holdings, on top of
                    // the rows just inserted.
                    if(System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITION"]=="Y") {
                        
                        string dtrngdt = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACM"];

                        // This adds BF rows dated LastArbitclgDate, plus trades from that date
                        // through the previous NSEFO business date, skipping type X trades with a
                        // zero rate. The exchange comes from the first letter of the delivery
                        // settlement number. Only clients with arbitragereq 'Y' are kept, and
                        // net-zero lines are dropped. The outer join on sharemst keeps trades
                        // whose scrip is missing there, using the scrip code as the symbol.
                        oracleCommand = new OracleCommand("insert into rmsc_rmsbenholding(segment,clientcd,symbol,qty,series,ben_holding) " +
                                                          " select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL) SYMBOL,sum(netqty),series,sum(netqty) from (" +
                                                          "select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, " +
                                                          " nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series,trn_qty netqty " +
                                                          " from bftrnmast@" + Db + ",sharemst@" + Db + " WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP' AND "+
                                                          " trn_date= '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and status='BF' " +
                                                          " union all "+ 
                                                          " select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, " +
                                                          " nvl(sh_symbol,trn_scrip) symbol, " +
                                                          " SH_SERIES series," +
                                                          " trn_qty netqty " +
                                                          " from trnmast@" + Db + ", sharemst@" + Db + "  where trn_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' " +
                                                          " and '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' and NOT (trn_trntype='X' and trn_mktrate=0) and trn_scrip=sh_code(+) " +
                                                          ")" +
                                                          "where trn_clientcd in(select par_code from partymst@" + Db + " where nvl(arbitragereq,'N')='Y')  " +
                                                          "group by  exchange,trn_scrip, symbol, trn_clientcd, series   " +
                                                          "having sum(nvl(netqty,0))!= 0     "
                                                          , oracleConnection);
                        oracleCommand.ExecuteNonQuery();
                    }

                    MessageBox.Show("Benholding holding  Updated SuccessFully");
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
                MessageBox.Show("Benholding holding  pdated Error");
            }
        }

        /// <summary>
        /// Sends one deposit amount per party for one link to rmsc_getupdateDeposit, in batches of
        /// 50000.
        /// </summary>
        private void UpdateDeposit(string Db)
        {
            OracleConnection oracleConnection = null;
            OracleDataReader oracleDataReader;
            int count = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }

            
            try {
                if(Delete.Checked) {
                    OracleCommand oracleCommand2 = new OracleCommand("truncate table rmsc_Deposit",
                   oracleConnection);
                    oracleCommand2.ExecuteNonQuery();
                    Delete.Checked = false;
                }
               // The deposit formula depends on ACCOUNTID. A missing key yields "def", which takes
               // the plain ledger balance.
               if (   RMS.Global.Variables.AccountId == "11250" ) {
                if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO")
                {
                    // For each party, the full ledger balance is added to the reverse of its
                    // F&OMAR debit entries dated on the latest FOMARGIN WDATE. Together this takes
                    // those margin debits out of the balance. Credits 1000 and debits 300, of
                    // which 200 is such an F&OMAR debit, give 700 + 200 = 900.
                    Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT "+
                                     " from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT "
                   + "   FROM PARTYTRN@" + Db
                + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0"
                + " union all "
                + "SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT "
                + "   FROM PARTYTRN@" + Db+ "   WHERE   WDATE=(SELECT MAX(WDATE) FROM FOMARGIN@" + Db + ") AND SCRIPCD='F&OMAR' and debit>0"
                + "  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0 "
                + ")group by party_cd";
                }
                else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                    Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT " +
                                     " from " +
                                     " (SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT " +
                                     "   FROM FXPARTYTRN@" + Db+ "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0" +
                                     " union all " +
                                     " SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT " +
                                     "   FROM FXPARTYTRN@" + Db + "   where SCRIPCD='F&OMAR' "  +
                                     "  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0" +
                                      " union all " +
                                       "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT " +
                                     "   FROM coPARTYTRN@" + Db + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0" +
                                     " union all " +
                                     " SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT " +
                                     "   FROM coPARTYTRN@" + Db + "   where SCRIPCD='F&OMAR' " +
                                     "  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0" +
                                     " union all " +
                                     " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT " +
                                     "   FROM PARTYTRN@" + Db + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0" +
                                     " union all " +
                                     " SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT " +
                                       "   FROM PARTYTRN@" + Db + "   WHERE   WDATE=(SELECT MAX(WDATE) FROM FOMARGIN@" + Db + ") AND SCRIPCD='F&OMAR' and debit>0" +
                                     "  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0)" +
                                     " group by party_cd ";
                }
                else
                {
                    Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT "+
                                     " from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT "
                   + "   FROM PARTYTRN@" + Db
                + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0"
                + " union all "
                + "SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT "
                + "   FROM PARTYTRN@" + Db+ "   where SCRIPCD='F&OMAR' "
                + "  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0)"
                + "group by party_cd";
                }
            }
            else if (   RMS.Global.Variables.AccountId == "11670" ) {
                // Net ledger balance per party, with zero balances dropped.
                Statment = "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT "
                              + "   FROM PARTYTRN@" + Db
                           + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
            }
            else if (   RMS.Global.Variables.AccountId == "def" ) {
                // This is the branch a missing ACCOUNTID leads to.
                Statment = "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT "
                     + "   FROM PARTYTRN@" + Db
                          + "  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                }



                // The count is taken over the same statement that is read below, so the arrays fit
                // exactly.
                OracleCommand oracleCommand1 = new OracleCommand("select count(*)as noofrecord from("+Statment+")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Statment,
                    oracleConnection);
               
                oracleDataReader = oracleCommand1.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count] = oracleDataReader["PARTY_CD"].ToString();
                    DEP[count] = oracleDataReader["DEPOSIT"].ToString();
                   
                    count++;
                    if (count % 50000 == 0) {
                        using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pdepCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            // Amounts travel as text made by ToString, so the workstation's
                            // decimal separator has to be one the database session accepts.
                            oracleCommand2.Parameters.Add("pdepAmt",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;

                            oracleCommand2.ArrayBindCount = count;
                            // The deposit amount goes in the second argument and 0 in the third.
                            // UpdateCollateral calls the same procedure the other way round.
                            oracleCommand2.CommandText =
                                " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";

                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();
                                    MessageBox.Show("Deposit  Updated");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Deposit  Updated Error");
                            }
                        }
                        count = 0;
                    }

                }
                    using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                        oracleCommand2.CommandType = CommandType.Text;
                        oracleCommand2.BindByName = true;
                        oracleCommand2.Parameters.Add("pdepCODE",
                            OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                        oracleCommand2.Parameters.Add("pdepAmt",
                            OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;

                        oracleCommand2.ArrayBindCount = count;
                            oracleCommand2.CommandText =
                                " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";

                        try {
                            if (count > 0) {
                                oracleCommand2.ExecuteNonQuery();
                                MessageBox.Show("Deposit  Updated");
                            }
                        }
                        catch (OracleException ex) {
                            Logs.LogWriter.WriteLog(this, ex);
                            MessageBox.Show("Deposit  Updated Error");
                        }
                    }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Sends one deposit amount per party and segment for one link to RMSC_segmentwisedeposit,
        /// in batches of 50000.
        /// </summary>
        private void UpdateDepositSegmentWise(string Db)
        {
            OracleConnection oracleConnection = null;
            OracleDataReader oracleDataReader;
            int count = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }


            try
            {
                if (Delete.Checked) {
                    OracleCommand oracleCommand2 = new OracleCommand("truncate table rmsc_Deposit",
                    oracleConnection);
                    oracleCommand2.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (RMS.Global.Variables.AccountId == "11250")
                {
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                        // Exchanges NSE, MCXSE and BSE are renamed to the CD segment codes, and
                        // other names pass through.
                        Statment = "select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,sum(deposit)  AS  DEP  from(" +
                                  "SELECT  exchange,PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT "
                     + "   FROM PARTYTRN@" + Db
                  + "  GROUP BY PARTY_CD,EXCHANGE HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0"
                  + " union all "
                  + "SELECT  EXCHANGE, PARTY_CD,SUM(NVL(credit,0)-NVL(debit,0))  AS  DEPOSIT "
                  + "   FROM PARTYTRN@" + Db + "   WHERE   WDATE=(SELECT MAX(WDATE) FROM FOMARGIN@" + Db + ") AND SCRIPCD='F&OMAR' "
                  + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)"
                  + "group by party_cd,EXCHANGE";
                    }

                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                        // The CO and FX ledgers are taken without F&OMAR rows. NVL(SCRIPCD,'FF')
                        // keeps rows that have no scrip code, because a plain != on NULL is never
                        // true. FX exchanges are renamed to the CD segments, and CO exchanges are
                        // kept as stored.
                        Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from " +
                            " (SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                            "   FROM COPARTYTRN@" + Db + "  where NVL(SCRIPCD,'FF')!='F&OMAR' GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                            "  UNION ALL " +
                            "  SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                            "   FROM FXPARTYTRN@" + Db + "  where NVL(SCRIPCD,'FF')!='F&OMAR' GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) " +
                            "union all " +
                            "select par_code,'NSEEQ' exch,nvl(nseopbal,0) dep from partymst@" + Db + " " +
                            "union all " +
                            "  select  par_code,'BSEEQ',nvl(Bseopbal,0) from partymst@" + Db +
                            " union all " +
                            "select  par_code,'NSEFO',nvl(dseopbal,0) from partymst@" + Db +
                            " union all " +
                            " select  par_code,'BSEFO',nvl(bsefoopbal,0) from partymst@" + Db +
                            " union all " +
                            "select  par_code,'MCXEQ',nvl(delhiopbal,0) from partymst@" + Db +
                            " union all " +
                            " select  par_code,'MCXFO',nvl(mcxfoopbal,0)  from partymst@" + Db +
                            " union all select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, "
                            +"NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@"+Db+" a  where a.narr <> 'Op.Balance' and nvl(a.SCRIPCD,'FF')!='F&OMAR')  " +
                            "  group by par_code,exch having sum(dep)<>0";
                    }
                    else {
                        // Each partymst opening-balance column feeds one fixed segment: nseopbal
                        // to NSEEQ, bseopbal to BSEEQ, dseopbal to NSEFO, bsefoopbal to BSEFO,
                        // delhiopbal to MCXEQ and mcxfoopbal to MCXFO. Rows narrated 'Op.Balance'
                        // are left out of the view, so opening balances are not added twice.
                        // nseopbal 500 with an NSE view row of credit 200 and debit 50 gives NSEEQ
                        // 650. Net-zero segments are dropped.
                        Statment = "  select par_code,exch,sum(dep) dep from ( " +
                           "  select par_code,'NSEEQ' exch,NVL(nseopbal,0) dep from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'BSEEQ',nvl(bseopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'NSEFO',nvl(dseopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'BSEFO',nvl(bsefoopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'MCXEQ',nvl(delhiopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'MCXFO',nvl(mcxfoopbal,0)  from partymst@" + Db +
                           "  union all " +
                           "  select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, " +
                           "  NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + " a where a.narr <> 'Op.Balance' and nvl(a.SCRIPCD,'FF')!='F&OMAR' )  group by par_code,exch having sum(dep)<>0";
                    }
                   
                }
                else if (  RMS.Global.Variables.AccountId == "def") {
                    // Net ledger balance per party and exchange, with the exchange renamed as in
                    // the 11250 branch.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                        Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP "
                            + "   FROM PARTYTRN@" + Db
                            + "  GROUP BY PARTY_CD,exchange"
                            + "  HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";

                    }
                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                        // Same as the 11250 ZENDETIA branch, except that F&OMAR rows are not
                        // excluded here.
                        Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from " +
                            " (SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                            "   FROM COPARTYTRN@" + Db + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                            "  UNION ALL " +
                            "  SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                            "   FROM FXPARTYTRN@" + Db + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) " +
                            "union all " +
                            "select par_code,'NSEEQ' exch,nvl(nseopbal,0) dep from partymst@" + Db + " " +
                            "union all " +
                            "  select  par_code,'BSEEQ',nvl(Bseopbal,0) from partymst@" + Db +
                            " union all " +
                            "select  par_code,'NSEFO',nvl(dseopbal,0) from partymst@" + Db +
                            " union all " +
                            " select  par_code,'BSEFO',nvl(bsefoopbal,0) from partymst@" + Db +
                            " union all " +
                            "select  par_code,'MCXEQ',nvl(delhiopbal,0) from partymst@" + Db +
                            " union all " +
                            " select  par_code,'MCXFO',nvl(mcxfoopbal,0)  from partymst@" + Db +
                            " union all select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, "
                            + "NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + "  a  where a.narr <> 'Op.Balance')  " +
                            "  group by par_code,exch having sum(dep)<>0";
                    }
                    else {
                        // Opening balances per segment plus non-opening view rows, netted per
                        // party and segment; nulls count as 0.
                        Statment = "  select par_code,exch,sum(dep) dep from ( " +
                            "  select par_code,'NSEEQ' exch,NVL(nseopbal,0) dep from partymst@" + Db +
                            "  union all " +
                            "  select  par_code,'BSEEQ',NVL(Bseopbal,0) from partymst@" + Db +
                            "  union all " +
                            "  select  par_code,'NSEFO',NVL(dseopbal,0) from partymst@" + Db +
                            "  union all " +
                            "  select  par_code,'BSEFO',NVL(bsefoopbal,0) from partymst@" + Db +
                            "  union all " +
                            "  select  par_code,'MCXEQ',NVL(delhiopbal,0) from partymst@" + Db +
                            "  union all " +
                            "  select  par_code,'MCXFO',NVL(mcxfoopbal,0)  from partymst@" + Db +
                            "  union all " +
                            "  select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, " +
                            "  NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + " a where a.narr <> 'Op.Balance')  group by par_code,exch having sum(dep)<>0";
                    }
                    }
                else if(  RMS.Global.Variables.AccountId == "11670") {
                    // Same formula as the "def" branch for COMDATA, FXDATA, COMPRO and FXPRO.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                        Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP "
                                     + "   FROM PARTYTRN@" + Db
                                             + "  GROUP BY PARTY_CD,exchange"  
                                                + "  HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                    }
                    else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO") {
                        Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from " +
                           " (SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                           "   FROM COPARTYTRN@" + Db + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                           "  UNION ALL " +
                           "  SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP " +
                           "   FROM FXPARTYTRN@" + Db + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) " +
                           "union all " +
                           "select par_code,'NSEEQ' exch,nvl(nseopbal,0) dep from partymst@" + Db + " " +
                           "union all " +
                           "  select  par_code,'BSEEQ',nvl(Bseopbal,0) from partymst@" + Db +
                           " union all " +
                           "select  par_code,'NSEFO',nvl(dseopbal,0) from partymst@" + Db +
                           " union all " +
                           " select  par_code,'BSEFO',nvl(bsefoopbal,0) from partymst@" + Db +
                           " union all " +
                           "select  par_code,'MCXEQ',nvl(delhiopbal,0) from partymst@" + Db +
                           " union all " +
                           " select  par_code,'MCXFO',nvl(mcxfoopbal,0)  from partymst@" + Db +
                           " union all select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, "
                           + "NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + "  a  where a.narr <> 'Op.Balance')  " +
                           "  group by par_code,exch having sum(dep)<>0";
                    }
                    else
                    {
                        // Same as the "def" branch for these links.
                        Statment = "  select par_code,exch,sum(dep) dep from ( " +
                           "  select par_code,'NSEEQ' exch,NVL(nseopbal,0) dep from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'BSEEQ',NVL(Bseopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'NSEFO',NVL(dseopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'BSEFO',NVL(bsefoopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'MCXEQ',NVL(delhiopbal,0) from partymst@" + Db +
                           "  union all " +
                           "  select  par_code,'MCXFO',NVL(mcxfoopbal,0)  from partymst@" + Db +
                           "  union all " +
                           "  select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO') exch, " +
                           "  NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + " a where a.narr <> 'Op.Balance')  group by par_code,exch having sum(dep)<>0";
                    }
                }

                // The rows are read by column name, so the branches may list columns in any order,
                // but each must expose PAR_CODE, exch and DEP.
                OracleCommand oracleCommand1 = new OracleCommand("select count(*) as noofrecord from (" + Statment + ")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] EXCH = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Statment,oracleConnection);

                oracleDataReader = oracleCommand1.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count] = oracleDataReader["PAR_CODE"].ToString();
                    EXCH[count] = oracleDataReader["exch"].ToString();
                    DEP[count] = oracleDataReader["DEP"].ToString();

                    count++;
                    if (count % 50000 == 0) {
                        using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pdepCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            oracleCommand2.Parameters.Add("pdepAmt",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;
                            oracleCommand2.Parameters.Add("pSEGMENT",
                                             OracleDbType.Varchar2, ParameterDirection.Input).Value = EXCH;

                            oracleCommand2.ArrayBindCount = count;
                            // The order of arguments is segment, client, deposit amount, then 0
                            // for collateral.
                            oracleCommand2.CommandText =
                                " begin RMSC_segmentwisedeposit(:pSEGMENT,:pdepCODE,:pdepAmt,0); end;";

                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();
                                    MessageBox.Show("Deposit Updated");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Deposit  Updated Error");
                            }
                        }
                        count = 0;
                    }

                }
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("pdepCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                    oracleCommand2.Parameters.Add("pdepAmt",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;
                    oracleCommand2.Parameters.Add("pSEGMENT",
                                   OracleDbType.Varchar2, ParameterDirection.Input).Value = EXCH;

                    oracleCommand2.ArrayBindCount = count;
                            oracleCommand2.CommandText =
                                " begin RMSC_segmentwisedeposit(:pSEGMENT,:pdepCODE,:pdepAmt,0); end;";

                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Deposit Updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Deposit  Updated Error");
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Sends one collateral amount per client for one link to rmsc_getupdateDeposit.
        /// </summary>
        private void UpdateCollateral(string Db)
        {
            OracleConnection oracleConnection = null;
               OracleDataReader oracleDataReader;
            string Sql;
            int count1 = 0;
                RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }
            
          
            try {
                // Collateral shares rmsc_Deposit with the deposit amounts, so Delete zeroes the
                // COLLATERAL column instead of truncating the table.
                if (Delete.Checked) {
                    OracleCommand oracleCommand2 = new OracleCommand("update rmsc_Deposit set COLLATERAL=0",
                    oracleConnection);
                    oracleCommand2.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                    // Collateral here is the deposited value less VARIANCE percent. Qty 100 at
                    // closprice 50 with VARIANCE 20 gives 5000 - 1000 = 4000. A scrip with no
                    // VARIANCE is treated as 100, so it contributes 0. A scrip with no
                    // securityvalueprice row is dropped by the join. Qty per client and scrip is
                    // PQTYCREDIT + DQTYCREDIT - PQTYDEBIT - DQTYDEBIT; credits 100 and 50 with a
                    // debit of 30 give 120.
                    Sql = "select clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (" +
                          "select " +
                          " d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                          " from sharemst@" + Db + " s,securityvalueprice@" + Db + " p, (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                          "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " group by clientcd,scripcd) d" +
                          " where d.scripcd=s.sh_code and d.scripcd=p.scripcd) group by clientcd";
                }
                else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    // The CO and FX parts are each grouped per client before the union, so a
                    // client can appear in up to three rows, one per part. The procedure is called
                    // once for each row.
                    Sql = "select clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt " +
                        " from (" +
                        " select " +
                        " d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                        " from COsharemst@" + Db + " s,COsecurityvalueprice@" + Db + " p, " +
                        " (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                        "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                        " from COsecuritydeposit@" + Db + " group by clientcd,scripcd) d" +
                        " where d.scripcd=s.sh_code and d.scripcd=p.scripcd) " +
                        " GROUP BY CLIENTCD " +
                        " UNION ALL "+
                        "select clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt " +
                        " from (" +
                        " select " +
                        " d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                        " from FXsharemst@" + Db + " s,FXsecurityvalueprice@" + Db + " p, " +
                        " (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                        "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                        " from FXsecuritydeposit@" + Db + " group by clientcd,scripcd) d" +
                        " where d.scripcd=s.sh_code and d.scripcd=p.scripcd)" +
                        "GROUP BY CLIENTCD " +
                        " UNION ALL " ;
                    // With checkBox3 ticked, only plain-ledger scrips marked pledgeable 'Y' are
                    // valued. The CO and FX parts above are valued in full either way.
                    if (checkBox3.Checked) {
                            Sql = Sql + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + @"(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                            " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT," +
                            "0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'N')='Y' group by clientcd,scripcd) group by clientcd";
                    }
                    else {
                        Sql = Sql + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + @"(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                            " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT," +
                            "0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " group by clientcd,scripcd) group by clientcd";
                    }
                }
                else {
                    if (checkBox3.Checked)
                    {
                        // Here the amount is qty times closing rate times the percentage returned
                        // by fun_getTotalvarperFromVarFile for the var date. Qty 100 at rate 50
                        // with 80 returned gives 4000. When the function returns null, 100 is used
                        // and the full 5000 counts. When no closing rate is found, the rate is 0.
                        // With checkBox3 ticked, only scrips whose sharemst pledgeable flag is 'Y'
                        // are valued.
                        Sql = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + @"(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                              " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT," +
                              "0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'N')='Y' group by clientcd,scripcd) group by clientcd";
                    }
                    else
                    {
                        Sql = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + @"(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                              " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT," +
                              "0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " group by clientcd,scripcd) group by clientcd";
                    }
                }
                    OracleCommand oracleCommand1 = new OracleCommand("select count(*) noofrecord from(" + Sql + ")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Sql,
                    oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                // Collateral is sent in one array call with no 50000-row split, so the arrays hold
                // every row at once.
                while (oracleDataReader.Read()) {
                    PAR_CODE[count1] = oracleDataReader["CLIENTCD"].ToString();
                    DEP[count1] = oracleDataReader["AMT"].ToString();
                    count1++;
                }
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("pcolCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                    oracleCommand2.Parameters.Add("pcolAmt",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;

                    oracleCommand2.ArrayBindCount = count1;
                    // Collateral goes in the third argument, with 0 as the deposit.
                    oracleCommand2.CommandText =
                        " begin rmsc_getupdateDeposit(:pcolCODE,0,:pcolAmt); end;";

                    try {
                        if (count1 > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Collatral   Updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Collatral   Updated error");
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Sends one collateral amount per client and segment for one link to
        /// RMSC_segmentwisedeposit.
        /// </summary>
        private void UpdateCollateralsegmentwise(string Db) {
            OracleConnection oracleConnection = null;
            OracleCommand oracleCommand;
            OracleDataReader oracleDataReader;
            string Sql;
            int count1 = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }


            try
            {
                if (Delete.Checked) {
                    oracleCommand = new OracleCommand("update rmsc_Deposit set COLLATERAL=0",
                    oracleConnection);
                    oracleCommand.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO")
                {
                    // Amounts are computed as in UpdateCollateral, but kept per exchange, with
                    // NSE, MCXSE and BSE renamed to the CD segments. Zero amounts are dropped.
                    Sql = "select exch,clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (" +
                          "select " +
                          " d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                          " from sharemst@" + Db + " s,securityvalueprice@" + Db + " p, (select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                          "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE) d" +
                          " where d.scripcd=s.sh_code and d.scripcd=p.scripcd) group by clientcd,EXCHANGE) where amt<>0 ";
                }
                else if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    Sql = " select exch,clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (" +
                            "select " +
                            " d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                            " from COsharemst@" + Db + " s,COsecurityvalueprice@" + Db + " p, (select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                            "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from COsecuritydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE) d" +
                            " where d.scripcd=s.sh_code and d.scripcd=p.scripcd) group by clientcd,EXCHANGE) where amt<>0 "+
                            "  UNION ALL"+
                        " select exch,clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0))-sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (" +
                            "select " +
                            " d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE " +
                            " from FXsharemst@" + Db + " s,FXsecurityvalueprice@" + Db + " p, (select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                            "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from FXsecuritydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE) d" +
                            " where d.scripcd=s.sh_code and d.scripcd=p.scripcd) group by clientcd,EXCHANGE) where amt<>0 "+
                        "  UNION ALL ";
                    if (checkBox3.Checked)
                    {
                        // MKTTYPE picks the segment: F&O to NSEFO, MFO to MCXFO, BFO to BSEFO, MCX
                        // to MCXEQ, BSE to BSEEQ, CDMCXSE to MCXCD, CDNSE to NSECD, COMCX to MCX.
                        // Any other value, including null, falls to NSEEQ. Net-zero amounts per
                        // client and segment are dropped before counting.
                        Sql = Sql + " select exch,clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                             " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                             " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + ",sharemst@" +Db+
                             " where scripcd=sh_code and Nvl(pledgeable,'N')='Y' group by clientcd,scripcd,mkttype)  group by clientcd,mkttype)where amt<>0";
                    }
                    else
                    {
                        Sql = Sql + "select exch,clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                             " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                             " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db +
                             " group by clientcd,scripcd,mkttype)  group by clientcd,mkttype)where amt<>0";
                    }
                }
                else
                {
                    if(checkBox3.Checked) {
                    Sql = "select exch,clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                          " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                          " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + ",sharemst@" + Db +" where scripcd=sh_code and NVL(pledgeable,'N')='Y' group by clientcd,scripcd,mkttype)  group by clientcd,mkttype)where amt<>0";
                    }
                    else {
                        Sql = "select exch,clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','',''),0)*nvl( fun_getTotalvarperFromVarFile@" + Db + "('" + dateTimePicker2.Text + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" +
                            " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                            " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db +
                            " group by clientcd,scripcd,mkttype)  group by clientcd,mkttype)where amt<>0";

                    }
                }
                
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") {
                    oracleCommand = new OracleCommand("select count(*)as noofrecord from(" + Sql + ")",
                    oracleConnection);
                }
                else {
                    oracleCommand = new OracleCommand("select count(*)as noofrecord from(" + Sql + ")",
                   oracleConnection);
                }
                oracleDataReader = oracleCommand.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] SEG = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand = new OracleCommand(Sql,
                  oracleConnection);
                oracleDataReader = oracleCommand.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count1] = oracleDataReader["CLIENTCD"].ToString();
                    SEG[count1] = oracleDataReader["EXCH"].ToString();
                    DEP[count1] = oracleDataReader["AMT"].ToString();
                    count1++;
                }
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("pcolCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                    oracleCommand2.Parameters.Add("pcolSeg",
                       OracleDbType.Varchar2, ParameterDirection.Input).Value = SEG;
                    oracleCommand2.Parameters.Add("pcolAmt",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;

                    oracleCommand2.ArrayBindCount = count1;
                    // The segment comes first, then client, 0 for deposit and the collateral
                    // amount.
                    oracleCommand2.CommandText =
                        " begin RMSC_segmentwisedeposit(:pcolSeg,:pcolCODE,0,:pcolAmt); end;";

                    try {
                        if (count1 > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Collatral Updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Collatral   Updated error");
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        

        /// <summary>
        /// Copies one link's open positions into the position tables, tagged with TRN_SOURCE 'POS'.
        /// </summary>
        private void UpdateNetpos(string Db) {
            string sqlText="";
            OracleConnection oracleConnection = null;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }
            // The cases match DBname exactly. FillGridView upper-cases every name, which is what
            // lets these literals match.
            switch(Db) {
                case "COMDATA":
                    // Open commodity positions as of the rate date are collected. Rows count when
                    // the contract has not expired and the status is not BF or CF; a null status
                    // is read as 'ZZ' and is kept. The client must have a partymst_fixes row on
                    // the same exchange. Quantity is TRN_QTY for NCDEX and UNIT for MCX, though
                    // the HAVING test uses the summed TRN_QTY. Rows are written as BF with source
                    // 'POS', the rate date as trade date and zero prices.
                    sqlText = " insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE from" +
                              " COtrnmast@" + Db + " c, partymst@" + Db +
                              " a, partymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCX','NCDEX') " +
                              " and clientcode NOT IN('MCX','NCDEX') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try {
                        // Only rows with TRN_SOURCE 'POS' are removed, so positions that came from
                        // other sources stay in the table.
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_Lcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;

                case "COMPRO":
                    // Same load as COMDATA, reading the same table names through this link.
                    sqlText = " insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE from" +
                              " COtrnmast@" + Db + " c, partymst@" + Db +
                              " a, partymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCX','NCDEX') " +
                              " and clientcode NOT IN('MCX','NCDEX') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";
                    
                    try
                    {
                        if (Delete.Checked)
                        {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_Lcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex)
                    {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;

                case "FXDATA":
                    // Currency positions use UNIT as quantity, and the exchange is renamed to the
                    // CD segment codes.
                    sqlText = " insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(UNIT) QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,'POS' TRN_SOURCE from" +
                              " cotrnmast@" + Db + " c, partymst@" + Db +
                              " a, partymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCXSE','NSE','BSE') " +
                              " and clientcode NOT IN('MCXSE','BSE','NSE') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_fxcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;

                case "FXPRO":
                    sqlText = " insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(UNIT) QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,'POS' TRN_SOURCE from" +
                              " cotrnmast@" + Db + " c, partymst@" + Db +
                              " a, partymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCXSE','NSE','BSE') " +
                              " and clientcode NOT IN('MCXSE','BSE','NSE') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try
                    {
                        if (Delete.Checked)
                        {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_fxcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex)
                    {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;
                // These links carry commodity, currency and F&O positions, so all three tables are
                // loaded from them in turn.
                case "ZENDETIA":
                    sqlText = " insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE from" +
                              " COtrnmast@" + Db + " c, COpartymst@" + Db +
                              " a, COpartymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCX','NCDEX') " +
                              " and clientcode NOT IN('MCX','NCDEX') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";
                   
                    try {
                        // Delete is left ticked after this delete so that the rmsc_fxcotrnmast and
                        // RMSC_RMSTRNFO deletes for the same link also run. It is cleared only
                        // after the last of the three.
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_Lcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }

                    // Currency part of this link, read from fxtrnmast and the fx party tables.
                    sqlText = " insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(UNIT) QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,'POS' TRN_SOURCE from" +
                              " fxtrnmast@" + Db + " c, fxpartymst@" + Db +
                              " a, fxpartymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCXSE','NSE','BSE') " +
                              " and clientcode NOT IN('MCXSE','BSE','NSE') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_fxcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    // F&O positions are written with the exchange mapped to NSEFO, BSEFO or MCXFO
                    // and the instrument codes mapped, for example EQUOPT to OPTSTK and INDFUT to
                    // FUTIDX. Unlisted codes pass through unchanged. TRADEPRICE and NETPRICE both
                    // take getfodailyprice for the rate date. A row needs a trade on or before the
                    // rate date and an expiry on or after it. Client codes CNSE, CBSE and CMCX are
                    // skipped, and grouping includes segment, so the same contract in two segments
                    // gives two rows.
                    sqlText = " INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,"
                              + "Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,"
                              + " TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) " +
                              " SELECT " +
                              " DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE)" +
                              " INSTRUMENT_TYPE, " +
                              "clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,'"
                              + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' TRADE_DATE,TRADEPRICE,NETPRICE " +
                              " FROM " +
                              " (select " +
                              " EXCH,clientcode,symbol,instrument_type,expirydate,strikeprice," +
                              " optiontype,securityname,sum(trn_qty) TRN_QTY,segment,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) TRADEPRICE,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) NETPRICE " +
                              " from fotrnmast_view@" + Db + ",partymst@" + Db +
                              " where trade_date<='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' and  expirydate>='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' " +
                              " and nvl(tradestatus,'ZZ') not in ('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code " +
                              " group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment " +
                              " having sum(trn_qty) !=0)  ";
                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM RMSC_RMSTRNFO WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;

                case "ELBELIO":
                    sqlText = " insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE from" +
                              " COtrnmast@" + Db + " c, COpartymst@" + Db +
                              " a, COpartymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCX','NCDEX') " +
                              " and clientcode NOT IN('MCX','NCDEX') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try {
                        // As for ZENDETIA, Delete stays ticked until the RMSC_RMSTRNFO delete, so
                        // all three position tables of this link are cleared in one pass.
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_Lcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }

                    sqlText = " insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,"
                              + "trn_QTY,TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) " +
                              " select " +
                              " 'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,sum(UNIT) QTY,0 TRADEPRICE," +
                              "clientcode,'" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' TRADEDATE,0 NETPRICE, DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,'POS' TRN_SOURCE from" +
                              " fxtrnmast@" + Db + " c, fxpartymst@" + Db +
                              " a, fxpartymst_fixes@" + Db + " b " +
                              " where " +
                              " clientcode=b.party_cd and expirydate>='" + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' and nvl(tradestatus,'ZZ') not in ('BF','CF') " +
                              " and a.par_code = b.party_cd " +
                              " AND c.EXCHANGE=b.EXCHANGE " +
                              " AND C.EXCHANGE IN('MCXSE','NSE','BSE') " +
                              " and clientcode NOT IN('MCXSE','BSE','NSE') " +
                             " group by " +
                              " c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype " +
                             "  having sum(trn_qty) !=0 ";

                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM rmsc_fxcotrnmast WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    sqlText = " INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,"
                              + "Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,"
                              + " TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) " +
                              " SELECT " +
                              " DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE)" +
                              " INSTRUMENT_TYPE, " +
                              "clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,'"
                              + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' TRADE_DATE,TRADEPRICE,NETPRICE " +
                              " FROM " +
                              " (select " +
                              " EXCH,clientcode,symbol,instrument_type,expirydate,strikeprice," +
                              " optiontype,securityname,sum(trn_qty) TRN_QTY,segment,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) TRADEPRICE,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) NETPRICE " +
                              " from fotrnmast_view@" + Db + ",partymst@" + Db +
                              " where trade_date<='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' and  expirydate>='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' " +
                              " and nvl(tradestatus,'ZZ') not in ('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code " +
                              " group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment " +
                              " having sum(trn_qty) !=0)  ";
                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM RMSC_RMSTRNFO WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                      oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;
                // Every other link carries only F&O positions.
                default :

                    sqlText = " INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,"
                              + "Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,"
                              + " TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) " +
                              " SELECT " +
                              " DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE)" +
                              " INSTRUMENT_TYPE, " +
                              "clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,'"
                              + dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' TRADE_DATE,TRADEPRICE,NETPRICE " +
                              " FROM " +
                              " (select " +
                              " EXCH,clientcode,symbol,instrument_type,expirydate,strikeprice," +
                              " optiontype,securityname,sum(trn_qty) TRN_QTY,segment,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) TRADEPRICE,getfodailyprice@" + Db + "('" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "',securityname,optiontype,strikeprice) NETPRICE " +
                              " from fotrnmast_view@" + Db + ",partymst@" + Db +
                              " where trade_date<='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") + "' and  expirydate>='" +
                              dateTimePicker1.Value.ToString("dd-MMM-yyyy") +
                              "' " +
                              " and nvl(tradestatus,'ZZ') not in ('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code " +
                              " group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment " +
                              " having sum(trn_qty) !=0)  ";

                    try {
                        if (Delete.Checked) {
                            OracleCommand oracleCommand3 = new OracleCommand("DELETE FROM RMSC_RMSTRNFO WHERE " +
                                                                             " TRN_SOURCE='POS'",
                                                                                 oracleConnection);
                            oracleCommand3.ExecuteNonQuery();
                            Delete.Checked = false;
                        }
                        OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                                                                         oracleConnection);
                        oracleCommand2.ExecuteNonQuery();
                        MessageBox.Show("Position updated");
                    }
                    catch (Exception ex) {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                    break;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The action strings must match the ActionType items character for character, including
        /// the spelling "Userid Maping". Any other text does nothing. Each action runs on the UI
        /// thread, so the form waits until every ticked link is done, and each message box must be
        /// closed before the next link starts.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            if(ActionType.Text == "Client Master") {
                UpdateItratepartyMst();
                return;
            }

            if (ActionType.Text == "Branch Master") {
                    UpdateItrateBranch();
                return;
            }
            if (ActionType.Text == "Userid Maping") {
                    // Userid mapping is always rebuilt from scratch. Ticking Delete makes the
                    // first selected link truncate rmsc_BRANCHFILE, and UpdateBranchfile then
                    // clears the box, so later links append to what the first one wrote.
                    Delete.Checked = true;
                    UpdateItrateBranchfile();
                return;
            }
           

            if (ActionType.Text == "Dp and Ben Stocks") {
                    // Holdings are always rebuilt from scratch, as Userid mapping is: the first
                    // selected link truncates RMSC_RMSBENHOLDING, and later links add to it.
                    Delete.Checked = true;
                    UpdateItrateDpandBen();

                    return;
            }
            if (ActionType.Text == "Deposit") {
                    UpdateItrateDeposit();

                return;
            }

            if (ActionType.Text == "Collateral") {
                    UpdateItrateCollateral();
                return;
            }
            
            if(ActionType.Text == "FoNetPositions") {
                    UpdateItrateNetpos();

                return;
            }
            if (ActionType.Text == "RM Master") {
                    UpdateItrateRmfile();
                return;
            }
        }
       
        #endregion

        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (comboBox1.Text == "VAR") {
                VarRate = "N";
            }
            else
            {
                VarRate = "V";
            }
        }

         
        /// <summary>
        /// The queries get "" when comboBox1 shows exactly VAR, and "N" for any other text,
        /// including VAR + ELM or an empty box.
        /// </summary>
        public string VarRate { get => comboBox1.Text == "VAR" ? "" : "N"; set => _VarRate=value; }

        private void UpdateFromDataBase_Load(object sender, EventArgs e) {

        }

        /// <summary>
        /// Adds margin-account balances and adjustments to the deposit amounts of one link.
        /// </summary>
        private void UpdateMarginadjust(string Db) {
            OracleConnection oracleConnection = null;
            OracleDataReader oracleDataReader;
            int count = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }

            try
            {
                
                 // COMDATA, FXDATA, COMPRO and FXPRO have no margin-account adjustment; the method
                 // returns without touching the deposit table.
                 if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO") {
                    // Parties with a margin account get the ledger balance of that margin account
                    // plus their own ADJUSTAMT. MAX is used because ADJUSTAMT repeats on every
                    // joined ledger row, and SUM would multiply it by the row count. A margin
                    // ledger with credit 5000 and debit 2000 and ADJUSTAMT 500 gives 3500. Parties
                    // whose MARGINACCOUNT is null or 'A' contribute their nonzero ADJUSTAMT alone
                    // through the second half.
                    Statment = @"SELECT  P.PAR_CODE,SUM(NVL(T.CREDIT,0)-NVL(T.DEBIT,0))+ MAX(NVL(ADJUSTAMT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + @" T,PARTYMST@" + Db + @" P
  where P.MARGINACCOUNT=T.PARTY_CD  GROUP BY P.PAR_CODE HAVING SUM(NVL(T.CREDIT,0)-NVL(T.DEBIT,0))+MAX(NVL(ADJUSTAMT,0))<>0 UNION ALL select par_code,NVL(ADJUSTAMT,0) as deposit from partymst@" + Db + @" where NVL(ADJUSTAMT,0)<>0 AND NVL(MARGINACCOUNT,'A')='A'";
                } else {
                     return;
                 }
                  
                
                OracleCommand oracleCommand1 = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Statment, oracleConnection);

                oracleDataReader = oracleCommand1.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count] = oracleDataReader["PAR_CODE"].ToString();
                    DEP[count] = oracleDataReader["DEPOSIT"].ToString();

                    count++;
                    if (count % 50000 == 0) {
                        using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pdepCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            oracleCommand2.Parameters.Add("pdepAmt",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;
                           

                            oracleCommand2.ArrayBindCount = count;
                            oracleCommand2.CommandText =
                                " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";

                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();
                                    
                                    MessageBox.Show("Deposit  Updated");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Deposit  Updated Error");
                            }
                        }
                        count = 0;
                    }

                }
                
                 using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                        oracleCommand2.CommandType = CommandType.Text;
                        oracleCommand2.BindByName = true;
                     
                        oracleCommand2.Parameters.Add("pdepCODE",
                            OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                        oracleCommand2.Parameters.Add("pdepAmt",
                            OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;
                        

                        oracleCommand2.ArrayBindCount = count;
                            oracleCommand2.CommandText =
                                " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
                       

                        try {
                            if (count > 0) {
                                oracleCommand2.ExecuteNonQuery();
                                
                                MessageBox.Show("Deposit  Updated");
                            }
                        }
                        catch (OracleException ex) {
                            Logs.LogWriter.WriteLog(this, ex);
                            MessageBox.Show("Deposit  Updated Error");
                        }
                    }
               
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }

            
        }

        /// <summary>
        /// Segment-wise form of UpdateMarginadjust.
        /// </summary>
        private void UpdateMarginadjustSegment(string Db) {
            OracleConnection oracleConnection = null;
            OracleDataReader oracleDataReader;
            int count = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }

            try {

                // Same statement as UpdateMarginadjust; only the procedure call below differs.
                if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO") {
                    Statment = @"SELECT  P.PAR_CODE,SUM(NVL(T.CREDIT,0)-NVL(T.DEBIT,0))+ MAX(NVL(ADJUSTAMT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + @" T,PARTYMST@" + Db + @" P
  where P.MARGINACCOUNT=T.PARTY_CD  GROUP BY P.PAR_CODE HAVING SUM(NVL(T.CREDIT,0)-NVL(T.DEBIT,0))+MAX(NVL(ADJUSTAMT,0))<>0 UNION ALL select par_code,NVL(ADJUSTAMT,0) as deposit from partymst@" + Db + @" where NVL(ADJUSTAMT,0)<>0 AND NVL(MARGINACCOUNT,'A')='A'";
                } else {
                    return;
                }


                OracleCommand oracleCommand1 = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Statment, oracleConnection);

                oracleDataReader = oracleCommand1.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count] = oracleDataReader["PAR_CODE"].ToString();
                    DEP[count] = oracleDataReader["DEPOSIT"].ToString();

                    count++;
                    if (count % 50000 == 0) {
                        using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pdepCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            oracleCommand2.Parameters.Add("pdepAmt",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;


                            oracleCommand2.ArrayBindCount = count;
                            // All margin-account amounts are booked under NSEFO in segment-wise
                            // mode.
                            oracleCommand2.CommandText =
                                " begin RMSC_segmentwisedeposit('NSEFO',:pdepCODE,:pdepAmt,0); end;";

                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();

                                    MessageBox.Show("Deposit  Updated margin");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Deposit  Updated Error");
                            }
                        }
                        count = 0;
                    }

                }

                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;

                    oracleCommand2.Parameters.Add("pdepCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                    oracleCommand2.Parameters.Add("pdepAmt",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;


                    oracleCommand2.ArrayBindCount = count;
                    oracleCommand2.CommandText =
                        " begin RMSC_segmentwisedeposit('NSEFO',:pdepCODE,:pdepAmt,0); end;";


                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();

                            MessageBox.Show("Deposit  Updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Deposit  Updated Error");
                    }
                }

            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }


        }

        /// <summary>
        /// Adds unreleased voucher amounts to the deposit amounts of one link.
        /// </summary>
        private void UpdateUnrleased(string Db) {
            OracleConnection oracleConnection = null;
            OracleDataReader oracleDataReader;
            int count = 0;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open) {
                oracleConnection = null;
                return;
            }

            try {
                if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    // Unreleased vouchers are those whose vouno starts with "Un" and whose status
                    // does not start with "Cance". A null status is read as 'dd' and so counts.
                    // Net credit minus debit is summed per client, and zero totals are dropped.
                    // For ZENDETIA and ELBELIO, the plain, FX and CO voucher files are stacked, so
                    // a client can appear up to three times.
                    Statment = @"select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from voufile@" + Db + @" where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 UNION ALL
select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from FXvoufile@" + Db + @" where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 UNION ALL
select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from covoufile@" + Db + @" where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                }
                else
                {
                    Statment = @"select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from voufile@" + Db + @" where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                }

                OracleCommand oracleCommand1 = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", oracleConnection);
                oracleDataReader = oracleCommand1.ExecuteReader();
                oracleDataReader.Read();
                int j = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] PAR_CODE = new string[j];
                string[] DEP = new string[j];
                string[] SHORTNM = new string[j];

                oracleCommand1 = new OracleCommand(Statment, oracleConnection);

                oracleDataReader = oracleCommand1.ExecuteReader();
                while (oracleDataReader.Read()) {
                    PAR_CODE[count] = oracleDataReader["PAR_CODE"].ToString();
                    DEP[count] = oracleDataReader["DEPOSIT"].ToString();

                    count++;
                    if (count % 50000 == 0) {
                        using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                            oracleCommand2.CommandType = CommandType.Text;
                            oracleCommand2.BindByName = true;
                            oracleCommand2.Parameters.Add("pdepCODE",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                            oracleCommand2.Parameters.Add("pdepAmt",
                                OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;


                            oracleCommand2.ArrayBindCount = count;
                            // Every unreleased amount is booked under the fixed segment 'UNREAL',
                            // whichever deposit mode is in use.
                            oracleCommand2.CommandText =
                                " begin RMSC_segmentwisedeposit('UNREAL',:pdepCODE,:pdepAmt,0); end;";

                            try {
                                if (count > 0) {
                                    oracleCommand2.ExecuteNonQuery();

                                    MessageBox.Show("Deposit  Updated");
                                }
                            }
                            catch (OracleException ex) {
                                Logs.LogWriter.WriteLog(this, ex);
                                MessageBox.Show("Deposit  Updated Error");
                            }
                        }
                        count = 0;
                    }

                }

                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;

                    oracleCommand2.Parameters.Add("pdepCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = PAR_CODE;
                    oracleCommand2.Parameters.Add("pdepAmt",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = DEP;


                    oracleCommand2.ArrayBindCount = count;
                    oracleCommand2.CommandText =
                        " begin RMSC_segmentwisedeposit('UNREAL',:pdepCODE,:pdepAmt,0); end;";


                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();

                            MessageBox.Show("Deposit  Updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Deposit  Updated Error");
                    }
                }

            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }


        }

        /// <summary>
        /// Rebuilds rmsc_rmsdtrngnetpos from the links named in the ARBITDATA settings, when
        /// ARBITPOSITIONDTRNG is "Y".
        /// </summary>
        private void UpdateNetposDtrng()
        {
            string sqlText=string.Empty;
            string dtrng = string.Empty;
            string dtrngdt=string.Empty;
            
            OracleConnection oracleConnection = null;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }
            try {
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y") {
                    // All rows are removed, not only one source. The inserts below rebuild the
                    // whole table from the configured links.
                    OracleCommand oracleCommandD = new OracleCommand("DELETE FROM rmsc_rmsdtrngnetpos", oracleConnection);
                    oracleCommandD.ExecuteNonQuery();
                }

                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y") {
                    dtrngdt = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACOM"];
                    // A blank setting skips this block.
                    if (dtrngdt != string.Empty) {
                        // Buy and sell are split by the sign of TRN_QTY. Trades +10 at 100 and -4
                        // at 105 with MULTIPLIER 1 give BUYQTY 10, SELLQTY 4, BUYVALUE 1000 and
                        // SELLVALUE 420. Quantity uses UNIT for MCX and TRN_QTY for NCDEX, while
                        // the values always use TRN_QTY. Ordinary trades come from
                        // LastArbitclgDate through the previous MCX business date. BF rows are
                        // taken only from the earliest trade date in that window, so a carried
                        // position enters once even when later dates hold BF rows too.
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                            + " segment,buyqty,sellqty,buyvalue,sellvalue) "
                            + " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE, "
                            + " EXCHANGE SEGMENT,   "
                            + " SUM(DECODE(SIGN(TRN_QTY),1,DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT),0)) BUYQTY,"
                            + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT)),0)) SELLQTY,"
                            + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,"
                            + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE"
                            + " FROM  "
                            + " ("
                            + " select * from "
                            + "  cotrnmast@" + dtrngdt + " where "
                            + " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + "' and nvl(tradestatus,'X') not in('BF','CF') "
                            + " AND  clientcode NOT IN('MCX','NCDEX')  "
                            + " UNION ALL   "
                            + " select * from cotrnmast@" + dtrngdt + " where tradestatus='BF' AND trade_date in  "
                            + "  (select min(trade_date) from  cotrnmast@" + dtrngdt + " where " +
                            " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + "' and clientcode NOT IN('MCX','NCDEX'))"
                            + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                        // Each insert has its own try, so a failure in one segment is logged and
                        // the other segments are still loaded.
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y") {
                    // Same buy and sell split for currency, with every quantity taken from TRN_QTY
                    // and exchanges renamed to the CD segment codes.
                    dtrngdt = System.Configuration.ConfigurationManager.AppSettings["ARBITDATAFX"];
                    if (dtrngdt != string.Empty) {
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                        + " segment,buyqty,sellqty,buyvalue,sellvalue) "
                        + " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE, "
                        + " DECODE(EXCHANGE,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',EXCHANGE) SEGMENT,   "
                        + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,"
                        + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY),0)) SELLQTY,"
                        + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,"
                        + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE"
                        + " FROM  "
                        + " ("
                        + " select * from "
                        + "  cotrnmast@" + dtrngdt + " where "
                        + " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + "' and nvl(tradestatus,'X') not in('BF','CF') "
                        + " AND  clientcode NOT IN('MCXSE','NSE','BSE')  "
                        + " UNION ALL   "
                        + " select * from cotrnmast@" + dtrngdt + " where tradestatus='BF' AND trade_date in  "
                        + "  (select min(trade_date) from  cotrnmast@" + dtrngdt + " where " +
                        " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + "' and clientcode NOT IN('MCXSE','NSE','BSE'))"
                        + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y") {
                    // The link named by this setting serves three inserts: F&O with
                    // brought-forward rows, commodity, and currency.
                    dtrngdt = System.Configuration.ConfigurationManager.AppSettings["ARBITDATASHILPI"];
                    if (dtrngdt != string.Empty) {
                        // The first part sums fotrnmast_view the same way, with the exchange and
                        // instrument codes mapped as in the position load. The second part adds
                        // bftrnmast F&O rows one by one, without summing. Those rows are dated on
                        // the earliest window date on which fotrnmast_view has a nonzero strike
                        // price. Their instrument type and segment come from the first six
                        // characters of SECURITYNAME, and an unlisted prefix lands in NSEFO.
                        // Values use TRN_MKTRATE with no multiplier.
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                                  + " segment,buyqty,sellqty,buyvalue,sellvalue) " +
                                  " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  " +
                                  "DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX'," +
                                  "'FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, " +
                                  " DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,   " +
                                  " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  " +
                                  "SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY, " +
                                  " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE, " +
                                  " SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE" +
                                  " FROM  " +
                                  " (select * from" +
                                  "  fotrnmast_view@" + dtrngdt + " where " +
                                  " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                                  "' " +
                                  " and nvl(tradestatus,'X') not in('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') " +
                                  " UNION ALL   " +
                                  " select * from fotrnmast_view@" + dtrngdt + " where tradestatus='BF' " +
                                  "AND trade_date in  " +
                                  "  (select min(trade_date) from  fotrnmast_view@" + dtrngdt + " where " +
                                  " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                                  "' )" +
                                  " )GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE" +
                                  "  UNION ALL  select " +
                                  " TRN_CLIENTCD CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE, " +
                                  "DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','FUMSTK','FUTSTK','OPMSTK','OPTSTK',"
                                  +
                                  "'OPMIDX','OPTIDX',SUBSTR(SECURITYNAME,1,6)) INSTRUMENT_TYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','BSEFO'," +
                                  "'EQUFUT','BSEFO','INDFUT','BSEFO','FUMIDX','MCXFO','FUTIVX','NSEFO','INDFUT','BSEFO','INDOPT','BSEFO'," +
                                  "'FUMSTK','MCXFO','OPMSTK','MCXFO','OPMIDX','MCXFO','NSEFO') SEGMENT," +
                                  "DECODE(SIGN(TRN_QTY),1,TRN_QTY,0) BUYQTY," +
                                  "  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0) SELLQTY,  " +
                                  "DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRN_MKTRATE,0) BUYVALUE, " +
                                  " DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRN_MKTRATE),0) SELLVALUE" +
                                  " from bftrnmast@" + dtrngdt + " WHERE  segmenttype='F&O' AND " +
                                  "TRN_CLIENTCD NOT IN('CNSE','CBSE','CMCX') AND TRN_DATE IN" +
                                  " (select min(trade_date) from  fotrnmast_view@" + dtrngdt + " where " +
                                  " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                                  "' AND STRIKEPRICE<>0)";
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                        // Commodity positions from the same link, computed as in the first block.
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                                  + " segment,buyqty,sellqty,buyvalue,sellvalue) "
                                  + " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE, "
                                  + " EXCHANGE SEGMENT,   "
                                  +
                                  " SUM(DECODE(SIGN(TRN_QTY),1,DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT),0)) BUYQTY," +
                                  " SUM(DECODE(SIGN(TRN_QTY),-1,abs(DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT)),0)) SELLQTY,"
                                  + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,"
                                  + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE"
                                  + " FROM  "
                                  + " ("
                                  + " select * from "
                                  + "  cotrnmast@" + dtrngdt + " where "
                                  + " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") +
                                  "' and nvl(tradestatus,'X') not in('BF','CF') "
                                  + " AND  clientcode NOT IN('MCX','NCDEX')  "
                                  + " UNION ALL   "
                                  + " select * from cotrnmast@" + dtrngdt + " where tradestatus='BF' AND trade_date in  "
                                  + "  (select min(trade_date) from  cotrnmast@" + dtrngdt + " where " +
                                  " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") +
                                  "' and clientcode NOT IN('MCXSE','NCDEX'))"
                                  + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                        // Currency positions from this link use the previous NSECD business date
                        // as the end of the window.
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                                  + " segment,buyqty,sellqty,buyvalue,sellvalue) "
                                  + " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE, "
                                  + " DECODE(EXCHANGE,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',EXCHANGE) SEGMENT,   "
                                  + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,"
                                  + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY),0)) SELLQTY,"
                                  + " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,"
                                  + " SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE"
                                  + " FROM  "
                                  + " ("
                                  + " select * from "
                                  + "  fxtrnmast@" + dtrngdt + " where "
                                  + " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' " +
                                  "and  '" + RMS.Global.Variables.PrevBusinessDate["NSECD"].ToString("dd-MMM-yyyy") +
                                  "' and nvl(tradestatus,'X') not in('BF','CF') "
                                  + " AND  clientcode NOT IN('MCXSE','NSE','BSE')  "
                                  + " UNION ALL   "
                                  + " select * from fxtrnmast@" + dtrngdt + " where tradestatus='BF' AND trade_date in  "
                                  + "  (select min(trade_date) from  fxtrnmast@" + dtrngdt + " where " +
                                  " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                                  "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSECD"].ToString("dd-MMM-yyyy") +
                                  "' and clientcode NOT IN('MCXSE','NSE','BSE'))"
                                  + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                    }
                }

                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y") {
                    // Same F&O load as above, through the link named in this setting.
                    dtrngdt = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACM"];
                    if (dtrngdt != string.Empty) {
                        sqlText = "insert into rmsc_rmsdtrngnetpos(clientcd,symbol,expirydate,strikeprice,optiontype,instrument_type,"
                        + " segment,buyqty,sellqty,buyvalue,sellvalue) "
                        + "SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  " +
                        "DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX'," +
                        "'FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, " +
                        " DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,   " +
                        " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  " +
                        "SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY, " +
                        " SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE, " +
                        " SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE" +
                        " FROM  " +
                        " (select * from" +
                        "  fotrnmast_view@" + dtrngdt + " where " +
                        " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                        "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                        "' " +
                        " and nvl(tradestatus,'X') not in('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') " +
                        " UNION ALL   " +
                        " select * from fotrnmast_view@" + dtrngdt + " where tradestatus='BF' " +
                        "AND trade_date in  " +
                        "  (select min(trade_date) from  fotrnmast_view@" + dtrngdt + " where " +
                        " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                        "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' )" +
                        " )GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE" +
                        "  UNION ALL  select " +
                        " TRN_CLIENTCD CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE, " +
                        "DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','FUMSTK','FUTSTK','OPMSTK','OPTSTK'," +
                        "'OPMIDX','OPTIDX',SUBSTR(SECURITYNAME,1,6)) INSTRUMENT_TYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','BSEFO'," +
                        "'EQUFUT','BSEFO','INDFUT','BSEFO','FUMIDX','MCXFO','FUTIVX','NSEFO','INDFUT','BSEFO','INDOPT','BSEFO'," +
                        "'FUMSTK','MCXFO','OPMSTK','MCXFO','OPMIDX','MCXFO','NSEFO') SEGMENT," +
                        "DECODE(SIGN(TRN_QTY),1,TRN_QTY,0) BUYQTY," +
                        "  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0) SELLQTY,  " +
                        "DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRN_MKTRATE,0) BUYVALUE, " +
                        " DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRN_MKTRATE),0) SELLVALUE" +
                        " from bftrnmast@" + dtrngdt + " WHERE  segmenttype='F&O' AND " +
                        "TRN_CLIENTCD NOT IN('CNSE','CBSE','CMCX') AND TRN_DATE IN" +
                        " (select min(trade_date) from  fotrnmast_view@" + dtrngdt + " where " +
                        " trade_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") +
                        "' and  '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                        "' AND STRIKEPRICE<>0)";
                        try {
                            OracleCommand oracleCommand2 = new OracleCommand(sqlText,
                        oracleConnection);
                            oracleCommand2.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            RMS.Logs.LogWriter.WriteLog(this, ex);

                        }
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);

            }
        }

        /// <summary>
        /// Copies one link's relationship-manager master through RMSC_RMSRMUPDATE.
        /// </summary>
        private void UpdateRM(string Db)
        {
            OracleConnection oracleConnection = null;
            OracleCommand oracleCommand;
            OracleDataReader oracleDataReader;
            int count = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref oracleConnection);
            if (oracleConnection.State != ConnectionState.Open)
            {
                oracleConnection = null;
                return;
            }


            try
            {
                if (Delete.Checked) {
                    oracleCommand = new OracleCommand("truncate table rmsc_rmmaster", oracleConnection);
                    oracleCommand.ExecuteNonQuery();
                    Delete.Checked = false;
                }
                if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    // The count adds up the plain, CO and FX RM masters, like the union read
                    // below.
                    oracleCommand = new OracleCommand("SELECT count(*)  noofrecord FROM(select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from rmmaster@" + Db +
                                                      " UNION ALL select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from COrmmaster@" + Db +
                                                      " UNION ALL select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from FXrmmaster@" + Db + ")",
                                                      oracleConnection);
                }
                else
                {
                    oracleCommand = new OracleCommand("select count(*)as noofrecord from(select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from rmmaster@" + Db + ")",
                                                      oracleConnection);
                }

                oracleDataReader = oracleCommand.ExecuteReader();
                oracleDataReader.Read();
                int i = int.Parse(oracleDataReader["noofrecord"].ToString());

                string[] RMCODE = new string[i];
                string[] RMNAME = new string[i];
                string[] MOBILE = new string[i];
                string[] EMAIL = new string[i];
                if (Db.ToUpper() == "ZENDETIA" || Db.ToUpper() == "ELBELIO")
                {
                    oracleCommand = new OracleCommand("select  rmcode,nvl(rmdesc,RMCODE) RMNAME,nvl(emailno,'NOEMAIL') EMAIL,nvl(mobileno,'NOMOBILE')MOBILE from rmmaster@" + Db +
                                                      " UNION ALL select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from COrmmaster@" + Db +
                                                      " UNION ALL select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from FXrmmaster@" + Db,
                                                      oracleConnection);
                }
                else {
                    // A missing name falls back to the RM code, and a missing email or mobile
                    // becomes NOEMAIL or NOMOBILE.
                    oracleCommand = new OracleCommand("select  rmcode,nvl(rmdesc,RMCODE) RMNAME,nvl(emailno,'NOEMAIL') EMAIL,nvl(mobileno,'NOMOBILE')MOBILE from rmmaster@" + Db,
                                                      oracleConnection);
                }
                oracleDataReader = oracleCommand.ExecuteReader();
                while (oracleDataReader.Read()) {
                    RMCODE[count] = oracleDataReader["RMCODE"].ToString();
                    RMNAME[count] = oracleDataReader["RMNAME"].ToString();
                    MOBILE[count] = oracleDataReader["MOBILE"].ToString();
                    EMAIL[count] = oracleDataReader["EMAIL"].ToString();
                    count++;
                }
                using (OracleCommand oracleCommand2 = oracleConnection.CreateCommand()) {
                    oracleCommand2.CommandType = CommandType.Text;
                    oracleCommand2.BindByName = true;
                    oracleCommand2.Parameters.Add("prmCODE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = RMCODE;
                    oracleCommand2.Parameters.Add("prmNAME",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = RMNAME;
                    oracleCommand2.Parameters.Add("prmMOBILE",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = MOBILE;
                    oracleCommand2.Parameters.Add("prmEMAIL",
                        OracleDbType.Varchar2, ParameterDirection.Input).Value = EMAIL;


                    oracleCommand2.ArrayBindCount = count;
                    // The parameters were added as code, name, mobile, email, but the call lists
                    // email before mobile. BindByName is what keeps each array on the right
                    // argument.
                    oracleCommand2.CommandText = " begin RMSC_RMSRMUPDATE(:prmCODE,:prmNAME,:prmEMAIL,:prmMOBILE); end;";

                    try {
                        if (count > 0) {
                            oracleCommand2.ExecuteNonQuery();
                            MessageBox.Show("Rm Master  updated");
                        }
                    }
                    catch (OracleException ex) {
                        Logs.LogWriter.WriteLog(this, ex);
                        MessageBox.Show("Rm Master update Error");
                    }
                }
            }
            catch (Exception ex) {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ActionType items must match the strings tested in button1_Click. Both pickers use
        /// dd-MMM-yyyy, which is the format their Text puts into the SQL.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.ActionType = new ComboBox();
            this.button1 = new Button();
            this.Delete = new CheckBox();
            this.Label1 = new Label();
            this.dateTimePicker1 = new DateTimePicker();
            this.label2 = new Label();
            this.dateTimePicker2 = new DateTimePicker();
            this.comboBox1 = new ComboBox();
            this.checkBox1 = new CheckBox();
            this.splitContainer1 = new SplitContainer();
            this.checkBox4 = new CheckBox();
            this.checkBox3 = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();

            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(773, 262);
            this.gridControl1.TabIndex = 2;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.DalratraGrid.Views.Base.BaseView[] {
            this.gridView1});

            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;

            this.ActionType.FormattingEnabled = true;
            this.ActionType.Items.AddRange(new object[] {
            "Client Master",
            "Branch Master",
            "Userid Maping",
            "Dp and Ben Stocks",
            "Deposit",
            "Collateral",
            "RM Master"});
            this.ActionType.Location = new System.Drawing.Point(185, 48);
            this.ActionType.Name = "ActionType";
            this.ActionType.Size = new System.Drawing.Size(121, 21);
            this.ActionType.TabIndex = 3;

            this.button1.Location = new System.Drawing.Point(312, 46);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Update";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.Delete.AutoSize = true;
            this.Delete.Location = new System.Drawing.Point(29, 50);
            this.Delete.Name = "Delete";
            this.Delete.Size = new System.Drawing.Size(57, 17);
            this.Delete.TabIndex = 5;
            this.Delete.Text = "Delete";
            this.Delete.UseVisualStyleBackColor = true;

            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(25, 16);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(59, 13);
            this.Label1.TabIndex = 14;
            this.Label1.Text = "Rate  Date";

            this.dateTimePicker1.CustomFormat = "dd-MMM-yyyy";
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(90, 12);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(97, 20);
            this.dateTimePicker1.TabIndex = 13;
            this.dateTimePicker1.ValueChanged += new EventHandler(this.dateTimePicker1_ValueChanged);

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(231, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Var  Date";

            this.dateTimePicker2.CustomFormat = "dd-MMM-yyyy";
            this.dateTimePicker2.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker2.Location = new System.Drawing.Point(289, 12);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(97, 20);
            this.dateTimePicker2.TabIndex = 15;

            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "VAR + ELM",
            "VAR"});
            this.comboBox1.Location = new System.Drawing.Point(103, 48);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(76, 21);
            this.comboBox1.TabIndex = 17;
            this.comboBox1.SelectedValueChanged += new EventHandler(this.comboBox1_SelectedValueChanged);

            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(28, 73);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(271, 17);
            this.checkBox1.TabIndex = 19;
            this.checkBox1.Text = "Consider Margin account And adjustment In Deposit";
            this.checkBox1.UseVisualStyleBackColor = true;

            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.gridControl1);
            this.splitContainer1.Panel2.Controls.Add(this.checkBox4);
            this.splitContainer1.Panel2.Controls.Add(this.checkBox3);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.ActionType);
            this.splitContainer1.Panel2.Controls.Add(this.checkBox1);
            this.splitContainer1.Panel2.Controls.Add(this.button1);
            this.splitContainer1.Panel2.Controls.Add(this.comboBox1);
            this.splitContainer1.Panel2.Controls.Add(this.Delete);
            this.splitContainer1.Panel2.Controls.Add(this.dateTimePicker1);
            this.splitContainer1.Panel2.Controls.Add(this.dateTimePicker2);
            this.splitContainer1.Panel2.Controls.Add(this.Label1);
            this.splitContainer1.Size = new System.Drawing.Size(773, 477);
            this.splitContainer1.SplitterDistance = 262;
            this.splitContainer1.TabIndex = 21;

            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(28, 116);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(123, 17);
            this.checkBox4.TabIndex = 21;
            this.checkBox4.Text = "Unreleased Voucher";
            this.checkBox4.UseVisualStyleBackColor = true;

            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(28, 96);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(214, 17);
            this.checkBox3.TabIndex = 20;
            this.checkBox3.Text = "Consider Pledageble  Stock in Collateral";
            this.checkBox3.UseVisualStyleBackColor = true;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(773, 477);
            this.Controls.Add(this.splitContainer1);
            this.Name = "UpdateFromDataBase";
            this.Text = "Update From DataBases";
            this.Load += new EventHandler(this.UpdateFromDataBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
