/*
 * Shows and syncs application settings between the Oracle table Rmsc_Rmsconfig and the running
 * app's appSettings. loadSetting1 fills the shared static dictionary sett by merging table rows,
 * held as vVAlue, with appSettings entries, held as vVAlue1, by key, and the form binds those
 * values to the grid. Editing a cell writes that row's database value to the table by checking
 * whether the key exists and then inserting or updating. Saveconfig walks sett and writes either
 * the running values ("RUN") or the database values ("DB") to both the table and appSettings, and
 * the buttons reload afterwards so the grid shows the result. Saveconfig reads sett, so it relies
 * on sett having been filled, as loadSetting1 does.
 */
using DevExpress.DalratraEditors;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RMS.Global;
using RMS.Logs;

using RMS.DataAccess;
namespace RMS.UI.Master
{
    public partial class frmSetting : DevExpress.DalratraEditors.DalratraForm
    {
        /// <summary>
        /// Shared by every form instance and by the static methods. Keys use the default ordinal,
        /// case-sensitive string comparison, so "Port" and "port" would become two separate rows.
        /// </summary>
        public static Dictionary<String, Setting> sett;

        public frmSetting()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Rebuilds sett and then binds the grid to its values. The array holds the same Setting
        /// objects as sett, so grid edits change those objects.
        /// </summary>
        void loadsetting()
        {

            loadSetting1();
            // ToArray takes a snapshot, so keys added to sett later only appear after the next
            // reload.
            gridControl1.DataSource = sett.Values.ToArray();
            gridControl1.RefreshDataSource();
        }

        private void frmSetting_Load(object sender, EventArgs e)
        {

            loadsetting();
        }

        /// <summary>
        /// Works in two passes, database rows first and appSettings second. A key found only in the
        /// table gets an empty vVAlue1, and a key found only in appSettings gets an empty vVAlue.
        /// For example, a table row ("Port","1521") plus an appSetting Port=1522 give one Setting
        /// with vVAlue=1521 and vVAlue1=1522.
        /// </summary>
        public static void loadSetting1()
        {
            OracleConnection myConnection = null;
            // Clearing instead of replacing the dictionary keeps the same instance for other
            // holders and drops keys that no longer exist in either source.
            if (sett == null)
            {
                sett = new Dictionary<String, Setting>();
            }
            else
            {
                sett.Clear();
            }
            // If no connection is obtained, the dictionary ends up holding only appSettings
            // entries, each with an empty database value.
            if (OracleDataAccess.GetConnection(ref myConnection))
            {
                
                using (OracleCommand Oraclecom = myConnection.CreateCommand())
                {
                    Oraclecom.CommandType = CommandType.Text;
                    Oraclecom.CommandText = "select * from Rmsc_Rmsconfig";
                    OracleDataAdapter ad = new OracleDataAdapter(Oraclecom);
                    DataSet dt = new DataSet();
                    ad.Fill(dt);
                    foreach (DataRow s in dt.Tables[0].Rows)
                    {
                        Setting t = new Setting();
                        t.Key = s["Settkey"].ToString();
                        t.vVAlue = s["Setvalue"].ToString();
                        t.vVAlue1 = string.Empty;
                        // When the table has duplicate keys, a later row overwrites the value from
                        // an earlier one.
                        if (!sett.ContainsKey(t.Key))
                        {
                            sett.Add(t.Key, t);
                        }
                        else
                        {
                            sett[t.Key].vVAlue = t.vVAlue;
                            sett[t.Key].vVAlue1 = string.Empty;
                        }
                    }

                }
            }

            // This pass runs even when the database was unreachable.
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                Setting m = new Setting();
                m.Key = key;
                m.vVAlue = string.Empty;
                m.vVAlue1 = ConfigurationManager.AppSettings[key].ToString();
                if (!sett.ContainsKey(m.Key))
                {
                    sett.Add(m.Key, m);
                }
                else
                {

                    // A key that already came from the table keeps its database value and only
                    // gains the running value.
                    sett[m.Key].vVAlue1 = ConfigurationManager.AppSettings[m.Key].ToString();
                }
            }
        }

        /// <summary>
        /// Only the database-value column is editable, because the designer marks the key and
        /// running-value columns read-only. As a result, only the table is written here, never
        /// appSettings.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, DevExpress.DalratraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            OracleConnection myConnection = null;
            if (OracleDataAccess.GetConnection(ref myConnection))
            {
                using (OracleCommand Oraclecom = myConnection.CreateCommand())
                {
                    Oraclecom.CommandType = CommandType.Text;
                    Oraclecom.CommandText = "select Settkey from Rmsc_Rmsconfig where Settkey=:pSettkey";
                    // ODP.NET binds parameters by position unless BindByName is set, so this flag
                    // lets the names match the placeholders whatever order the parameters are
                    // added in.
                    Oraclecom.BindByName = true;
                    Oraclecom.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["vKey"]).ToString();
                    OracleDataReader odr= Oraclecom.ExecuteReader();
                    // A missing row means insert, and a present row means update. The check and
                    // the write are separate statements.
                    if (!odr.Read())
                    {
                        using (OracleCommand OraclecomIns = myConnection.CreateCommand())
                        {
                            OraclecomIns.CommandType = CommandType.Text;
                            OraclecomIns.BindByName = true;

                            OraclecomIns.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["vKey"]).ToString();
                            OraclecomIns.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["vValue"]).ToString();

                            OraclecomIns.CommandText = "insert into Rmsc_Rmsconfig(Settkey,Setvalue) values(:pSettkey,:pSetvalue)";
                            OraclecomIns.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        using (OracleCommand OraclecomUpd= myConnection.CreateCommand())
                        {
                            OraclecomUpd.CommandType = CommandType.Text;
                            OraclecomUpd.BindByName = true;
                            OraclecomUpd.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["vValue"]).ToString();
                            OraclecomUpd.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["vKey"]).ToString();

