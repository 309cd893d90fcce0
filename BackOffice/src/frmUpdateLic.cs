/*
 * Builds a small fixed-layout dialog in code, prefilled with the current licence number. The
 * Update button stores the text of both boxes as typed and then closes. Decrypt is a static
 * pass-through to Functions.Decrypt for other callers.
 */
using System;
using System.Windows.Forms;
using RMS.Global;

namespace BackOffice
{
    /// <summary>
    /// Licence entry dialog shown by lic: the licence number and the encrypted licence are saved
    /// to appSettings LICNO and dbs, which lic.getlic() reads again.
    /// </summary>
    public class frmUpdateLic : Form
    {
        TextBox txtLicNo = new TextBox();
        TextBox txtLicence = new TextBox();
        Button btnUpdate = new Button();

        public frmUpdateLic(string licno)
        {
            Text = "Update Licence";
            ClientSize = new System.Drawing.Size(420, 110);
            Controls.Add(new Label { Text = "Licence No", Location = new System.Drawing.Point(10, 12), AutoSize = true });
            Controls.Add(new Label { Text = "Licence", Location = new System.Drawing.Point(10, 42), AutoSize = true });
            txtLicNo.SetBounds(90, 10, 320, 20);
            txtLicence.SetBounds(90, 40, 320, 20);
            btnUpdate.SetBounds(330, 75, 80, 25);
            btnUpdate.Text = "Update";
            btnUpdate.Click += new EventHandler(btnUpdate_Click);
            Controls.AddRange(new Control[] { txtLicNo, txtLicence, btnUpdate });
            // Prefilled so the current number is kept when Update is pressed without editing it.
            txtLicNo.Text = licno;
        }

        public static string Decrypt(string licence)
        {
            return Functions.Decrypt(licence, true);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // LICNO is written before dbs, and the form closes only after both calls return, so a
            // throwing call leaves the dialog open.
            Functions.AddUpdateAppSettings("LICNO", txtLicNo.Text);
            Functions.AddUpdateAppSettings("dbs", txtLicence.Text);
            Close();
        }
    }
}
