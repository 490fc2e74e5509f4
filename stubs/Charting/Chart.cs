// Stand-in for the .NET Framework chart control (System.Windows.Forms.DataVisualization.Charting), which Mono does not
// implement: only the members CyriVel uses. It paints each chart area with its axes and labels (in the axis label
// format) and each series as a line or points in its colour, over the visible range (the zoomed view when zoomed,
// else Minimum..Maximum, automatic from the data when unset); a series with YAxisType Secondary uses AxisY2.
// DataBind() fills the series from the DataSource table by XValueMember/YValueMembers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line }
    public enum AxisType { Primary, Secondary }
    public enum ScrollBarButtonStyles { SmallScroll }

    public class Chart : Control, ISupportInitialize
    {
        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }
        public ChartNamedElementCollection<Series> Series { get; }
        public ChartNamedElementCollection<Legend> Legends { get; }
        public object DataSource { get; set; }

        public Chart()
        {
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            BackColor = Color.White;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private bool repaintPending;

        /// <summary>
        /// repaint once for a burst of changes (a series refilled point by point)
        /// </summary>
        internal void Changed()
        {
            if (repaintPending) return;
            repaintPending = true;
            Invalidate();
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// fill each series that names its members from the DataSource rows
        /// </summary>
        public void DataBind()
        {
            // In this stub, a DataSource that is neither a DataView nor a DataTable clears the
            // bound series and adds no points. The .NET chart also binds lists, arrays and data
            // readers.
            DataView view = DataSource as DataView ?? (DataSource as DataTable)?.DefaultView;
            foreach (Series s in Series)
            {
                if (string.IsNullOrEmpty(s.XValueMember) || string.IsNullOrEmpty(s.YValueMembers)) continue;
                s.Points.Clear();
                if (view == null) continue;
                // Only the first of the comma-separated YValueMembers is read, and each point
                // holds a single Y value. The .NET chart fills one Y value for each member listed.
                string yMember = s.YValueMembers.Split(',')[0].Trim();
                foreach (DataRowView row in view)
                {
                    if (row[s.XValueMember] is DBNull || row[yMember] is DBNull) continue;
                    s.Points.AddXY(Convert.ToDouble(row[s.XValueMember]), Convert.ToDouble(row[yMember]));
                }
            }
        }

        internal IEnumerable<Series> SeriesIn(ChartArea area)
        {
            return Series.Where(s => s.ChartArea == area.Name || (string.IsNullOrEmpty(s.ChartArea) && ChartAreas.IndexOf(area) == 0));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            repaintPending = false;
            base.OnPaint(e);
            foreach (ChartArea area in ChartAreas) area.Paint(e.Graphics);
            PaintLegends(e.Graphics);
        }

        /// <summary>
        /// In this stub, legends are drawn inside the top right corner of the first chart area. By
        /// default the .NET chart docks a legend outside the plot, to the right.
        /// </summary>
        private void PaintLegends(Graphics g)
        {
            Rectangle r = ChartAreas.Count > 0 ? ChartAreas[0].PlotRect() : ClientRectangle;
            int y = r.Top + 4;
            for (int i = 0; i < Legends.Count; i++)
            {
                if (!Legends[i].Enabled) continue;
                foreach (Series s in Series.Where(s => s.Legend == Legends[i].Name || (string.IsNullOrEmpty(s.Legend) && i == 0)))
                {
                    SizeF sz = g.MeasureString(s.Name, Font);
                    float x = r.Right - sz.Width - 24;
                    using (Brush b = new SolidBrush(s.DrawColor())) g.FillRectangle(b, x, y + sz.Height / 2 - 2, 14, 4);
                    g.DrawString(s.Name, Font, Brushes.Black, x + 18, y);
                    y += (int)sz.Height + 2;
                }
            }
        }
    }

    public class ChartNamedElement
    {
        public string Name { get; set; } = "";
        internal Chart Chart;
        internal void Changed() { Chart?.Changed(); }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart chart;
        internal ChartNamedElementCollection(Chart chart) { this.chart = chart; }

        public T this[string name]
        {
            get
            {
                T item = this.FirstOrDefault(i => i.Name == name);
                if (item == null) throw new ArgumentException("Chart element not found: " + name);
                return item;
            }
        }

        protected override void InsertItem(int index, T item) { item.Chart = chart; base.InsertItem(index, item); chart.Changed(); }
        protected override void SetItem(int index, T item) { item.Chart = chart; base.SetItem(index, item); chart.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); chart.Changed(); }
        protected override void ClearItems() { base.ClearItems(); chart.Changed(); }
    }

    public class Legend : ChartNamedElement
    {
        public bool Enabled { get; set; } = true;
    }

    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
        public Cursor CursorX { get; }
        public Cursor CursorY { get; }

        public ChartArea()
        {
            AxisX = new Axis(this, 0);
            AxisY = new Axis(this, 1);
            AxisY2 = new Axis(this, 2);
            CursorX = new Cursor(this, AxisX);
            CursorY = new Cursor(this, AxisY);
        }

        internal IEnumerable<Series> SeriesIn() { return Chart == null ? Enumerable.Empty<Series>() : Chart.SeriesIn(this); }

        internal bool HasY2() { return SeriesIn().Any(s => s.YAxisType == AxisType.Secondary); }

        /// <summary>
        /// the plot rectangle: the areas share the chart height, with room left and below for the labels (right too for AxisY2)
        /// </summary>
        internal Rectangle PlotRect()
        {
            Rectangle c = Chart.ClientRectangle;
            int n = Math.Max(1, Chart.ChartAreas.Count), i = Math.Max(0, Chart.ChartAreas.IndexOf(this));
            int h = c.Height / n;
            return Rectangle.FromLTRB(c.Left + 60, c.Top + i * h + 10, c.Right - (HasY2() ? 60 : 15), c.Top + (i + 1) * h - 25);
        }

        internal void Paint(Graphics g)
        {
            Rectangle r = PlotRect();
            if (r.Width < 2 || r.Height < 2) return;
            AxisX.Prepare();
            AxisY.Prepare();
            AxisY2.Prepare();
            AxisX.Paint(g, r);
            AxisY.Paint(g, r);
            if (HasY2()) AxisY2.Paint(g, r);
            g.DrawRectangle(Pens.Gray, r);

            g.SetClip(r);
            foreach (Series s in SeriesIn()) s.Paint(g, r, AxisX, s.YAxisType == AxisType.Secondary ? AxisY2 : AxisY);
            CursorX.Paint(g, r);
            CursorY.Paint(g, r);
            g.ResetClip();
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";
    }

    public class AxisScrollBar
    {
        public ScrollBarButtonStyles ButtonStyle { get; set; }
    }

    public class Axis
    {
        private readonly ChartArea area;
        private readonly int kind; // 0 X, 1 Y, 2 Y2
        private double minimum = double.NaN, maximum = double.NaN;
        private double paintLo, paintHi;

        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public AxisScaleView ScaleView { get; }
        /// <summary>
        /// In this stub, no scroll bar is drawn and ButtonStyle is only stored. The .NET chart
        /// shows a scroll bar on a zoomed axis.
        /// </summary>
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        /// <summary>
        /// In this stub, the value is stored but never read. In the .NET chart, true widens the
        /// axis range by a margin beyond the data.
        /// </summary>
        public bool IsMarginVisible { get; set; } = true;

        internal Axis(ChartArea area, int kind)
        {
            this.area = area;
            this.kind = kind;
            ScaleView = new AxisScaleView(this);
        }

        /// <summary>
        /// the set minimum, else the automatic one from the data
        /// </summary>
        public double Minimum
        {
            get { return double.IsNaN(minimum) ? AutoRange()[0] : minimum; }
            set { minimum = value; Changed(); }
        }

        public double Maximum
        {
            get { return double.IsNaN(maximum) ? AutoRange()[1] : maximum; }
            set { maximum = value; Changed(); }
        }

        internal void Changed() { area.Changed(); }

        /// <summary>
        /// data range of the series on this axis, widened to whole label steps
        /// </summary>
        private double[] AutoRange()
        {
            IEnumerable<Series> ser = area.SeriesIn().Where(s => kind == 0 || (s.YAxisType == AxisType.Secondary) == (kind == 2));
            List<double> v = new List<double>();
            foreach (Series s in ser)
                for (int i = 0; i < s.Points.Count; i++)
                    v.Add(kind == 0 ? s.PlotX(i) : s.Points[i].YValues[0]);
            v.RemoveAll(d => double.IsNaN(d) || double.IsInfinity(d));
            if (v.Count == 0) return new double[] { 0, 1 };
            // In this stub, the automatic Y range starts at the data minimum, rounded down to a
            // label step. In the .NET chart, IsStartedFromZero is true by default and keeps zero
            // inside the Y range.
            double lo = v.Min(), hi = v.Max();
            if (hi - lo < 1e-12) { lo -= 1; hi += 1; }
            double step = Step(lo, hi);
            return new double[] { Math.Floor(lo / step) * step, Math.Ceiling(hi / step) * step };
        }

        /// <summary>
        /// label step: 1, 2 or 5 times a power of ten, about five steps over the range
        /// </summary>
        internal static double Step(double lo, double hi)
        {
            double raw = (hi - lo) / 5;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / mag;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
        }

        /// <summary>
        /// the visible range: the zoomed view, else Minimum..Maximum
        /// </summary>
        internal void View(out double lo, out double hi)
        {
            if (ScaleView.IsZoomed)
            {
                lo = ScaleView.Position;
                hi = lo + ScaleView.Size;
            }
            else
            {
                lo = Minimum;
                hi = Maximum;
            }
            if (!(hi > lo)) hi = lo + 1;
        }

        /// <summary>
        /// the visible range, taken once for a paint
        /// </summary>
        internal void Prepare()
        {
            View(out paintLo, out paintHi);
        }

        internal float ToPixel(double v, Rectangle r)
        {
            double lo = paintLo, hi = paintHi;
            double p = kind == 0 ? r.Left + (v - lo) / (hi - lo) * r.Width : r.Bottom - (v - lo) / (hi - lo) * r.Height;
            return (float)Math.Max(-1e6, Math.Min(1e6, p));
        }

        internal double FromPixel(Point p, Rectangle r)
        {
            View(out double lo, out double hi);
            return kind == 0 ? lo + (p.X - r.Left) * (hi - lo) / r.Width : lo + (r.Bottom - p.Y) * (hi - lo) / r.Height;
        }

        internal void Paint(Graphics g, Rectangle r)
        {
            double lo = paintLo, hi = paintHi;
            double step = Step(lo, hi);
            Font font = area.Chart.Font;
            for (double v = Math.Ceiling(lo / step) * step; v <= hi + step * 1e-9; v += step)
            {
                float p = ToPixel(v, r);
                string label = (Math.Abs(v) < step * 1e-9 ? 0 : v).ToString(LabelStyle.Format);
                SizeF sz = g.MeasureString(label, font);
                if (kind == 0)
                {
                    g.DrawLine(Pens.Gainsboro, p, r.Top, p, r.Bottom);
                    g.DrawString(label, font, Brushes.Black, p - sz.Width / 2, r.Bottom + 4);
                }
                else if (kind == 1)
                {
                    g.DrawLine(Pens.Gainsboro, r.Left, p, r.Right, p);
                    g.DrawString(label, font, Brushes.Black, r.Left - sz.Width - 4, p - sz.Height / 2);
                }
                else
                    g.DrawString(label, font, Brushes.Black, r.Right + 4, p - sz.Height / 2);
            }
        }
    }

    public class AxisScaleView
    {
        private readonly Axis axis;
        private readonly Stack<double[]> history = new Stack<double[]>();

        /// <summary>
        /// In this stub, Zoomable and SmallScrollSize are only stored. There is no mouse selection
        /// or scrolling, so the view changes only through Zoom and ZoomReset.
        /// </summary>
        public bool Zoomable { get; set; } = true;
        public double MinSize { get; set; } = double.NaN;
        public double SmallScrollSize { get; set; } = double.NaN;
        public double Position { get; set; } = double.NaN;
        public double Size { get; set; } = double.NaN;
        public bool IsZoomed { get { return Size > 0; } }

        internal AxisScaleView(Axis axis) { this.axis = axis; }

        /// <summary>
        /// show viewStart..viewEnd, keeping the view before it for ZoomReset
        /// </summary>
        public void Zoom(double viewStart, double viewEnd)
        {
            history.Push(new double[] { Position, Size });
            Position = Math.Min(viewStart, viewEnd);
            Size = Math.Max(Math.Abs(viewEnd - viewStart), double.IsNaN(MinSize) ? 0 : MinSize);
            axis.Changed();
        }

        /// <summary>
        /// back to the view before the last Zoom (the full range when there is none)
        /// </summary>
        public void ZoomReset()
        {
            double[] v = history.Count > 0 ? history.Pop() : new double[] { double.NaN, double.NaN };
            Position = v[0];
            Size = v[1];
            axis.Changed();
        }
    }

    public class Cursor
    {
        private readonly ChartArea area;
        private readonly Axis axis;

        /// <summary>
        /// In this stub, AutoScroll is only stored, and moving the cursor never scrolls the view.
        /// </summary>
        public bool AutoScroll { get; set; } = true;
        public double Interval { get; set; } = 1;
        public Color LineColor { get; set; } = Color.Red;
        public double Position { get; set; } = double.NaN;

        internal Cursor(ChartArea area, Axis axis)
        {
            this.area = area;
            this.axis = axis;
        }

        /// <summary>
        /// cursor at the axis value under a pixel of the chart, in steps of Interval, kept inside the view when roundToBoundary
        /// </summary>
        public void SetCursorPixelPosition(PointF point, bool roundToBoundary)
        {
            Rectangle r = area.PlotRect();
            double v = axis.FromPixel(Point.Round(point), r);
            if (Interval > 0) v = Math.Round(v / Interval) * Interval;
            if (roundToBoundary)
            {
                axis.View(out double lo, out double hi);
                v = Math.Max(lo, Math.Min(hi, v));
            }
            Position = v;
            area.Changed();
        }

        internal void Paint(Graphics g, Rectangle r)
        {
            if (double.IsNaN(Position) || LineColor.A == 0) return;
            float p = axis.ToPixel(Position, r);
            using (Pen pen = new Pen(LineColor))
            {
                if (axis == area.AxisX) g.DrawLine(pen, p, r.Top, p, r.Bottom);
                else g.DrawLine(pen, r.Left, p, r.Right, p);
            }
        }
    }

    public class Series : ChartNamedElement
    {
        private static readonly Color[] palette = { Color.RoyalBlue, Color.OrangeRed, Color.ForestGreen, Color.DarkViolet, Color.Goldenrod, Color.Teal };

        /// <summary>
        /// Only Point and Line exist here, and Line is the default. The .NET chart's default chart
        /// type is Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public AxisType YAxisType { get; set; } = AxisType.Primary;
        public DataPointCollection Points { get; }
        public string XValueMember { get; set; } = "";
        public string YValueMembers { get; set; } = "";
        public bool IsXValueIndexed { get; set; }

        public Series() : this("") { }
        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection(this);
        }

        internal Color DrawColor()
        {
            if (!Color.IsEmpty) return Color;
            int i = Chart == null ? 0 : Chart.Series.IndexOf(this);
            return palette[Math.Max(0, i) % palette.Length];
        }

        internal double PlotX(int i) { return IsXValueIndexed ? i + 1 : Points[i].XValue; }

        internal void Paint(Graphics g, Rectangle r, Axis axX, Axis axY)
        {
            List<PointF> line = new List<PointF>();
            using (Pen pen = new Pen(DrawColor()))
            using (Brush brush = new SolidBrush(DrawColor()))
            {
                for (int i = 0; i <= Points.Count; i++)
                {
                    double x = i < Points.Count ? PlotX(i) : double.NaN;
                    double y = i < Points.Count ? Points[i].YValues[0] : double.NaN;
                    if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y))
                    {
                        if (line.Count > 1) g.DrawLines(pen, line.ToArray());
                        line.Clear();
                        continue;
                    }
                    PointF p = new PointF(axX.ToPixel(x, r), axY.ToPixel(y, r));
                    if (ChartType == SeriesChartType.Point)
                        g.FillEllipse(brush, p.X - Points[i].MarkerSize / 2f, p.Y - Points[i].MarkerSize / 2f, Points[i].MarkerSize, Points[i].MarkerSize);
                    else
                        line.Add(p);
                }
            }
        }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public int MarkerSize { get; set; } = 5;

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new double[] { yValue };
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }

        /// <summary>
        /// a point at the next index (1, 2, ...) on the X axis
        /// </summary>
        public int AddY(double yValue)
        {
            // In this stub, AddY gives a point the X value Count + 1, so the first point gets 1.
            // The .NET chart leaves XValue at 0 and plots such points by their index.
            Add(new DataPoint(Count + 1, yValue));
            return Count - 1;
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Changed(); }
        protected override void SetItem(int index, DataPoint item) { base.SetItem(index, item); series.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); series.Changed(); }
        protected override void ClearItems() { base.ClearItems(); series.Changed(); }
    }
}
