using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelleLin
{
    /// <summary>
    /// Control state kept in Control.Tag (see ExtensionMethods.TagX()): process state, clicks, captions, tab pages and INI key
    /// </summary>
    public class TagX
    {
        public enum E_procState { Off, Start, On, Stop }

        public E_procState TagState { get; set; } = E_procState.Off;
        public int ClickCnt { get; set; }
        public string TextOff { get; }
        public TabPage[] TabPages { get; }
        public INI.eINI INIvalue { get; set; } = INI.eINI.none;

        private Control Cntr;
        private Color ColorOff;

        public TagX(Control cntr)
        {
            Cntr = cntr;
            // Caption and color are captured here and restored for Off, so build TagX before the
            // control shows a running caption.
            TextOff = cntr.Text;
            ColorOff = cntr.BackColor;
            // Counts every Click from construction on; nothing here resets it.
            cntr.Click += (s, e) => ClickCnt++;
            if (cntr is TabControl)
                TabPages = ((TabControl)cntr).TabPages.Cast<TabPage>().ToArray();
        }

        /// <summary>
        /// redraw caption and color for TagState: idle caption when Off, stop caption while the process runs
        /// </summary>
        public void TextUpdate()
        {
            // Runs on the control's thread, so TextUpdate may be called from worker threads.
            Cntr.InvokeIfRequired(() =>
            {
                switch (TagState)
                {
                    case E_procState.Off:
                        Cntr.Text = TextOff;
                        Cntr.BackColor = ColorOff;
                        break;
                    case E_procState.Start:
                    // Start and On look the same.
                    case E_procState.On:
                        Cntr.Text = "Stop";
                        Cntr.BackColor = BackColors.Green;
                        break;
                    case E_procState.Stop:
                        Cntr.Text = "Stopping..";
                        Cntr.BackColor = BackColors.Yellow;
                        break;
                }
            });
        }
    }
}
