/*
 * ComboBox that can be made read-only without being disabled and that carries an INI key for
 * saving its selection.
 */
using System;
using System.Windows.Forms;

namespace SelleLin
{
    /// <summary>
    /// Com port combo box: filled by the ComUtilV1 scan, default item from its INI key
    /// </summary>
    public class ComboSync1 : ComboBox
    {
        /// <summary>
        /// When true, the list is closed as soon as it opens and all key input is swallowed.
        /// </summary>
        public bool xReadOnly { get; set; }
        /// <summary>
        /// Form_Main saves the committed selection under this key. The default is none.
        /// </summary>
        public INI.eINI INIvalue { get; set; } = INI.eINI.none;
        public int xSelectedIndexSave { get; set; } = -1;

        #region ReadOnly
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // Closing is posted after the base drop-down runs, so the list shuts right after
            // opening.
            if (xReadOnly) BeginInvoke(new MethodInvoker(() => DroppedDown = false));
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (xReadOnly) { e.Handled = true; e.SuppressKeyPress = true; return; }
            base.OnKeyDown(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (xReadOnly) { e.Handled = true; return; }
            base.OnKeyPress(e);
        }
        #endregion ReadOnly
    }
}
