namespace UserControls
{
    partial class ucCMS_V2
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
            this.txtModAngleL = new System.Windows.Forms.TextBox();
            this.txtModCharge = new System.Windows.Forms.TextBox();
            this.txtNear = new System.Windows.Forms.TextBox();
            this.txtNearTare = new System.Windows.Forms.TextBox();
            this.btnNearTareSet = new System.Windows.Forms.Button();
            this.txtRow = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtModAngleL
            // 
            this.txtModAngleL.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModAngleL.Location = new System.Drawing.Point(275, 0);
            this.txtModAngleL.Name = "txtModAngleL";
            this.txtModAngleL.ReadOnly = true;
            this.txtModAngleL.Size = new System.Drawing.Size(187, 64);
            this.txtModAngleL.TabIndex = 238;
            this.txtModAngleL.Text = "356.8";
            this.txtModAngleL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtModCharge
            // 
            this.txtModCharge.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModCharge.Location = new System.Drawing.Point(698, 0);
            this.txtModCharge.Name = "txtModCharge";
            this.txtModCharge.ReadOnly = true;
            this.txtModCharge.Size = new System.Drawing.Size(130, 64);
            this.txtModCharge.TabIndex = 233;
            this.txtModCharge.Text = "100";
            this.txtModCharge.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtNear
            // 
            this.txtNear.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNear.Location = new System.Drawing.Point(72, 0);
            this.txtNear.Name = "txtNear";
            this.txtNear.ReadOnly = true;
            this.txtNear.Size = new System.Drawing.Size(197, 64);
            this.txtNear.TabIndex = 214;
            this.txtNear.TabStop = false;
            this.txtNear.Text = "888.8";
            this.txtNear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtNearTare
            // 
            this.txtNearTare.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNearTare.Location = new System.Drawing.Point(468, 0);
            this.txtNearTare.Name = "txtNearTare";
            this.txtNearTare.ReadOnly = true;
            this.txtNearTare.Size = new System.Drawing.Size(224, 64);
            this.txtNearTare.TabIndex = 242;
            this.txtNearTare.Text = "888.8";
            this.txtNearTare.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnNearTareSet
            // 
            this.btnNearTareSet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNearTareSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNearTareSet.Location = new System.Drawing.Point(480, 10);
            this.btnNearTareSet.Name = "btnNearTareSet";
            this.btnNearTareSet.Size = new System.Drawing.Size(193, 41);
            this.btnNearTareSet.TabIndex = 244;
            this.btnNearTareSet.Text = "Reset";
            this.btnNearTareSet.UseVisualStyleBackColor = true;
            // 
            // txtRow
            // 
            this.txtRow.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRow.Location = new System.Drawing.Point(3, 0);
            this.txtRow.Name = "txtRow";
            this.txtRow.ReadOnly = true;
            this.txtRow.Size = new System.Drawing.Size(63, 64);
            this.txtRow.TabIndex = 245;
            this.txtRow.Text = "4";
            this.txtRow.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ucCMS_V2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.txtRow);
            this.Controls.Add(this.txtModCharge);
            this.Controls.Add(this.txtNear);
            this.Controls.Add(this.txtModAngleL);
            this.Controls.Add(this.btnNearTareSet);
            this.Controls.Add(this.txtNearTare);
            this.Name = "ucCMS_V2";
            this.Size = new System.Drawing.Size(831, 67);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtModAngleL;
        private System.Windows.Forms.TextBox txtModCharge;
        private System.Windows.Forms.TextBox txtNear;
        private System.Windows.Forms.TextBox txtNearTare;
        private System.Windows.Forms.Button btnNearTareSet;
        private System.Windows.Forms.TextBox txtRow;
    }
}
