/*
 * The server's main window. Each Masters item opens a new modeless admin form owned by this
 * window, one instance per click.
 */
using System;
using System.Windows.Forms;
using RMS.UI.Master;

namespace RMS.UI
{
    /// <summary>
    /// The RMS server's main window: its menu opens the admin screens.
    /// </summary>
    public class frmMain : Form
    {
        private MenuStrip menuStrip1;

        public frmMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            ToolStripMenuItem masters = new ToolStripMenuItem("Masters");
            masters.DropDownItems.Add("Configuration Setting", null, (s, e) => new frmSetting().Show(this));
            masters.DropDownItems.Add("Client Deposit Editor", null, (s, e) => new frmClientDeposit().Show(this));
            masters.DropDownItems.Add("Update Rate Mannual", null, (s, e) => new frmUpdaterate().Show(this));
            masters.DropDownItems.Add("Trade Modification", null, (s, e) => new frmTradeModification().Show(this));
            masters.DropDownItems.Add("Update From DataBases", null, (s, e) => new UpdateFromDataBase().Show(this));
            this.menuStrip1.Items.Add(masters);
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "RMS";
        }
    }
}
