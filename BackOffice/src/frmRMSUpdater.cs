/*
 * Once the licence check passes, this window starts a Listener on the configured port and lists
 * each received entry with the newest at the top. Entries can arrive from other threads and are
 * moved onto the UI thread.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace BackOffice
{
    public partial class frmRMSUpdater : Form
    {
        public static DateTime Validity;
        public bool UnpostedVoucher;
        Listener objListener;

        public frmRMSUpdater()
        {
            InitializeComponent();
            // Only the exact value Y turns this on; a missing key or a lowercase y leaves it
            // false.
            UnpostedVoucher = ConfigurationManager.AppSettings["UnpostedVoucher"] == "Y";
        }

        private void frmRMSUpdater_Load(object sender, EventArgs e)
        {
            lic objlic = new lic();
            if (!objlic.IsValid)
            {
                Close();
                return;
            }
            StartListener();
        }

        /// <summary>
        /// Starts the voucher feed listener on the configured PORT once the licence has passed.
        /// </summary>
        public void StartListener()
        {
            frmRMSUpdater obj = this;
            // A missing PORT converts to 0 and non-numeric text throws; the Listener is handed a
            // reference to this form.
            objListener = new Listener(Convert.ToInt32(ConfigurationManager.AppSettings["PORT"]), ref obj);
            Text = "Back Office Voucher Updater   Valid Up to " + Validity.ToString("dd-MMM-yyyy");
        }

        public void AddEntry(string remote, string data)
        {
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread without waiting, so the calling thread is not
                // blocked.
                BeginInvoke(new Action<string, string>(AddEntry), remote, data);
                return;
            }
            lstEntries.Items.Insert(0, DateTime.Now.ToString("HH:mm:ss") + "   " + remote + "   " + data);
        }
    }
}
