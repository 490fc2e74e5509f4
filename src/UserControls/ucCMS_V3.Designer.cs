namespace UserControls
{
    partial class ucCMS_V3
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnNearTareSet = new System.Windows.Forms.Button();
            this.skipTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblRow = new System.Windows.Forms.Label();
            this.skipPanelTare = new System.Windows.Forms.Panel();
            this.lblTextNearTare = new System.Windows.Forms.Label();
            this.lblModCharge = new System.Windows.Forms.Label();
            this.lblModAngleL = new System.Windows.Forms.Label();
            this.lblNear = new System.Windows.Forms.Label();
            this.skipTableLayoutPanel.SuspendLayout();
            this.skipPanelTare.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNearTareSet
            // 
            this.btnNearTareSet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNearTareSet.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnNearTareSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNearTareSet.Location = new System.Drawing.Point(0, 0);
            this.btnNearTareSet.MaximumSize = new System.Drawing.Size(100, 50);
            this.btnNearTareSet.Name = "btnNearTareSet";
            this.btnNearTareSet.Size = new System.Drawing.Size(100, 40);
            this.btnNearTareSet.TabIndex = 253;
            this.btnNearTareSet.Text = "Reset";
            this.btnNearTareSet.UseVisualStyleBackColor = true;
            // 
            // skipTableLayoutPanel
            // 
            this.skipTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.skipTableLayoutPanel.ColumnCount = 5;
            this.skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.skipTableLayoutPanel.Controls.Add(this.lblRow, 0, 0);
            this.skipTableLayoutPanel.Controls.Add(this.skipPanelTare, 2, 0);
            this.skipTableLayoutPanel.Controls.Add(this.lblModCharge, 4, 0);
            this.skipTableLayoutPanel.Controls.Add(this.lblModAngleL, 3, 0);
            this.skipTableLayoutPanel.Controls.Add(this.lblNear, 1, 0);
            this.skipTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skipTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.skipTableLayoutPanel.Name = "skipTableLayoutPanel";
            this.skipTableLayoutPanel.RowCount = 1;
            this.skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.skipTableLayoutPanel.Size = new System.Drawing.Size(598, 74);
            this.skipTableLayoutPanel.TabIndex = 255;
            // 
            // lblRow
            // 
            this.lblRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRow.Font = new System.Drawing.Font("Consolas", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRow.Location = new System.Drawing.Point(3, 0);
            this.lblRow.Name = "lblRow";
            this.lblRow.Size = new System.Drawing.Size(113, 74);
            this.lblRow.TabIndex = 257;
            this.lblRow.Text = "4";
            this.lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // skipPanelTare
            // 
            this.skipPanelTare.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.skipPanelTare.Controls.Add(this.lblTextNearTare);
            this.skipPanelTare.Controls.Add(this.btnNearTareSet);
            this.skipPanelTare.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skipPanelTare.Location = new System.Drawing.Point(238, 0);
            this.skipPanelTare.Margin = new System.Windows.Forms.Padding(0);
            this.skipPanelTare.Name = "skipPanelTare";
            this.skipPanelTare.Size = new System.Drawing.Size(119, 74);
            this.skipPanelTare.TabIndex = 247;
            // 
            // lblTextNearTare
            // 
            this.lblTextNearTare.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTextNearTare.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTextNearTare.Font = new System.Drawing.Font("Consolas", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTextNearTare.Location = new System.Drawing.Point(0, 40);
            this.lblTextNearTare.Name = "lblTextNearTare";
            this.lblTextNearTare.Size = new System.Drawing.Size(119, 34);
            this.lblTextNearTare.TabIndex = 254;
            this.lblTextNearTare.Text = "888.8";
            this.lblTextNearTare.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModCharge
            // 
            this.lblModCharge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModCharge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblModCharge.Font = new System.Drawing.Font("Consolas", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModCharge.Location = new System.Drawing.Point(479, 0);
            this.lblModCharge.Name = "lblModCharge";
            this.lblModCharge.Size = new System.Drawing.Size(116, 74);
            this.lblModCharge.TabIndex = 256;
            this.lblModCharge.Text = "888.8";
            this.lblModCharge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModAngleL
            // 
            this.lblModAngleL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModAngleL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblModAngleL.Font = new System.Drawing.Font("Consolas", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModAngleL.Location = new System.Drawing.Point(360, 0);
            this.lblModAngleL.Name = "lblModAngleL";
            this.lblModAngleL.Size = new System.Drawing.Size(113, 74);
            this.lblModAngleL.TabIndex = 255;
            this.lblModAngleL.Text = "888.8";
            this.lblModAngleL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNear
            // 
            this.lblNear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNear.Font = new System.Drawing.Font("Consolas", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNear.Location = new System.Drawing.Point(122, 0);
            this.lblNear.Name = "lblNear";
            this.lblNear.Size = new System.Drawing.Size(113, 74);
            this.lblNear.TabIndex = 251;
            this.lblNear.Text = "888.8";
            this.lblNear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucCMS_V3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skipTableLayoutPanel);
            this.Name = "ucCMS_V3";
            this.Size = new System.Drawing.Size(598, 74);
            this.skipTableLayoutPanel.ResumeLayout(false);
            this.skipPanelTare.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnNearTareSet;
        private System.Windows.Forms.TableLayoutPanel skipTableLayoutPanel;
        private System.Windows.Forms.Panel skipPanelTare;
        private System.Windows.Forms.Label lblTextNearTare;
        private System.Windows.Forms.Label lblModCharge;
        private System.Windows.Forms.Label lblModAngleL;
        private System.Windows.Forms.Label lblNear;
        private System.Windows.Forms.Label lblRow;
    }
}
