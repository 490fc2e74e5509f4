using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace UserControls
{
    // Version4 Variables
    public partial class ucCMS_V4 : UserControl
    {
        // Global handler which allows us to access the DMS functions via this.G
        public DMSglobalUC G;

        public ucCMS_V4()
        {
            // Child controls exist before G is built around this control.
            InitializeComponent();

            // Initialize custom DMS UC global variable for this UC
            G = new DMSglobalUC(this);
        }


        #region Other Stuff

        /// <summary>
        /// Designer dispose pattern; components is null when the designer added none.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion
    }
}
