using System;
using System.Windows.Forms;

namespace RMS.Notis
{
    /// <summary>
    /// Licence entry, shown by lic when the stored licence is missing, invalid or about to end.
    /// Save stores the text in the registry value LICENCE, which lic.getlic reads back.
    /// </summary>
    public class frmUpdateLic : Form
    {
        private TextBox txtLicence = new TextBox();

        public frmUpdateLic(string licno)
        {
            Button btnSave = new Button { Text = "Save", DialogResult = DialogResult.OK, Left = 230, Top = 40 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 310, Top = 40 };
            txtLicence.SetBounds(10, 10, 375, 20);
            btnSave.Click += btnSave_Click;
            Controls.AddRange(new Control[] { txtLicence, btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(395, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update Licence " + licno;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Variables.UpdateRegistry(Variables.baseRegistryKey, "LICENCE", txtLicence.Text.Trim());
        }
    }
}
