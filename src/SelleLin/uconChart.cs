/*
 * Wraps one chart area that shows line series plotted against their X values, so that a host form
 * can add, remove and mark series, set axis bounds and zoom. Each mouse move over the chart snaps
 * the chart's cursors to the pointer and stores their position in the static MouseX and MouseY.
 * The wheel zoom, the Zoom Start and Zoom End menu items and every range menu item read that
 * stored position, so they act on wherever the mouse last moved. The range items copy the cursor X
 * value into TextBox fields that the host assigns. The context menu shows a range item only while
 * its TextBox field is non-null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
namespace SelleLin
{
    public partial class uconChart : UserControl
    {
        /// <summary>
        /// Static, so the value is shared by all uconChart instances. It is 0 until the first mouse
        /// move, and moving over any chart changes what the menu and wheel of another chart will
        /// read.
        /// </summary>
        static double MouseX,MouseY;
        /// <summary>
        /// The extremes start inverted so that the first real value replaces each of them. If no
        /// series has points, the result keeps Xmin &gt; Xmax and Ymin &gt; Ymax, and callers have
        /// to check for that.
        /// </summary>
        public class MinMaxPtsRtn {
            public double Xmax=double.MinValue,
                Xmin=double.MaxValue,  
                Ymax=double.MinValue,  
                Ymin=double.MaxValue;  
        }
        /// <summary>
        /// Assigned by the host. A range menu item writes MouseX into its field as "#,##0.00", so
        /// 1234.567 becomes "1,234.57".
        /// </summary>
        public TextBox NearLinStart = null;
        public TextBox NearLinEnd= null;
        public TextBox FarLinStart= null;
        public TextBox FarLinEnd= null;
        public TextBox NearRegStart= null;
        public TextBox NearRegEnd= null;
        public TextBox FarRegStart= null;
        public TextBox FarRegEnd= null;
        public TextBox NearPolyStart= null;
        public TextBox NearPolyEnd= null;
        public TextBox FarPolyStart= null;
        public TextBox FarPolyEnd= null;

        /// <summary>
        /// Hooks the wheel handler and makes both axes zoomable with scroll bars. MinSize 0 puts no
        /// lower limit on the zoomed span. Margins are turned off so that each axis runs exactly
        /// from its Minimum to its Maximum, which ChartSpanZoom uses as its clamp limits.
        /// </summary>
        public uconChart()
        {
            InitializeComponent();

            // mouse wheel event
            chart.MouseWheel += chart_MouseWheel;

            // mouse cursor line
            chart.ChartAreas[0].CursorX.AutoScroll=true;
            chart.ChartAreas[0].AxisX.ScaleView.Zoomable=true;
            chart.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            chart.ChartAreas[0].AxisX.ScaleView.MinSize = 0;
            chart.ChartAreas[0].AxisX.IsMarginVisible = false;

            chart.ChartAreas[0].CursorY.AutoScroll=true;
            chart.ChartAreas[0].AxisY.ScaleView.Zoomable=true;
            chart.ChartAreas[0].AxisY.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            chart.ChartAreas[0].AxisY.ScaleView.MinSize = 0;
            chart.ChartAreas[0].AxisY.IsMarginVisible = false;
        }

        // return a bitmap of the chart image
        public System.Drawing.Bitmap ChartImage()
        {
            // The bitmap takes the chart's current size. A new Bitmap is created on each call.
            int bmH = chart.Height;
            int bmW = chart.Width;
            Bitmap bm = new Bitmap(bmW, bmH);
            chart.DrawToBitmap(bm, new System.Drawing.Rectangle(0, 0, bmW, bmH));
            return bm;
        }

        public void ClearChart()       // deletes all series in chart
        {
            // Series are removed from the front until none are left. The axes are then reset to
            // 0..1 so that earlier fixed bounds do not carry over.
            while (chart.Series.Count > 0)
            {
                chart.Series.RemoveAt(0);
            }
            AxisRange(0, 1, 0, 1);      //Set axis bounds
        }
        public void ChartXDisplay(bool show)        // chart time- or ordinal-axis display
        {
        }

        /// <summary>
        /// IsXValueIndexed is cleared before the checks, so points sit at their XValue and not at
        /// their index. The flag is changed even on a series that is then rejected. A series with
        /// no points or an empty name is dropped without notice.
        /// </summary>
        public void AddSeries(Series ser)    // adds a series to the chart
        {
            if (ser == null) return;
            ser.IsXValueIndexed = false;
            if (ser.Points.Count() < 1) return;   // empty series do not show
            if (ser.Name == "") return;     // must have a name
            chart.Series.Add(ser);
        }
        /// <summary>
        /// A null array is ignored. Null elements are skipped by the single-series overload.
        /// </summary>
        public void AddSeries(Series[] serA)    // adds a series to the chart
        {
            if (serA == null) return;
            foreach (Series ser in serA)
                AddSeries(ser);
        }
        /// <summary>
        /// If several series share the name, the loop keeps the last match and only that one is
        /// removed. Returns false when no series has the name.
        /// </summary>
        public bool DelSeries(string SerName)       //Returns True if deleted sucessfully.
        {
            Series oldSer = null;
            foreach (Series ser in chart.Series)
            {
                if (ser.Name == SerName) oldSer = ser;
            }
            if (oldSer == null) { return false;; }
            chart.Series.Remove(oldSer);
            return true;
        }
        public void swap(ref double v1, ref double v2)
        {
            double tmp = v1;
            v1 = v2;
            v2 = tmp;
        }
        /// <summary>
        /// Reversed bounds are swapped, and a zero-width span is widened by 1. For example,
        /// AxisRange(5, 5, 3, 1) gives X 5..6 and Y 1..3. These fixed limits bound every later
        /// zoom.
        /// </summary>
        public void AxisRange(double Xmin, double Xmax, double Ymin, double Ymax) //Sets the axis Minimum/Maximums
        {
            if (Xmin > Xmax) swap(ref Xmin, ref Xmax);
            if (Ymin > Ymax) swap(ref Ymin, ref Ymax);

            if (Xmin == Xmax) Xmax = Xmin+1;
            if (Ymin == Ymax) Ymax = Ymin+1;
            chart.ChartAreas[0].AxisX.Minimum = Xmin;
            chart.ChartAreas[0].AxisX.Maximum = Xmax;
            chart.ChartAreas[0].AxisY.Minimum = Ymin;
            chart.ChartAreas[0].AxisY.Maximum = Ymax;
            chart.Invalidate();
        }
        public void ZoomFull()
        {
            // ZoomReset undoes one level of the zoom history. It is repeated until IsZoomed is
            // false so that the full axis range is shown again.
            while (chart.ChartAreas[0].AxisX.ScaleView.IsZoomed)
                chart.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            while (chart.ChartAreas[0].AxisY.ScaleView.IsZoomed)
                chart.ChartAreas[0].AxisY.ScaleView.ZoomReset();
        }
        /// <summary>
        /// The bounds are passed straight through, with no swap or clamp, unlike AxisRange.
        /// </summary>
        public void Zoom(double Xmin, double Xmax, double Ymin, double Ymax)
        {
            chart.ChartAreas[0].AxisX.ScaleView.Zoom(Xmin, Xmax);

            chart.ChartAreas[0].AxisY.ScaleView.Zoom(Ymin, Ymax);
        }
        //circles/ungircles a point in serName
        public bool CirclePnt(string SerName, int Index, bool CircleOn)
        {
            // Finds whether the name exists before the Series[SerName] indexer is used.
            Series foundSer = null;
            foreach (Series ser in chart.Series)
            {
                if (ser.Name == SerName) foundSer = ser;
            }
            if (foundSer == null) { return false;; }
            // Index must be 0..Count-1. Marker size 10 marks the point and size 4 unmarks it.
            if ((Index < 0) || (Index > chart.Series[SerName].Points.Count()-1)) return false;
            if (CircleOn) chart.Series[SerName].Points[Index].MarkerSize = 10;
            else chart.Series[SerName].Points[Index].MarkerSize = 4;
            return true;
        }
        // returns min max points
        public MinMaxPtsRtn MinMaxPts()
        {
            // Empty series are skipped, and only the first Y value of each point is read.
            MinMaxPtsRtn rtn = new MinMaxPtsRtn();
            double v=0;
            foreach (Series ser in chart.Series)
            {
                if (ser.Points.Count == 0) continue;
                v = ser.Points.Max(o => o.XValue);
                if (v > rtn.Xmax) rtn.Xmax = v;
                v = ser.Points.Max(o => o.YValues[0]);
                if (v > rtn.Ymax) rtn.Ymax = v;
                v = ser.Points.Min(o => o.XValue);
                if (v < rtn.Xmin) rtn.Xmin = v;
                v = ser.Points.Min(o => o.YValues[0]);
                if (v < rtn.Ymin) rtn.Ymin = v;
            }
            return rtn;
        }
        /// <summary>
        /// The cursor lines are made transparent, so the cursors only track the position and draw
        /// nothing.
        /// </summary>
        private void chart_MouseMove(object sender, MouseEventArgs e) // puts up color cursor lines
        {
            chart.ChartAreas[0].CursorX.LineColor = Color.Transparent;
            chart.ChartAreas[0].CursorY.LineColor = Color.Transparent;
            // AN ERROR OCCURS WHEN THE CURSOR IS TOO CLOSE TO THE EDGE OF THE CONTROL.
            try
            {
                // Passing true snaps the position to the cursor Interval set in the designer
                // (1E-06). If this throws, the previous cursor position is read below.
                chart.ChartAreas[0].CursorX.SetCursorPixelPosition(new Point(e.X, e.Y), true);
                chart.ChartAreas[0].CursorY.SetCursorPixelPosition(new Point(e.X, e.Y), true);
            }
            catch (Exception) { }

            MouseX = chart.ChartAreas[0].CursorX.Position;
            MouseY = chart.ChartAreas[0].CursorY.Position;
            string sMouseX = MouseX.ToString("###,##0.000");
            string sMouseY = MouseY.ToString("###,##0.000");
            lblMousePosition.Text = "X:" + sMouseX + "  Y:" + sMouseY;
            // Taking focus lets the chart receive the MouseWheel events that ChartSpanZoom
            // handles.
            chart.Focus();
        }

        private void zoomStartToolStripMenuItem_Click(object sender, EventArgs e) //Sets the zoomed out sceen start
        {
            double Xmin, Xmax;
            // The visible window is taken from ScaleView when the axis is zoomed, otherwise from
            // the fixed axis bounds.
            if (chart.ChartAreas[0].AxisX.ScaleView.IsZoomed) {
                Xmin = chart.ChartAreas[0].AxisX.ScaleView.Position;
                Xmax = chart.ChartAreas[0].AxisX.ScaleView.Size + Xmin;
            } else {
                Xmin = chart.ChartAreas[0].AxisX.Minimum;
                Xmax = chart.ChartAreas[0].AxisX.Maximum;
            }

            double Ymin, Ymax;
            if (chart.ChartAreas[0].AxisY.ScaleView.IsZoomed) {
                Ymin = chart.ChartAreas[0].AxisY.ScaleView.Position;
                Ymax = chart.ChartAreas[0].AxisY.ScaleView.Size + Ymin;
            } else {
                Ymin = chart.ChartAreas[0].AxisY.Minimum;
                Ymax = chart.ChartAreas[0].AxisY.Maximum;
            }

            // Keeps the current upper ends and starts the view at the mouse. With visible X 0..100
            // and MouseX 30, the view becomes 30..100.
            chart.ChartAreas[0].AxisX.ScaleView.Zoom(MouseX, Xmax);
            chart.ChartAreas[0].AxisY.ScaleView.Zoom(MouseY, Ymax);
        }

        private void zoomEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            double Xmin, Xmax;
            if (chart.ChartAreas[0].AxisX.ScaleView.IsZoomed)
            {
                Xmin = chart.ChartAreas[0].AxisX.ScaleView.Position;
                Xmax = chart.ChartAreas[0].AxisX.ScaleView.Size + Xmin;
            } else {
                Xmin = chart.ChartAreas[0].AxisX.Minimum;
                Xmax = chart.ChartAreas[0].AxisX.Maximum;
            }

            double Ymin, Ymax;
            if (chart.ChartAreas[0].AxisY.ScaleView.IsZoomed) {
                Ymin = chart.ChartAreas[0].AxisY.ScaleView.Position;
                Ymax = chart.ChartAreas[0].AxisY.ScaleView.Size + Ymin;
            }else {
                Ymin = chart.ChartAreas[0].AxisY.Minimum;
                Ymax = chart.ChartAreas[0].AxisY.Maximum;
            }

            // Keeps the current lower ends and ends the view at the mouse. With visible X 0..100
            // and MouseX 70, the view becomes 0..70.
            chart.ChartAreas[0].AxisX.ScaleView.Zoom(Xmin, MouseX);

            chart.ChartAreas[0].AxisY.ScaleView.Zoom(Ymin, MouseY);
        }
        private void zoomReturnToolStripMenuItem_Click(object sender, EventArgs e)    //Zoom back to full screen
        {
            // Same reset loop as ZoomFull.
            while (chart.ChartAreas[0].AxisX.ScaleView.IsZoomed)
                chart.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            while (chart.ChartAreas[0].AxisY.ScaleView.IsZoomed)
                chart.ChartAreas[0].AxisY.ScaleView.ZoomReset();
        }

        /// <summary>
        /// Reached only when the item is visible, which cmsCustomChart_Opening allows only when
        /// NearLinStart is set.
        /// </summary>
        private void NearLinStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NearLinStart.Text = MouseX.ToString("#,##0.00");
        }
        private void NearLinEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NearLinEnd.Text = MouseX.ToString("#,##0.00");
        }
        private void FarLinStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarLinStart.Text = MouseX.ToString("#,##0.00");
        }
        private void FarLinEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarLinEnd.Text = MouseX.ToString("#,##0.00");
        }

        private void cmsCustomChart_Opening(object sender, CancelEventArgs e) //Set context menu valuse
        {
            // Runs each time the menu opens, so TextBox fields assigned after construction take
            // effect on the next right-click.
            NearLinStartToolStripMenuItem.Visible = (NearLinStart != null);
            NearLinEndToolStripMenuItem.Visible = (NearLinEnd != null);
            FarLinStartToolStripMenuItem.Visible = (FarLinStart != null);
            FarLinEndToolStripMenuItem.Visible = (FarLinEnd != null);

            NearRegStartToolStripMenuItem.Visible = (NearRegStart != null);
            NearRegEndToolStripMenuItem.Visible = (NearRegEnd != null);
            FarRegStartToolStripMenuItem.Visible = (FarRegStart != null);
            FarRegEndToolStripMenuItem.Visible = (FarRegEnd != null);

            NearPolyStartToolStripMenuItem.Visible = (NearPolyStart != null);
            NearPolyEndToolStripMenuItem.Visible = (NearPolyEnd != null);
            FarPolyStartToolStripMenuItem.Visible = (FarPolyStart != null);
            FarPolyEndToolStripMenuItem.Visible = (FarPolyEnd != null);
        }

        //Set context menu points
        private void NearRegStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Like the linear range items, writes the cursor X into the matching Reg field.
            NearRegStart.Text = MouseX.ToString("#,##0.00");
        }
        private void NearRegEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NearRegEnd.Text = MouseX.ToString("#,##0.00");
        }
        private void FarRegStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarRegStart.Text = MouseX.ToString("#,##0.00");
        }
        private void FarRegEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarRegEnd.Text = MouseX.ToString("#,##0.00");
        }
        //Function to handle all zoom of chart -  Zdelta so the user can still zoom and scroll if desired X,Y focus points (mouse)
        //lockX, lockY to stop zooming in one direction  scroll with mouse for in out.  shift scroll horizontal - ctrl scroll vertical  
        private void ChartSpanZoom(int Zdelta, double focusX, double focusY, Boolean lockX, Boolean lockY)
        {            
            // Measures the visible window in the same way as the zoom menu handlers.
            double x1, x2;
            if (chart.ChartAreas[0].AxisX.ScaleView.IsZoomed) //Measure what is in the display
            {
                x1 = chart.ChartAreas[0].AxisX.ScaleView.Position;
                x2 = chart.ChartAreas[0].AxisX.ScaleView.Size + x1;
            } else {
                x1 = chart.ChartAreas[0].AxisX.Minimum;
                x2 = chart.ChartAreas[0].AxisX.Maximum;
            }

            double y1, y2;
            if (chart.ChartAreas[0].AxisY.ScaleView.IsZoomed){
                y1 = chart.ChartAreas[0].AxisY.ScaleView.Position;
                y2 = chart.ChartAreas[0].AxisY.ScaleView.Size + y1;
            }else{
                y1 = chart.ChartAreas[0].AxisY.Minimum;
                y2 = chart.ChartAreas[0].AxisY.Maximum;
            }

            double x_Range = x2 - x1;
            double y_Range = y2 - y1;

            // The focus is the mouse's fraction across the window: X 25 in a 0..100 window gives
            // 0.25. A point outside the window falls back to 0.5, which zooms about the centre.
            double x_Focus = (focusX - x1) / x_Range; //Set real points for zoom
            double y_Focus = (focusY - y1) / y_Range;

            if (x_Focus >1 || x_Focus < 0) x_Focus = 0.5;// Make sure mouse points are in a valid range
            if (y_Focus >1 || y_Focus < 0) y_Focus = 0.5;
            // One wheel notch gives Zdelta 1 and perzoom 0.1. Negative values make the span wider.
            if (Zdelta > 100) Zdelta = 100;       // limit the zoom step
            if (Zdelta < -100) Zdelta = -100;
            double perzoom = 0.1 * Zdelta;       // zoom in 10% for each zdelta


            // Each end moves in proportion to its distance from the focus, so the focus stays at
            // the same screen fraction. With range 100, focus 0.25 and perzoom 0.1, x1 moves up by
            // 2.5 and x2 moves down by 7.5, giving 2.5..92.5, where 25 is still at 25%. A locked
            // axis gets range 0, so its window stays where it is.
            if (lockX) x_Range = 0;              //Set to zero so no zoom in this direction if requested
            if (lockY) y_Range = 0;
            x1 = x1 + Math.Round(x_Range * perzoom * x_Focus, 3);
            x2 = x2 - Math.Round(x_Range * perzoom * (1 - x_Focus), 3);
            y1 = y1 + Math.Round(y_Range * perzoom * y_Focus, 3);
            y2 = y2 - Math.Round(y_Range * perzoom * (1 - y_Focus), 3);

            var chartArea =  chart.ChartAreas[0];  //Do NOT zoom off chart                           
            // Clamping to the AxisRange bounds keeps a zoom out from going past the data limits.
            if (x1<chartArea.AxisX.Minimum) x1= chartArea.AxisX.Minimum;
            if (x2>chartArea.AxisX.Maximum) x2= chartArea.AxisX.Maximum;
            if (y1<chartArea.AxisY.Minimum) y1= chartArea.AxisY.Minimum;
            if (y2>chartArea.AxisY.Maximum) y2= chartArea.AxisY.Maximum;

            chart.ChartAreas[0].AxisX.ScaleView.Zoom(x1, x2);
            chart.ChartAreas[0].AxisY.ScaleView.Zoom(y1, y2);

            // One small scroll step is 1% of the new span.
            chart.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = (x2 - x1) / 100;  // set scroll bars size
            chart.ChartAreas[0].AxisY.ScaleView.SmallScrollSize = (y2 - y1) / 100;
        }

        private void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            // 120 is one standard wheel notch. Integer division makes a partial delta below 120
            // give 0, and then the span does not change.
            int z = e.Delta / 120;
            // The modifiers must match exactly. Shift alone zooms only Y, Control alone zooms only
            // X, and Shift plus Control locks neither axis.
            bool lockX = (Control.ModifierKeys == Keys.Shift);
            bool lockY = (Control.ModifierKeys == Keys.Control);            
            ChartSpanZoom(z, MouseX, MouseY, lockX, lockY); // handle all zoom for chart
        }
        //Context Right Click Menu for coeff points
        private void NearPolyStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes the cursor X into the matching Poly field. The item is shown only when
            // NearPolyStart is set.
            NearPolyStart.Text = MouseX.ToString("#,##0.00");
        }
        private void NearPolyEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NearPolyEnd.Text = MouseX.ToString("#,##0.00");
        }
        private void FarPolyStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarPolyStart.Text = MouseX.ToString("#,##0.00");
        }
        private void FarPolyEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FarPolyEnd.Text = MouseX.ToString("#,##0.00");
        }
        private void chart_Click(object sender, EventArgs e)
        {

        }
    }
}
