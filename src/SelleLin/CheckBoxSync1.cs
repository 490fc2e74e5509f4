/*
 * Check box whose text and back colour follow its Checked state, using separate on and off
 * settings. Changing any of the four settings reapplies them at once through OnCheckedChanged. The
 * constructor fills any unset setting from the control's current Text and BackColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelleLin
{
    public class CheckBoxSync1 : CheckBox, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            this.InvokeIfRequired(() => PropertyChanged(this, new PropertyChangedEventArgs(propertyName)));
        }

        #endregion

        #region Controls
        String _xOnText = "";
        Color _xOnColor = Color.Empty;
        String _xOffText = "";
        Color _xOffColor = Color.Empty;

        public String xOnText { get { return _xOnText; } set { if (_xOnText == value) return; _xOnText = value; OnCheckedChanged(EventArgs.Empty); } }

        public Color xOnColor { get { return _xOnColor; } set { if (_xOnColor == value) return; _xOnColor = value; OnCheckedChanged(EventArgs.Empty); } }

        public String xOffText{get { return _xOffText; } set { if (_xOffText == value) return; _xOffText = value; OnCheckedChanged(EventArgs.Empty); }}

        public Color xOffColor{get { return _xOffColor; } set { if (_xOffColor == value) return; _xOffColor = value; OnCheckedChanged(EventArgs.Empty); }}
        #endregion Controls

        public CheckBoxSync1()
        {
            // The defaults take the control's initial text and colour, so switching state shows no
            // change until a setting is assigned.
            if (xOnText == "" ) xOnText = Text;
            if (xOnColor == Color.Empty) xOnColor = BackColor;
            if (xOffText == "") xOffText = Text;
            if (xOffColor == Color.Empty) xOffColor = BackColor;
            OnCheckStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// An empty text or Color.Empty means the current value is kept, so a setting can be left
        /// unused. The base call afterwards raises CheckedChanged with the updated appearance.
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked)
            {
                if (xOnColor != Color.Empty) BackColor = xOnColor;
                if (xOnText != "") Text = xOnText;
            }
            else
            {
                if (xOffColor != Color.Empty) BackColor = xOffColor;
                if (xOffText != "") Text = xOffText;
            }
            base.OnCheckedChanged(e);
        }
	}
}
