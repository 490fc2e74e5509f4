using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelleLin
{
    /// <summary>
    /// General helpers: text line split, unique numbers, delays, fonts, distance text, combo selections, chart zoom
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// The first GUID() returns 1. Interlocked.Increment wraps to negative after int.MaxValue.
        /// </summary>
        private static int guidCnt = 0;

        /// <summary>
        /// split a CLI or clipboard line into words (tab or space); false for a null or blank line
        /// </summary>
        public static bool SplitStr(string str, out string[] strA)
        {
            // On false, strA is an empty array, never null.
            strA = new string[0];
            if (str == null) return false;
            str = str.Trim();
            if (str == "") return false;
            // Runs of spaces and tabs count as one separator: "a  b\tc" gives {"a","b","c"}.
            strA = str.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return true;
        }

        /// <summary>
        /// new unique number, increasing on every call (thread safe)
        /// </summary>
        public static int GUID()
        {
            return Interlocked.Increment(ref guidCnt);
        }

        public static Series TemplateScope(string name, Color color)
        {
            Series series = new Series(name);
            series.ChartType = SeriesChartType.Line;
            series.Color = color;
            return series;
        }

        public static void Delay(int ms)
        {
            // Blocks the calling thread; on the UI thread the window freezes for ms.
            Task.Delay(ms).Wait();
        }

        /// <summary>
        /// scale the control font so str (the control text when empty) fills the client area
        /// </summary>
        public static void FontAutoSize(Control cntr, string str)
        {
            if (string.IsNullOrEmpty(str)) str = cntr.Text;
            if (string.IsNullOrEmpty(str) || cntr.ClientSize.Width <= 0 || cntr.ClientSize.Height <= 0) return;
            Size sz = TextRenderer.MeasureText(str, cntr.Font);
            // The smaller ratio is used so the text fits both ways. A 200x50 client with text
            // measuring 100x25 at 8 pt gives 8 * 2 * 0.9 = 14.4 pt.
            float scale = Math.Min((float)cntr.ClientSize.Width / sz.Width, (float)cntr.ClientSize.Height / sz.Height);
            float size = cntr.Font.Size * scale * 0.9f;
            // Sizes under 1 pt leave the font unchanged.
            if (size < 1f) return;
            cntr.Font = new Font(cntr.Font.FontFamily, size, cntr.Font.Style);
        }

        public static string ToDist(clsUOM.E_UOM uom, clsUOM.DistUOM dist, int len)
        {
            return ToDist(uom, dist.ToDbl(uom), len);
        }

        /// <summary>
        /// distance text in uom resolution, right aligned to len characters
        /// </summary>
        public static string ToDist(clsUOM.E_UOM uom, double dist, int len)
        {
            string fmt;
            switch (uom)
            {
                case clsUOM.E_UOM.micron: fmt = "0.0"; break;
                case clsUOM.E_UOM.mm: fmt = "0.0000"; break;
                case clsUOM.E_UOM.mI: fmt = "0.000"; break;
                // Inch and any other unit get six decimals.
                default: fmt = "0.000000"; break;
            }
            // PadLeft never truncates; longer text exceeds len. ToString uses the current
            // culture's decimal separator.
            return dist.ToString(fmt).PadLeft(len);
        }

        /// <summary>
        /// selected com port of the combo (thread safe), null after a warning when none is selected
        /// </summary>
        public static ComConnectV1 cmbComSelect(ComboBox cmb)
        {
            if (!cmb.ExCmbSelected("Select Com Port")) return null;
            return cmb.ExSelComCon();
        }

        /// <summary>
        /// selected combo text as an integer (thread safe), null when none or not a number
        /// </summary>
        public static int? cmbIntSelect(ComboBox cmb)
        {
            string s = null;
            cmb.InvokeIfRequired(() => s = cmb.Text);
            int val;
            // Returns null for empty or non-numeric text; parsing uses the current culture.
            if (int.TryParse(s, out val)) return val;
            return null;
        }

        public static bool StageCmbSelected(ComboBox cmbStageCom, ComboBox cmbStageType)
        {
            if (!cmbStageCom.ExCmbSelected("Select stage Com Port")) return false;
            // The stage type is checked only after a com port passes the first check.
            return cmbStageType.ExCmbSelected("Select stage type");
        }

        /// <summary>
        /// wheel zooms the sending chart in (up) or out (down), 10% each side per notch as uconChart
        /// </summary>
        public static void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            ChartArea ca = ((Chart)sender).ChartAreas[0];
            // One notch is 120 delta, so perzoom is 0.1. Scrolling up narrows each side by 10% of
            // the view; scrolling down (-120) widens it by the same amount.
            double perzoom = 0.1 * e.Delta / 120;
            foreach (Axis ax in new Axis[] { ca.AxisX, ca.AxisY })
            {
                double x1 = ax.ScaleView.IsZoomed ? ax.ScaleView.Position : ax.Minimum;
                double x2 = ax.ScaleView.IsZoomed ? ax.ScaleView.Position + ax.ScaleView.Size : ax.Maximum;
                double dx = (x2 - x1) * perzoom;
                // The view is clamped to the axis limits when zooming out.
                x1 = Math.Max(x1 + dx, ax.Minimum);
                x2 = Math.Min(x2 - dx, ax.Maximum);
                // When the range collapses, this axis is left as it is.
                if (x2 <= x1) continue;
                // At full range the zoom is cleared instead of zoomed to the limits, so the next
                // notch starts from Minimum and Maximum.
                if (x1 > ax.Minimum || x2 < ax.Maximum) ax.ScaleView.Zoom(x1, x2);
                else while (ax.ScaleView.IsZoomed) ax.ScaleView.ZoomReset();
            }
        }
    }
}
