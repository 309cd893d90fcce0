/*
 * Loads every row of RMSC_DEPOSIT into the DataSet table "Map" when the form opens and binds it to
 * the banded grid, whose Deposits and Collaterals bands show the per-exchange columns. Add and
 * Delete change only that in-memory table through the grid. Update then sends those changes to the
 * database through the adapter whose commands CB generates. The adapter, the DataSet and the
 * clicked row handle are shared between the handlers, so loaddata must run first.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.DalratraGrid.Views.Grid;
using RMS.DataAccess;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using DevExpress.DalratraGrid.Columns;
using DevExpress.DalratraEditors;

namespace RMS.UI.Master
{
    public partial class frmClientDeposit : DevExpress.DalratraEditors.DalratraForm
    {
        OracleDataAdapter Oraada1;
        private string stmt;
        DataSet ds;
        OracleCommandBuilder CB;
        /// <summary>
        /// Grid row handle of the last clicked row, set only in RowClick and read by the Delete
        /// handler.
        /// </summary>
        int rowhnd;

        public frmClientDeposit()
        {
            InitializeComponent();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            try
            {
                bandedGridView1.AddNewRow();
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog((object)this, ex);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                if (rowhnd >= 0)
                {
                    bandedGridView1.DeleteRow(rowhnd);
                    // Disabling Delete stops the same stored handle from being reused until
                    // another row is clicked.
                    button2.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog((object)this, ex);
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends added, edited and deleted rows of "Map" to the database using the commands
                // CB builds from the SELECT.
                Oraada1.Update(ds, "Map");
                MessageBox.Show("Update Successfully");
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog((object)this, ex);
            }
        }

        private void bandedGridView1_RowClick(object sender, RowClickEventArgs e)
        {
            rowhnd = e.RowHandle;
            button2.Enabled = true;
        }

        private void loaddata() //To load the data from DB
        {
            stmt = "SELECT * FROM RMSC_DEPOSIT";
            OracleConnection dbConn = null;
            DataAccess.OracleDataAccess.GetConnection(ref dbConn);
            ds = new DataSet();
            try
            {
                Oraada1 = new OracleDataAdapter(stmt, dbConn);
                CB = new OracleCommandBuilder(Oraada1);

                Oraada1.Fill(ds, "Map");
                // Keying the table on CLIENTCD makes the DataTable reject a row whose client code
                // is null or already present.
                DataColumn[] PrimaryKeys = new DataColumn[1];
                PrimaryKeys[0] = ds.Tables[0].Columns["CLIENTCD"];
                ds.Tables[0].PrimaryKey = PrimaryKeys;
                gridControl1.DataSource = ds.Tables[0];
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void frmClientDeposit_Load(object sender, EventArgs e)
        {
            loaddata();
        }
    }
}
