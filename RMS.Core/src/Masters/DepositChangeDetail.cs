/*
 * Records one deposit change for a client and, as soon as it is built, adds that amount to the
 * client's stored deposit row in the database. The constructor saves the client code, the amount
 * and the local time, then calls update. update runs a single UPDATE through a connection from the
 * shared data-access layer. Errors anywhere in construction are logged and not rethrown.
 */
using System;
using System.Collections.Concurrent;
using Oracle.ManagedDataAccess.Client;
using RMS;


namespace RMS.Masters
{
    public class DepositChangeDetail
    {
        private String _Clientcode;
        private double _Change;
        private DateTime _ChangeTime;

        public DepositChangeDetail(String Client, double Deposit)
        {
            try
            {
                 _Clientcode = Client;
                 _Change=Deposit;
                // ChangeTime is taken here, before the database call, and update does not write
                // it.
                _ChangeTime = System.DateTime.Now;
                update();
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Adds Change to both deposit and deposit_nseeq on the row matching Clientcode. A change
        /// of 500 on a row holding 1000 and 200 leaves 1500 and 700, and a negative change lowers
        /// both. A client with no row updates nothing and raises no error.
        /// </summary>
        private void update()
        {
            OracleConnection cn = null;
            OracleCommand cmd = null;
            DataAccess.OracleDataAccess.GetConnection(ref cn);
            try
            {
                cmd = new OracleCommand
                       ("update  rmsc_deposit set deposit=deposit+:chg,deposit_nseeq=deposit_nseeq+:chg where clientcd=:clientcd", cn);
                // Binding by name lets the one chg parameter fill both :chg placeholders;
                // positional binding would need one parameter per placeholder, in order.
                cmd.BindByName = true;
                cmd.Parameters.Add(new OracleParameter("chg", this.Change));
                cmd.Parameters.Add(new OracleParameter("clientcd", Clientcode));

                cmd.ExecuteNonQuery();

            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog(ex);
                return;
            }
            finally
            {
                cn.Dispose();
                cmd.Dispose();
            }
             // This status message is written only when the update above did not raise an error.
             Logs.LogWriter.UpdateStatusMessage("Segment  Limit Updated Sucessfully");
        }

        public string Clientcode
        {
            get
            {
                return _Clientcode;
            }
            set
            {
                if ((this._Clientcode == value))
                {
                       return;
                }

                this._Clientcode = value;
            }
        }

        public Double Change
        {
            get
            {
                return _Change;
            }
            set
            {
                if ((this._Change == value))
                {
                    return;
                }

                this._Change = value;
            }
        }

        public DateTime ChangeTime
        {
            get
            {
                return _ChangeTime;
            }
            set
            {
                if ((this._ChangeTime == value))
                {
                    return;
                }

                this._ChangeTime = value;
            }
        }
    }
}
