/*
 * Builds the designer layout first, then hands the finished control to a new DMSglobalUC.
 */
using SelleLin;
using System.Windows.Forms;

namespace UserControls
{
    public partial class ucCMS_V1 : UserControl
    {
        public DMSglobalUC G;
        public ucCMS_V1()
        {
            InitializeComponent();
            G = new DMSglobalUC(this);
        }
    }
}
