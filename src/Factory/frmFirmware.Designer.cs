namespace CyriVel.Factory
{
    partial class frmFirmware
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmware));
            this.txtFWDMS_2_777 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFWDMS_2_665 = new System.Windows.Forms.TextBox();
            this.txtFWDMS_2_615 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtFWDMS_2_777
            // 
            this.txtFWDMS_2_777.Location = new System.Drawing.Point(176, 183);
            this.txtFWDMS_2_777.Multiline = true;
            this.txtFWDMS_2_777.Name = "txtFWDMS_2_777";
            this.txtFWDMS_2_777.ReadOnly = true;
            this.txtFWDMS_2_777.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFWDMS_2_777.Size = new System.Drawing.Size(311, 39);
            this.txtFWDMS_2_777.TabIndex = 29;
            this.txtFWDMS_2_777.Text = resources.GetString("txtFWDMS_2_777.Text");
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(173, 280);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 13);
            this.label6.TabIndex = 34;
            this.label6.Text = "FW 2.665";
            // 
            // txtFWDMS_2_665
            // 
            this.txtFWDMS_2_665.Location = new System.Drawing.Point(176, 296);
            this.txtFWDMS_2_665.Multiline = true;
            this.txtFWDMS_2_665.Name = "txtFWDMS_2_665";
            this.txtFWDMS_2_665.ReadOnly = true;
            this.txtFWDMS_2_665.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFWDMS_2_665.Size = new System.Drawing.Size(311, 36);
            this.txtFWDMS_2_665.TabIndex = 31;
            this.txtFWDMS_2_665.Text = resources.GetString("txtFWDMS_2_665.Text");
            // 
            // txtFWDMS_2_615
            // 
            this.txtFWDMS_2_615.Location = new System.Drawing.Point(176, 241);
            this.txtFWDMS_2_615.Multiline = true;
            this.txtFWDMS_2_615.Name = "txtFWDMS_2_615";
            this.txtFWDMS_2_615.ReadOnly = true;
            this.txtFWDMS_2_615.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFWDMS_2_615.Size = new System.Drawing.Size(311, 36);
            this.txtFWDMS_2_615.TabIndex = 30;
            this.txtFWDMS_2_615.Text = resources.GetString("txtFWDMS_2_615.Text");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(173, 225);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 33;
            this.label5.Text = "FW 2.615";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(173, 167);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 32;
            this.label4.Text = "FW 2.777";
            // 
            // frmFirmware
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 498);
            this.Controls.Add(this.txtFWDMS_2_777);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtFWDMS_2_665);
            this.Controls.Add(this.txtFWDMS_2_615);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Name = "frmFirmware";
            this.Text = "Firmware";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtFWDMS_2_777;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFWDMS_2_665;
        private System.Windows.Forms.TextBox txtFWDMS_2_615;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
    }
}