                            OraclecomUpd.CommandText = "update Rmsc_Rmsconfig set Setvalue=:pSetvalue where  Settkey=:pSettkey";

                            OraclecomUpd.ExecuteNonQuery();
                        }
                    }
                  
                }
            }

            MessageBox.Show("Updateed");
        }

        /// <summary>
        /// With "RUN", running values (vVAlue1) go into the table and are rewritten into
        /// appSettings. With "DB", database values (vVAlue) go into appSettings and are rewritten
        /// into the table. Only these two action strings bind a value or touch appSettings.
        /// </summary>
        public static void Saveconfig(string action)
        {
            OracleConnection myConnection = null;


            // Without a connection, no setting is written to either the table or appSettings.
            if (OracleDataAccess.GetConnection(ref myConnection))
            {
                foreach (Setting t in sett.Values)
                {
                    // Each setting has its own try block, so a failing key is logged and the loop
                    // moves on to the next one.
                    try
                    {

                    
                    using (OracleCommand Oraclecom = myConnection.CreateCommand())
                    {
                        Oraclecom.CommandType = CommandType.Text;
                        Oraclecom.CommandText = "select Settkey from Rmsc_Rmsconfig where Settkey=:pSettkey";
                        Oraclecom.BindByName = true;
                        Oraclecom.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.Key;
                        OracleDataReader odr = Oraclecom.ExecuteReader();
                        if (!odr.Read())
                        {
                            using (OracleCommand OraclecomIns = myConnection.CreateCommand())
                            {
                                OraclecomIns.CommandType = CommandType.Text;
                                OraclecomIns.CommandText = "insert into Rmsc_Rmsconfig(Settkey,Setvalue) values(:pSettkey,:pSetvalue)";
                                OraclecomIns.BindByName = true;

                                OraclecomIns.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.Key;
                                if (action == "RUN")
                                {
                                    OraclecomIns.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.vVAlue1;

                                }
                                else if (action == "DB")
                                {
                                    OraclecomIns.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.vVAlue;
                                }

                                OraclecomIns.ExecuteNonQuery();
                            }
                        }
                        else
                        {

                            using (OracleCommand OraclecomUpd = myConnection.CreateCommand())
                            {

                                OraclecomUpd.CommandType = CommandType.Text;
                                OraclecomUpd.BindByName = true;

                                if (action == "RUN")
                                {
                                    OraclecomUpd.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.vVAlue1;

                                }
                                else if (action == "DB")
                                {
                                    OraclecomUpd.Parameters.Add("pSetvalue", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.vVAlue;
                                }

                                OraclecomUpd.Parameters.Add("pSettkey", OracleDbType.Varchar2, ParameterDirection.Input).Value = t.Key;

                                OraclecomUpd.CommandText = "update Rmsc_Rmsconfig set Setvalue=:pSetvalue where  Settkey=:pSettkey";

                                OraclecomUpd.ExecuteNonQuery();
                            }
                        }

                    }
                    }
                    catch(Exception e)
                    {
                        LogWriter.Log(e);
                    }
                    // This step sits outside the try, so appSettings is updated even when the
                    // database write failed. For example, with vVAlue=1521 and vVAlue1=1522, "RUN"
                    // writes 1522 to both stores and "DB" writes 1521 to both.
                    if (action == "RUN")
                    {
                        Functions.AddUpdateAppSettings(t.Key, t.vVAlue1);

                    }else if (action == "DB")
                    {
                        Functions.AddUpdateAppSettings(t.Key, t.vVAlue);
                    }
                }
            }
            // Forces the next ConfigurationManager.AppSettings read to reload from the file, so
            // the loadsetting call that follows sees the values just written.
            ConfigurationManager.RefreshSection("appSettings");

        }


        /// <summary>
        /// Pushes running values to the database and then reloads the grid. The reload must come
        /// after Saveconfig so that both columns show the saved values.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show("Do You Want to Save Running Conviguration Setting to DataBase", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {


                Saveconfig("RUN");
                loadsetting();
            }
        }

        /// <summary>
        /// Works in the reverse direction: database values overwrite the running appSettings, and
        /// then the grid reloads.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You Want to Refrsh Configuration Setting From DataBase, This will override Running Configuration ", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {

                Saveconfig("DB");
                loadsetting();
            }
        }
    }


    /// <summary>
    /// Holds one grid row. The grid columns bind to these property names (Key, vVAlue, vVAlue1)
    /// through their FieldName, so renaming a property breaks that binding.
    /// </summary>
    public class Setting
    {
        public string Key
        {
            get;
            set;
        }

        public string vVAlue
        {
            get;
            set;
        }
        public string vVAlue1
        {
            get;
            set;
        }

    }


}
