namespace UserControls
{
    partial class ucCMS_V1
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDpeakHold = new System.Windows.Forms.Button();
            this.btnDpeakSet = new System.Windows.Forms.Button();
            this.numGain = new System.Windows.Forms.NumericUpDown();
            this.numTempSet = new System.Windows.Forms.NumericUpDown();
            this.labelGain = new System.Windows.Forms.Label();
            this.labelTempSet = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbAvg = new System.Windows.Forms.ComboBox();
            this.labelFarTare = new System.Windows.Forms.Label();
            this.labelNearTare = new System.Windows.Forms.Label();
            this.labelSignal = new System.Windows.Forms.Label();
            this.cmbCal = new System.Windows.Forms.ComboBox();
            this.labelCalTable = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.labelDpeak = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnNearTareSet = new System.Windows.Forms.Button();
            this.btnFarTareSet = new System.Windows.Forms.Button();
            this.lblCMSid = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.lblSNR100 = new System.Windows.Forms.Label();
            this.lblRatio = new System.Windows.Forms.Label();
            this.lblDpeak = new System.Windows.Forms.Label();
            this.lblNear = new System.Windows.Forms.Label();
            this.lblFarTare = new System.Windows.Forms.Label();
            this.lblFar = new System.Windows.Forms.Label();
            this.lblNearTare = new System.Windows.Forms.Label();
            this.lblRefP = new System.Windows.Forms.Label();
            this.lblModVolt = new System.Windows.Forms.Label();
            this.lblModCharge = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblModGX = new System.Windows.Forms.Label();
            this.lblModGY = new System.Windows.Forms.Label();
            this.lblModGZ = new System.Windows.Forms.Label();
            this.lblModAngleL = new System.Windows.Forms.Label();
            this.lblModAngleS = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTempSet)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDpeakHold
            // 
            this.btnDpeakHold.BackColor = System.Drawing.SystemColors.Control;
            this.btnDpeakHold.Location = new System.Drawing.Point(11, 186);
            this.btnDpeakHold.Name = "btnDpeakHold";
            this.btnDpeakHold.Size = new System.Drawing.Size(78, 23);
            this.btnDpeakHold.TabIndex = 182;
            this.btnDpeakHold.Text = "Peak Hold";
            this.btnDpeakHold.UseVisualStyleBackColor = false;
            this.btnDpeakHold.Visible = false;
            // 
            // btnDpeakSet
            // 
            this.btnDpeakSet.Location = new System.Drawing.Point(88, 187);
            this.btnDpeakSet.Name = "btnDpeakSet";
            this.btnDpeakSet.Size = new System.Drawing.Size(78, 23);
            this.btnDpeakSet.TabIndex = 181;
            this.btnDpeakSet.Text = "Peak Set";
            this.btnDpeakSet.UseVisualStyleBackColor = true;
            this.btnDpeakSet.Visible = false;
            // 
            // numGain
            // 
            this.numGain.Location = new System.Drawing.Point(3, 137);
            this.numGain.Name = "numGain";
            this.numGain.Size = new System.Drawing.Size(45, 20);
            this.numGain.TabIndex = 191;
            this.numGain.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numGain.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.numGain.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // numTempSet
            // 
            this.numTempSet.Location = new System.Drawing.Point(3, 111);
            this.numTempSet.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numTempSet.Name = "numTempSet";
            this.numTempSet.Size = new System.Drawing.Size(45, 20);
            this.numTempSet.TabIndex = 190;
            this.numTempSet.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numTempSet.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.numTempSet.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // labelGain
            // 
            this.labelGain.AutoSize = true;
            this.labelGain.Location = new System.Drawing.Point(88, 139);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(73, 13);
            this.labelGain.TabIndex = 187;
            this.labelGain.Text = "Optical Power";
            // 
            // labelTempSet
            // 
            this.labelTempSet.AutoSize = true;
            this.labelTempSet.Location = new System.Drawing.Point(88, 113);
            this.labelTempSet.Name = "labelTempSet";
            this.labelTempSet.Size = new System.Drawing.Size(67, 13);
            this.labelTempSet.TabIndex = 186;
            this.labelTempSet.Text = "Temperature";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(88, 270);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 185;
            this.label6.Text = "Reflect%";
            // 
            // cmbAvg
            // 
            this.cmbAvg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAvg.FormattingEnabled = true;
            this.cmbAvg.Items.AddRange(new object[] {
            "4096 (slow)",
            "2048",
            "1024",
            "512",
            "256",
            "128",
            "64",
            "32",
            "16",
            "8",
            "4",
            "2 (fast)"});
            this.cmbAvg.Location = new System.Drawing.Point(3, 78);
            this.cmbAvg.Name = "cmbAvg";
            this.cmbAvg.Size = new System.Drawing.Size(121, 21);
            this.cmbAvg.TabIndex = 180;
            // 
            // labelFarTare
            // 
            this.labelFarTare.AutoSize = true;
            this.labelFarTare.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFarTare.Location = new System.Drawing.Point(139, 244);
            this.labelFarTare.Name = "labelFarTare";
            this.labelFarTare.Size = new System.Drawing.Size(22, 13);
            this.labelFarTare.TabIndex = 179;
            this.labelFarTare.Text = "Far";
            // 
            // labelNearTare
            // 
            this.labelNearTare.AutoSize = true;
            this.labelNearTare.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNearTare.Location = new System.Drawing.Point(136, 218);
            this.labelNearTare.Name = "labelNearTare";
            this.labelNearTare.Size = new System.Drawing.Size(30, 13);
            this.labelNearTare.TabIndex = 177;
            this.labelNearTare.Text = "Near";
            // 
            // labelSignal
            // 
            this.labelSignal.AutoSize = true;
            this.labelSignal.Location = new System.Drawing.Point(88, 166);
            this.labelSignal.Name = "labelSignal";
            this.labelSignal.Size = new System.Drawing.Size(36, 13);
            this.labelSignal.TabIndex = 175;
            this.labelSignal.Text = "Signal";
            // 
            // cmbCal
            // 
            this.cmbCal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCal.FormattingEnabled = true;
            this.cmbCal.Location = new System.Drawing.Point(3, 38);
            this.cmbCal.Name = "cmbCal";
            this.cmbCal.Size = new System.Drawing.Size(163, 21);
            this.cmbCal.TabIndex = 173;
            // 
            // labelCalTable
            // 
            this.labelCalTable.AutoSize = true;
            this.labelCalTable.Location = new System.Drawing.Point(3, 22);
            this.labelCalTable.Name = "labelCalTable";
            this.labelCalTable.Size = new System.Drawing.Size(86, 13);
            this.labelCalTable.TabIndex = 172;
            this.labelCalTable.Text = "Calibration Table";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 62);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 13);
            this.label13.TabIndex = 171;
            this.label13.Text = "Average";
            // 
            // labelDpeak
            // 
            this.labelDpeak.AutoSize = true;
            this.labelDpeak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDpeak.Location = new System.Drawing.Point(88, 192);
            this.labelDpeak.Name = "labelDpeak";
            this.labelDpeak.Size = new System.Drawing.Size(64, 13);
            this.labelDpeak.TabIndex = 192;
            this.labelDpeak.Text = "Peak Signal";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(130, 320);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 13);
            this.label7.TabIndex = 198;
            this.label7.Text = "GXYZ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(113, 346);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 205;
            this.label10.Text = "Angle L-S";
            // 
            // btnNearTareSet
            // 
            this.btnNearTareSet.Location = new System.Drawing.Point(91, 213);
            this.btnNearTareSet.Name = "btnNearTareSet";
            this.btnNearTareSet.Size = new System.Drawing.Size(75, 23);
            this.btnNearTareSet.TabIndex = 211;
            this.btnNearTareSet.Text = "Tare Set";
            this.btnNearTareSet.UseVisualStyleBackColor = true;
            // 
            // btnFarTareSet
            // 
            this.btnFarTareSet.Location = new System.Drawing.Point(91, 239);
            this.btnFarTareSet.Name = "btnFarTareSet";
            this.btnFarTareSet.Size = new System.Drawing.Size(75, 23);
            this.btnFarTareSet.TabIndex = 212;
            this.btnFarTareSet.Text = "Tare Set";
            this.btnFarTareSet.UseVisualStyleBackColor = true;
            // 
            // lblCMSid
            // 
            this.lblCMSid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCMSid.Location = new System.Drawing.Point(0, 0);
            this.lblCMSid.Name = "lblCMSid";
            this.lblCMSid.Size = new System.Drawing.Size(166, 20);
            this.lblCMSid.TabIndex = 213;
            this.lblCMSid.Text = "1";
            this.lblCMSid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTemp
            // 
            this.lblTemp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTemp.Location = new System.Drawing.Point(52, 111);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(30, 20);
            this.lblTemp.TabIndex = 214;
            this.lblTemp.Text = "50";
            this.lblTemp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSNR100
            // 
            this.lblSNR100.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSNR100.Location = new System.Drawing.Point(52, 135);
            this.lblSNR100.Name = "lblSNR100";
            this.lblSNR100.Size = new System.Drawing.Size(35, 20);
            this.lblSNR100.TabIndex = 215;
            this.lblSNR100.Text = "100";
            this.lblSNR100.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRatio
            // 
            this.lblRatio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRatio.Location = new System.Drawing.Point(3, 162);
            this.lblRatio.Name = "lblRatio";
            this.lblRatio.Size = new System.Drawing.Size(84, 20);
            this.lblRatio.TabIndex = 216;
            this.lblRatio.Text = "1.000";
            this.lblRatio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDpeak
            // 
            this.lblDpeak.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDpeak.Location = new System.Drawing.Point(3, 188);
            this.lblDpeak.Name = "lblDpeak";
            this.lblDpeak.Size = new System.Drawing.Size(84, 20);
            this.lblDpeak.TabIndex = 217;
            this.lblDpeak.Text = "1.000";
            this.lblDpeak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNear
            // 
            this.lblNear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNear.Location = new System.Drawing.Point(0, 214);
            this.lblNear.Name = "lblNear";
            this.lblNear.Size = new System.Drawing.Size(60, 20);
            this.lblNear.TabIndex = 218;
            this.lblNear.Text = "1.000";
            this.lblNear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFarTare
            // 
            this.lblFarTare.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFarTare.Location = new System.Drawing.Point(64, 240);
            this.lblFarTare.Name = "lblFarTare";
            this.lblFarTare.Size = new System.Drawing.Size(60, 20);
            this.lblFarTare.TabIndex = 219;
            this.lblFarTare.Text = "1.000";
            this.lblFarTare.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFar
            // 
            this.lblFar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFar.Location = new System.Drawing.Point(0, 240);
            this.lblFar.Name = "lblFar";
            this.lblFar.Size = new System.Drawing.Size(60, 20);
            this.lblFar.TabIndex = 220;
            this.lblFar.Text = "1.000";
            this.lblFar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNearTare
            // 
            this.lblNearTare.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNearTare.Location = new System.Drawing.Point(64, 214);
            this.lblNearTare.Name = "lblNearTare";
            this.lblNearTare.Size = new System.Drawing.Size(60, 20);
            this.lblNearTare.TabIndex = 221;
            this.lblNearTare.Text = "1.000";
            this.lblNearTare.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRefP
            // 
            this.lblRefP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRefP.Location = new System.Drawing.Point(0, 266);
            this.lblRefP.Name = "lblRefP";
            this.lblRefP.Size = new System.Drawing.Size(84, 20);
            this.lblRefP.TabIndex = 222;
            this.lblRefP.Text = "100.123";
            this.lblRefP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModVolt
            // 
            this.lblModVolt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModVolt.Location = new System.Drawing.Point(0, 292);
            this.lblModVolt.Name = "lblModVolt";
            this.lblModVolt.Size = new System.Drawing.Size(50, 20);
            this.lblModVolt.TabIndex = 223;
            this.lblModVolt.Text = "4.123";
            this.lblModVolt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModCharge
            // 
            this.lblModCharge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModCharge.Location = new System.Drawing.Point(52, 292);
            this.lblModCharge.Name = "lblModCharge";
            this.lblModCharge.Size = new System.Drawing.Size(50, 20);
            this.lblModCharge.TabIndex = 224;
            this.lblModCharge.Text = "100";
            this.lblModCharge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(106, 296);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 194;
            this.label1.Text = "Volts Chrg";
            // 
            // lblModGX
            // 
            this.lblModGX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModGX.Location = new System.Drawing.Point(0, 316);
            this.lblModGX.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblModGX.Name = "lblModGX";
            this.lblModGX.Size = new System.Drawing.Size(40, 20);
            this.lblModGX.TabIndex = 225;
            this.lblModGX.Text = "100";
            this.lblModGX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModGY
            // 
            this.lblModGY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModGY.Location = new System.Drawing.Point(42, 316);
            this.lblModGY.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblModGY.Name = "lblModGY";
            this.lblModGY.Size = new System.Drawing.Size(40, 20);
            this.lblModGY.TabIndex = 226;
            this.lblModGY.Text = "100";
            this.lblModGY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModGZ
            // 
            this.lblModGZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModGZ.Location = new System.Drawing.Point(84, 316);
            this.lblModGZ.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblModGZ.Name = "lblModGZ";
            this.lblModGZ.Size = new System.Drawing.Size(40, 20);
            this.lblModGZ.TabIndex = 227;
            this.lblModGZ.Text = "100";
            this.lblModGZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModAngleL
            // 
            this.lblModAngleL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModAngleL.Location = new System.Drawing.Point(0, 342);
            this.lblModAngleL.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblModAngleL.Name = "lblModAngleL";
            this.lblModAngleL.Size = new System.Drawing.Size(50, 20);
            this.lblModAngleL.TabIndex = 228;
            this.lblModAngleL.Text = "100";
            this.lblModAngleL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModAngleS
            // 
            this.lblModAngleS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModAngleS.Location = new System.Drawing.Point(52, 342);
            this.lblModAngleS.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblModAngleS.Name = "lblModAngleS";
            this.lblModAngleS.Size = new System.Drawing.Size(50, 20);
            this.lblModAngleS.TabIndex = 229;
            this.lblModAngleS.Text = "100";
            this.lblModAngleS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucCMS_V1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.lblModAngleS);
            this.Controls.Add(this.lblModAngleL);
            this.Controls.Add(this.lblModGZ);
            this.Controls.Add(this.lblModGY);
            this.Controls.Add(this.lblModGX);
            this.Controls.Add(this.lblModCharge);
            this.Controls.Add(this.lblModVolt);
            this.Controls.Add(this.lblRefP);
            this.Controls.Add(this.btnFarTareSet);
            this.Controls.Add(this.btnNearTareSet);
            this.Controls.Add(this.lblNearTare);
            this.Controls.Add(this.lblFar);
            this.Controls.Add(this.lblFarTare);
            this.Controls.Add(this.lblNear);
            this.Controls.Add(this.btnDpeakHold);
            this.Controls.Add(this.lblDpeak);
            this.Controls.Add(this.lblRatio);
            this.Controls.Add(this.lblSNR100);
            this.Controls.Add(this.lblTemp);
            this.Controls.Add(this.lblCMSid);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDpeakSet);
            this.Controls.Add(this.numGain);
            this.Controls.Add(this.numTempSet);
            this.Controls.Add(this.labelGain);
            this.Controls.Add(this.labelTempSet);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbAvg);
            this.Controls.Add(this.labelFarTare);
            this.Controls.Add(this.labelNearTare);
            this.Controls.Add(this.labelSignal);
            this.Controls.Add(this.cmbCal);
            this.Controls.Add(this.labelCalTable);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.labelDpeak);
            this.Name = "ucCMS_V1";
            this.Size = new System.Drawing.Size(169, 362);
            ((System.ComponentModel.ISupportInitialize)(this.numGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTempSet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnDpeakHold;
        private System.Windows.Forms.Button btnDpeakSet;
        private System.Windows.Forms.NumericUpDown numGain;
        private System.Windows.Forms.NumericUpDown numTempSet;
        private System.Windows.Forms.Label labelGain;
        private System.Windows.Forms.Label labelTempSet;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbAvg;
        private System.Windows.Forms.Label labelFarTare;
        private System.Windows.Forms.Label labelNearTare;
        private System.Windows.Forms.Label labelSignal;
        private System.Windows.Forms.ComboBox cmbCal;
        private System.Windows.Forms.Label labelCalTable;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label labelDpeak;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnNearTareSet;
        private System.Windows.Forms.Button btnFarTareSet;
        private System.Windows.Forms.Label lblCMSid;
        private System.Windows.Forms.Label lblTemp;
        private System.Windows.Forms.Label lblSNR100;
        private System.Windows.Forms.Label lblRatio;
        private System.Windows.Forms.Label lblDpeak;
        private System.Windows.Forms.Label lblNear;
        private System.Windows.Forms.Label lblFarTare;
        private System.Windows.Forms.Label lblFar;
        private System.Windows.Forms.Label lblNearTare;
        private System.Windows.Forms.Label lblRefP;
        private System.Windows.Forms.Label lblModVolt;
        private System.Windows.Forms.Label lblModCharge;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblModGX;
        private System.Windows.Forms.Label lblModGY;
        private System.Windows.Forms.Label lblModGZ;
        private System.Windows.Forms.Label lblModAngleL;
        private System.Windows.Forms.Label lblModAngleS;
    }
}
