/*
 * Shows three read-only firmware text boxes and, on construction, copies their resource-loaded
 * text into public string fields for callers.
 */
using System.Windows.Forms;

namespace CyriVel.Factory
{
    public partial class frmFirmware : Form
    {
        public string FW_2_777;
        public string FW_2_615;
        public string FW_2_665;

        public frmFirmware()
        {
            InitializeComponent();    
            FW_2_615 = txtFWDMS_2_615.Text;
            FW_2_665 = txtFWDMS_2_665.Text;
            FW_2_777= txtFWDMS_2_777.Text;
        }
    }
}
