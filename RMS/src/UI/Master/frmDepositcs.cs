/*
 * Form with no controls or handlers beyond its designer size and caption.
 */
using System.Windows.Forms;

namespace RMS.UI.Master
{
    public partial class frmDepositcs : DevExpress.DalratraEditors.DalratraForm
    {
        public frmDepositcs()
        {
            InitializeComponent();
        }
    }
}
