namespace UserControls
{
    partial class ucCMS_V4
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
            this.lblRow = new System.Windows.Forms.Label();
            this.lblNearTare = new System.Windows.Forms.Label();
            this.lblModCharge = new System.Windows.Forms.Label();
            this.lblModAngleL = new System.Windows.Forms.Label();
            this.lblNear = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnNearTareSet
            // 
            this.btnNearTareSet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNearTareSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNearTareSet.Location = new System.Drawing.Point(482, 12);
            this.btnNearTareSet.Name = "btnNearTareSet";
            this.btnNearTareSet.Size = new System.Drawing.Size(193, 41);
            this.btnNearTareSet.TabIndex = 250;
            this.btnNearTareSet.Text = "Reset";
            this.btnNearTareSet.UseVisualStyleBackColor = true;
            // 
            // lblRow
            // 
            this.lblRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRow.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRow.Location = new System.Drawing.Point(0, 0);
            this.lblRow.Name = "lblRow";
            this.lblRow.Size = new System.Drawing.Size(63, 64);
            this.lblRow.TabIndex = 252;
            this.lblRow.Text = "4";
            this.lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNearTare
            // 
            this.lblNearTare.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNearTare.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNearTare.Location = new System.Drawing.Point(465, 0);
            this.lblNearTare.Name = "lblNearTare";
            this.lblNearTare.Size = new System.Drawing.Size(224, 64);
            this.lblNearTare.TabIndex = 253;
            this.lblNearTare.Text = "-888.8";
            this.lblNearTare.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModCharge
            // 
            this.lblModCharge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModCharge.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModCharge.Location = new System.Drawing.Point(695, 0);
            this.lblModCharge.Name = "lblModCharge";
            this.lblModCharge.Size = new System.Drawing.Size(130, 64);
            this.lblModCharge.TabIndex = 254;
            this.lblModCharge.Text = "100";
            this.lblModCharge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModAngleL
            // 
            this.lblModAngleL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModAngleL.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModAngleL.Location = new System.Drawing.Point(272, 0);
            this.lblModAngleL.Name = "lblModAngleL";
            this.lblModAngleL.Size = new System.Drawing.Size(187, 64);
            this.lblModAngleL.TabIndex = 255;
            this.lblModAngleL.Text = "356.8";
            this.lblModAngleL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNear
            // 
            this.lblNear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNear.Font = new System.Drawing.Font("Consolas", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNear.Location = new System.Drawing.Point(69, 0);
            this.lblNear.Name = "lblNear";
            this.lblNear.Size = new System.Drawing.Size(197, 64);
            this.lblNear.TabIndex = 256;
            this.lblNear.Text = "888.8";
            this.lblNear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucCMS_V4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.btnNearTareSet);
            this.Controls.Add(this.lblNear);
            this.Controls.Add(this.lblModAngleL);
            this.Controls.Add(this.lblModCharge);
            this.Controls.Add(this.lblNearTare);
            this.Controls.Add(this.lblRow);
            this.Name = "ucCMS_V4";
            this.Size = new System.Drawing.Size(828, 64);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnNearTareSet;
        private System.Windows.Forms.Label lblRow;
        private System.Windows.Forms.Label lblNearTare;
        private System.Windows.Forms.Label lblModCharge;
        private System.Windows.Forms.Label lblModAngleL;
        private System.Windows.Forms.Label lblNear;
    }
}
