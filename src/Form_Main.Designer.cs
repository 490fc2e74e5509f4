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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartAreaData = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series seriesData = new System.Windows.Forms.DataVisualization.Charting.Series();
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
            this.cmbTerminal = new SelleLin.ComboSync1();
            this.cmbTerminalBPS = new System.Windows.Forms.ComboBox();
            this.cmbEOL = new System.Windows.Forms.ComboBox();
            this.btnTerminal = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClipboard = new System.Windows.Forms.Button();
            this.txtTerminal = new System.Windows.Forms.TextBox();
            this.labelSendByte = new System.Windows.Forms.Label();
            this.txtSendByte = new System.Windows.Forms.TextBox();
            this.btnSendByte = new System.Windows.Forms.Button();
            this.chkSendEOL = new System.Windows.Forms.CheckBox();
            this.txtPaste1 = new System.Windows.Forms.TextBox();
            this.btnPaste1 = new System.Windows.Forms.Button();
            this.txtPaste2 = new System.Windows.Forms.TextBox();
            this.btnPaste2 = new System.Windows.Forms.Button();
            this.txtPaste3 = new System.Windows.Forms.TextBox();
            this.btnPaste3 = new System.Windows.Forms.Button();
            this.txtPaste4 = new System.Windows.Forms.TextBox();
            this.btnPaste4 = new System.Windows.Forms.Button();
            this.txtPaste5 = new System.Windows.Forms.TextBox();
            this.btnPaste5 = new System.Windows.Forms.Button();
            this.txtPaste6 = new System.Windows.Forms.TextBox();
            this.btnPaste6 = new System.Windows.Forms.Button();
            this.txtPaste7 = new System.Windows.Forms.TextBox();
            this.btnPaste7 = new System.Windows.Forms.Button();
            this.txtPaste8 = new System.Windows.Forms.TextBox();
            this.btnPaste8 = new System.Windows.Forms.Button();
            this.txtPaste9 = new System.Windows.Forms.TextBox();
            this.btnPaste9 = new System.Windows.Forms.Button();
            this.txtPaste10 = new System.Windows.Forms.TextBox();
            this.btnPaste10 = new System.Windows.Forms.Button();
            this.txtPaste11 = new System.Windows.Forms.TextBox();
            this.btnPaste11 = new System.Windows.Forms.Button();
            this.txtPaste12 = new System.Windows.Forms.TextBox();
            this.btnPaste12 = new System.Windows.Forms.Button();
            this.txtPaste13 = new System.Windows.Forms.TextBox();
            this.btnPaste13 = new System.Windows.Forms.Button();
            this.labelCustomerCom = new System.Windows.Forms.Label();
            this.cmbCustomerCom = new SelleLin.ComboSync1();
            this.grpGrace = new System.Windows.Forms.GroupBox();
            this.chkFW2_615 = new System.Windows.Forms.CheckBox();
            this.chk39C = new System.Windows.Forms.CheckBox();
            this.chkAVG128 = new System.Windows.Forms.CheckBox();
            this.chkAVG4096 = new System.Windows.Forms.CheckBox();
            this.chkBinaryOFF = new System.Windows.Forms.CheckBox();
            this.chkBPS19200 = new System.Windows.Forms.CheckBox();
            this.chkBPS9600 = new System.Windows.Forms.CheckBox();
            this.chkRSforce = new System.Windows.Forms.CheckBox();
            this.chkTSOff = new System.Windows.Forms.CheckBox();
            this.chkGain100 = new System.Windows.Forms.CheckBox();
            this.btnGraceStatic = new System.Windows.Forms.Button();
            this.btnGraceDynamic = new System.Windows.Forms.Button();
            this.grpZalveLin = new System.Windows.Forms.GroupBox();
            this.chkPgFW2_665 = new System.Windows.Forms.CheckBox();
            this.chkPg6250 = new System.Windows.Forms.CheckBox();
            this.chkPgTemp40C = new System.Windows.Forms.CheckBox();
            this.chkPgAvg4096 = new System.Windows.Forms.CheckBox();
            this.chkPgBinOff = new System.Windows.Forms.CheckBox();
            this.chkPgRSforce = new System.Windows.Forms.CheckBox();
            this.chkPgTSoff = new System.Windows.Forms.CheckBox();
            this.chkPgGain100 = new System.Windows.Forms.CheckBox();
            this.chkPgSetPeak = new System.Windows.Forms.CheckBox();
            this.btnZalveLin = new System.Windows.Forms.Button();
            this.labelFWport = new System.Windows.Forms.Label();
            this.cmbFWComPort = new SelleLin.ComboSync1();
            this.labelFWsensor = new System.Windows.Forms.Label();
            this.cmbFWsensorType = new System.Windows.Forms.ComboBox();
            this.labelFWversion = new System.Windows.Forms.Label();
            this.cmbFWversion = new System.Windows.Forms.ComboBox();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnFWfile = new SelleLin.ButtonFileBrowse();
            this.pnlFWconfig = new System.Windows.Forms.Panel();
            this.labelFWserial = new System.Windows.Forms.Label();
            this.txtFWserial = new System.Windows.Forms.TextBox();
            this.labelFWmodel = new System.Windows.Forms.Label();
            this.cmbFWcableType = new System.Windows.Forms.ComboBox();
            this.btnFWupdate = new System.Windows.Forms.Button();
            this.btnFWconfig = new System.Windows.Forms.Button();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lblPntCntAdmin = new System.Windows.Forms.Label();
            this.labelSlotAdmin = new System.Windows.Forms.Label();
            this.numSlotAdmin = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numSlotAdmin)).BeginInit();
            this.labelDescAdmin = new System.Windows.Forms.Label();
            this.txtDescAdmin = new System.Windows.Forms.TextBox();
            this.labelGainAdmin = new System.Windows.Forms.Label();
            this.numGainAdmin = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numGainAdmin)).BeginInit();
            this.cmbUOMAdmin = new System.Windows.Forms.ComboBox();
            this.chkEditEnabledAdmin = new System.Windows.Forms.CheckBox();
            this.btnDeleteRowAdmin = new System.Windows.Forms.Button();
            this.btnResetDataAdmin = new System.Windows.Forms.Button();
            this.btnSaveToClipBoardAdmin = new System.Windows.Forms.Button();
            this.btnReadFromClipBoardAdmin = new System.Windows.Forms.Button();
            this.chkSaveToSensorAdmin = new System.Windows.Forms.CheckBox();
            this.dgvCalAdmin = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalAdmin)).BeginInit();
            this.chtDMScalAdmin = new SelleLin.ChartSync1();
            ((System.ComponentModel.ISupportInitialize)(this.chtDMScalAdmin)).BeginInit();
            this.labelStage = new System.Windows.Forms.Label();
            this.cmbStageCom = new SelleLin.ComboSync1();
            this.cmbStageType = new System.Windows.Forms.ComboBox();
            this.labelDelay = new System.Windows.Forms.Label();
            this.numDelay = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).BeginInit();
            this.cmbFmodels = new System.Windows.Forms.ComboBox();
            this.cmbFcalSlots = new System.Windows.Forms.ComboBox();
            this.chkDautoPeak = new System.Windows.Forms.CheckBox();
            this.labelNearRange = new System.Windows.Forms.Label();
            this.txtMaxRangeN = new System.Windows.Forms.TextBox();
            this.labelPntN = new System.Windows.Forms.Label();
            this.numPntCntN = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numPntCntN)).BeginInit();
            this.labelFarRange = new System.Windows.Forms.Label();
            this.txtMaxRangeF = new System.Windows.Forms.TextBox();
            this.labelPntF = new System.Windows.Forms.Label();
            this.numPntCntF = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numPntCntF)).BeginInit();
            this.btnFcalStart = new System.Windows.Forms.Button();
            this.lblPntCntFcal = new System.Windows.Forms.Label();
            this.labelSlotFcal = new System.Windows.Forms.Label();
            this.numSlotFcal = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numSlotFcal)).BeginInit();
            this.labelDescFcal = new System.Windows.Forms.Label();
            this.txtDescFcal = new System.Windows.Forms.TextBox();
            this.labelGainFcal = new System.Windows.Forms.Label();
            this.numGainFcal = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numGainFcal)).BeginInit();
            this.btnSaveToClipBoardFcal = new System.Windows.Forms.Button();
            this.chkSaveToSensorFcal = new System.Windows.Forms.CheckBox();
            this.dgvCalFcal = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalFcal)).BeginInit();
            this.chtDMScalFcal = new SelleLin.ChartSync1();
            ((System.ComponentModel.ISupportInitialize)(this.chtDMScalFcal)).BeginInit();
            this.labelConf = new System.Windows.Forms.Label();
            this.txtConfMinMax = new System.Windows.Forms.TextBox();
            this.chtConfirm = new SelleLin.ChartSync1();
            ((System.ComponentModel.ISupportInitialize)(this.chtConfirm)).BeginInit();
            this.labelBTmode = new System.Windows.Forms.Label();
            this.cmbBTmode = new System.Windows.Forms.ComboBox();
            this.btnScanBT = new System.Windows.Forms.Button();
            this.btnRemovePairings = new System.Windows.Forms.Button();
            this.btnBTsettings = new System.Windows.Forms.Button();
            this.btnOpenDrive = new System.Windows.Forms.Button();
            this.labelRow1 = new System.Windows.Forms.Label();
            this.cmbRow1 = new System.Windows.Forms.ComboBox();
            this.ucCms1 = new UserControls.ucCMS_V4();
            this.labelRow2 = new System.Windows.Forms.Label();
            this.cmbRow2 = new System.Windows.Forms.ComboBox();
            this.ucCms2 = new UserControls.ucCMS_V4();
            this.labelRow3 = new System.Windows.Forms.Label();
            this.cmbRow3 = new System.Windows.Forms.ComboBox();
            this.ucCms3 = new UserControls.ucCMS_V4();
            this.labelRow4 = new System.Windows.Forms.Label();
            this.cmbRow4 = new System.Windows.Forms.ComboBox();
            this.ucCms4 = new UserControls.ucCMS_V4();
            this.grpCmsLog = new System.Windows.Forms.GroupBox();
            this.btnCmsLogFile = new SelleLin.ButtonFileBrowse();
            this.lblCmsLogFile = new System.Windows.Forms.Label();
            this.chkCmsLogSave = new SelleLin.CheckBoxSync1();
            this.lblCmsLogWrites = new System.Windows.Forms.Label();
            this.grpPorts = new System.Windows.Forms.GroupBox();
            this.chkDMS1 = new System.Windows.Forms.CheckBox();
            this.cmbDMS1 = new SelleLin.ComboSync1();
            this.chkDMS2 = new System.Windows.Forms.CheckBox();
            this.cmbDMS2 = new SelleLin.ComboSync1();
            this.chkDMS3 = new System.Windows.Forms.CheckBox();
            this.cmbDMS3 = new SelleLin.ComboSync1();
            this.chkDMS4 = new System.Windows.Forms.CheckBox();
            this.cmbDMS4 = new SelleLin.ComboSync1();
            this.btnScan = new System.Windows.Forms.Button();
            this.grpRun = new System.Windows.Forms.GroupBox();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStream = new System.Windows.Forms.Button();
            this.cmbBPS = new System.Windows.Forms.ComboBox();
            this.btnSetBPS = new System.Windows.Forms.Button();
            this.cmbChannel = new System.Windows.Forms.ComboBox();
            this.cmbUOM = new System.Windows.Forms.ComboBox();
            this.grpLog = new System.Windows.Forms.GroupBox();
            this.btnLogFile = new SelleLin.ButtonFileBrowse();
            this.lblLogFile = new System.Windows.Forms.Label();
            this.chkLogSave = new SelleLin.CheckBoxSync1();
            this.lblLogDelay = new System.Windows.Forms.Label();
            this.numLogDelay = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numLogDelay)).BeginInit();
            this.chkTimeStamp = new System.Windows.Forms.CheckBox();
            this.chkFilterNoTarget = new System.Windows.Forms.CheckBox();
            this.lblLogWrites = new System.Windows.Forms.Label();
            this.grpSensor = new System.Windows.Forms.GroupBox();
            this.labelSerial = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.labelCMSid = new System.Windows.Forms.Label();
            this.lblCMSid = new System.Windows.Forms.Label();
            this.labelRow = new System.Windows.Forms.Label();
            this.lblRow = new System.Windows.Forms.Label();
            this.labelAvg = new System.Windows.Forms.Label();
            this.cmbAvg = new System.Windows.Forms.ComboBox();
            this.labelGain = new System.Windows.Forms.Label();
            this.numGain = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numGain)).BeginInit();
            this.labelTempSet = new System.Windows.Forms.Label();
            this.numTempSet = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numTempSet)).BeginInit();
            this.labelCal = new System.Windows.Forms.Label();
            this.cmbCal = new System.Windows.Forms.ComboBox();
            this.labelSignal = new System.Windows.Forms.Label();
            this.lblSignal = new System.Windows.Forms.Label();
            this.labelSNR100 = new System.Windows.Forms.Label();
            this.lblSNR100 = new System.Windows.Forms.Label();
            this.labelTemp = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.labelNear = new System.Windows.Forms.Label();
            this.lblNear = new System.Windows.Forms.Label();
            this.labelNearTare = new System.Windows.Forms.Label();
            this.lblNearTare = new System.Windows.Forms.Label();
            this.labelFar = new System.Windows.Forms.Label();
            this.lblFar = new System.Windows.Forms.Label();
            this.labelFarTare = new System.Windows.Forms.Label();
            this.lblFarTare = new System.Windows.Forms.Label();
            this.labelRefP = new System.Windows.Forms.Label();
            this.lblRefP = new System.Windows.Forms.Label();
            this.labelDpeak = new System.Windows.Forms.Label();
            this.lblDpeak = new System.Windows.Forms.Label();
            this.labelModCharge = new System.Windows.Forms.Label();
            this.lblModCharge = new System.Windows.Forms.Label();
            this.labelModVolt = new System.Windows.Forms.Label();
            this.lblModVolt = new System.Windows.Forms.Label();
            this.labelModGX = new System.Windows.Forms.Label();
            this.lblModGX = new System.Windows.Forms.Label();
            this.labelModGY = new System.Windows.Forms.Label();
            this.lblModGY = new System.Windows.Forms.Label();
            this.labelModGZ = new System.Windows.Forms.Label();
            this.lblModGZ = new System.Windows.Forms.Label();
            this.labelModAngleL = new System.Windows.Forms.Label();
            this.lblModAngleL = new System.Windows.Forms.Label();
            this.labelModAngleS = new System.Windows.Forms.Label();
            this.lblModAngleS = new System.Windows.Forms.Label();
            this.pbrSNR100 = new ProgressBarEx.ProgressBarEx();
            this.pbrTemp = new ProgressBarEx.ProgressBarEx();
            this.btnNearTareSet = new SelleLin.ButtonSync1();
            this.btnFarTareSet = new SelleLin.ButtonSync1();
            this.btnDpeakSet = new SelleLin.ButtonSync1();
            this.btnDpeakHold = new SelleLin.ButtonSync1();
            this.cmbDataSel = new System.Windows.Forms.ComboBox();
            this.chtData = new SelleLin.ChartSync1();
            ((System.ComponentModel.ISupportInitialize)(this.chtData)).BeginInit();
            this.labelValCap = new System.Windows.Forms.Label();
            this.lblDataVal = new System.Windows.Forms.Label();
            this.labelMinCap = new System.Windows.Forms.Label();
            this.lblDataMin = new System.Windows.Forms.Label();
            this.labelMaxCap = new System.Windows.Forms.Label();
            this.lblDataMax = new System.Windows.Forms.Label();
            this.labelPkPkCap = new System.Windows.Forms.Label();
            this.lblDataPkPk = new System.Windows.Forms.Label();
            this.ucCh1 = new UserControls.ucCMS_V1();
            this.ucCh2 = new UserControls.ucCMS_V1();
            this.ucCh3 = new UserControls.ucCMS_V1();
            this.ucCh4 = new UserControls.ucCMS_V1();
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
            this.tabDMS.Controls.Add(this.grpPorts);
            this.tabDMS.Controls.Add(this.grpRun);
            this.tabDMS.Controls.Add(this.cmbChannel);
            this.tabDMS.Controls.Add(this.cmbUOM);
            this.tabDMS.Controls.Add(this.grpLog);
            this.tabDMS.Controls.Add(this.grpSensor);
            this.tabDMS.Controls.Add(this.cmbDataSel);
            this.tabDMS.Controls.Add(this.chtData);
            this.tabDMS.Controls.Add(this.labelValCap);
            this.tabDMS.Controls.Add(this.lblDataVal);
            this.tabDMS.Controls.Add(this.labelMinCap);
            this.tabDMS.Controls.Add(this.lblDataMin);
            this.tabDMS.Controls.Add(this.labelMaxCap);
            this.tabDMS.Controls.Add(this.lblDataMax);
            this.tabDMS.Controls.Add(this.labelPkPkCap);
            this.tabDMS.Controls.Add(this.lblDataPkPk);
            this.grpPorts.Controls.Add(this.chkDMS1);
            this.grpPorts.Controls.Add(this.cmbDMS1);
            this.grpPorts.Controls.Add(this.chkDMS2);
            this.grpPorts.Controls.Add(this.cmbDMS2);
            this.grpPorts.Controls.Add(this.chkDMS3);
            this.grpPorts.Controls.Add(this.cmbDMS3);
            this.grpPorts.Controls.Add(this.chkDMS4);
            this.grpPorts.Controls.Add(this.cmbDMS4);
            this.grpPorts.Controls.Add(this.btnScan);
            this.grpRun.Controls.Add(this.btnRun);
            this.grpRun.Controls.Add(this.btnStop);
            this.grpRun.Controls.Add(this.btnStream);
            this.grpRun.Controls.Add(this.cmbBPS);
            this.grpRun.Controls.Add(this.btnSetBPS);
            this.grpLog.Controls.Add(this.btnLogFile);
            this.grpLog.Controls.Add(this.lblLogFile);
            this.grpLog.Controls.Add(this.chkLogSave);
            this.grpLog.Controls.Add(this.lblLogDelay);
            this.grpLog.Controls.Add(this.numLogDelay);
            this.grpLog.Controls.Add(this.chkTimeStamp);
            this.grpLog.Controls.Add(this.chkFilterNoTarget);
            this.grpLog.Controls.Add(this.lblLogWrites);
            this.grpSensor.Controls.Add(this.labelSerial);
            this.grpSensor.Controls.Add(this.lblSerial);
            this.grpSensor.Controls.Add(this.labelCMSid);
            this.grpSensor.Controls.Add(this.lblCMSid);
            this.grpSensor.Controls.Add(this.labelRow);
            this.grpSensor.Controls.Add(this.lblRow);
            this.grpSensor.Controls.Add(this.labelAvg);
            this.grpSensor.Controls.Add(this.cmbAvg);
            this.grpSensor.Controls.Add(this.labelGain);
            this.grpSensor.Controls.Add(this.numGain);
            this.grpSensor.Controls.Add(this.labelTempSet);
            this.grpSensor.Controls.Add(this.numTempSet);
            this.grpSensor.Controls.Add(this.labelCal);
            this.grpSensor.Controls.Add(this.cmbCal);
            this.grpSensor.Controls.Add(this.labelSignal);
            this.grpSensor.Controls.Add(this.lblSignal);
            this.grpSensor.Controls.Add(this.labelSNR100);
            this.grpSensor.Controls.Add(this.lblSNR100);
            this.grpSensor.Controls.Add(this.labelTemp);
            this.grpSensor.Controls.Add(this.lblTemp);
            this.grpSensor.Controls.Add(this.labelNear);
            this.grpSensor.Controls.Add(this.lblNear);
            this.grpSensor.Controls.Add(this.labelNearTare);
            this.grpSensor.Controls.Add(this.lblNearTare);
            this.grpSensor.Controls.Add(this.labelFar);
            this.grpSensor.Controls.Add(this.lblFar);
            this.grpSensor.Controls.Add(this.labelFarTare);
            this.grpSensor.Controls.Add(this.lblFarTare);
            this.grpSensor.Controls.Add(this.labelRefP);
            this.grpSensor.Controls.Add(this.lblRefP);
            this.grpSensor.Controls.Add(this.labelDpeak);
            this.grpSensor.Controls.Add(this.lblDpeak);
            this.grpSensor.Controls.Add(this.labelModCharge);
            this.grpSensor.Controls.Add(this.lblModCharge);
            this.grpSensor.Controls.Add(this.labelModVolt);
            this.grpSensor.Controls.Add(this.lblModVolt);
            this.grpSensor.Controls.Add(this.labelModGX);
            this.grpSensor.Controls.Add(this.lblModGX);
            this.grpSensor.Controls.Add(this.labelModGY);
            this.grpSensor.Controls.Add(this.lblModGY);
            this.grpSensor.Controls.Add(this.labelModGZ);
            this.grpSensor.Controls.Add(this.lblModGZ);
            this.grpSensor.Controls.Add(this.labelModAngleL);
            this.grpSensor.Controls.Add(this.lblModAngleL);
            this.grpSensor.Controls.Add(this.labelModAngleS);
            this.grpSensor.Controls.Add(this.lblModAngleS);
            this.grpSensor.Controls.Add(this.pbrSNR100);
            this.grpSensor.Controls.Add(this.pbrTemp);
            this.grpSensor.Controls.Add(this.btnNearTareSet);
            this.grpSensor.Controls.Add(this.btnFarTareSet);
            this.grpSensor.Controls.Add(this.btnDpeakSet);
            this.grpSensor.Controls.Add(this.btnDpeakHold);
            this.tabChannels.Controls.Add(this.ucCh1);
            this.tabChannels.Controls.Add(this.ucCh2);
            this.tabChannels.Controls.Add(this.ucCh3);
            this.tabChannels.Controls.Add(this.ucCh4);
            this.tabCMS.Controls.Add(this.labelBTmode);
            this.tabCMS.Controls.Add(this.cmbBTmode);
            this.tabCMS.Controls.Add(this.btnScanBT);
            this.tabCMS.Controls.Add(this.btnRemovePairings);
            this.tabCMS.Controls.Add(this.btnBTsettings);
            this.tabCMS.Controls.Add(this.btnOpenDrive);
            this.tabCMS.Controls.Add(this.labelRow1);
            this.tabCMS.Controls.Add(this.cmbRow1);
            this.tabCMS.Controls.Add(this.ucCms1);
            this.tabCMS.Controls.Add(this.labelRow2);
            this.tabCMS.Controls.Add(this.cmbRow2);
            this.tabCMS.Controls.Add(this.ucCms2);
            this.tabCMS.Controls.Add(this.labelRow3);
            this.tabCMS.Controls.Add(this.cmbRow3);
            this.tabCMS.Controls.Add(this.ucCms3);
            this.tabCMS.Controls.Add(this.labelRow4);
            this.tabCMS.Controls.Add(this.cmbRow4);
            this.tabCMS.Controls.Add(this.ucCms4);
            this.tabCMS.Controls.Add(this.grpCmsLog);
            this.grpCmsLog.Controls.Add(this.btnCmsLogFile);
            this.grpCmsLog.Controls.Add(this.lblCmsLogFile);
            this.grpCmsLog.Controls.Add(this.chkCmsLogSave);
            this.grpCmsLog.Controls.Add(this.lblCmsLogWrites);
            this.tabAdminCal.Controls.Add(this.lblPntCntAdmin);
            this.tabAdminCal.Controls.Add(this.labelSlotAdmin);
            this.tabAdminCal.Controls.Add(this.numSlotAdmin);
            this.tabAdminCal.Controls.Add(this.labelDescAdmin);
            this.tabAdminCal.Controls.Add(this.txtDescAdmin);
            this.tabAdminCal.Controls.Add(this.labelGainAdmin);
            this.tabAdminCal.Controls.Add(this.numGainAdmin);
            this.tabAdminCal.Controls.Add(this.cmbUOMAdmin);
            this.tabAdminCal.Controls.Add(this.chkEditEnabledAdmin);
            this.tabAdminCal.Controls.Add(this.btnDeleteRowAdmin);
            this.tabAdminCal.Controls.Add(this.btnResetDataAdmin);
            this.tabAdminCal.Controls.Add(this.btnSaveToClipBoardAdmin);
            this.tabAdminCal.Controls.Add(this.btnReadFromClipBoardAdmin);
            this.tabAdminCal.Controls.Add(this.chkSaveToSensorAdmin);
            this.tabAdminCal.Controls.Add(this.dgvCalAdmin);
            this.tabAdminCal.Controls.Add(this.chtDMScalAdmin);
            this.tabFactoryCal.Controls.Add(this.labelStage);
            this.tabFactoryCal.Controls.Add(this.cmbStageCom);
            this.tabFactoryCal.Controls.Add(this.cmbStageType);
            this.tabFactoryCal.Controls.Add(this.labelDelay);
            this.tabFactoryCal.Controls.Add(this.numDelay);
            this.tabFactoryCal.Controls.Add(this.cmbFmodels);
            this.tabFactoryCal.Controls.Add(this.cmbFcalSlots);
            this.tabFactoryCal.Controls.Add(this.chkDautoPeak);
            this.tabFactoryCal.Controls.Add(this.labelNearRange);
            this.tabFactoryCal.Controls.Add(this.txtMaxRangeN);
            this.tabFactoryCal.Controls.Add(this.labelPntN);
            this.tabFactoryCal.Controls.Add(this.numPntCntN);
            this.tabFactoryCal.Controls.Add(this.labelFarRange);
            this.tabFactoryCal.Controls.Add(this.txtMaxRangeF);
            this.tabFactoryCal.Controls.Add(this.labelPntF);
            this.tabFactoryCal.Controls.Add(this.numPntCntF);
            this.tabFactoryCal.Controls.Add(this.btnFcalStart);
            this.tabFactoryCal.Controls.Add(this.lblPntCntFcal);
            this.tabFactoryCal.Controls.Add(this.labelSlotFcal);
            this.tabFactoryCal.Controls.Add(this.numSlotFcal);
            this.tabFactoryCal.Controls.Add(this.labelDescFcal);
            this.tabFactoryCal.Controls.Add(this.txtDescFcal);
            this.tabFactoryCal.Controls.Add(this.labelGainFcal);
            this.tabFactoryCal.Controls.Add(this.numGainFcal);
            this.tabFactoryCal.Controls.Add(this.btnSaveToClipBoardFcal);
            this.tabFactoryCal.Controls.Add(this.chkSaveToSensorFcal);
            this.tabFactoryCal.Controls.Add(this.dgvCalFcal);
            this.tabFactoryCal.Controls.Add(this.chtDMScalFcal);
            this.tabFactoryCal.Controls.Add(this.labelConf);
            this.tabFactoryCal.Controls.Add(this.txtConfMinMax);
            this.tabFactoryCal.Controls.Add(this.chtConfirm);
            this.tabFirmware.Controls.Add(this.labelFWport);
            this.tabFirmware.Controls.Add(this.cmbFWComPort);
            this.tabFirmware.Controls.Add(this.labelFWsensor);
            this.tabFirmware.Controls.Add(this.cmbFWsensorType);
            this.tabFirmware.Controls.Add(this.labelFWversion);
            this.tabFirmware.Controls.Add(this.cmbFWversion);
            this.tabFirmware.Controls.Add(this.txtFileName);
            this.tabFirmware.Controls.Add(this.btnFWfile);
            this.tabFirmware.Controls.Add(this.pnlFWconfig);
            this.tabFirmware.Controls.Add(this.btnFWupdate);
            this.tabFirmware.Controls.Add(this.btnFWconfig);
            this.tabFirmware.Controls.Add(this.txtStatus);
            this.pnlFWconfig.Controls.Add(this.labelFWserial);
            this.pnlFWconfig.Controls.Add(this.txtFWserial);
            this.pnlFWconfig.Controls.Add(this.labelFWmodel);
            this.pnlFWconfig.Controls.Add(this.cmbFWcableType);
            this.tabTerminal.Controls.Add(this.cmbTerminal);
            this.tabTerminal.Controls.Add(this.cmbTerminalBPS);
            this.tabTerminal.Controls.Add(this.cmbEOL);
            this.tabTerminal.Controls.Add(this.btnTerminal);
            this.tabTerminal.Controls.Add(this.btnClear);
            this.tabTerminal.Controls.Add(this.btnClipboard);
            this.tabTerminal.Controls.Add(this.txtTerminal);
            this.tabTerminal.Controls.Add(this.labelSendByte);
            this.tabTerminal.Controls.Add(this.txtSendByte);
            this.tabTerminal.Controls.Add(this.btnSendByte);
            this.tabTerminal.Controls.Add(this.chkSendEOL);
            this.tabTerminal.Controls.Add(this.txtPaste1);
            this.tabTerminal.Controls.Add(this.btnPaste1);
            this.tabTerminal.Controls.Add(this.txtPaste2);
            this.tabTerminal.Controls.Add(this.btnPaste2);
            this.tabTerminal.Controls.Add(this.txtPaste3);
            this.tabTerminal.Controls.Add(this.btnPaste3);
            this.tabTerminal.Controls.Add(this.txtPaste4);
            this.tabTerminal.Controls.Add(this.btnPaste4);
            this.tabTerminal.Controls.Add(this.txtPaste5);
            this.tabTerminal.Controls.Add(this.btnPaste5);
            this.tabTerminal.Controls.Add(this.txtPaste6);
            this.tabTerminal.Controls.Add(this.btnPaste6);
            this.tabTerminal.Controls.Add(this.txtPaste7);
            this.tabTerminal.Controls.Add(this.btnPaste7);
            this.tabTerminal.Controls.Add(this.txtPaste8);
            this.tabTerminal.Controls.Add(this.btnPaste8);
            this.tabTerminal.Controls.Add(this.txtPaste9);
            this.tabTerminal.Controls.Add(this.btnPaste9);
            this.tabTerminal.Controls.Add(this.txtPaste10);
            this.tabTerminal.Controls.Add(this.btnPaste10);
            this.tabTerminal.Controls.Add(this.txtPaste11);
            this.tabTerminal.Controls.Add(this.btnPaste11);
            this.tabTerminal.Controls.Add(this.txtPaste12);
            this.tabTerminal.Controls.Add(this.btnPaste12);
            this.tabTerminal.Controls.Add(this.txtPaste13);
            this.tabTerminal.Controls.Add(this.btnPaste13);
            this.tabCustomer.Controls.Add(this.labelCustomerCom);
            this.tabCustomer.Controls.Add(this.cmbCustomerCom);
            this.tabCustomer.Controls.Add(this.grpGrace);
            this.tabCustomer.Controls.Add(this.grpZalveLin);
            this.grpGrace.Controls.Add(this.chkFW2_615);
            this.grpGrace.Controls.Add(this.chk39C);
            this.grpGrace.Controls.Add(this.chkAVG128);
            this.grpGrace.Controls.Add(this.chkAVG4096);
            this.grpGrace.Controls.Add(this.chkBinaryOFF);
            this.grpGrace.Controls.Add(this.chkBPS19200);
            this.grpGrace.Controls.Add(this.chkBPS9600);
            this.grpGrace.Controls.Add(this.chkRSforce);
            this.grpGrace.Controls.Add(this.chkTSOff);
            this.grpGrace.Controls.Add(this.chkGain100);
            this.grpGrace.Controls.Add(this.btnGraceStatic);
            this.grpGrace.Controls.Add(this.btnGraceDynamic);
            this.grpZalveLin.Controls.Add(this.chkPgFW2_665);
            this.grpZalveLin.Controls.Add(this.chkPg6250);
            this.grpZalveLin.Controls.Add(this.chkPgTemp40C);
            this.grpZalveLin.Controls.Add(this.chkPgAvg4096);
            this.grpZalveLin.Controls.Add(this.chkPgBinOff);
            this.grpZalveLin.Controls.Add(this.chkPgRSforce);
            this.grpZalveLin.Controls.Add(this.chkPgTSoff);
            this.grpZalveLin.Controls.Add(this.chkPgGain100);
            this.grpZalveLin.Controls.Add(this.chkPgSetPeak);
            this.grpZalveLin.Controls.Add(this.btnZalveLin);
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
            // grpPorts
            // 
            this.grpPorts.Location = new System.Drawing.Point(6, 6);
            this.grpPorts.Name = "grpPorts";
            this.grpPorts.Size = new System.Drawing.Size(330, 176);
            this.grpPorts.Text = "Sensors";
            // 
            // chkDMS1
            // 
            this.chkDMS1.Location = new System.Drawing.Point(10, 22);
            this.chkDMS1.Name = "chkDMS1";
            this.chkDMS1.Size = new System.Drawing.Size(48, 22);
            this.chkDMS1.Text = "Ch1";
            this.chkDMS1.Checked = true;
            // 
            // cmbDMS1
            // 
            this.cmbDMS1.Location = new System.Drawing.Point(62, 22);
            this.cmbDMS1.Name = "cmbDMS1";
            this.cmbDMS1.Size = new System.Drawing.Size(258, 21);
            this.cmbDMS1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDMS1.INIvalue = SelleLin.INI.eINI.DMS;
            // 
            // chkDMS2
            // 
            this.chkDMS2.Location = new System.Drawing.Point(10, 50);
            this.chkDMS2.Name = "chkDMS2";
            this.chkDMS2.Size = new System.Drawing.Size(48, 22);
            this.chkDMS2.Text = "Ch2";
            this.chkDMS2.Checked = false;
            // 
            // cmbDMS2
            // 
            this.cmbDMS2.Location = new System.Drawing.Point(62, 50);
            this.cmbDMS2.Name = "cmbDMS2";
            this.cmbDMS2.Size = new System.Drawing.Size(258, 21);
            this.cmbDMS2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDMS2.INIvalue = SelleLin.INI.eINI.DMS2;
            // 
            // chkDMS3
            // 
            this.chkDMS3.Location = new System.Drawing.Point(10, 78);
            this.chkDMS3.Name = "chkDMS3";
            this.chkDMS3.Size = new System.Drawing.Size(48, 22);
            this.chkDMS3.Text = "Ch3";
            this.chkDMS3.Checked = false;
            // 
            // cmbDMS3
            // 
            this.cmbDMS3.Location = new System.Drawing.Point(62, 78);
            this.cmbDMS3.Name = "cmbDMS3";
            this.cmbDMS3.Size = new System.Drawing.Size(258, 21);
            this.cmbDMS3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDMS3.INIvalue = SelleLin.INI.eINI.DMS3;
            // 
            // chkDMS4
            // 
            this.chkDMS4.Location = new System.Drawing.Point(10, 106);
            this.chkDMS4.Name = "chkDMS4";
            this.chkDMS4.Size = new System.Drawing.Size(48, 22);
            this.chkDMS4.Text = "Ch4";
            this.chkDMS4.Checked = false;
            // 
            // cmbDMS4
            // 
            this.cmbDMS4.Location = new System.Drawing.Point(62, 106);
            this.cmbDMS4.Name = "cmbDMS4";
            this.cmbDMS4.Size = new System.Drawing.Size(258, 21);
            this.cmbDMS4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDMS4.INIvalue = SelleLin.INI.eINI.DMS4;
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(10, 140);
            this.btnScan.Name = "btnScan";
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            this.btnScan.Size = new System.Drawing.Size(80, 26);
            this.btnScan.Text = "Scan";
            // 
            // grpRun
            // 
            this.grpRun.Location = new System.Drawing.Point(6, 186);
            this.grpRun.Name = "grpRun";
            this.grpRun.Size = new System.Drawing.Size(330, 84);
            this.grpRun.Text = "Run";
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(10, 20);
            this.btnRun.Name = "btnRun";
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            this.btnRun.Size = new System.Drawing.Size(96, 26);
            this.btnRun.Text = "Run";
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(116, 20);
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnStop.Size = new System.Drawing.Size(96, 26);
            this.btnStop.Text = "Stop";
            // 
            // btnStream
            // 
            this.btnStream.Location = new System.Drawing.Point(222, 20);
            this.btnStream.Name = "btnStream";
            this.btnStream.Click += new System.EventHandler(this.btnStream_Click);
            this.btnStream.Size = new System.Drawing.Size(96, 26);
            this.btnStream.Text = "Stream";
            // 
            // cmbBPS
            // 
            this.cmbBPS.Location = new System.Drawing.Point(10, 52);
            this.cmbBPS.Name = "cmbBPS";
            this.cmbBPS.Size = new System.Drawing.Size(96, 21);
            this.cmbBPS.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200", "250000", "1000000" });
            // 
            // btnSetBPS
            // 
            this.btnSetBPS.Location = new System.Drawing.Point(116, 50);
            this.btnSetBPS.Name = "btnSetBPS";
            this.btnSetBPS.Click += new System.EventHandler(this.btnSetBPS_Click);
            this.btnSetBPS.Size = new System.Drawing.Size(96, 26);
            this.btnSetBPS.Text = "Set BPS";
            // 
            // cmbChannel
            // 
            this.cmbChannel.Location = new System.Drawing.Point(6, 276);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new System.Drawing.Size(200, 21);
            this.cmbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // cmbUOM
            // 
            this.cmbUOM.Location = new System.Drawing.Point(212, 276);
            this.cmbUOM.Name = "cmbUOM";
            this.cmbUOM.SelectedIndexChanged += new System.EventHandler(this.cmbUOM_SelectedIndexChanged);
            this.cmbUOM.Size = new System.Drawing.Size(124, 21);
            this.cmbUOM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // grpLog
            // 
            this.grpLog.Location = new System.Drawing.Point(6, 304);
            this.grpLog.Name = "grpLog";
            this.grpLog.Size = new System.Drawing.Size(330, 150);
            this.grpLog.Text = "Log";
            // 
            // btnLogFile
            // 
            this.btnLogFile.Location = new System.Drawing.Point(10, 20);
            this.btnLogFile.Name = "btnLogFile";
            this.btnLogFile.Size = new System.Drawing.Size(96, 26);
            this.btnLogFile.Text = "Log File...";
            // 
            // lblLogFile
            // 
            this.lblLogFile.Location = new System.Drawing.Point(112, 20);
            this.lblLogFile.Name = "lblLogFile";
            this.lblLogFile.Size = new System.Drawing.Size(208, 26);
            this.lblLogFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkLogSave
            // 
            this.chkLogSave.Location = new System.Drawing.Point(10, 52);
            this.chkLogSave.Name = "chkLogSave";
            this.chkLogSave.Size = new System.Drawing.Size(96, 26);
            this.chkLogSave.Text = "Log";
            this.chkLogSave.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkLogSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkLogSave.xOnText = "Logging";
            this.chkLogSave.xOffText = "Log";
            this.chkLogSave.xOnColor = System.Drawing.Color.LimeGreen;
            this.chkLogSave.CheckedChanged += new System.EventHandler(this.chkLogSave_CheckedChanged);
            // 
            // lblLogDelay
            // 
            this.lblLogDelay.Location = new System.Drawing.Point(112, 56);
            this.lblLogDelay.Name = "lblLogDelay";
            this.lblLogDelay.Size = new System.Drawing.Size(60, 20);
            this.lblLogDelay.Text = "Delay (s)";
            // 
            // numLogDelay
            // 
            this.numLogDelay.Location = new System.Drawing.Point(174, 54);
            this.numLogDelay.Name = "numLogDelay";
            this.numLogDelay.ValueChanged += new System.EventHandler(this.numLogDelay_ValueChanged);
            this.numLogDelay.Size = new System.Drawing.Size(60, 20);
            this.numLogDelay.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            // 
            // chkTimeStamp
            // 
            this.chkTimeStamp.Location = new System.Drawing.Point(10, 84);
            this.chkTimeStamp.Name = "chkTimeStamp";
            this.chkTimeStamp.CheckedChanged += new System.EventHandler(this.chkTimeStamp_CheckedChanged);
            this.chkTimeStamp.Size = new System.Drawing.Size(150, 22);
            this.chkTimeStamp.Text = "Time stamp file name";
            // 
            // chkFilterNoTarget
            // 
            this.chkFilterNoTarget.Location = new System.Drawing.Point(166, 84);
            this.chkFilterNoTarget.Name = "chkFilterNoTarget";
            this.chkFilterNoTarget.CheckedChanged += new System.EventHandler(this.chkFilterNoTarget_CheckedChanged);
            this.chkFilterNoTarget.Size = new System.Drawing.Size(150, 22);
            this.chkFilterNoTarget.Text = "Filter no target";
            // 
            // lblLogWrites
            // 
            this.lblLogWrites.Location = new System.Drawing.Point(10, 114);
            this.lblLogWrites.Name = "lblLogWrites";
            this.lblLogWrites.Size = new System.Drawing.Size(200, 20);
            this.lblLogWrites.Text = "Log Writes: 0";
            // 
            // grpSensor
            // 
            this.grpSensor.Location = new System.Drawing.Point(342, 6);
            this.grpSensor.Name = "grpSensor";
            this.grpSensor.Size = new System.Drawing.Size(300, 448);
            this.grpSensor.Text = "Sensor";
            // 
            // labelSerial
            // 
            this.labelSerial.Location = new System.Drawing.Point(8, 18);
            this.labelSerial.Name = "labelSerial";
            this.labelSerial.Size = new System.Drawing.Size(80, 16);
            this.labelSerial.Text = "Serial";
            // 
            // lblSerial
            // 
            this.lblSerial.Location = new System.Drawing.Point(92, 18);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(100, 16);
            this.lblSerial.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblSerial.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCMSid
            // 
            this.labelCMSid.Location = new System.Drawing.Point(8, 36);
            this.labelCMSid.Name = "labelCMSid";
            this.labelCMSid.Size = new System.Drawing.Size(80, 16);
            this.labelCMSid.Text = "CMS id";
            // 
            // lblCMSid
            // 
            this.lblCMSid.Location = new System.Drawing.Point(92, 36);
            this.lblCMSid.Name = "lblCMSid";
            this.lblCMSid.Size = new System.Drawing.Size(100, 16);
            this.lblCMSid.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblCMSid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelRow
            // 
            this.labelRow.Location = new System.Drawing.Point(8, 54);
            this.labelRow.Name = "labelRow";
            this.labelRow.Size = new System.Drawing.Size(80, 16);
            this.labelRow.Text = "Row";
            // 
            // lblRow
            // 
            this.lblRow.Location = new System.Drawing.Point(92, 54);
            this.lblRow.Name = "lblRow";
            this.lblRow.Size = new System.Drawing.Size(100, 16);
            this.lblRow.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelAvg
            // 
            this.labelAvg.Location = new System.Drawing.Point(8, 72);
            this.labelAvg.Name = "labelAvg";
            this.labelAvg.Size = new System.Drawing.Size(80, 16);
            this.labelAvg.Text = "Averaging";
            // 
            // cmbAvg
            // 
            this.cmbAvg.Location = new System.Drawing.Point(92, 70);
            this.cmbAvg.Name = "cmbAvg";
            this.cmbAvg.Size = new System.Drawing.Size(100, 21);
            this.cmbAvg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAvg.Items.AddRange(new object[] { "4096 (slow)", "2048", "1024", "512", "256", "128", "64", "32", "16", "8", "4", "2 (fast)" });
            // 
            // labelGain
            // 
            this.labelGain.Location = new System.Drawing.Point(8, 90);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(80, 16);
            this.labelGain.Text = "Gain";
            // 
            // numGain
            // 
            this.numGain.Location = new System.Drawing.Point(92, 88);
            this.numGain.Name = "numGain";
            this.numGain.Size = new System.Drawing.Size(100, 20);
            this.numGain.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // labelTempSet
            // 
            this.labelTempSet.Location = new System.Drawing.Point(8, 108);
            this.labelTempSet.Name = "labelTempSet";
            this.labelTempSet.Size = new System.Drawing.Size(80, 16);
            this.labelTempSet.Text = "Temp set";
            // 
            // numTempSet
            // 
            this.numTempSet.Location = new System.Drawing.Point(92, 106);
            this.numTempSet.Name = "numTempSet";
            this.numTempSet.Size = new System.Drawing.Size(100, 20);
            this.numTempSet.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // labelCal
            // 
            this.labelCal.Location = new System.Drawing.Point(8, 126);
            this.labelCal.Name = "labelCal";
            this.labelCal.Size = new System.Drawing.Size(80, 16);
            this.labelCal.Text = "Cal table";
            // 
            // cmbCal
            // 
            this.cmbCal.Location = new System.Drawing.Point(92, 124);
            this.cmbCal.Name = "cmbCal";
            this.cmbCal.Size = new System.Drawing.Size(196, 21);
            this.cmbCal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelSignal
            // 
            this.labelSignal.Location = new System.Drawing.Point(8, 144);
            this.labelSignal.Name = "labelSignal";
            this.labelSignal.Size = new System.Drawing.Size(80, 16);
            this.labelSignal.Text = "Signal";
            // 
            // lblSignal
            // 
            this.lblSignal.Location = new System.Drawing.Point(92, 144);
            this.lblSignal.Name = "lblSignal";
            this.lblSignal.Size = new System.Drawing.Size(100, 16);
            this.lblSignal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblSignal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelSNR100
            // 
            this.labelSNR100.Location = new System.Drawing.Point(8, 162);
            this.labelSNR100.Name = "labelSNR100";
            this.labelSNR100.Size = new System.Drawing.Size(80, 16);
            this.labelSNR100.Text = "SNR %";
            // 
            // lblSNR100
            // 
            this.lblSNR100.Location = new System.Drawing.Point(92, 162);
            this.lblSNR100.Name = "lblSNR100";
            this.lblSNR100.Size = new System.Drawing.Size(100, 16);
            this.lblSNR100.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblSNR100.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTemp
            // 
            this.labelTemp.Location = new System.Drawing.Point(8, 180);
            this.labelTemp.Name = "labelTemp";
            this.labelTemp.Size = new System.Drawing.Size(80, 16);
            this.labelTemp.Text = "Temperature";
            // 
            // lblTemp
            // 
            this.lblTemp.Location = new System.Drawing.Point(92, 180);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(100, 16);
            this.lblTemp.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelNear
            // 
            this.labelNear.Location = new System.Drawing.Point(8, 198);
            this.labelNear.Name = "labelNear";
            this.labelNear.Size = new System.Drawing.Size(80, 16);
            this.labelNear.Text = "Near";
            // 
            // lblNear
            // 
            this.lblNear.Location = new System.Drawing.Point(92, 198);
            this.lblNear.Name = "lblNear";
            this.lblNear.Size = new System.Drawing.Size(100, 16);
            this.lblNear.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblNear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelNearTare
            // 
            this.labelNearTare.Location = new System.Drawing.Point(8, 216);
            this.labelNearTare.Name = "labelNearTare";
            this.labelNearTare.Size = new System.Drawing.Size(80, 16);
            this.labelNearTare.Text = "Near tare";
            // 
            // lblNearTare
            // 
            this.lblNearTare.Location = new System.Drawing.Point(92, 216);
            this.lblNearTare.Name = "lblNearTare";
            this.lblNearTare.Size = new System.Drawing.Size(100, 16);
            this.lblNearTare.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblNearTare.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelFar
            // 
            this.labelFar.Location = new System.Drawing.Point(8, 234);
            this.labelFar.Name = "labelFar";
            this.labelFar.Size = new System.Drawing.Size(80, 16);
            this.labelFar.Text = "Far";
            // 
            // lblFar
            // 
            this.lblFar.Location = new System.Drawing.Point(92, 234);
            this.lblFar.Name = "lblFar";
            this.lblFar.Size = new System.Drawing.Size(100, 16);
            this.lblFar.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblFar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelFarTare
            // 
            this.labelFarTare.Location = new System.Drawing.Point(8, 252);
            this.labelFarTare.Name = "labelFarTare";
            this.labelFarTare.Size = new System.Drawing.Size(80, 16);
            this.labelFarTare.Text = "Far tare";
            // 
            // lblFarTare
            // 
            this.lblFarTare.Location = new System.Drawing.Point(92, 252);
            this.lblFarTare.Name = "lblFarTare";
            this.lblFarTare.Size = new System.Drawing.Size(100, 16);
            this.lblFarTare.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblFarTare.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelRefP
            // 
            this.labelRefP.Location = new System.Drawing.Point(8, 270);
            this.labelRefP.Name = "labelRefP";
            this.labelRefP.Size = new System.Drawing.Size(80, 16);
            this.labelRefP.Text = "Reflect %";
            // 
            // lblRefP
            // 
            this.lblRefP.Location = new System.Drawing.Point(92, 270);
            this.lblRefP.Name = "lblRefP";
            this.lblRefP.Size = new System.Drawing.Size(100, 16);
            this.lblRefP.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblRefP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDpeak
            // 
            this.labelDpeak.Location = new System.Drawing.Point(8, 288);
            this.labelDpeak.Name = "labelDpeak";
            this.labelDpeak.Size = new System.Drawing.Size(80, 16);
            this.labelDpeak.Text = "Peak";
            // 
            // lblDpeak
            // 
            this.lblDpeak.Location = new System.Drawing.Point(92, 288);
            this.lblDpeak.Name = "lblDpeak";
            this.lblDpeak.Size = new System.Drawing.Size(100, 16);
            this.lblDpeak.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblDpeak.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModCharge
            // 
            this.labelModCharge.Location = new System.Drawing.Point(8, 306);
            this.labelModCharge.Name = "labelModCharge";
            this.labelModCharge.Size = new System.Drawing.Size(80, 16);
            this.labelModCharge.Text = "Charge";
            // 
            // lblModCharge
            // 
            this.lblModCharge.Location = new System.Drawing.Point(92, 306);
            this.lblModCharge.Name = "lblModCharge";
            this.lblModCharge.Size = new System.Drawing.Size(100, 16);
            this.lblModCharge.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModCharge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModVolt
            // 
            this.labelModVolt.Location = new System.Drawing.Point(8, 324);
            this.labelModVolt.Name = "labelModVolt";
            this.labelModVolt.Size = new System.Drawing.Size(80, 16);
            this.labelModVolt.Text = "Volt";
            // 
            // lblModVolt
            // 
            this.lblModVolt.Location = new System.Drawing.Point(92, 324);
            this.lblModVolt.Name = "lblModVolt";
            this.lblModVolt.Size = new System.Drawing.Size(100, 16);
            this.lblModVolt.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModVolt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModGX
            // 
            this.labelModGX.Location = new System.Drawing.Point(8, 342);
            this.labelModGX.Name = "labelModGX";
            this.labelModGX.Size = new System.Drawing.Size(80, 16);
            this.labelModGX.Text = "GX";
            // 
            // lblModGX
            // 
            this.lblModGX.Location = new System.Drawing.Point(92, 342);
            this.lblModGX.Name = "lblModGX";
            this.lblModGX.Size = new System.Drawing.Size(100, 16);
            this.lblModGX.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModGX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModGY
            // 
            this.labelModGY.Location = new System.Drawing.Point(8, 360);
            this.labelModGY.Name = "labelModGY";
            this.labelModGY.Size = new System.Drawing.Size(80, 16);
            this.labelModGY.Text = "GY";
            // 
            // lblModGY
            // 
            this.lblModGY.Location = new System.Drawing.Point(92, 360);
            this.lblModGY.Name = "lblModGY";
            this.lblModGY.Size = new System.Drawing.Size(100, 16);
            this.lblModGY.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModGY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModGZ
            // 
            this.labelModGZ.Location = new System.Drawing.Point(8, 378);
            this.labelModGZ.Name = "labelModGZ";
            this.labelModGZ.Size = new System.Drawing.Size(80, 16);
            this.labelModGZ.Text = "GZ";
            // 
            // lblModGZ
            // 
            this.lblModGZ.Location = new System.Drawing.Point(92, 378);
            this.lblModGZ.Name = "lblModGZ";
            this.lblModGZ.Size = new System.Drawing.Size(100, 16);
            this.lblModGZ.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModAngleL
            // 
            this.labelModAngleL.Location = new System.Drawing.Point(8, 396);
            this.labelModAngleL.Name = "labelModAngleL";
            this.labelModAngleL.Size = new System.Drawing.Size(80, 16);
            this.labelModAngleL.Text = "Angle L";
            // 
            // lblModAngleL
            // 
            this.lblModAngleL.Location = new System.Drawing.Point(92, 396);
            this.lblModAngleL.Name = "lblModAngleL";
            this.lblModAngleL.Size = new System.Drawing.Size(100, 16);
            this.lblModAngleL.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModAngleL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelModAngleS
            // 
            this.labelModAngleS.Location = new System.Drawing.Point(8, 414);
            this.labelModAngleS.Name = "labelModAngleS";
            this.labelModAngleS.Size = new System.Drawing.Size(80, 16);
            this.labelModAngleS.Text = "Angle S";
            // 
            // lblModAngleS
            // 
            this.lblModAngleS.Location = new System.Drawing.Point(92, 414);
            this.lblModAngleS.Name = "lblModAngleS";
            this.lblModAngleS.Size = new System.Drawing.Size(100, 16);
            this.lblModAngleS.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblModAngleS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbrSNR100
            // 
            this.pbrSNR100.Location = new System.Drawing.Point(198, 162);
            this.pbrSNR100.Name = "pbrSNR100";
            this.pbrSNR100.Size = new System.Drawing.Size(90, 14);
            // 
            // pbrTemp
            // 
            this.pbrTemp.Location = new System.Drawing.Point(198, 180);
            this.pbrTemp.Name = "pbrTemp";
            this.pbrTemp.Size = new System.Drawing.Size(90, 14);
            // 
            // btnNearTareSet
            // 
            this.btnNearTareSet.Location = new System.Drawing.Point(198, 214);
            this.btnNearTareSet.Name = "btnNearTareSet";
            this.btnNearTareSet.Size = new System.Drawing.Size(90, 20);
            this.btnNearTareSet.Text = "Set tare";
            this.btnNearTareSet.Visible = false;
            // 
            // btnFarTareSet
            // 
            this.btnFarTareSet.Location = new System.Drawing.Point(198, 250);
            this.btnFarTareSet.Name = "btnFarTareSet";
            this.btnFarTareSet.Size = new System.Drawing.Size(90, 20);
            this.btnFarTareSet.Text = "Set tare";
            this.btnFarTareSet.Visible = false;
            // 
            // btnDpeakSet
            // 
            this.btnDpeakSet.Location = new System.Drawing.Point(198, 286);
            this.btnDpeakSet.Name = "btnDpeakSet";
            this.btnDpeakSet.Size = new System.Drawing.Size(44, 20);
            this.btnDpeakSet.Text = "Set";
            this.btnDpeakSet.Visible = false;
            // 
            // btnDpeakHold
            // 
            this.btnDpeakHold.Location = new System.Drawing.Point(244, 286);
            this.btnDpeakHold.Name = "btnDpeakHold";
            this.btnDpeakHold.Size = new System.Drawing.Size(44, 20);
            this.btnDpeakHold.Text = "Hold";
            this.btnDpeakHold.Visible = false;
            // 
            // cmbDataSel
            // 
            this.cmbDataSel.Location = new System.Drawing.Point(648, 6);
            this.cmbDataSel.Name = "cmbDataSel";
            this.cmbDataSel.Size = new System.Drawing.Size(160, 21);
            this.cmbDataSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // chtData
            // 
            this.chtData.Location = new System.Drawing.Point(648, 32);
            this.chtData.Name = "chtData";
            this.chtData.Size = new System.Drawing.Size(320, 380);
            this.chtData.ChartAreas.Add(chartAreaData);
            this.chtData.Series.Add(seriesData);
            // 
            // labelValCap
            // 
            this.labelValCap.Location = new System.Drawing.Point(648, 416);
            this.labelValCap.Name = "labelValCap";
            this.labelValCap.Size = new System.Drawing.Size(78, 16);
            this.labelValCap.Text = "Value";
            // 
            // lblDataVal
            // 
            this.lblDataVal.Location = new System.Drawing.Point(648, 434);
            this.lblDataVal.Name = "lblDataVal";
            this.lblDataVal.Size = new System.Drawing.Size(78, 18);
            this.lblDataVal.BackColor = System.Drawing.SystemColors.ControlLight;
            // 
            // labelMinCap
            // 
            this.labelMinCap.Location = new System.Drawing.Point(728, 416);
            this.labelMinCap.Name = "labelMinCap";
            this.labelMinCap.Size = new System.Drawing.Size(78, 16);
            this.labelMinCap.Text = "Min";
            // 
            // lblDataMin
            // 
            this.lblDataMin.Location = new System.Drawing.Point(728, 434);
            this.lblDataMin.Name = "lblDataMin";
            this.lblDataMin.Size = new System.Drawing.Size(78, 18);
            this.lblDataMin.BackColor = System.Drawing.SystemColors.ControlLight;
            // 
            // labelMaxCap
            // 
            this.labelMaxCap.Location = new System.Drawing.Point(808, 416);
            this.labelMaxCap.Name = "labelMaxCap";
            this.labelMaxCap.Size = new System.Drawing.Size(78, 16);
            this.labelMaxCap.Text = "Max";
            // 
            // lblDataMax
            // 
            this.lblDataMax.Location = new System.Drawing.Point(808, 434);
            this.lblDataMax.Name = "lblDataMax";
            this.lblDataMax.Size = new System.Drawing.Size(78, 18);
            this.lblDataMax.BackColor = System.Drawing.SystemColors.ControlLight;
            // 
            // labelPkPkCap
            // 
            this.labelPkPkCap.Location = new System.Drawing.Point(888, 416);
            this.labelPkPkCap.Name = "labelPkPkCap";
            this.labelPkPkCap.Size = new System.Drawing.Size(78, 16);
            this.labelPkPkCap.Text = "Pk-Pk";
            // 
            // lblDataPkPk
            // 
            this.lblDataPkPk.Location = new System.Drawing.Point(888, 434);
            this.lblDataPkPk.Name = "lblDataPkPk";
            this.lblDataPkPk.Size = new System.Drawing.Size(78, 18);
            this.lblDataPkPk.BackColor = System.Drawing.SystemColors.ControlLight;
            // 
            // ucCh1
            // 
            this.ucCh1.Location = new System.Drawing.Point(6, 6);
            this.ucCh1.Name = "ucCh1";
            this.ucCh1.Size = new System.Drawing.Size(169, 362);
            // 
            // ucCh2
            // 
            this.ucCh2.Location = new System.Drawing.Point(182, 6);
            this.ucCh2.Name = "ucCh2";
            this.ucCh2.Size = new System.Drawing.Size(169, 362);
            // 
            // ucCh3
            // 
            this.ucCh3.Location = new System.Drawing.Point(358, 6);
            this.ucCh3.Name = "ucCh3";
            this.ucCh3.Size = new System.Drawing.Size(169, 362);
            // 
            // ucCh4
            // 
            this.ucCh4.Location = new System.Drawing.Point(534, 6);
            this.ucCh4.Name = "ucCh4";
            this.ucCh4.Size = new System.Drawing.Size(169, 362);
            // 
            // labelBTmode
            // 
            this.labelBTmode.Location = new System.Drawing.Point(6, 10);
            this.labelBTmode.Name = "labelBTmode";
            this.labelBTmode.Size = new System.Drawing.Size(80, 18);
            this.labelBTmode.Text = "Bluetooth";
            // 
            // cmbBTmode
            // 
            this.cmbBTmode.Location = new System.Drawing.Point(90, 6);
            this.cmbBTmode.Name = "cmbBTmode";
            this.cmbBTmode.Size = new System.Drawing.Size(100, 21);
            this.cmbBTmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBTmode.SelectionChangeCommitted += new System.EventHandler(this.cmbBTmode_SelectionChangeCommitted);
            // 
            // btnScanBT
            // 
            this.btnScanBT.Location = new System.Drawing.Point(200, 4);
            this.btnScanBT.Name = "btnScanBT";
            this.btnScanBT.Size = new System.Drawing.Size(110, 26);
            this.btnScanBT.Text = "Scan in range";
            this.btnScanBT.Click += new System.EventHandler(this.btnScanBT_Click);
            // 
            // btnRemovePairings
            // 
            this.btnRemovePairings.Location = new System.Drawing.Point(316, 4);
            this.btnRemovePairings.Name = "btnRemovePairings";
            this.btnRemovePairings.Size = new System.Drawing.Size(120, 26);
            this.btnRemovePairings.Text = "Remove pairings";
            this.btnRemovePairings.Click += new System.EventHandler(this.btnRemovePairings_Click);
            // 
            // btnBTsettings
            // 
            this.btnBTsettings.Location = new System.Drawing.Point(442, 4);
            this.btnBTsettings.Name = "btnBTsettings";
            this.btnBTsettings.Size = new System.Drawing.Size(130, 26);
            this.btnBTsettings.Text = "Bluetooth settings";
            this.btnBTsettings.Click += new System.EventHandler(this.btnBTsettings_Click);
            // 
            // btnOpenDrive
            // 
            this.btnOpenDrive.Location = new System.Drawing.Point(578, 4);
            this.btnOpenDrive.Name = "btnOpenDrive";
            this.btnOpenDrive.Size = new System.Drawing.Size(96, 26);
            this.btnOpenDrive.Text = "Open drive";
            this.btnOpenDrive.Click += new System.EventHandler(this.btnOpenDrive_Click);
            // 
            // labelRow1
            // 
            this.labelRow1.Location = new System.Drawing.Point(6, 48);
            this.labelRow1.Name = "labelRow1";
            this.labelRow1.Size = new System.Drawing.Size(40, 18);
            this.labelRow1.Text = "Row";
            // 
            // cmbRow1
            // 
            this.cmbRow1.Location = new System.Drawing.Point(48, 44);
            this.cmbRow1.Name = "cmbRow1";
            this.cmbRow1.Size = new System.Drawing.Size(60, 21);
            this.cmbRow1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRow1.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            this.cmbRow1.SelectionChangeCommitted += new System.EventHandler(this.cmbRow_SelectionChangeCommitted);
            // 
            // ucCms1
            // 
            this.ucCms1.Location = new System.Drawing.Point(120, 44);
            this.ucCms1.Name = "ucCms1";
            this.ucCms1.Size = new System.Drawing.Size(828, 64);
            // 
            // labelRow2
            // 
            this.labelRow2.Location = new System.Drawing.Point(6, 122);
            this.labelRow2.Name = "labelRow2";
            this.labelRow2.Size = new System.Drawing.Size(40, 18);
            this.labelRow2.Text = "Row";
            // 
            // cmbRow2
            // 
            this.cmbRow2.Location = new System.Drawing.Point(48, 118);
            this.cmbRow2.Name = "cmbRow2";
            this.cmbRow2.Size = new System.Drawing.Size(60, 21);
            this.cmbRow2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRow2.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            this.cmbRow2.SelectionChangeCommitted += new System.EventHandler(this.cmbRow_SelectionChangeCommitted);
            // 
            // ucCms2
            // 
            this.ucCms2.Location = new System.Drawing.Point(120, 118);
            this.ucCms2.Name = "ucCms2";
            this.ucCms2.Size = new System.Drawing.Size(828, 64);
            // 
            // labelRow3
            // 
            this.labelRow3.Location = new System.Drawing.Point(6, 196);
            this.labelRow3.Name = "labelRow3";
            this.labelRow3.Size = new System.Drawing.Size(40, 18);
            this.labelRow3.Text = "Row";
            // 
            // cmbRow3
            // 
            this.cmbRow3.Location = new System.Drawing.Point(48, 192);
            this.cmbRow3.Name = "cmbRow3";
            this.cmbRow3.Size = new System.Drawing.Size(60, 21);
            this.cmbRow3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRow3.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            this.cmbRow3.SelectionChangeCommitted += new System.EventHandler(this.cmbRow_SelectionChangeCommitted);
            // 
            // ucCms3
            // 
            this.ucCms3.Location = new System.Drawing.Point(120, 192);
            this.ucCms3.Name = "ucCms3";
            this.ucCms3.Size = new System.Drawing.Size(828, 64);
            // 
            // labelRow4
            // 
            this.labelRow4.Location = new System.Drawing.Point(6, 270);
            this.labelRow4.Name = "labelRow4";
            this.labelRow4.Size = new System.Drawing.Size(40, 18);
            this.labelRow4.Text = "Row";
            // 
            // cmbRow4
            // 
            this.cmbRow4.Location = new System.Drawing.Point(48, 266);
            this.cmbRow4.Name = "cmbRow4";
            this.cmbRow4.Size = new System.Drawing.Size(60, 21);
            this.cmbRow4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRow4.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            this.cmbRow4.SelectionChangeCommitted += new System.EventHandler(this.cmbRow_SelectionChangeCommitted);
            // 
            // ucCms4
            // 
            this.ucCms4.Location = new System.Drawing.Point(120, 266);
            this.ucCms4.Name = "ucCms4";
            this.ucCms4.Size = new System.Drawing.Size(828, 64);
            // 
            // grpCmsLog
            // 
            this.grpCmsLog.Location = new System.Drawing.Point(6, 346);
            this.grpCmsLog.Name = "grpCmsLog";
            this.grpCmsLog.Size = new System.Drawing.Size(420, 84);
            this.grpCmsLog.Text = "CMS log";
            // 
            // btnCmsLogFile
            // 
            this.btnCmsLogFile.Location = new System.Drawing.Point(10, 20);
            this.btnCmsLogFile.Name = "btnCmsLogFile";
            this.btnCmsLogFile.Size = new System.Drawing.Size(96, 26);
            this.btnCmsLogFile.Text = "Log File...";
            // 
            // lblCmsLogFile
            // 
            this.lblCmsLogFile.Location = new System.Drawing.Point(112, 20);
            this.lblCmsLogFile.Name = "lblCmsLogFile";
            this.lblCmsLogFile.Size = new System.Drawing.Size(300, 26);
            this.lblCmsLogFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCmsLogSave
            // 
            this.chkCmsLogSave.Location = new System.Drawing.Point(10, 52);
            this.chkCmsLogSave.Name = "chkCmsLogSave";
            this.chkCmsLogSave.Size = new System.Drawing.Size(96, 26);
            this.chkCmsLogSave.Text = "Log";
            this.chkCmsLogSave.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkCmsLogSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkCmsLogSave.xOnText = "Logging";
            this.chkCmsLogSave.xOffText = "Log";
            this.chkCmsLogSave.xOnColor = System.Drawing.Color.LimeGreen;
            this.chkCmsLogSave.CheckedChanged += new System.EventHandler(this.chkCmsLogSave_CheckedChanged);
            // 
            // lblCmsLogWrites
            // 
            this.lblCmsLogWrites.Location = new System.Drawing.Point(112, 56);
            this.lblCmsLogWrites.Name = "lblCmsLogWrites";
            this.lblCmsLogWrites.Size = new System.Drawing.Size(200, 20);
            this.lblCmsLogWrites.Text = "Log Writes: 0";
            // 
            // lblPntCntAdmin
            // 
            this.lblPntCntAdmin.Location = new System.Drawing.Point(6, 10);
            this.lblPntCntAdmin.Name = "lblPntCnt";
            this.lblPntCntAdmin.Size = new System.Drawing.Size(110, 18);
            this.lblPntCntAdmin.Text = "Point Count:0";
            // 
            // labelSlotAdmin
            // 
            this.labelSlotAdmin.Location = new System.Drawing.Point(120, 10);
            this.labelSlotAdmin.Name = "labelSlot";
            this.labelSlotAdmin.Size = new System.Drawing.Size(34, 18);
            this.labelSlotAdmin.Text = "Slot";
            // 
            // numSlotAdmin
            // 
            this.numSlotAdmin.Location = new System.Drawing.Point(156, 8);
            this.numSlotAdmin.Name = "numSlot";
            this.numSlotAdmin.Size = new System.Drawing.Size(50, 20);
            this.numSlotAdmin.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // labelDescAdmin
            // 
            this.labelDescAdmin.Location = new System.Drawing.Point(214, 10);
            this.labelDescAdmin.Name = "labelDesc";
            this.labelDescAdmin.Size = new System.Drawing.Size(70, 18);
            this.labelDescAdmin.Text = "Description";
            // 
            // txtDescAdmin
            // 
            this.txtDescAdmin.Location = new System.Drawing.Point(286, 8);
            this.txtDescAdmin.Name = "txtDesc";
            this.txtDescAdmin.Size = new System.Drawing.Size(160, 20);
            // 
            // labelGainAdmin
            // 
            this.labelGainAdmin.Location = new System.Drawing.Point(454, 10);
            this.labelGainAdmin.Name = "labelGain";
            this.labelGainAdmin.Size = new System.Drawing.Size(34, 18);
            this.labelGainAdmin.Text = "Gain";
            // 
            // numGainAdmin
            // 
            this.numGainAdmin.Location = new System.Drawing.Point(490, 8);
            this.numGainAdmin.Name = "numGain";
            this.numGainAdmin.Size = new System.Drawing.Size(60, 20);
            this.numGainAdmin.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // cmbUOMAdmin
            // 
            this.cmbUOMAdmin.Location = new System.Drawing.Point(560, 8);
            this.cmbUOMAdmin.Name = "cmbUOM";
            this.cmbUOMAdmin.Size = new System.Drawing.Size(90, 21);
            this.cmbUOMAdmin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // chkEditEnabledAdmin
            // 
            this.chkEditEnabledAdmin.Location = new System.Drawing.Point(6, 36);
            this.chkEditEnabledAdmin.Name = "chkEditEnabled";
            this.chkEditEnabledAdmin.Size = new System.Drawing.Size(110, 26);
            this.chkEditEnabledAdmin.Text = "Edit Mode OFF";
            this.chkEditEnabledAdmin.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkEditEnabledAdmin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDeleteRowAdmin
            // 
            this.btnDeleteRowAdmin.Location = new System.Drawing.Point(122, 36);
            this.btnDeleteRowAdmin.Name = "btnDeleteRow";
            this.btnDeleteRowAdmin.Size = new System.Drawing.Size(90, 26);
            this.btnDeleteRowAdmin.Text = "Delete row";
            // 
            // btnResetDataAdmin
            // 
            this.btnResetDataAdmin.Location = new System.Drawing.Point(218, 36);
            this.btnResetDataAdmin.Name = "btnResetData";
            this.btnResetDataAdmin.Size = new System.Drawing.Size(70, 26);
            this.btnResetDataAdmin.Text = "Reset";
            // 
            // btnSaveToClipBoardAdmin
            // 
            this.btnSaveToClipBoardAdmin.Location = new System.Drawing.Point(294, 36);
            this.btnSaveToClipBoardAdmin.Name = "btnSaveToClipBoard";
            this.btnSaveToClipBoardAdmin.Size = new System.Drawing.Size(120, 26);
            this.btnSaveToClipBoardAdmin.Text = "Save to clipboard";
            // 
            // btnReadFromClipBoardAdmin
            // 
            this.btnReadFromClipBoardAdmin.Location = new System.Drawing.Point(420, 36);
            this.btnReadFromClipBoardAdmin.Name = "btnReadFromClipBoard";
            this.btnReadFromClipBoardAdmin.Size = new System.Drawing.Size(130, 26);
            this.btnReadFromClipBoardAdmin.Text = "Read from clipboard";
            // 
            // chkSaveToSensorAdmin
            // 
            this.chkSaveToSensorAdmin.Location = new System.Drawing.Point(556, 36);
            this.chkSaveToSensorAdmin.Name = "chkSaveToSensor";
            this.chkSaveToSensorAdmin.Size = new System.Drawing.Size(110, 26);
            this.chkSaveToSensorAdmin.Text = "Save To Sensor";
            this.chkSaveToSensorAdmin.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkSaveToSensorAdmin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvCalAdmin
            // 
            this.dgvCalAdmin.Location = new System.Drawing.Point(6, 68);
            this.dgvCalAdmin.Name = "dgvCal";
            this.dgvCalAdmin.Size = new System.Drawing.Size(330, 540);
            // 
            // chtDMScalAdmin
            // 
            this.chtDMScalAdmin.Location = new System.Drawing.Point(342, 68);
            this.chtDMScalAdmin.Name = "chtDMScal";
            this.chtDMScalAdmin.Size = new System.Drawing.Size(626, 540);
            this.chtDMScalAdmin.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea { Name = "ChartArea1" });
            this.chtDMScalAdmin.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series("Cal") { ChartArea = "ChartArea1", ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line });
            this.chtDMScalAdmin.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series("SNR") { ChartArea = "ChartArea1", ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line, YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary });
            this.chtDMScalAdmin.Legends.Add(new System.Windows.Forms.DataVisualization.Charting.Legend { Name = "Legend1" });
            // 
            // labelStage
            // 
            this.labelStage.Location = new System.Drawing.Point(6, 10);
            this.labelStage.Name = "labelStage";
            this.labelStage.Size = new System.Drawing.Size(40, 18);
            this.labelStage.Text = "Stage";
            // 
            // cmbStageCom
            // 
            this.cmbStageCom.Location = new System.Drawing.Point(48, 8);
            this.cmbStageCom.Name = "cmbStageCom";
            this.cmbStageCom.Size = new System.Drawing.Size(200, 21);
            this.cmbStageCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStageCom.INIvalue = SelleLin.INI.eINI.stage;
            // 
            // cmbStageType
            // 
            this.cmbStageType.Location = new System.Drawing.Point(254, 8);
            this.cmbStageType.Name = "cmbStageType";
            this.cmbStageType.Size = new System.Drawing.Size(100, 21);
            this.cmbStageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelDelay
            // 
            this.labelDelay.Location = new System.Drawing.Point(362, 10);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(60, 18);
            this.labelDelay.Text = "Settle (s)";
            // 
            // numDelay
            // 
            this.numDelay.Location = new System.Drawing.Point(424, 8);
            this.numDelay.Name = "numDelay";
            this.numDelay.Size = new System.Drawing.Size(50, 20);
            this.numDelay.DecimalPlaces = 1;
            this.numDelay.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            // 
            // cmbFmodels
            // 
            this.cmbFmodels.Location = new System.Drawing.Point(482, 8);
            this.cmbFmodels.Name = "cmbFmodels";
            this.cmbFmodels.Size = new System.Drawing.Size(200, 21);
            this.cmbFmodels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // cmbFcalSlots
            // 
            this.cmbFcalSlots.Location = new System.Drawing.Point(688, 8);
            this.cmbFcalSlots.Name = "cmbFcalSlots";
            this.cmbFcalSlots.Size = new System.Drawing.Size(130, 21);
            this.cmbFcalSlots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // chkDautoPeak
            // 
            this.chkDautoPeak.Location = new System.Drawing.Point(826, 8);
            this.chkDautoPeak.Name = "chkDautoPeak";
            this.chkDautoPeak.Size = new System.Drawing.Size(100, 22);
            this.chkDautoPeak.Text = "Auto peak";
            this.chkDautoPeak.Checked = true;
            // 
            // labelNearRange
            // 
            this.labelNearRange.Location = new System.Drawing.Point(6, 40);
            this.labelNearRange.Name = "labelNearRange";
            this.labelNearRange.Size = new System.Drawing.Size(80, 18);
            this.labelNearRange.Text = "Near range";
            // 
            // txtMaxRangeN
            // 
            this.txtMaxRangeN.Location = new System.Drawing.Point(88, 38);
            this.txtMaxRangeN.Name = "txtMaxRangeN";
            this.txtMaxRangeN.Size = new System.Drawing.Size(70, 20);
            this.txtMaxRangeN.Text = "50 mI";
            // 
            // labelPntN
            // 
            this.labelPntN.Location = new System.Drawing.Point(164, 40);
            this.labelPntN.Name = "labelPntN";
            this.labelPntN.Size = new System.Drawing.Size(44, 18);
            this.labelPntN.Text = "points";
            // 
            // numPntCntN
            // 
            this.numPntCntN.Location = new System.Drawing.Point(210, 38);
            this.numPntCntN.Name = "numPntCntN";
            this.numPntCntN.Size = new System.Drawing.Size(50, 20);
            this.numPntCntN.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numPntCntN.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // labelFarRange
            // 
            this.labelFarRange.Location = new System.Drawing.Point(270, 40);
            this.labelFarRange.Name = "labelFarRange";
            this.labelFarRange.Size = new System.Drawing.Size(70, 18);
            this.labelFarRange.Text = "Far range";
            // 
            // txtMaxRangeF
            // 
            this.txtMaxRangeF.Location = new System.Drawing.Point(342, 38);
            this.txtMaxRangeF.Name = "txtMaxRangeF";
            this.txtMaxRangeF.Size = new System.Drawing.Size(70, 20);
            this.txtMaxRangeF.Text = "0";
            // 
            // labelPntF
            // 
            this.labelPntF.Location = new System.Drawing.Point(418, 40);
            this.labelPntF.Name = "labelPntF";
            this.labelPntF.Size = new System.Drawing.Size(44, 18);
            this.labelPntF.Text = "points";
            // 
            // numPntCntF
            // 
            this.numPntCntF.Location = new System.Drawing.Point(464, 38);
            this.numPntCntF.Name = "numPntCntF";
            this.numPntCntF.Size = new System.Drawing.Size(50, 20);
            this.numPntCntF.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // btnFcalStart
            // 
            this.btnFcalStart.Location = new System.Drawing.Point(526, 34);
            this.btnFcalStart.Name = "btnFcalStart";
            this.btnFcalStart.Size = new System.Drawing.Size(110, 26);
            this.btnFcalStart.Text = "Start";
            // 
            // lblPntCntFcal
            // 
            this.lblPntCntFcal.Location = new System.Drawing.Point(6, 70);
            this.lblPntCntFcal.Name = "lblPntCnt";
            this.lblPntCntFcal.Size = new System.Drawing.Size(110, 18);
            this.lblPntCntFcal.Text = "Point Count:0";
            // 
            // labelSlotFcal
            // 
            this.labelSlotFcal.Location = new System.Drawing.Point(120, 70);
            this.labelSlotFcal.Name = "labelSlot";
            this.labelSlotFcal.Size = new System.Drawing.Size(34, 18);
            this.labelSlotFcal.Text = "Slot";
            // 
            // numSlotFcal
            // 
            this.numSlotFcal.Location = new System.Drawing.Point(156, 68);
            this.numSlotFcal.Name = "numSlot";
            this.numSlotFcal.Size = new System.Drawing.Size(50, 20);
            this.numSlotFcal.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // labelDescFcal
            // 
            this.labelDescFcal.Location = new System.Drawing.Point(214, 70);
            this.labelDescFcal.Name = "labelDesc";
            this.labelDescFcal.Size = new System.Drawing.Size(70, 18);
            this.labelDescFcal.Text = "Description";
            // 
            // txtDescFcal
            // 
            this.txtDescFcal.Location = new System.Drawing.Point(286, 68);
            this.txtDescFcal.Name = "txtDesc";
            this.txtDescFcal.Size = new System.Drawing.Size(160, 20);
            // 
            // labelGainFcal
            // 
            this.labelGainFcal.Location = new System.Drawing.Point(454, 70);
            this.labelGainFcal.Name = "labelGain";
            this.labelGainFcal.Size = new System.Drawing.Size(34, 18);
            this.labelGainFcal.Text = "Gain";
            // 
            // numGainFcal
            // 
            this.numGainFcal.Location = new System.Drawing.Point(490, 68);
            this.numGainFcal.Name = "numGain";
            this.numGainFcal.Size = new System.Drawing.Size(60, 20);
            this.numGainFcal.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // btnSaveToClipBoardFcal
            // 
            this.btnSaveToClipBoardFcal.Location = new System.Drawing.Point(560, 64);
            this.btnSaveToClipBoardFcal.Name = "btnSaveToClipBoard";
            this.btnSaveToClipBoardFcal.Size = new System.Drawing.Size(120, 26);
            this.btnSaveToClipBoardFcal.Text = "Save to clipboard";
            // 
            // chkSaveToSensorFcal
            // 
            this.chkSaveToSensorFcal.Location = new System.Drawing.Point(686, 64);
            this.chkSaveToSensorFcal.Name = "chkSaveToSensor";
            this.chkSaveToSensorFcal.Size = new System.Drawing.Size(110, 26);
            this.chkSaveToSensorFcal.Text = "Save To Sensor";
            this.chkSaveToSensorFcal.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkSaveToSensorFcal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvCalFcal
            // 
            this.dgvCalFcal.Location = new System.Drawing.Point(6, 96);
            this.dgvCalFcal.Name = "dgvCal";
            this.dgvCalFcal.Size = new System.Drawing.Size(330, 512);
            // 
            // chtDMScalFcal
            // 
            this.chtDMScalFcal.Location = new System.Drawing.Point(342, 96);
            this.chtDMScalFcal.Name = "chtDMScal";
            this.chtDMScalFcal.Size = new System.Drawing.Size(626, 300);
            this.chtDMScalFcal.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea { Name = "ChartArea1" });
            this.chtDMScalFcal.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series("Cal") { ChartArea = "ChartArea1", ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line });
            this.chtDMScalFcal.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series("SNR") { ChartArea = "ChartArea1", ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line, YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary });
            this.chtDMScalFcal.Legends.Add(new System.Windows.Forms.DataVisualization.Charting.Legend { Name = "Legend1" });
            // 
            // labelConf
            // 
            this.labelConf.Location = new System.Drawing.Point(342, 404);
            this.labelConf.Name = "labelConf";
            this.labelConf.Size = new System.Drawing.Size(110, 18);
            this.labelConf.Text = "Confirm error +-";
            // 
            // txtConfMinMax
            // 
            this.txtConfMinMax.Location = new System.Drawing.Point(454, 402);
            this.txtConfMinMax.Name = "txtConfMinMax";
            this.txtConfMinMax.Size = new System.Drawing.Size(70, 20);
            this.txtConfMinMax.Text = "1 mI";
            // 
            // chtConfirm
            // 
            this.chtConfirm.Location = new System.Drawing.Point(342, 428);
            this.chtConfirm.Name = "chtConfirm";
            this.chtConfirm.Size = new System.Drawing.Size(626, 180);
            this.chtConfirm.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea { Name = "ChartArea1" });
            this.chtConfirm.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series("Confirm") { ChartArea = "ChartArea1", ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point });
            // 
            // labelFWport
            // 
            this.labelFWport.Location = new System.Drawing.Point(6, 10);
            this.labelFWport.Name = "labelFWport";
            this.labelFWport.Size = new System.Drawing.Size(60, 18);
            this.labelFWport.Text = "Port";
            // 
            // cmbFWComPort
            // 
            this.cmbFWComPort.Location = new System.Drawing.Point(70, 8);
            this.cmbFWComPort.Name = "cmbFWComPort";
            this.cmbFWComPort.Size = new System.Drawing.Size(240, 21);
            this.cmbFWComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFWComPort.INIvalue = SelleLin.INI.eINI.FWupdate;
            // 
            // labelFWsensor
            // 
            this.labelFWsensor.Location = new System.Drawing.Point(6, 38);
            this.labelFWsensor.Name = "labelFWsensor";
            this.labelFWsensor.Size = new System.Drawing.Size(60, 18);
            this.labelFWsensor.Text = "Sensor";
            // 
            // cmbFWsensorType
            // 
            this.cmbFWsensorType.Location = new System.Drawing.Point(70, 36);
            this.cmbFWsensorType.Name = "cmbFWsensorType";
            this.cmbFWsensorType.Size = new System.Drawing.Size(120, 21);
            this.cmbFWsensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFWsensorType.Items.AddRange(new object[] { "DMSv2", "DMSv3", "BT module", "D_X" });
            // 
            // labelFWversion
            // 
            this.labelFWversion.Location = new System.Drawing.Point(6, 66);
            this.labelFWversion.Name = "labelFWversion";
            this.labelFWversion.Size = new System.Drawing.Size(60, 18);
            this.labelFWversion.Text = "Version";
            // 
            // cmbFWversion
            // 
            this.cmbFWversion.Location = new System.Drawing.Point(70, 64);
            this.cmbFWversion.Name = "cmbFWversion";
            this.cmbFWversion.Size = new System.Drawing.Size(120, 21);
            this.cmbFWversion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(200, 64);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(300, 20);
            // 
            // btnFWfile
            // 
            this.btnFWfile.Location = new System.Drawing.Point(506, 62);
            this.btnFWfile.Name = "btnFWfile";
            this.btnFWfile.Size = new System.Drawing.Size(90, 24);
            this.btnFWfile.Text = "Hex File...";
            this.btnFWfile.FileType = SelleLin.ButtonFileBrowse.E_FileType.hex;
            // 
            // pnlFWconfig
            // 
            this.pnlFWconfig.Location = new System.Drawing.Point(6, 92);
            this.pnlFWconfig.Name = "pnlFWconfig";
            this.pnlFWconfig.Size = new System.Drawing.Size(500, 30);
            // 
            // labelFWserial
            // 
            this.labelFWserial.Location = new System.Drawing.Point(0, 6);
            this.labelFWserial.Name = "labelFWserial";
            this.labelFWserial.Size = new System.Drawing.Size(60, 18);
            this.labelFWserial.Text = "Serial";
            // 
            // txtFWserial
            // 
            this.txtFWserial.Location = new System.Drawing.Point(64, 4);
            this.txtFWserial.Name = "txtFWserial";
            this.txtFWserial.Size = new System.Drawing.Size(80, 20);
            // 
            // labelFWmodel
            // 
            this.labelFWmodel.Location = new System.Drawing.Point(160, 6);
            this.labelFWmodel.Name = "labelFWmodel";
            this.labelFWmodel.Size = new System.Drawing.Size(50, 18);
            this.labelFWmodel.Text = "Model";
            // 
            // cmbFWcableType
            // 
            this.cmbFWcableType.Location = new System.Drawing.Point(214, 4);
            this.cmbFWcableType.Name = "cmbFWcableType";
            this.cmbFWcableType.Size = new System.Drawing.Size(60, 21);
            this.cmbFWcableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFWcableType.Items.AddRange(new object[] { "D", "RC" });
            this.cmbFWcableType.SelectedIndex = 0;
            // 
            // btnFWupdate
            // 
            this.btnFWupdate.Location = new System.Drawing.Point(6, 128);
            this.btnFWupdate.Name = "btnFWupdate";
            this.btnFWupdate.Size = new System.Drawing.Size(120, 28);
            this.btnFWupdate.Text = "Update";
            // 
            // btnFWconfig
            // 
            this.btnFWconfig.Location = new System.Drawing.Point(132, 128);
            this.btnFWconfig.Name = "btnFWconfig";
            this.btnFWconfig.Size = new System.Drawing.Size(120, 28);
            this.btnFWconfig.Text = "Update only";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new System.Drawing.Point(6, 162);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(590, 440);
            this.txtStatus.Multiline = true;
            this.txtStatus.ReadOnly = true;
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // cmbTerminal
            // 
            this.cmbTerminal.Location = new System.Drawing.Point(6, 8);
            this.cmbTerminal.Name = "cmbTerminal";
            this.cmbTerminal.Size = new System.Drawing.Size(240, 21);
            this.cmbTerminal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTerminal.INIvalue = SelleLin.INI.eINI.terminal;
            // 
            // cmbTerminalBPS
            // 
            this.cmbTerminalBPS.Location = new System.Drawing.Point(252, 8);
            this.cmbTerminalBPS.Name = "cmbTerminalBPS";
            this.cmbTerminalBPS.Size = new System.Drawing.Size(90, 21);
            this.cmbTerminalBPS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTerminalBPS.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "62500", "115200", "250000", "1000000" });
            this.cmbTerminalBPS.SelectedIndex = 1;
            // 
            // cmbEOL
            // 
            this.cmbEOL.Location = new System.Drawing.Point(348, 8);
            this.cmbEOL.Name = "cmbEOL";
            this.cmbEOL.Size = new System.Drawing.Size(70, 21);
            this.cmbEOL.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // btnTerminal
            // 
            this.btnTerminal.Location = new System.Drawing.Point(424, 6);
            this.btnTerminal.Name = "btnTerminal";
            this.btnTerminal.Size = new System.Drawing.Size(90, 26);
            this.btnTerminal.Text = "Open";
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(520, 6);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(70, 26);
            this.btnClear.Text = "Clear";
            // 
            // btnClipboard
            // 
            this.btnClipboard.Location = new System.Drawing.Point(596, 6);
            this.btnClipboard.Name = "btnClipboard";
            this.btnClipboard.Size = new System.Drawing.Size(90, 26);
            this.btnClipboard.Text = "Clipboard";
            // 
            // txtTerminal
            // 
            this.txtTerminal.Location = new System.Drawing.Point(6, 38);
            this.txtTerminal.Name = "txtTerminal";
            this.txtTerminal.Size = new System.Drawing.Size(580, 570);
            this.txtTerminal.Multiline = true;
            this.txtTerminal.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTerminal.BackColor = System.Drawing.Color.LightGray;
            // 
            // labelSendByte
            // 
            this.labelSendByte.Location = new System.Drawing.Point(596, 42);
            this.labelSendByte.Name = "labelSendByte";
            this.labelSendByte.Size = new System.Drawing.Size(60, 18);
            this.labelSendByte.Text = "Byte";
            // 
            // txtSendByte
            // 
            this.txtSendByte.Location = new System.Drawing.Point(660, 40);
            this.txtSendByte.Name = "txtSendByte";
            this.txtSendByte.Size = new System.Drawing.Size(50, 20);
            // 
            // btnSendByte
            // 
            this.btnSendByte.Location = new System.Drawing.Point(716, 38);
            this.btnSendByte.Name = "btnSendByte";
            this.btnSendByte.Size = new System.Drawing.Size(90, 24);
            this.btnSendByte.Text = "Send byte";
            // 
            // chkSendEOL
            // 
            this.chkSendEOL.Location = new System.Drawing.Point(812, 40);
            this.chkSendEOL.Name = "chkSendEOL";
            this.chkSendEOL.Size = new System.Drawing.Size(140, 22);
            this.chkSendEOL.Text = "Paste with EOL";
            this.chkSendEOL.Checked = true;
            // 
            // txtPaste1
            // 
            this.txtPaste1.Location = new System.Drawing.Point(596, 72);
            this.txtPaste1.Name = "txtPaste1";
            this.txtPaste1.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste1
            // 
            this.btnPaste1.Location = new System.Drawing.Point(862, 70);
            this.btnPaste1.Name = "btnPaste1";
            this.btnPaste1.Size = new System.Drawing.Size(90, 24);
            this.btnPaste1.Text = "Send";
            // 
            // txtPaste2
            // 
            this.txtPaste2.Location = new System.Drawing.Point(596, 100);
            this.txtPaste2.Name = "txtPaste2";
            this.txtPaste2.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste2
            // 
            this.btnPaste2.Location = new System.Drawing.Point(862, 98);
            this.btnPaste2.Name = "btnPaste2";
            this.btnPaste2.Size = new System.Drawing.Size(90, 24);
            this.btnPaste2.Text = "Send";
            // 
            // txtPaste3
            // 
            this.txtPaste3.Location = new System.Drawing.Point(596, 128);
            this.txtPaste3.Name = "txtPaste3";
            this.txtPaste3.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste3
            // 
            this.btnPaste3.Location = new System.Drawing.Point(862, 126);
            this.btnPaste3.Name = "btnPaste3";
            this.btnPaste3.Size = new System.Drawing.Size(90, 24);
            this.btnPaste3.Text = "Send";
            // 
            // txtPaste4
            // 
            this.txtPaste4.Location = new System.Drawing.Point(596, 156);
            this.txtPaste4.Name = "txtPaste4";
            this.txtPaste4.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste4
            // 
            this.btnPaste4.Location = new System.Drawing.Point(862, 154);
            this.btnPaste4.Name = "btnPaste4";
            this.btnPaste4.Size = new System.Drawing.Size(90, 24);
            this.btnPaste4.Text = "Send";
            // 
            // txtPaste5
            // 
            this.txtPaste5.Location = new System.Drawing.Point(596, 184);
            this.txtPaste5.Name = "txtPaste5";
            this.txtPaste5.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste5
            // 
            this.btnPaste5.Location = new System.Drawing.Point(862, 182);
            this.btnPaste5.Name = "btnPaste5";
            this.btnPaste5.Size = new System.Drawing.Size(90, 24);
            this.btnPaste5.Text = "Send";
            // 
            // txtPaste6
            // 
            this.txtPaste6.Location = new System.Drawing.Point(596, 212);
            this.txtPaste6.Name = "txtPaste6";
            this.txtPaste6.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste6
            // 
            this.btnPaste6.Location = new System.Drawing.Point(862, 210);
            this.btnPaste6.Name = "btnPaste6";
            this.btnPaste6.Size = new System.Drawing.Size(90, 24);
            this.btnPaste6.Text = "Send";
            // 
            // txtPaste7
            // 
            this.txtPaste7.Location = new System.Drawing.Point(596, 240);
            this.txtPaste7.Name = "txtPaste7";
            this.txtPaste7.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste7
            // 
            this.btnPaste7.Location = new System.Drawing.Point(862, 238);
            this.btnPaste7.Name = "btnPaste7";
            this.btnPaste7.Size = new System.Drawing.Size(90, 24);
            this.btnPaste7.Text = "Send";
            // 
            // txtPaste8
            // 
            this.txtPaste8.Location = new System.Drawing.Point(596, 268);
            this.txtPaste8.Name = "txtPaste8";
            this.txtPaste8.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste8
            // 
            this.btnPaste8.Location = new System.Drawing.Point(862, 266);
            this.btnPaste8.Name = "btnPaste8";
            this.btnPaste8.Size = new System.Drawing.Size(90, 24);
            this.btnPaste8.Text = "Send";
            // 
            // txtPaste9
            // 
            this.txtPaste9.Location = new System.Drawing.Point(596, 296);
            this.txtPaste9.Name = "txtPaste9";
            this.txtPaste9.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste9
            // 
            this.btnPaste9.Location = new System.Drawing.Point(862, 294);
            this.btnPaste9.Name = "btnPaste9";
            this.btnPaste9.Size = new System.Drawing.Size(90, 24);
            this.btnPaste9.Text = "Send";
            // 
            // txtPaste10
            // 
            this.txtPaste10.Location = new System.Drawing.Point(596, 324);
            this.txtPaste10.Name = "txtPaste10";
            this.txtPaste10.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste10
            // 
            this.btnPaste10.Location = new System.Drawing.Point(862, 322);
            this.btnPaste10.Name = "btnPaste10";
            this.btnPaste10.Size = new System.Drawing.Size(90, 24);
            this.btnPaste10.Text = "Send";
            // 
            // txtPaste11
            // 
            this.txtPaste11.Location = new System.Drawing.Point(596, 352);
            this.txtPaste11.Name = "txtPaste11";
            this.txtPaste11.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste11
            // 
            this.btnPaste11.Location = new System.Drawing.Point(862, 350);
            this.btnPaste11.Name = "btnPaste11";
            this.btnPaste11.Size = new System.Drawing.Size(90, 24);
            this.btnPaste11.Text = "Send";
            // 
            // txtPaste12
            // 
            this.txtPaste12.Location = new System.Drawing.Point(596, 380);
            this.txtPaste12.Name = "txtPaste12";
            this.txtPaste12.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste12
            // 
            this.btnPaste12.Location = new System.Drawing.Point(862, 378);
            this.btnPaste12.Name = "btnPaste12";
            this.btnPaste12.Size = new System.Drawing.Size(90, 24);
            this.btnPaste12.Text = "Send";
            // 
            // txtPaste13
            // 
            this.txtPaste13.Location = new System.Drawing.Point(596, 408);
            this.txtPaste13.Name = "txtPaste13";
            this.txtPaste13.Size = new System.Drawing.Size(260, 20);
            // 
            // btnPaste13
            // 
            this.btnPaste13.Location = new System.Drawing.Point(862, 406);
            this.btnPaste13.Name = "btnPaste13";
            this.btnPaste13.Size = new System.Drawing.Size(90, 24);
            this.btnPaste13.Text = "Send";
            // 
            // labelCustomerCom
            // 
            this.labelCustomerCom.Location = new System.Drawing.Point(6, 10);
            this.labelCustomerCom.Name = "labelCustomerCom";
            this.labelCustomerCom.Size = new System.Drawing.Size(40, 18);
            this.labelCustomerCom.Text = "Port";
            // 
            // cmbCustomerCom
            // 
            this.cmbCustomerCom.Location = new System.Drawing.Point(50, 8);
            this.cmbCustomerCom.Name = "cmbCustomerCom";
            this.cmbCustomerCom.Size = new System.Drawing.Size(240, 21);
            this.cmbCustomerCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // grpGrace
            // 
            this.grpGrace.Location = new System.Drawing.Point(6, 40);
            this.grpGrace.Name = "grpGrace";
            this.grpGrace.Size = new System.Drawing.Size(300, 330);
            this.grpGrace.Text = "Grace";
            // 
            // chkFW2_615
            // 
            this.chkFW2_615.Location = new System.Drawing.Point(12, 22);
            this.chkFW2_615.Name = "chkFW2_615";
            this.chkFW2_615.Size = new System.Drawing.Size(200, 22);
            this.chkFW2_615.Text = "Firmware 2.615";
            this.chkFW2_615.AutoCheck = false;
            // 
            // chk39C
            // 
            this.chk39C.Location = new System.Drawing.Point(12, 46);
            this.chk39C.Name = "chk39C";
            this.chk39C.Size = new System.Drawing.Size(200, 22);
            this.chk39C.Text = "Temperature 39 C";
            this.chk39C.AutoCheck = false;
            // 
            // chkAVG128
            // 
            this.chkAVG128.Location = new System.Drawing.Point(12, 70);
            this.chkAVG128.Name = "chkAVG128";
            this.chkAVG128.Size = new System.Drawing.Size(200, 22);
            this.chkAVG128.Text = "Averaging 128";
            this.chkAVG128.AutoCheck = false;
            // 
            // chkAVG4096
            // 
            this.chkAVG4096.Location = new System.Drawing.Point(12, 94);
            this.chkAVG4096.Name = "chkAVG4096";
            this.chkAVG4096.Size = new System.Drawing.Size(200, 22);
            this.chkAVG4096.Text = "Averaging 4096";
            this.chkAVG4096.AutoCheck = false;
            // 
            // chkBinaryOFF
            // 
            this.chkBinaryOFF.Location = new System.Drawing.Point(12, 118);
            this.chkBinaryOFF.Name = "chkBinaryOFF";
            this.chkBinaryOFF.Size = new System.Drawing.Size(200, 22);
            this.chkBinaryOFF.Text = "Binary off";
            this.chkBinaryOFF.AutoCheck = false;
            // 
            // chkBPS19200
            // 
            this.chkBPS19200.Location = new System.Drawing.Point(12, 142);
            this.chkBPS19200.Name = "chkBPS19200";
            this.chkBPS19200.Size = new System.Drawing.Size(200, 22);
            this.chkBPS19200.Text = "19200 bps";
            this.chkBPS19200.AutoCheck = false;
            // 
            // chkBPS9600
            // 
            this.chkBPS9600.Location = new System.Drawing.Point(12, 166);
            this.chkBPS9600.Name = "chkBPS9600";
            this.chkBPS9600.Size = new System.Drawing.Size(200, 22);
            this.chkBPS9600.Text = "9600 bps";
            this.chkBPS9600.AutoCheck = false;
            // 
            // chkRSforce
            // 
            this.chkRSforce.Location = new System.Drawing.Point(12, 190);
            this.chkRSforce.Name = "chkRSforce";
            this.chkRSforce.Size = new System.Drawing.Size(200, 22);
            this.chkRSforce.Text = "RS force";
            this.chkRSforce.AutoCheck = false;
            // 
            // chkTSOff
            // 
            this.chkTSOff.Location = new System.Drawing.Point(12, 214);
            this.chkTSOff.Name = "chkTSOff";
            this.chkTSOff.Size = new System.Drawing.Size(200, 22);
            this.chkTSOff.Text = "Time stamp off";
            this.chkTSOff.AutoCheck = false;
            // 
            // chkGain100
            // 
            this.chkGain100.Location = new System.Drawing.Point(12, 238);
            this.chkGain100.Name = "chkGain100";
            this.chkGain100.Size = new System.Drawing.Size(200, 22);
            this.chkGain100.Text = "Gain 100";
            this.chkGain100.AutoCheck = false;
            // 
            // btnGraceStatic
            // 
            this.btnGraceStatic.Location = new System.Drawing.Point(12, 270);
            this.btnGraceStatic.Name = "btnGraceStatic";
            this.btnGraceStatic.Size = new System.Drawing.Size(130, 28);
            this.btnGraceStatic.Text = "Grace static";
            // 
            // btnGraceDynamic
            // 
            this.btnGraceDynamic.Location = new System.Drawing.Point(150, 270);
            this.btnGraceDynamic.Name = "btnGraceDynamic";
            this.btnGraceDynamic.Size = new System.Drawing.Size(130, 28);
            this.btnGraceDynamic.Text = "Grace dynamic";
            // 
            // grpZalveLin
            // 
            this.grpZalveLin.Location = new System.Drawing.Point(316, 40);
            this.grpZalveLin.Name = "grpZalveLin";
            this.grpZalveLin.Size = new System.Drawing.Size(300, 330);
            this.grpZalveLin.Text = "ZalveLin";
            // 
            // chkPgFW2_665
            // 
            this.chkPgFW2_665.Location = new System.Drawing.Point(12, 22);
            this.chkPgFW2_665.Name = "chkPgFW2_665";
            this.chkPgFW2_665.Size = new System.Drawing.Size(200, 22);
            this.chkPgFW2_665.Text = "Firmware 2.665";
            this.chkPgFW2_665.AutoCheck = false;
            // 
            // chkPg6250
            // 
            this.chkPg6250.Location = new System.Drawing.Point(12, 46);
            this.chkPg6250.Name = "chkPg6250";
            this.chkPg6250.Size = new System.Drawing.Size(200, 22);
            this.chkPg6250.Text = "62500 bps";
            this.chkPg6250.AutoCheck = false;
            // 
            // chkPgTemp40C
            // 
            this.chkPgTemp40C.Location = new System.Drawing.Point(12, 70);
            this.chkPgTemp40C.Name = "chkPgTemp40C";
            this.chkPgTemp40C.Size = new System.Drawing.Size(200, 22);
            this.chkPgTemp40C.Text = "Temperature 40 C";
            this.chkPgTemp40C.AutoCheck = false;
            // 
            // chkPgAvg4096
            // 
            this.chkPgAvg4096.Location = new System.Drawing.Point(12, 94);
            this.chkPgAvg4096.Name = "chkPgAvg4096";
            this.chkPgAvg4096.Size = new System.Drawing.Size(200, 22);
            this.chkPgAvg4096.Text = "Averaging 4096";
            this.chkPgAvg4096.AutoCheck = false;
            // 
            // chkPgBinOff
            // 
            this.chkPgBinOff.Location = new System.Drawing.Point(12, 118);
            this.chkPgBinOff.Name = "chkPgBinOff";
            this.chkPgBinOff.Size = new System.Drawing.Size(200, 22);
            this.chkPgBinOff.Text = "Binary off";
            this.chkPgBinOff.AutoCheck = false;
            // 
            // chkPgRSforce
            // 
            this.chkPgRSforce.Location = new System.Drawing.Point(12, 142);
            this.chkPgRSforce.Name = "chkPgRSforce";
            this.chkPgRSforce.Size = new System.Drawing.Size(200, 22);
            this.chkPgRSforce.Text = "RS force";
            this.chkPgRSforce.AutoCheck = false;
            // 
            // chkPgTSoff
            // 
            this.chkPgTSoff.Location = new System.Drawing.Point(12, 166);
            this.chkPgTSoff.Name = "chkPgTSoff";
            this.chkPgTSoff.Size = new System.Drawing.Size(200, 22);
            this.chkPgTSoff.Text = "Time stamp off";
            this.chkPgTSoff.AutoCheck = false;
            // 
            // chkPgGain100
            // 
            this.chkPgGain100.Location = new System.Drawing.Point(12, 190);
            this.chkPgGain100.Name = "chkPgGain100";
            this.chkPgGain100.Size = new System.Drawing.Size(200, 22);
            this.chkPgGain100.Text = "Gain 100";
            this.chkPgGain100.AutoCheck = false;
            // 
            // chkPgSetPeak
            // 
            this.chkPgSetPeak.Location = new System.Drawing.Point(12, 214);
            this.chkPgSetPeak.Name = "chkPgSetPeak";
            this.chkPgSetPeak.Size = new System.Drawing.Size(200, 22);
            this.chkPgSetPeak.Text = "Set peak";
            this.chkPgSetPeak.AutoCheck = false;
            // 
            // btnZalveLin
            // 
            this.btnZalveLin.Location = new System.Drawing.Point(12, 270);
            this.btnZalveLin.Name = "btnZalveLin";
            this.btnZalveLin.Size = new System.Drawing.Size(130, 28);
            this.btnZalveLin.Text = "ZalveLin";
            // 
            // chartAreaData
            // 
            chartAreaData.Name = "ChartArea1";
            seriesData.ChartArea = "ChartArea1";
            seriesData.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesData.Name = "Data";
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
            this.Shown += new System.EventHandler(this.Form_Main_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numLogDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTempSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlotAdmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGainAdmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalAdmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtDMScalAdmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPntCntN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPntCntF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlotFcal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGainFcal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalFcal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtDMScalFcal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtConfirm)).EndInit();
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
        private SelleLin.ComboSync1 cmbTerminal;
        private System.Windows.Forms.ComboBox cmbTerminalBPS;
        private System.Windows.Forms.ComboBox cmbEOL;
        private System.Windows.Forms.Button btnTerminal;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnClipboard;
        private System.Windows.Forms.TextBox txtTerminal;
        private System.Windows.Forms.Label labelSendByte;
        private System.Windows.Forms.TextBox txtSendByte;
        private System.Windows.Forms.Button btnSendByte;
        private System.Windows.Forms.CheckBox chkSendEOL;
        private System.Windows.Forms.TextBox txtPaste1;
        private System.Windows.Forms.Button btnPaste1;
        private System.Windows.Forms.TextBox txtPaste2;
        private System.Windows.Forms.Button btnPaste2;
        private System.Windows.Forms.TextBox txtPaste3;
        private System.Windows.Forms.Button btnPaste3;
        private System.Windows.Forms.TextBox txtPaste4;
        private System.Windows.Forms.Button btnPaste4;
        private System.Windows.Forms.TextBox txtPaste5;
        private System.Windows.Forms.Button btnPaste5;
        private System.Windows.Forms.TextBox txtPaste6;
        private System.Windows.Forms.Button btnPaste6;
        private System.Windows.Forms.TextBox txtPaste7;
        private System.Windows.Forms.Button btnPaste7;
        private System.Windows.Forms.TextBox txtPaste8;
        private System.Windows.Forms.Button btnPaste8;
        private System.Windows.Forms.TextBox txtPaste9;
        private System.Windows.Forms.Button btnPaste9;
        private System.Windows.Forms.TextBox txtPaste10;
        private System.Windows.Forms.Button btnPaste10;
        private System.Windows.Forms.TextBox txtPaste11;
        private System.Windows.Forms.Button btnPaste11;
        private System.Windows.Forms.TextBox txtPaste12;
        private System.Windows.Forms.Button btnPaste12;
        private System.Windows.Forms.TextBox txtPaste13;
        private System.Windows.Forms.Button btnPaste13;
        private System.Windows.Forms.Label labelCustomerCom;
        private SelleLin.ComboSync1 cmbCustomerCom;
        private System.Windows.Forms.GroupBox grpGrace;
        private System.Windows.Forms.CheckBox chkFW2_615;
        private System.Windows.Forms.CheckBox chk39C;
        private System.Windows.Forms.CheckBox chkAVG128;
        private System.Windows.Forms.CheckBox chkAVG4096;
        private System.Windows.Forms.CheckBox chkBinaryOFF;
        private System.Windows.Forms.CheckBox chkBPS19200;
        private System.Windows.Forms.CheckBox chkBPS9600;
        private System.Windows.Forms.CheckBox chkRSforce;
        private System.Windows.Forms.CheckBox chkTSOff;
        private System.Windows.Forms.CheckBox chkGain100;
        private System.Windows.Forms.Button btnGraceStatic;
        private System.Windows.Forms.Button btnGraceDynamic;
        private System.Windows.Forms.GroupBox grpZalveLin;
        private System.Windows.Forms.CheckBox chkPgFW2_665;
        private System.Windows.Forms.CheckBox chkPg6250;
        private System.Windows.Forms.CheckBox chkPgTemp40C;
        private System.Windows.Forms.CheckBox chkPgAvg4096;
        private System.Windows.Forms.CheckBox chkPgBinOff;
        private System.Windows.Forms.CheckBox chkPgRSforce;
        private System.Windows.Forms.CheckBox chkPgTSoff;
        private System.Windows.Forms.CheckBox chkPgGain100;
        private System.Windows.Forms.CheckBox chkPgSetPeak;
        private System.Windows.Forms.Button btnZalveLin;
        private System.Windows.Forms.Label labelFWport;
        private SelleLin.ComboSync1 cmbFWComPort;
        private System.Windows.Forms.Label labelFWsensor;
        private System.Windows.Forms.ComboBox cmbFWsensorType;
        private System.Windows.Forms.Label labelFWversion;
        private System.Windows.Forms.ComboBox cmbFWversion;
        private System.Windows.Forms.TextBox txtFileName;
        private SelleLin.ButtonFileBrowse btnFWfile;
        private System.Windows.Forms.Panel pnlFWconfig;
        private System.Windows.Forms.Label labelFWserial;
        private System.Windows.Forms.TextBox txtFWserial;
        private System.Windows.Forms.Label labelFWmodel;
        private System.Windows.Forms.ComboBox cmbFWcableType;
        private System.Windows.Forms.Button btnFWupdate;
        private System.Windows.Forms.Button btnFWconfig;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Label lblPntCntAdmin;
        private System.Windows.Forms.Label labelSlotAdmin;
        private System.Windows.Forms.NumericUpDown numSlotAdmin;
        private System.Windows.Forms.Label labelDescAdmin;
        private System.Windows.Forms.TextBox txtDescAdmin;
        private System.Windows.Forms.Label labelGainAdmin;
        private System.Windows.Forms.NumericUpDown numGainAdmin;
        private System.Windows.Forms.ComboBox cmbUOMAdmin;
        private System.Windows.Forms.CheckBox chkEditEnabledAdmin;
        private System.Windows.Forms.Button btnDeleteRowAdmin;
        private System.Windows.Forms.Button btnResetDataAdmin;
        private System.Windows.Forms.Button btnSaveToClipBoardAdmin;
        private System.Windows.Forms.Button btnReadFromClipBoardAdmin;
        private System.Windows.Forms.CheckBox chkSaveToSensorAdmin;
        private System.Windows.Forms.DataGridView dgvCalAdmin;
        private SelleLin.ChartSync1 chtDMScalAdmin;
        private System.Windows.Forms.Label labelStage;
        private SelleLin.ComboSync1 cmbStageCom;
        private System.Windows.Forms.ComboBox cmbStageType;
        private System.Windows.Forms.Label labelDelay;
        private System.Windows.Forms.NumericUpDown numDelay;
        private System.Windows.Forms.ComboBox cmbFmodels;
        private System.Windows.Forms.ComboBox cmbFcalSlots;
        private System.Windows.Forms.CheckBox chkDautoPeak;
        private System.Windows.Forms.Label labelNearRange;
        private System.Windows.Forms.TextBox txtMaxRangeN;
        private System.Windows.Forms.Label labelPntN;
        private System.Windows.Forms.NumericUpDown numPntCntN;
        private System.Windows.Forms.Label labelFarRange;
        private System.Windows.Forms.TextBox txtMaxRangeF;
        private System.Windows.Forms.Label labelPntF;
        private System.Windows.Forms.NumericUpDown numPntCntF;
        private System.Windows.Forms.Button btnFcalStart;
        private System.Windows.Forms.Label lblPntCntFcal;
        private System.Windows.Forms.Label labelSlotFcal;
        private System.Windows.Forms.NumericUpDown numSlotFcal;
        private System.Windows.Forms.Label labelDescFcal;
        private System.Windows.Forms.TextBox txtDescFcal;
        private System.Windows.Forms.Label labelGainFcal;
        private System.Windows.Forms.NumericUpDown numGainFcal;
        private System.Windows.Forms.Button btnSaveToClipBoardFcal;
        private System.Windows.Forms.CheckBox chkSaveToSensorFcal;
        private System.Windows.Forms.DataGridView dgvCalFcal;
        private SelleLin.ChartSync1 chtDMScalFcal;
        private System.Windows.Forms.Label labelConf;
        private System.Windows.Forms.TextBox txtConfMinMax;
        private SelleLin.ChartSync1 chtConfirm;
        private System.Windows.Forms.Label labelBTmode;
        private System.Windows.Forms.ComboBox cmbBTmode;
        private System.Windows.Forms.Button btnScanBT;
        private System.Windows.Forms.Button btnRemovePairings;
        private System.Windows.Forms.Button btnBTsettings;
        private System.Windows.Forms.Button btnOpenDrive;
        private System.Windows.Forms.Label labelRow1;
        private System.Windows.Forms.ComboBox cmbRow1;
        private UserControls.ucCMS_V4 ucCms1;
        private System.Windows.Forms.Label labelRow2;
        private System.Windows.Forms.ComboBox cmbRow2;
        private UserControls.ucCMS_V4 ucCms2;
        private System.Windows.Forms.Label labelRow3;
        private System.Windows.Forms.ComboBox cmbRow3;
        private UserControls.ucCMS_V4 ucCms3;
        private System.Windows.Forms.Label labelRow4;
        private System.Windows.Forms.ComboBox cmbRow4;
        private UserControls.ucCMS_V4 ucCms4;
        private System.Windows.Forms.GroupBox grpCmsLog;
        private SelleLin.ButtonFileBrowse btnCmsLogFile;
        private System.Windows.Forms.Label lblCmsLogFile;
        private SelleLin.CheckBoxSync1 chkCmsLogSave;
        private System.Windows.Forms.Label lblCmsLogWrites;
        private System.Windows.Forms.GroupBox grpPorts;
        private System.Windows.Forms.CheckBox chkDMS1;
        private SelleLin.ComboSync1 cmbDMS1;
        private System.Windows.Forms.CheckBox chkDMS2;
        private SelleLin.ComboSync1 cmbDMS2;
        private System.Windows.Forms.CheckBox chkDMS3;
        private SelleLin.ComboSync1 cmbDMS3;
        private System.Windows.Forms.CheckBox chkDMS4;
        private SelleLin.ComboSync1 cmbDMS4;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.GroupBox grpRun;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnStream;
        private System.Windows.Forms.ComboBox cmbBPS;
        private System.Windows.Forms.Button btnSetBPS;
        private System.Windows.Forms.ComboBox cmbChannel;
        private System.Windows.Forms.ComboBox cmbUOM;
        private System.Windows.Forms.GroupBox grpLog;
        private SelleLin.ButtonFileBrowse btnLogFile;
        private System.Windows.Forms.Label lblLogFile;
        private SelleLin.CheckBoxSync1 chkLogSave;
        private System.Windows.Forms.Label lblLogDelay;
        private System.Windows.Forms.NumericUpDown numLogDelay;
        private System.Windows.Forms.CheckBox chkTimeStamp;
        private System.Windows.Forms.CheckBox chkFilterNoTarget;
        private System.Windows.Forms.Label lblLogWrites;
        private System.Windows.Forms.GroupBox grpSensor;
        private System.Windows.Forms.Label labelSerial;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label labelCMSid;
        private System.Windows.Forms.Label lblCMSid;
        private System.Windows.Forms.Label labelRow;
        private System.Windows.Forms.Label lblRow;
        private System.Windows.Forms.Label labelAvg;
        private System.Windows.Forms.ComboBox cmbAvg;
        private System.Windows.Forms.Label labelGain;
        private System.Windows.Forms.NumericUpDown numGain;
        private System.Windows.Forms.Label labelTempSet;
        private System.Windows.Forms.NumericUpDown numTempSet;
        private System.Windows.Forms.Label labelCal;
        private System.Windows.Forms.ComboBox cmbCal;
        private System.Windows.Forms.Label labelSignal;
        private System.Windows.Forms.Label lblSignal;
        private System.Windows.Forms.Label labelSNR100;
        private System.Windows.Forms.Label lblSNR100;
        private System.Windows.Forms.Label labelTemp;
        private System.Windows.Forms.Label lblTemp;
        private System.Windows.Forms.Label labelNear;
        private System.Windows.Forms.Label lblNear;
        private System.Windows.Forms.Label labelNearTare;
        private System.Windows.Forms.Label lblNearTare;
        private System.Windows.Forms.Label labelFar;
        private System.Windows.Forms.Label lblFar;
        private System.Windows.Forms.Label labelFarTare;
        private System.Windows.Forms.Label lblFarTare;
        private System.Windows.Forms.Label labelRefP;
        private System.Windows.Forms.Label lblRefP;
        private System.Windows.Forms.Label labelDpeak;
        private System.Windows.Forms.Label lblDpeak;
        private System.Windows.Forms.Label labelModCharge;
        private System.Windows.Forms.Label lblModCharge;
        private System.Windows.Forms.Label labelModVolt;
        private System.Windows.Forms.Label lblModVolt;
        private System.Windows.Forms.Label labelModGX;
        private System.Windows.Forms.Label lblModGX;
        private System.Windows.Forms.Label labelModGY;
        private System.Windows.Forms.Label lblModGY;
        private System.Windows.Forms.Label labelModGZ;
        private System.Windows.Forms.Label lblModGZ;
        private System.Windows.Forms.Label labelModAngleL;
        private System.Windows.Forms.Label lblModAngleL;
        private System.Windows.Forms.Label labelModAngleS;
        private System.Windows.Forms.Label lblModAngleS;
        private ProgressBarEx.ProgressBarEx pbrSNR100;
        private ProgressBarEx.ProgressBarEx pbrTemp;
        private SelleLin.ButtonSync1 btnNearTareSet;
        private SelleLin.ButtonSync1 btnFarTareSet;
        private SelleLin.ButtonSync1 btnDpeakSet;
        private SelleLin.ButtonSync1 btnDpeakHold;
        private System.Windows.Forms.ComboBox cmbDataSel;
        private SelleLin.ChartSync1 chtData;
        private System.Windows.Forms.Label labelValCap;
        private System.Windows.Forms.Label lblDataVal;
        private System.Windows.Forms.Label labelMinCap;
        private System.Windows.Forms.Label lblDataMin;
        private System.Windows.Forms.Label labelMaxCap;
        private System.Windows.Forms.Label lblDataMax;
        private System.Windows.Forms.Label labelPkPkCap;
        private System.Windows.Forms.Label lblDataPkPk;
        private UserControls.ucCMS_V1 ucCh1;
        private UserControls.ucCMS_V1 ucCh2;
        private UserControls.ucCMS_V1 ucCh3;
        private UserControls.ucCMS_V1 ucCh4;
    }
}
