namespace SelleLin
{
    partial class uconChart
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.cmsCustomChart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.NearLinStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NearLinEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarLinStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarLinEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.regRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NearRegStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NearRegEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarRegStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarRegEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.polyRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NearPolyStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NearPolyEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarPolyStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FarPolyEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomReturnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblMousePosition = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.cmsCustomChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            chartArea1.AxisX.LabelStyle.Format = "###0.0#";
            chartArea1.AxisY.LabelStyle.Format = "#,##0.##";
            chartArea1.CursorX.Interval = 1E-06D;
            chartArea1.CursorY.Interval = 1E-06D;
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            this.chart.ContextMenuStrip = this.cmsCustomChart;
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chart.Legends.Add(legend1);
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart.Series.Add(series1);
            this.chart.Size = new System.Drawing.Size(697, 426);
            this.chart.TabIndex = 0;
            this.chart.Text = "chart1";
            this.chart.Click += new System.EventHandler(this.chart_Click);
            this.chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart_MouseMove);
            // 
            // cmsCustomChart
            // 
            this.cmsCustomChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NearLinStartToolStripMenuItem,
            this.NearLinEndToolStripMenuItem,
            this.FarLinStartToolStripMenuItem,
            this.FarLinEndToolStripMenuItem,
            this.toolStripSeparator1,
            this.regRangeToolStripMenuItem,
            this.polyRangeToolStripMenuItem,
            this.toolStripSeparator2,
            this.zoomStartToolStripMenuItem,
            this.zoomEndToolStripMenuItem,
            this.zoomReturnToolStripMenuItem});
            this.cmsCustomChart.Name = "cmsCustomChart";
            this.cmsCustomChart.Size = new System.Drawing.Size(198, 214);
            this.cmsCustomChart.Opening += new System.ComponentModel.CancelEventHandler(this.cmsCustomChart_Opening);
            // 
            // NearLinStartToolStripMenuItem
            // 
            this.NearLinStartToolStripMenuItem.Name = "NearLinStartToolStripMenuItem";
            this.NearLinStartToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.NearLinStartToolStripMenuItem.Text = "Near Start Linear Range";
            this.NearLinStartToolStripMenuItem.Click += new System.EventHandler(this.NearLinStartToolStripMenuItem_Click);
            // 
            // NearLinEndToolStripMenuItem
            // 
            this.NearLinEndToolStripMenuItem.Name = "NearLinEndToolStripMenuItem";
            this.NearLinEndToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.NearLinEndToolStripMenuItem.Text = "Near End Linear Range";
            this.NearLinEndToolStripMenuItem.Click += new System.EventHandler(this.NearLinEndToolStripMenuItem_Click);
            // 
            // FarLinStartToolStripMenuItem
            // 
            this.FarLinStartToolStripMenuItem.Name = "FarLinStartToolStripMenuItem";
            this.FarLinStartToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.FarLinStartToolStripMenuItem.Text = "Far Start Linear Range";
            this.FarLinStartToolStripMenuItem.Click += new System.EventHandler(this.FarLinStartToolStripMenuItem_Click);
            // 
            // FarLinEndToolStripMenuItem
            // 
            this.FarLinEndToolStripMenuItem.Name = "FarLinEndToolStripMenuItem";
            this.FarLinEndToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.FarLinEndToolStripMenuItem.Text = "Far End Linear Range";
            this.FarLinEndToolStripMenuItem.Click += new System.EventHandler(this.FarLinEndToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(194, 6);
            // 
            // regRangeToolStripMenuItem
            // 
            this.regRangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NearRegStartToolStripMenuItem,
            this.NearRegEndToolStripMenuItem,
            this.FarRegStartToolStripMenuItem,
            this.FarRegEndToolStripMenuItem});
            this.regRangeToolStripMenuItem.Name = "regRangeToolStripMenuItem";
            this.regRangeToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.regRangeToolStripMenuItem.Text = "Reg Range";
            // 
            // NearRegStartToolStripMenuItem
            // 
            this.NearRegStartToolStripMenuItem.Name = "NearRegStartToolStripMenuItem";
            this.NearRegStartToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.NearRegStartToolStripMenuItem.Text = "Near Start Range";
            this.NearRegStartToolStripMenuItem.Click += new System.EventHandler(this.NearRegStartToolStripMenuItem_Click);
            // 
            // NearRegEndToolStripMenuItem
            // 
            this.NearRegEndToolStripMenuItem.Name = "NearRegEndToolStripMenuItem";
            this.NearRegEndToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.NearRegEndToolStripMenuItem.Text = "Near End Range";
            this.NearRegEndToolStripMenuItem.Click += new System.EventHandler(this.NearRegEndToolStripMenuItem_Click);
            // 
            // FarRegStartToolStripMenuItem
            // 
            this.FarRegStartToolStripMenuItem.Name = "FarRegStartToolStripMenuItem";
            this.FarRegStartToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.FarRegStartToolStripMenuItem.Text = "Far Start Range";
            this.FarRegStartToolStripMenuItem.Click += new System.EventHandler(this.FarRegStartToolStripMenuItem_Click);
            // 
            // FarRegEndToolStripMenuItem
            // 
            this.FarRegEndToolStripMenuItem.Name = "FarRegEndToolStripMenuItem";
            this.FarRegEndToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.FarRegEndToolStripMenuItem.Text = "Far End Range";
            this.FarRegEndToolStripMenuItem.Click += new System.EventHandler(this.FarRegEndToolStripMenuItem_Click);
            // 
            // polyRangeToolStripMenuItem
            // 
            this.polyRangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NearPolyStartToolStripMenuItem,
            this.NearPolyEndToolStripMenuItem,
            this.FarPolyStartToolStripMenuItem,
            this.FarPolyEndToolStripMenuItem});
            this.polyRangeToolStripMenuItem.Name = "polyRangeToolStripMenuItem";
            this.polyRangeToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.polyRangeToolStripMenuItem.Text = "Poly Range";
            // 
            // NearPolyStartToolStripMenuItem
            // 
            this.NearPolyStartToolStripMenuItem.Name = "NearPolyStartToolStripMenuItem";
            this.NearPolyStartToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.NearPolyStartToolStripMenuItem.Text = "Near Start Range";
            this.NearPolyStartToolStripMenuItem.Click += new System.EventHandler(this.NearPolyStartToolStripMenuItem_Click);
            // 
            // NearPolyEndToolStripMenuItem
            // 
            this.NearPolyEndToolStripMenuItem.Name = "NearPolyEndToolStripMenuItem";
            this.NearPolyEndToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.NearPolyEndToolStripMenuItem.Text = "Near End Range";
            this.NearPolyEndToolStripMenuItem.Click += new System.EventHandler(this.NearPolyEndToolStripMenuItem_Click);
            // 
            // FarPolyStartToolStripMenuItem
            // 
            this.FarPolyStartToolStripMenuItem.Name = "FarPolyStartToolStripMenuItem";
            this.FarPolyStartToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.FarPolyStartToolStripMenuItem.Text = "Far Start Range";
            this.FarPolyStartToolStripMenuItem.Click += new System.EventHandler(this.FarPolyStartToolStripMenuItem_Click);
            // 
            // FarPolyEndToolStripMenuItem
            // 
            this.FarPolyEndToolStripMenuItem.Name = "FarPolyEndToolStripMenuItem";
            this.FarPolyEndToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.FarPolyEndToolStripMenuItem.Text = "Far End Range";
            this.FarPolyEndToolStripMenuItem.Click += new System.EventHandler(this.FarPolyEndToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(194, 6);
            // 
            // zoomStartToolStripMenuItem
            // 
            this.zoomStartToolStripMenuItem.Name = "zoomStartToolStripMenuItem";
            this.zoomStartToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.zoomStartToolStripMenuItem.Text = "Zoom Start";
            this.zoomStartToolStripMenuItem.Click += new System.EventHandler(this.zoomStartToolStripMenuItem_Click);
            // 
            // zoomEndToolStripMenuItem
            // 
            this.zoomEndToolStripMenuItem.Name = "zoomEndToolStripMenuItem";
            this.zoomEndToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.zoomEndToolStripMenuItem.Text = "Zoom End";
            this.zoomEndToolStripMenuItem.Click += new System.EventHandler(this.zoomEndToolStripMenuItem_Click);
            // 
            // zoomReturnToolStripMenuItem
            // 
            this.zoomReturnToolStripMenuItem.Name = "zoomReturnToolStripMenuItem";
            this.zoomReturnToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.zoomReturnToolStripMenuItem.Text = "Zoom 100%";
            this.zoomReturnToolStripMenuItem.Click += new System.EventHandler(this.zoomReturnToolStripMenuItem_Click);
            // 
            // lblMousePosition
            // 
            this.lblMousePosition.AutoSize = true;
            this.lblMousePosition.BackColor = System.Drawing.Color.White;
            this.lblMousePosition.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblMousePosition.Location = new System.Drawing.Point(667, 0);
            this.lblMousePosition.Name = "lblMousePosition";
            this.lblMousePosition.Size = new System.Drawing.Size(30, 13);
            this.lblMousePosition.TabIndex = 1;
            this.lblMousePosition.Text = "X: Y:";
            this.lblMousePosition.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // uconChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.lblMousePosition);
            this.Controls.Add(this.chart);
            this.Name = "uconChart";
            this.Size = new System.Drawing.Size(697, 426);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.cmsCustomChart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private System.Windows.Forms.Label lblMousePosition;
        private System.Windows.Forms.ContextMenuStrip cmsCustomChart;
        private System.Windows.Forms.ToolStripMenuItem NearLinStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NearLinEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarLinStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarLinEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem zoomStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomReturnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem regRangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NearRegStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NearRegEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarRegStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarRegEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem polyRangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NearPolyStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NearPolyEndToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarPolyStartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FarPolyEndToolStripMenuItem;
    }
}
