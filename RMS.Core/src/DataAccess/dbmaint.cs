/*
 * Building a dbmaint opens an Oracle connection, prepares a text command, creates empty lists,
 * then runs six setup calls in order.
 */
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;

namespace RMS.DataAccess
{
    public partial class dbmaint
    {
        OracleConnection _con;

        public dbmaint()
        {
            // _con is set through the ref argument; CreateCommand below depends on it.
            OracleDataAccess.GetConnection(ref this._con);
            _cmd = _con.CreateCommand();
            _cmd.CommandType = CommandType.Text;
            dlist = new List<data>();
            ddlist = new List<ddlstmt>();
            seed = new List<string>();

            initdataobj();
            initdatacol();
            checktables();
            checkcolumn();
            createrefreshpro();
            insertseeddata();
        }
    }
}
