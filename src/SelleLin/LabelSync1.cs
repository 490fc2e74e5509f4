/*
 * Label that can clear its text when disabled, fit its font to its size, and show a temporary
 * ButtonSync1 laid over itself. When xButtonDisplayOnClick is set, clicking the label shows that
 * button, labelled "Reset", for two seconds. Clicking the button keeps it visible for another 500
 * ms.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace SelleLin
{
    public class LabelSync1 : Label, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) 
        {
            if (PropertyChanged == null) return;
            this.InvokeIfRequired(() => PropertyChanged(this, new PropertyChangedEventArgs(propertyName))); 
        }

        #endregion
        public ButtonSync1 xButton;


        bool _xDisabledClear = true;
        /// <summary>
        /// Setting this reruns the enabled check, so turning it on for a disabled label clears the
        /// text at once.
        /// </summary>
        public bool xDisabledClear { get { return _xDisabledClear; }set { if (_xDisabledClear == value) return; _xDisabledClear = value; OnEnabledChanged(EventArgs.Empty); } }

        public LabelSync1()
        {
            OnResize(EventArgs.Empty);
            Click += LabelSync1_Click;
        }

        public bool xButtonDisplayOnClick { get; set; }
        private void LabelSync1_Click(object sender, EventArgs e)
        {
            if (!xButtonDisplayOnClick) return;
            xButtonDisplay(2000, "Reset");
        }
        #region AutoSizeText
        bool _xAutoSizeText = false;
        String _xAutoSizeTextStr = "";
        public bool xAutoSizeText { get { return _xAutoSizeText; } set { if (_xAutoSizeText == value) return; _xAutoSizeText = value; OnResize(EventArgs.Empty); } }
        public String xAutoSizeTextStr { get { return _xAutoSizeTextStr; } set { if (_xAutoSizeTextStr == value) return; _xAutoSizeTextStr = value; OnResize(EventArgs.Empty); } }
        /// <summary>
        /// Needs a non-null Parent, because the button is added to the parent's controls on first
        /// use. Later calls reuse the button and reset its colour, hidden state, text, size and
        /// position to match the label, then bring it to the front.
        /// </summary>
        public void xInitButton(String str)
        {
            if (xButton == null)
            {
                xButton = new ButtonSync1();
                xButton.xAutoSizeText = true;
                xButton.xColorOn = BackColors.Green;
                this.Parent.Controls.Add(xButton);
            }
            xButton.BackColor = xButton.xColorOff;
            xButton.Visible = false;
            // An empty string defaults to "Reset".
            if(str=="")str = "Reset";
            xButton.Text = str;
            xButton.Size = this.Size;
            xButton.Location = this.Location;
            xButton.BringToFront();
        }
        public void xButtonDisplay(int mSecDisplayed, String str)
        {
            xInitButton(str);
            xButton.xVisibleTime(mSecDisplayed);

        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!xAutoSizeText) return;
            if (AutoSize) return;
            Util.FontAutoSize(this, xAutoSizeTextStr);
        }
        #endregion AutoSizeText
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // The text is cleared only when the label is disabled and xDisabledClear is true,
            // which is its default.
            if (!xDisabledClear || Enabled) return;
            Text = "";
        }
    }
}
