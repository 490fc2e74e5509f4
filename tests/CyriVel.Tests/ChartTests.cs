/*
 * Exercises two chart controls directly, with no bench window. uconChart is given series, then an
 * axis range, zooms, a wheel notch and an image request, and each assertion reads the inner
 * Chart's first ChartArea after the step before it. The steps depend on their order, because each
 * zoom and the wheel act on the view the previous call left. ChartSync1 is bound to a DataTable,
 * and the test checks its points and its axis maxima.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class ChartTests
    {
        [Fact]
        public void UconChartShowsAddedSeriesWithItsRangeAndZooms()
        {
            uconChart uc = new uconChart();
            // The inner chart is found by its control name "chart", searching child controls
            // recursively; Single throws unless exactly one matches.
            Chart cht = (Chart)uc.Controls.Find("chart", true).Single();
            ChartArea ca = cht.ChartAreas[0];
            // The chart is cleared before any series is added, so the name assertion sees only the
            // series this test added.
            uc.ClearChart();
            Series scan = new Series("Scan");
            scan.Points.AddXY(1, -2);
            scan.Points.AddXY(4, 8);
            // Points are added out of X order (1, 4, 2), so MinMaxPts has to scan every point: X
            // spans 1..4 and Y spans -2..8.
            scan.Points.AddXY(2, 3);
            uc.AddSeries(scan);
            uc.AddSeries(new Series("Empty"));          // a series without points is not shown
            Assert.Equal(new[] { "Scan" }, cht.Series.Select(s => s.Name));

            uconChart.MinMaxPtsRtn mm = uc.MinMaxPts();
            Assert.Equal(new double[] { 1, 4, -2, 8 }, new[] { mm.Xmin, mm.Xmax, mm.Ymin, mm.Ymax });

            uc.AxisRange(10, 0, 5, 5);                  // swapped X, empty Y range widened by one
            // The arguments are read as X min, X max, Y min, Y max, so 10,0 becomes 0..10 and 5,5
            // becomes 5..6.
            Assert.Equal(new double[] { 0, 10, 5, 6 }, new[] { ca.AxisX.Minimum, ca.AxisX.Maximum, ca.AxisY.Minimum, ca.AxisY.Maximum });

            uc.Zoom(2, 8, 5, 5.5);
            uc.Zoom(3, 4, 5.2, 5.4);
            // The view is taken from the last zoom's X bounds: position 3 and size 4 - 3 = 1.
            Assert.Equal(3, ca.AxisX.ScaleView.Position);
            Assert.Equal(1, ca.AxisX.ScaleView.Size);
            uc.ZoomFull();
            Assert.False(ca.AxisX.ScaleView.IsZoomed);
            Assert.False(ca.AxisY.ScaleView.IsZoomed);

            // the wheel zooms in 10% of the view per notch
            typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(cht, new object[] { new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120) });
            // After ZoomFull the view is the full 0..10 by 5..6 range, so one notch leaves 10 ×
            // 0.9 = 9 on X and 1 × 0.9 = 0.9 on Y. OnMouseWheel is protected on Control, which is
            // why it is called through reflection, and a delta of 120 is one notch.
            Assert.True(ca.AxisX.ScaleView.IsZoomed);
            Assert.Equal(9, ca.AxisX.ScaleView.Size, 2);
            Assert.Equal(0.9, ca.AxisY.ScaleView.Size, 2);

            System.Drawing.Bitmap image = null;
            // MessageBoxes collects every box shown during the action, so Assert.Empty requires
            // that the image is made without any message, at the chart's own size.
            Assert.Empty(BenchWindow.MessageBoxes(() => image = uc.ChartImage()));
            Assert.Equal(cht.Size, image.Size);
        }

        [Fact]
        public void ChartSync1BoundToATableShowsItsColumnsOnBothAxes()
        {
            ChartSync1 cht = new ChartSync1();
            // The bare control gets one area and two series by hand, with SNR on the secondary Y
            // axis.
            cht.ChartAreas.Add(new ChartArea { Name = "Cal" });
            Series cal = new Series("Cal") { XValueMember = "Distance", YValueMembers = "Signal" };
            Series snr = new Series("SNR") { XValueMember = "Distance", YValueMembers = "SNR", YAxisType = AxisType.Secondary };
            cht.Series.Add(cal);
            cht.Series.Add(snr);
            DataTable dt = new DataTable();
            dt.Columns.Add("Distance", typeof(double));
            dt.Columns.Add("Signal", typeof(double));
            dt.Columns.Add("SNR", typeof(int));
            dt.Rows.Add(100.0, 0.25, 40);
            dt.Rows.Add(300.0, 0.75, 380);
            dt.Rows.Add(200.0, DBNull.Value, 200);     // no signal: left out of Cal only

            cht.DataSource = dt;
            cht.DataBind();
            // Points follow the table's row order, not X order. The row whose Signal is DBNull
            // gives Cal only two points, while SNR keeps all three (40, 380, 200).
            Assert.Equal(new double[] { 100, 300 }, cht.Series["Cal"].Points.Select(p => p.XValue));
            Assert.Equal(new double[] { 0.25, 0.75 }, cht.Series["Cal"].Points.Select(p => p.YValues[0]));
            Assert.Equal(new double[] { 40, 380, 200 }, cht.Series["SNR"].Points.Select(p => p.YValues[0]));
            Assert.Equal(400, cht.ChartAreas[0].AxisY2.Maximum);   // automatic ranges: SNR on AxisY2, signal on AxisY
            // The largest signal, 0.75, gives a primary maximum of 0.8, compared to six decimal
            // places.
            Assert.Equal(0.8, cht.ChartAreas[0].AxisY.Maximum, 6);
        }
    }
}
