/*
 * Decides at construction whether the configured licence is usable and, if not, shows the
 * frmUpdateLic dialog and checks once more. The appSettings value dbs is decrypted with
 * frmUpdateLic.Decrypt and split on commas into exactly three fields: Oracle data source, password
 * and expiry date. A licence passes only if the date parses, is not the reserved 01-JAN-2000
 * value, has not passed, and an Oracle connection built from the first two fields opens. The
 * result is exposed through IsValid, and the parsed expiry is also stored in
 * frmRMSUpdater.Validity.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using System.Configuration;
using BackOffice.Logs;
using System.Globalization;

namespace BackOffice
{
    public class lic
    {
        /// <summary>
        /// Defaults to false, so a constructor path that skips every assignment leaves the licence
        /// invalid.
        /// </summary>
        bool _IsValid;
        string Validity;
        string licno;
        string licence;
        string UncruptedString;
        string[] TokniseString = new string[4];

        public lic()
        {
            try { licno = ConfigurationManager.AppSettings["LICNO"]; }
            catch (Exception ex)
            {
                licno = string.Empty;
            }
            try { licence = ConfigurationManager.AppSettings["dbs"]; }
            catch (Exception ex)
            {
                licence = string.Empty;
            }            
            // LICNO set to N, or either setting empty, marks the licence invalid without
            // decrypting.
            if (licno != "N" && licno != string.Empty && licence != string.Empty)
            {                
                try
                {
                    // A dbs value of five characters or fewer is not decrypted and leaves IsValid
                    // at its current value.
                    if (licence != null && licence.Length > 5)
                    {
                        TokniseString = frmUpdateLic.Decrypt(licence).Split(',');                        
                        if (TokniseString.Length == 3)
                        {
                            Validity = TokniseString[2];                         
                            if (!checkvalidity())
                                IsValid = false;
                            else
                                IsValid = true;
                        }
                        else
                            IsValid = false;
                    }
                }
                catch (Exception ex)
                { LogWriter.Log(ex); }
            }
            else
                IsValid = false;        
            
            if (IsValid == false)
            {
                frmUpdateLic objlic = new frmUpdateLic(licno);
                objlic.ShowDialog();
                objlic.Close();
                // Runs the whole check a second time after the dialog closes; if that fails,
                // getlic shows the dialog again but does not check a third time.
                getlic();
            }
        }
        
        /// <summary>
        /// Same sequence as the constructor, except that it logs configuration read errors and does
        /// not re-check after its own dialog.
        /// </summary>
        public void getlic()
        {
            try {   licno = ConfigurationManager.AppSettings["LICNO"]; }
            catch (Exception ex)
            {
                licno = string.Empty;
                LogWriter.Log(ex);
            }
            try {   licence = ConfigurationManager.AppSettings["dbs"];  }
            catch (Exception ex)
            {
                licence = string.Empty;
                LogWriter.Log(ex);
            }
            if (licno != "N" && licno != string.Empty && licence != string.Empty)
            {
                try
                {
                    if (licence != null && licence.Length > 5)
                    {
                        TokniseString = frmUpdateLic.Decrypt(licence).Split(',');
                        if (TokniseString.Length == 3)
                        {
                            Validity = TokniseString[2];
                            if (!checkvalidity())
                                IsValid = false;
                            else
                                IsValid = true;
                        }
                        else
                            IsValid = false;
                    }
                }
                catch (Exception ex)
                { LogWriter.Log(ex); }
            }
            else
                IsValid = false;

            if (IsValid == false)
            {
                frmUpdateLic objlic = new frmUpdateLic(licno);
                objlic.ShowDialog();
                objlic.Close();
            }
        }
        
        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
            set
            {
                if (_IsValid != value)
                {
                    _IsValid = value;
                }
            }
        }

        private int ValidateDate(string date)
        {
            // ParseExact throws FormatException when the third field does not match day, month
            // abbreviation, year; the catch in the constructor or getlic logs it.
            DateTime ExpDate = DateTime.ParseExact(date, "dd-MMM-yyyy", CultureInfo.InvariantCulture);
            frmRMSUpdater.Validity = ExpDate;
            DateTime dtcurrent = DateTime.Now.Date;
            if (ExpDate < dtcurrent)
                return -1;
            else
            {
                // Days truncates: with now at 10:00 and expiry at midnight three days ahead, ts is
                // 2 days 14 hours, giving 2; an expiry of today is not before today's date, so ts
                // is a negative fraction and the result is 0.
                TimeSpan ts = frmRMSUpdater.Validity.Subtract(DateTime.Now);
                int day = ts.Days;
                return day;
            }
        }       

        bool checkvalidity()
        {
            // The reserved date 01-JAN-2000 would also count as expired, so it is tested first to
            // get its own message.
            int valid = ValidateDate(Validity);
            if (Validity == "01-JAN-2000")
            {
                MessageBox.Show("BACK OFFICE VOUCHER UTILITY NOT ACTIVATED ON THIS LICENCE");
                return false;
            }
            else if (valid < 0)
            {
                MessageBox.Show("Validity Expire Please Contact Vendor for Validity");
                return false;
            }
            else if (valid <= 10 && valid > 0)
            {
                MessageBox.Show("Your Validity will Expire after " + valid + " days. Please Contact Vendor for Validity");
                if (checkoracle() == false)
                    return false;              
            }
            else
            {
                if (checkoracle() == false)
                {
                    return false;
                }                
            }
            return true;            
        }

        bool checkoracle()
        {
            // The user is fixed as sysadm, so the licence passes only where the database named in
            // it accepts the password it carries.
            OracleConnection objConn = new OracleConnection("Data Source = " + TokniseString[0] + "; User Id = sysadm; Password = " + TokniseString[1]);
            bool bCon = false;
            try
            {
                objConn.Open();
                if (objConn.State == ConnectionState.Open)
                {                    
                    bCon = true;
                }
            }
            catch (Exception ex)
            {
                // A connection failure is logged and reported as false rather than thrown.
                LogWriter.Log(ex);
            }           
            return bCon;
        }
    }
}
