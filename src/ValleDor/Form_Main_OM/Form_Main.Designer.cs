namespace CyriVel
{
    partial class Form_Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabMain = new SelleLin.TabSync1();
            this.tabDMS = new System.Windows.Forms.TabPage();
            this.tabChannels = new System.Windows.Forms.TabPage();
            this.tabCMS = new System.Windows.Forms.TabPage();
            this.tabAdminCal = new System.Windows.Forms.TabPage();
            this.tabFactoryCal = new System.Windows.Forms.TabPage();
            this.tabFirmware = new System.Windows.Forms.TabPage();
            this.tabTerminal = new System.Windows.Forms.TabPage();
            this.tabCustomer = new System.Windows.Forms.TabPage();
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.tslDMSstate = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslCycleSec = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslCycleCnt = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslErrCnt = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrUI = new System.Windows.Forms.Timer(this.components);
            this.tabMain.SuspendLayout();
            this.statusMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabDMS);
            this.tabMain.Controls.Add(this.tabChannels);
            this.tabMain.Controls.Add(this.tabCMS);
            this.tabMain.Controls.Add(this.tabAdminCal);
            this.tabMain.Controls.Add(this.tabFactoryCal);
            this.tabMain.Controls.Add(this.tabFirmware);
            this.tabMain.Controls.Add(this.tabTerminal);
            this.tabMain.Controls.Add(this.tabCustomer);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(984, 639);
            this.tabMain.TabIndex = 0;
            // 
            // tabDMS
            // 
            this.tabDMS.Name = "tabDMS";
            this.tabDMS.Padding = new System.Windows.Forms.Padding(3);
            this.tabDMS.Text = "DMS";
            this.tabDMS.UseVisualStyleBackColor = true;
            // 
            // tabChannels
            // 
            this.tabChannels.Name = "tabChannels";
            this.tabChannels.Padding = new System.Windows.Forms.Padding(3);
            this.tabChannels.Text = "Channels";
            this.tabChannels.UseVisualStyleBackColor = true;
            // 
            // tabCMS
            // 
            this.tabCMS.Name = "tabCMS";
            this.tabCMS.Padding = new System.Windows.Forms.Padding(3);
            this.tabCMS.Text = "CMS";
            this.tabCMS.UseVisualStyleBackColor = true;
            // 
            // tabAdminCal
            // 
            this.tabAdminCal.Name = "tabAdminCal";
            this.tabAdminCal.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdminCal.Text = "Admin Cal";
            this.tabAdminCal.UseVisualStyleBackColor = true;
            // 
            // tabFactoryCal
            // 
            this.tabFactoryCal.Name = "tabFactoryCal";
            this.tabFactoryCal.Padding = new System.Windows.Forms.Padding(3);
            this.tabFactoryCal.Text = "Factory Cal";
            this.tabFactoryCal.UseVisualStyleBackColor = true;
            // 
            // tabFirmware
            // 
            this.tabFirmware.Name = "tabFirmware";
            this.tabFirmware.Padding = new System.Windows.Forms.Padding(3);
            this.tabFirmware.Text = "Firmware";
            this.tabFirmware.UseVisualStyleBackColor = true;
            // 
            // tabTerminal
            // 
            this.tabTerminal.Name = "tabTerminal";
            this.tabTerminal.Padding = new System.Windows.Forms.Padding(3);
            this.tabTerminal.Text = "Terminal";
            this.tabTerminal.UseVisualStyleBackColor = true;
            // 
            // tabCustomer
            // 
            this.tabCustomer.Name = "tabCustomer";
            this.tabCustomer.Padding = new System.Windows.Forms.Padding(3);
            this.tabCustomer.Text = "Customer";
            this.tabCustomer.UseVisualStyleBackColor = true;
            // 
            // statusMain
            // 
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslDMSstate,
            this.tslCycleSec,
            this.tslCycleCnt,
            this.tslErrCnt});
            this.statusMain.Location = new System.Drawing.Point(0, 639);
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(984, 22);
            this.statusMain.TabIndex = 1;
            // 
            // tslDMSstate
            // 
            this.tslDMSstate.Name = "tslDMSstate";
            this.tslDMSstate.Size = new System.Drawing.Size(200, 17);
            this.tslDMSstate.Spring = true;
            this.tslDMSstate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tslCycleSec
            // 
            this.tslCycleSec.Name = "tslCycleSec";
            this.tslCycleSec.Size = new System.Drawing.Size(120, 17);
            // 
            // tslCycleCnt
            // 
            this.tslCycleCnt.Name = "tslCycleCnt";
            this.tslCycleCnt.Size = new System.Drawing.Size(120, 17);
            // 
            // tslErrCnt
            // 
            this.tslErrCnt.Name = "tslErrCnt";
            this.tslErrCnt.Size = new System.Drawing.Size(80, 17);
            this.tslErrCnt.Click += new System.EventHandler(this.tslErrCnt_Click);
            // 
            // tmrUI
            // 
            this.tmrUI.Interval = 100;
            this.tmrUI.Tick += new System.EventHandler(this.tmrUI_Tick);
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.statusMain);
            this.Name = "Form_Main";
            this.Text = "CyriVel";
            this.tabMain.ResumeLayout(false);
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SelleLin.TabSync1 tabMain;
        private System.Windows.Forms.TabPage tabDMS;
        private System.Windows.Forms.TabPage tabChannels;
        private System.Windows.Forms.TabPage tabCMS;
        private System.Windows.Forms.TabPage tabAdminCal;
        private System.Windows.Forms.TabPage tabFactoryCal;
        private System.Windows.Forms.TabPage tabFirmware;
        private System.Windows.Forms.TabPage tabTerminal;
        private System.Windows.Forms.TabPage tabCustomer;
        private System.Windows.Forms.StatusStrip statusMain;
        private System.Windows.Forms.ToolStripStatusLabel tslDMSstate;
        private System.Windows.Forms.ToolStripStatusLabel tslCycleSec;
        private System.Windows.Forms.ToolStripStatusLabel tslCycleCnt;
        private System.Windows.Forms.ToolStripStatusLabel tslErrCnt;
        private System.Windows.Forms.Timer tmrUI;
    }
}
