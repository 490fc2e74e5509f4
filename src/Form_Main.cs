/*
 * Builds the main window and connects the WinForms controls to the helper objects behind each tab.
 * The constructor loads saved settings from INI, hands the controls to each helper through its
 * linked-control fields and then calls that helper's bind. It also subscribes to property-change
 * events so the status strip and log controls stay current. Button handlers do not drive the
 * sensors themselves: they build the channel objects and queue commands on mainLoop.queUItoMain.
 * The UI timer, enabled last, polls the job buttons, copies main-loop data into the displays and
 * reinitialises them when UI reports a state change.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using SelleLin;
using UserControls;

namespace CyriVel
{
    public partial class Form_Main : Form
    {
        /// <summary>
        /// Shared with mainLoop and with every clsDMSv2 created in btnRun_Click; its count and
        /// colour drive tslErrCnt.
        /// </summary>
        public clsErrorLog ErrLog;
        public UIstate UI;
        /// <summary>
        /// Owns the channel array dmsA and logLoop, and takes commands from the form through
        /// queUItoMain.
        /// </summary>
        public clsMainLoop mainLoop;
        public clsUcDMSconfig ucDMS = new clsUcDMSconfig();
        public clsAdminCal adminCal = new clsAdminCal();
        /// <summary>
        /// These five arrays each hold four entries indexed by channel, so index i means the same
        /// channel in all of them. btnRun_Click and tmrUI_Tick rely on that pairing.
        /// </summary>
        private ComboSync1[] cmbDMSA;
        private CheckBox[] chkDMSA;
        private ucCMS_V1[] ucChA;
        private ucCMS_V4[] ucCmsA;
        private ComboBox[] cmbRowA;

        public Form_Main()
        {
            // Must run first because every later statement reads designer-created controls.
            InitializeComponent();
            tabMain.Config();

            ErrLog = new clsErrorLog(this);
            UI = new UIstate(this);
            mainLoop = new clsMainLoop(UI, ErrLog);
            mainLoop.MainStateChanged += MainLoop_MainStateChanged;

            //DMS tab: ports, channel, units, sensor panel, data chart, logging
            cmbDMSA = new ComboSync1[] { cmbDMS1, cmbDMS2, cmbDMS3, cmbDMS4 };
            chkDMSA = new CheckBox[] { chkDMS1, chkDMS2, chkDMS3, chkDMS4 };
            foreach (ComboSync1 cmb in cmbDMSA)
            {
                // Each port combo is passed to the COM port helper and saves its committed choice
                // under its own INI key.
                ComUtilV1.AddCmbBox(cmb);
                cmb.SelectionChangeCommitted += cmbDMS_SelectionChangeCommitted;
            }
            cmbUOM.Items.AddRange(UI.dicCmbUOMsrc.Values.ToArray());
            // The saved unit is selected in the combo, then read back so UI.UOM matches what the
            // combo actually shows.
            clsUOM.UOMenumToCombo(cmbUOM, INI.INItoUOM(UI.UOM));
            UI.UOM = clsUOM.UOMcomboToEnum(cmbUOM.SelectedIndex);
            mainLoop.DataDisplaySelectionInit(cmbDataSel, false);

            ucDMS.LC.lblSerial = lblSerial;
            ucDMS.LC.lblCMSid = lblCMSid;
            ucDMS.LC.lblRow = lblRow;
            ucDMS.LC.cmbAvg = cmbAvg;
            ucDMS.LC.numGain = numGain;
            ucDMS.LC.numTempSet = numTempSet;
            ucDMS.LC.cmbCal = cmbCal;
            ucDMS.LC.lblDpeak = lblDpeak;
            ucDMS.LC.lblTemp = lblTemp;
            ucDMS.LC.lblSNR100 = lblSNR100;
            ucDMS.LC.lblSignal = lblSignal;
            ucDMS.LC.lblNear = lblNear;
            ucDMS.LC.lblNearTare = lblNearTare;
            ucDMS.LC.lblFar = lblFar;
            ucDMS.LC.lblFarTare = lblFarTare;
            ucDMS.LC.lblRefP = lblRefP;
            ucDMS.LC.btnNearTareSet = btnNearTareSet;
            ucDMS.LC.btnFarTareSet = btnFarTareSet;
            ucDMS.LC.lblModCharge = lblModCharge;
            ucDMS.LC.lblModVolt = lblModVolt;
            ucDMS.LC.lblModGX = lblModGX;
            ucDMS.LC.lblModGY = lblModGY;
            ucDMS.LC.lblModGZ = lblModGZ;
            ucDMS.LC.lblModAngleL = lblModAngleL;
            ucDMS.LC.lblModAngleS = lblModAngleS;
            ucDMS.LC.btnDpeakSet = btnDpeakSet;
            ucDMS.LC.btnDpeakHold = btnDpeakHold;
            ucDMS.LC.pbrSNR100 = pbrSNR100;
            ucDMS.LC.pbrTemp = pbrTemp;
            // bind is called only after all linked controls are assigned.
            ucDMS.bind();

            btnLogFile.FileName = INI.ReadVal(INI.eINI.LogFile);
            // One file name feeds the button, the label and logLoop, and
            // BtnLogFile_PropertyChanged keeps all three, plus INI, in step afterwards.
            mainLoop.logLoop.LogFileName = lblLogFile.Text = btnLogFile.FileName;
            btnLogFile.PropertyChanged += BtnLogFile_PropertyChanged;
            mainLoop.logLoop.PropertyChanged += LogLoop_PropertyChanged;

            //Channels tab
            ucChA = new ucCMS_V1[] { ucCh1, ucCh2, ucCh3, ucCh4 };

            //CMS tab: module panels and rows, Bluetooth, CMS log
            ucCmsA = new ucCMS_V4[] { ucCms1, ucCms2, ucCms3, ucCms4 };
            cmbRowA = new ComboBox[] { cmbRow1, cmbRow2, cmbRow3, cmbRow4 };
            // Assumes the four row keys are consecutive enum values, e.g. i = 2 reads key Ch1Row +
            // 2. cmbRow_SelectionChangeCommitted writes them back the same way.
            for (int i = 0; i < cmbRowA.Length; i++) INI.INItoCmb(INI.eINI.Ch1Row + i, cmbRowA[i]);
            cmbBTmode.Items.AddRange(new object[] { ComUtilV1.E_BTmode.OFF, ComUtilV1.E_BTmode.ON, ComUtilV1.E_BTmode.Discover });
            // The noChange argument reports the current Bluetooth mode without changing it, and
            // that mode becomes the selection.
            cmbBTmode.SelectedItem = ComUtilV1.BT_State(ComUtilV1.E_BTmode.noChange);
            btnCmsLogFile.FileName = lblCmsLogFile.Text = utilCMS.CMSdefaultFile();
            // Unlike the DMS log file, the CMS log file name is shown but not written back to INI.
            btnCmsLogFile.PropertyChanged += (s, e) => lblCmsLogFile.Text = btnCmsLogFile.FileName;

            //Admin Cal tab
            adminCal.LC.numSlot = numSlotAdmin;
            adminCal.LC.txtDesc = txtDescAdmin;
            adminCal.LC.cmbUOM = cmbUOMAdmin;
            adminCal.LC.numGain = numGainAdmin;
            adminCal.LC.lblPntCnt = lblPntCntAdmin;
            adminCal.LC.btnSaveToClipBoard = btnSaveToClipBoardAdmin;
            adminCal.LC.btnResetData = btnResetDataAdmin;
            adminCal.LC.btnReadFromClipBoard = btnReadFromClipBoardAdmin;
            adminCal.LC.btnDeleteRow = btnDeleteRowAdmin;
            adminCal.LC.chkSaveToSensor = chkSaveToSensorAdmin;
            adminCal.LC.chkEditEnabled = chkEditEnabledAdmin;
            adminCal.LC.dgvCal = dgvCalAdmin;
            adminCal.LC.chtDMScal = chtDMScalAdmin;
            // Adds unit strings for combo indexes 0 to 3 in UOMcomboToEnum order, so a selected
            // index maps straight back to its unit enum.
            for (int i = 0; i < 4; i++) cmbUOMAdmin.Items.Add(clsUOM.UOMenumStr(clsUOM.UOMcomboToEnum(i)));
            adminCal.bind();

            //Factory Cal tab
            clsFactoryCal.uclinkedControls fc = clsFactoryCal.LC;
            fc.numSlot = numSlotFcal;
            fc.txtDesc = txtDescFcal;
            fc.numGain = numGainFcal;
            fc.txtMaxRangeN = txtMaxRangeN;
            fc.numPntCntN = numPntCntN;
            fc.txtMaxRangeF = txtMaxRangeF;
            fc.numPntCntF = numPntCntF;
            fc.lblPntCnt = lblPntCntFcal;
            fc.btnSaveToClipBoard = btnSaveToClipBoardFcal;
            fc.chkSaveToSensor = chkSaveToSensorFcal;
            fc.dgvCal = dgvCalFcal;
            fc.cmbFmodels = cmbFmodels;
            fc.cmbFcalSlots = cmbFcalSlots;
            fc.chkDautoPeak = chkDautoPeak;
            fc.numDelay = numDelay;
            fc.txtConfMinMax = txtConfMinMax;
            fc.cmbStageCom = cmbStageCom;
            fc.cmbStageType = cmbStageType;
            fc.chtConfirm = chtConfirm;
            fc.chtDMScal = chtDMScalFcal;
            fc.mainLoop = mainLoop;
            // Reads the embedded default factory calibration text. If the resource name is not
            // found, the stream is null and the StreamReader constructor throws.
            using (StreamReader sr = new StreamReader(typeof(Form_Main).Assembly.GetManifestResourceStream("CyriVel.FcalData.txt")))
                fc.DefFcalData = sr.ReadToEnd();
            ComUtilV1.AddCmbBox(cmbStageCom);
            // This reuses the DMS handler, which casts the sender to ComboSync1, so the stage port
            // choice is also saved under that combo's INI key.
            cmbStageCom.SelectionChangeCommitted += cmbDMS_SelectionChangeCommitted;
            cmbStageType.Items.AddRange(Enum.GetNames(typeof(Stage.E_stageType)));
            // FindStringExact returns -1 when the saved type is not in the list, which leaves no
            // selection.
            cmbStageType.SelectedIndex = cmbStageType.FindStringExact(INI.ReadVal(INI.eINI.stageType));
            cmbStageType.SelectionChangeCommitted += (s, e) => INI.WriteVal(INI.eINI.stageType, cmbStageType.Text);
            fc.bind();

            //Firmware tab
            clsFirmwareUpdate.cmbFWComPort = cmbFWComPort;
            clsFirmwareUpdate.cmbFWsensorType = cmbFWsensorType;
            clsFirmwareUpdate.cmbFWversion = cmbFWversion;
            clsFirmwareUpdate.txtFileName = txtFileName;
            clsFirmwareUpdate.txtStatus = txtStatus;
            clsFirmwareUpdate.pnlFWconfig = pnlFWconfig;
            clsFirmwareUpdate.txtFWserial = txtFWserial;
            clsFirmwareUpdate.cmbFWcableType = cmbFWcableType;
            ComUtilV1.AddCmbBox(cmbFWComPort);
            cmbFWComPort.SelectionChangeCommitted += cmbDMS_SelectionChangeCommitted;
            btnFWfile.PropertyChanged += (s, e) => txtFileName.Text = btnFWfile.FileName;
            // The file button is shown and hidden together with the file name box.
            txtFileName.VisibleChanged += (s, e) => btnFWfile.Visible = txtFileName.Visible;
            cmbFWsensorType.SelectedIndex = 0;
            clsFirmwareUpdate.bind();

            //Terminal tab
            clsTerminal.cmbTerminal = cmbTerminal;
            clsTerminal.cmbTerminalBPS = cmbTerminalBPS;
            clsTerminal.txtTerminal = txtTerminal;
            clsTerminal.btnClear = btnClear;
            clsTerminal.btnClipboard = btnClipboard;
            clsTerminal.btnSendByte = btnSendByte;
            clsTerminal.txtSendByte = txtSendByte;
            clsTerminal.chkSendEOL = chkSendEOL;
            // The 13 paste boxes and 13 send buttons are paired by array index.
            clsTerminal.txtPasteA = new TextBox[] { txtPaste1, txtPaste2, txtPaste3, txtPaste4, txtPaste5, txtPaste6, txtPaste7,
                txtPaste8, txtPaste9, txtPaste10, txtPaste11, txtPaste12, txtPaste13 };
            clsTerminal.btnPasteA = new Button[] { btnPaste1, btnPaste2, btnPaste3, btnPaste4, btnPaste5, btnPaste6, btnPaste7,
                btnPaste8, btnPaste9, btnPaste10, btnPaste11, btnPaste12, btnPaste13 };
            ComUtilV1.AddCmbBox(cmbTerminal);
            cmbTerminal.SelectionChangeCommitted += cmbDMS_SelectionChangeCommitted;
            cmbEOL.Items.AddRange(Enum.GetNames(typeof(clsTerminal.E_EOL)));
            // Items come from Enum.GetNames, so the combo index equals the enum value only if
            // E_EOL values run 0, 1, 2 and so on.
            cmbEOL.SelectedIndex = (int)clsTerminal.EOL;
            cmbEOL.SelectedIndexChanged += (s, e) => clsTerminal.EOL = (clsTerminal.E_EOL)cmbEOL.SelectedIndex;
            clsTerminal.bind();

            //Customer tab
            clsGrace.cmbCustomerCom = clsZalveLin.cmbCustomerCom = cmbCustomerCom;
            clsGrace.chkFW2_615 = chkFW2_615;
            clsGrace.chk39C = chk39C;
            clsGrace.chkAVG128 = chkAVG128;
            clsGrace.chkAVG4096 = chkAVG4096;
            clsGrace.chkBinaryOFF = chkBinaryOFF;
            clsGrace.chkBPS19200 = chkBPS19200;
            clsGrace.chkBPS9600 = chkBPS9600;
            clsGrace.chkRSforce = chkRSforce;
            clsGrace.chkTSOff = chkTSOff;
            clsGrace.chkGain100 = chkGain100;
            clsZalveLin.chkPgTemp40C = chkPgTemp40C;
            clsZalveLin.chkPgAvg4096 = chkPgAvg4096;
            clsZalveLin.chkPgBinOff = chkPgBinOff;
            clsZalveLin.chkPg6250 = chkPg6250;
            clsZalveLin.chkPgRSforce = chkPgRSforce;
            clsZalveLin.chkPgTSoff = chkPgTSoff;
            clsZalveLin.chkPgGain100 = chkPgGain100;
            clsZalveLin.chkPgFW2_665 = chkPgFW2_665;
            clsZalveLin.chkPgSetPeak = chkPgSetPeak;
            ComUtilV1.AddCmbBox(cmbCustomerCom);
            clsGrace.bind();
            clsZalveLin.bind();

            //status strip follows the state objects
            tslDMSstate.Text = mainLoop.MLstate.ToString();
            tslCycleSec.Text = mainLoop.CycleSecStr;
            tslCycleCnt.Text = mainLoop.CycleCntStr;
            tslErrCnt.Text = ErrLog.CntStr;
            UI.PropertyChanged += UI_PropertyChanged;
            mainLoop.PropertyChanged += MainLoop_PropertyChanged;
            ErrLog.PropertyChanged += ErrLog_PropertyChanged;

            //start/stop buttons of the ThreadData jobs count their clicks from now on (see tmrUI_Tick)
            foreach (Button btn in new Button[] { btnFcalStart, btnFWupdate, btnFWconfig, btnTerminal, btnGraceStatic, btnGraceDynamic, btnZalveLin })
                btn.TagX();
            // Enabled last, so the first tick sees every control and handler already wired.
            tmrUI.Enabled = true;
        }

        #region status strip
        private void UI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each handler checks the property name and ignores other properties.
            if (e.PropertyName == "DMSstateStr") tslDMSstate.Text = UI.DMSstateStr;
        }

        private void MainLoop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CycleSecStr") tslCycleSec.Text = mainLoop.CycleSecStr;
            if (e.PropertyName == "CycleCntStr") tslCycleCnt.Text = mainLoop.CycleCntStr;
        }

        private void ErrLog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CntStr") tslErrCnt.Text = ErrLog.CntStr;
            if (e.PropertyName == "BackColor") tslErrCnt.BackColor = ErrLog.BackColor;
        }

        private void tslErrCnt_Click(object sender, EventArgs e)
        {
            // Shows every logged error, then clears the log, which resets the count shown in the
            // strip.
            MessageBox.Show(ErrLog.StrAll);
            ErrLog.Clr();
        }
        #endregion

        #region DMS tab
        private void Form_Main_Shown(object sender, EventArgs e)
        {
            // Starts the same asynchronous port scan as the Scan button, once the window first
            // appears.
            ComUtilV1.FindComsAsyc(ComUtilV1.E_BTscan.SavedOnly, true, null);
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            ComUtilV1.FindComsAsyc(ComUtilV1.E_BTscan.SavedOnly, true, null);
        }

        private void cmbDMS_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboSync1 cmb = (ComboSync1)sender;
            // A null selection is ignored. Otherwise the choice is written under the combo's
            // INIvalue key.
            if (cmb.SelectedItem != null) INI.WriteVal(cmb.INIvalue, cmb.SelectedItem.ToString());
        }

        /// <summary>
        /// Run: one sensor per channel row from its port and enable box, then start (or leave stream)
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            // New channel objects are built only while the loop is stopped; a running loop keeps
            // its dmsA. DMSrun is queued either way.
            if (!mainLoop.IsMLrunning())
            {
                clsDMSv2[] dA = new clsDMSv2[cmbDMSA.Length];
                for (int i = 0; i < dA.Length; i++)
                {
                    dA[i] = new clsDMSv2(new ComConnectV1(cmbDMSA[i]), i, ErrLog);
                    dA[i].ChEnabled = chkDMSA[i].Checked;
                    // int.Parse throws if the row combo text is not a whole number.
                    dA[i].CMSrow = int.Parse(cmbRowA[i].Text);
                }
                mainLoop.dmsA = dA;
            }
            mainLoop.queUItoMain.Enqueue(clsMainLoop.E_MainCMD.DMSrun);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            mainLoop.queUItoMain.Enqueue(clsMainLoop.E_MainCMD.DMSstop);
        }

        private void btnStream_Click(object sender, EventArgs e)
        {
            mainLoop.queUItoMain.Enqueue(clsMainLoop.E_MainCMD.Stream);
        }

        private void btnSetBPS_Click(object sender, EventArgs e)
        {
            int? bps = Util.cmbIntSelect(cmbBPS);
            if (bps == null) return;
            // NewBPS is set before the flag, so the value is already in place when SetNewBPS turns
            // true. Without a valid rate selection, nothing is set.
            mainLoop.NewBPS = (int)bps;
            mainLoop.SetNewBPS = true;
        }

        private void cmbUOM_SelectedIndexChanged(object sender, EventArgs e)
        {
            UI.UOM = clsUOM.UOMcomboToEnum(cmbUOM.SelectedIndex);
        }

        /// <summary>
        /// main loop state changed (main loop thread): channel list and displays follow
        /// </summary>
        private void MainLoop_MainStateChanged()
        {
            // BeginInvoke moves the work onto the UI thread, because this event is raised on the
            // main loop thread. The channel list is rebuilt before InitFlag asks for a redraw.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                clsDMSv2.ChannelsToComboBox(cmbChannel, mainLoop.dmsA);
                UI.InitFlag = true;
            }));
        }
        #endregion

        #region CMS tab
        private void cmbRow_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // The row combo's position in cmbRowA chooses the INI key, matching how the
            // constructor loaded it.
            INI.WriteVal(INI.eINI.Ch1Row + Array.IndexOf(cmbRowA, cmb), cmb.SelectedItem.ToString());
        }

        private void cmbBTmode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The chosen mode is applied, and the mode BT_State returns replaces the selection.
            cmbBTmode.SelectedItem = ComUtilV1.BT_State((ComUtilV1.E_BTmode)cmbBTmode.SelectedItem);
        }

        private void btnScanBT_Click(object sender, EventArgs e)
        {
            ComUtilV1.FindComsAsyc(ComUtilV1.E_BTscan.InRange, true, null, true);
        }

        private void btnRemovePairings_Click(object sender, EventArgs e)
        {
            ComUtilV1.RemoveCMSpairings();
        }

        private void btnBTsettings_Click(object sender, EventArgs e)
        {
            utilCMS.Windows10BTconfig();
        }

        private void btnOpenDrive_Click(object sender, EventArgs e)
        {
            utilCMS.CMSfileExplorer();
        }
        #endregion

        #region logging
        private void BtnLogFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            mainLoop.logLoop.LogFileName = lblLogFile.Text = btnLogFile.FileName;
            INI.WriteVal(INI.eINI.LogFile, btnLogFile.FileName);
        }

        private void LogLoop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            clsLogFile log = mainLoop.logLoop;
            // Log state is mirrored to the DMS and CMS tabs together. The enable flags below are
            // refreshed on every property change, whatever its name.
            if (e.PropertyName == "LogSave") chkLogSave.Checked = chkCmsLogSave.Checked = log.LogSave;
            if (e.PropertyName == "LogWritesStr") lblLogWrites.Text = lblCmsLogWrites.Text = log.LogWritesStr;
            btnLogFile.Enabled = btnCmsLogFile.Enabled = numLogDelay.Enabled = chkTimeStamp.Enabled = log.EnableLogChange;
            btnStream.Enabled = chkFilterNoTarget.Enabled = log.CntrEnableNonStream;
        }

        /// <summary>
        /// logging from the DMS tab writes the DMS format to its file, from the CMS tab the CMS format to its file
        /// </summary>
        private void chkLogSave_CheckedChanged(object sender, EventArgs e)
        {
            LogStart(chkLogSave.Checked, clsLogFile.E_LogFileFormat.DMS, btnLogFile.FileName);
        }

        private void chkCmsLogSave_CheckedChanged(object sender, EventArgs e)
        {
            LogStart(chkCmsLogSave.Checked, clsLogFile.E_LogFileFormat.CMS, btnCmsLogFile.FileName);
        }

        private void LogStart(bool on, clsLogFile.E_LogFileFormat format, string fileName)
        {
            clsLogFile log = mainLoop.logLoop;
            // Stops the mirrored checkbox from switching the log. For example, checking chkLogSave
            // sets LogSave true, which checks chkCmsLogSave; its handler then calls LogStart(true,
            // CMS, ...) and returns here, so the DMS format and file stay in use.
            if (on == log.LogSave) return;
            // Format and file name are set before LogSave, so logging starts with them.
            log.LogFileFormat = format;
            log.LogFileName = fileName;
            log.LogSave = on;
        }

        private void numLogDelay_ValueChanged(object sender, EventArgs e)
        {
            mainLoop.logLoop.LogDelaySec = (int)numLogDelay.Value;
        }

        private void chkTimeStamp_CheckedChanged(object sender, EventArgs e)
        {
            mainLoop.logLoop.AddTimeStampToFileName = chkTimeStamp.Checked;
        }

        private void chkFilterNoTarget_CheckedChanged(object sender, EventArgs e)
        {
            UI.FilterNoTargetLog = chkFilterNoTarget.Checked;
        }
        #endregion

        /// <summary>
        /// UI tick: process buttons, move main loop data to the displays, redraw on state change
        /// </summary>
        private void tmrUI_Tick(object sender, EventArgs e)
        {
            // Each job's Tdata handles its own button. btnFWupdate and btnFWconfig share the
            // firmware job, and the two Grace buttons share the Grace job.
            clsFactoryCal.Tdata.ProcBtnCmd(btnFcalStart);
            clsFirmwareUpdate.Tdata.ProcBtnCmd(btnFWupdate);
            clsFirmwareUpdate.Tdata.ProcBtnCmd(btnFWconfig);
            clsTerminal.Tdata.ProcBtnCmd(btnTerminal);
            clsGrace.Tdata.ProcBtnCmd(btnGraceStatic);
            clsGrace.Tdata.ProcBtnCmd(btnGraceDynamic);
            clsZalveLin.Tdata.ProcBtnCmd(btnZalveLin);
            mainLoop.CmbChannelToUI(cmbChannel);
            // dms is null when UI.Ch is -1 or past the end of dmsA.
            clsDMSv2 dms = UI.Ch >= 0 && UI.Ch < mainLoop.dmsA.Length ? mainLoop.dmsA[UI.Ch] : null;
            if (UI.Ch >= 0) clsFactoryCal.LC.ch = UI.Ch;
            // Factory calibration follows the selected channel, starting at slot 0, except while a
            // calibration is running.
            if (dms != clsFactoryCal.dmsRef && !clsFactoryCal.CalInProgress) clsFactoryCal.SetCalData(dms, 0, clsFactoryCal.LC.uom);
            // Displays refresh only when the data step reports new data and a channel is selected.
            // The loop stops at whichever of ucChA or dmsA is shorter.
            if (mainLoop.UItick_dataProcess(UI.Ch, ucDMS, ucChA, ucCmsA, adminCal) && UI.Ch >= 0)
            {
                ucDMS.DisplaySync(mainLoop.dmsA[UI.Ch], UI.UOM);
                for (int i = 0; i < ucChA.Length && i < mainLoop.dmsA.Length; i++)
                {
                    ucChA[i].G.DisplaySync(mainLoop.dmsA[i], UI.UOM);
                    ucCmsA[i].G.DisplaySync(mainLoop.dmsA[i], UI.UOM);
                }
                mainLoop.DataDisplaySelection(cmbDataSel, chtData, lblDataVal, lblDataMin, lblDataMax, lblDataPkPk, UI.UOM, UI.Ch);
            }
            if (UI.stateChange(mainLoop.dmsA, ""))
            {
                if (dms != null)
                {
                    ucDMS.DisplayInit(dms);
                    mainLoop.DataDisplaySelectionInit(cmbDataSel, dms);
                }
                // Admin cal gets the selected table index, or -1 when there is no channel or that
                // table is null. For example, calSelect 2 with CalTables[2] null gives -1.
                adminCal.SetCalData(dms, dms == null || dms.CalTables[dms.Rd.calSelect] == null ? -1 : dms.Rd.calSelect, UI.UOM);
            }
            // Both calibration tabs are updated on every tick, whether or not the state changed.
            adminCal.UpdateCalData();
            clsFactoryCal.UpdateCalData();
        }
    }
}
