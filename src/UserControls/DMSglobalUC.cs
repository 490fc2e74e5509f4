/*
 * Binds a WinForms user control's child controls to one sensor channel, shows its configuration
 * and live target readings, and writes edits back to the channel. The nested uclinkedControls
 * finds named controls once, and DMSglobalUC then wires their events. A caller drives it by
 * calling DisplaySync repeatedly. Each call first runs DisplayWr, which re-reads the channel's
 * configuration when its change count is newer and otherwise applies user edits and one-shot peak
 * or tare requests. It then runs DisplayTarget, which fills in the readings. The request flags and
 * the two DMSrw snapshots are shared between the click handlers and DisplayWr.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Works with any user control that uses the expected child names; each optional control
    /// missing from it stays null and is skipped wherever a null check guards it.
    /// </summary>
    public class DMSglobalUC
    {

        /// <summary>
        /// Holds the resolved child controls for the user control passed to the constructor.
        /// </summary>
        public uclinkedControls LC;

        /// <summary>
        /// Set by btnDpeakHold_Click; while true, each DisplayWr call raises the stored peak
        /// whenever the live signal exceeds it.
        /// </summary>
        public bool PeakHold = false;
        /// <summary>
        /// One-shot request set by btnDpeakSet_Click; DisplayWr clears it after copying the current
        /// signal into the peak.
        /// </summary>
        public bool PeakSet = false;

        /// <summary>
        /// One-shot tare requests set by the tare buttons and cleared by DisplayWr once it has
        /// copied the live near or far position.
        /// </summary>
        public bool NearTareSet = false;
        public bool FarTareSet = false;
        /// <summary>
        /// Copied from the channel in DisplayInit; when true, peak editing is refused and the
        /// reference value is shown without decimals.
        /// </summary>
        public bool RC = false;
        /// <summary>
        /// Channel number last loaded by DisplayInit; if DisplayWr sees a different one it forces a
        /// reload.
        /// </summary>
        public int DMSch = -1;
        /// <summary>
        /// Configuration change count last synced with the channel; -1 means nothing is loaded, so
        /// the next DisplayWr reloads.
        /// </summary>
        public int ConfigCnt = -1;
        /// <summary>
        /// Configuration last accepted by the channel, kept for comparison with CurrDMSwr so that
        /// only real edits are sent.
        /// </summary>
        private SelleLin.DMSrw PrevDMSwr = new SelleLin.DMSrw();
        /// <summary>
        /// Working copy of the configuration, updated from the controls on each DisplayWr before it
        /// is compared and sent.
        /// </summary>
        public SelleLin.DMSrw CurrDMSwr = new SelleLin.DMSrw();

        /// <summary>
        /// Both timers hide their pop-up buttons 3000 ms after the label click that showed them.
        /// </summary>
        public Timer tmrDpeak = new Timer();
        public Timer tmrTareSet = new Timer();

        /// <summary>
        /// Named references to the user control's children, each looked up by its property name.
        /// </summary>
        public class uclinkedControls
        {
            public uclinkedControls()
            {
            }
            /// <summary>
            /// Checks each top-level child against a property of the same name, looks up each named
            /// control at any depth, and then hides the four pop-up buttons.
            /// </summary>
            public uclinkedControls(UserControl uc)
            {
                System.Diagnostics.Debug.WriteLine("UC match start");


                DMSglobalUC.uclinkedControls emptyLC = new DMSglobalUC.uclinkedControls();
                foreach (Control c in uc.Controls)
                {
                    // Children named with a "label" or "skip" prefix are exempt from the name
                    // check.
                    if ( (c.Name.StartsWith("label")) || (c.Name.StartsWith("skip")) ) continue;
                    try { 
                    // A name with no matching property makes GetProperty return null, so GetValue
                    // throws and the catch reports that child; the loop continues with the rest.
                    object obj = emptyLC.GetType().GetProperty(c.Name).GetValue(emptyLC, null);
                    }
                    catch (Exception)
                    {
                        System.Diagnostics.Debug.WriteLine("Failed UC match:" + c.Name);
                        System.Windows.Forms.MessageBox.Show("Failed UC match -- check UC var" + c.Name);
                    }
                }
                // Find with true searches nested containers too; a name that is absent or of
                // another type leaves its property null.
                ContrRef = uc;
                lblSerial = uc.Controls.Find("lblSerial", true).FirstOrDefault() as Label;
                lblCMSid = uc.Controls.Find("lblCMSid", true).FirstOrDefault() as Label;
                lblRow = uc.Controls.Find("lblRow", true).FirstOrDefault() as Label;
                cmbAvg = uc.Controls.Find("cmbAvg", true).FirstOrDefault() as ComboBox;
                numGain = uc.Controls.Find("numGain", true).FirstOrDefault() as NumericUpDown;
                numTempSet = uc.Controls.Find("numTempSet", true).FirstOrDefault() as NumericUpDown;
                cmbCal = uc.Controls.Find("cmbCal", true).FirstOrDefault() as ComboBox;
                lblDpeak = uc.Controls.Find("lblDpeak", true).FirstOrDefault() as Label;
                lblTemp = uc.Controls.Find("lblTemp", true).FirstOrDefault() as Label;
                lblSNR100 = uc.Controls.Find("lblSNR100", true).FirstOrDefault() as Label;
                lblRatio = uc.Controls.Find("lblRatio", true).FirstOrDefault() as Label;
                lblNear = uc.Controls.Find("lblNear", true).FirstOrDefault() as Label;
                lblNear = uc.Controls.Find("lblNear", true).FirstOrDefault() as Label;
                lblNearTare = uc.Controls.Find("lblNearTare", true).FirstOrDefault() as Label;
                lblNearTare = uc.Controls.Find("lblNearTare", true).FirstOrDefault() as Label;
                btnNearTareSet = uc.Controls.Find("btnNearTareSet", true).FirstOrDefault() as Button;
                lblFar = uc.Controls.Find("lblFar", true).FirstOrDefault() as Label;
                lblFarTare = uc.Controls.Find("lblFarTare", true).FirstOrDefault() as Label;
                lblFarTare = uc.Controls.Find("lblFarTare", true).FirstOrDefault() as Label;
                btnFarTareSet = uc.Controls.Find("btnFarTareSet", true).FirstOrDefault() as Button;
                lblRefP = uc.Controls.Find("lblRefP", true).FirstOrDefault() as Label;
                lblModCharge = uc.Controls.Find("lblModCharge", true).FirstOrDefault() as Label;
                lblModVolt = uc.Controls.Find("lblModVolt", true).FirstOrDefault() as Label;
                lblModGX = uc.Controls.Find("lblModGX", true).FirstOrDefault() as Label;
                lblModGY = uc.Controls.Find("lblModGY", true).FirstOrDefault() as Label;
                lblModGZ = uc.Controls.Find("lblModGZ", true).FirstOrDefault() as Label;
                lblModAngleL = uc.Controls.Find("lblModAngleL", true).FirstOrDefault() as Label;
                lblModAngleS = uc.Controls.Find("lblModAngleS", true).FirstOrDefault() as Label;
                btnDpeakSet = uc.Controls.Find("btnDpeakSet", true).FirstOrDefault() as Button;
                btnDpeakHold = uc.Controls.Find("btnDpeakHold", true).FirstOrDefault() as Button;
                lblDpeak = uc.Controls.Find("lblDpeak", true).FirstOrDefault() as Label;
                txtGain = uc.Controls.Find("txtGain", true).FirstOrDefault() as TextBox;
                trkGain = uc.Controls.Find("trkGain", true).FirstOrDefault() as TrackBar;
                pbrSNR100 = uc.Controls.Find("pbrSNR100", true).FirstOrDefault() as ProgressBarEx.ProgressBarEx;
                txtTempSet = uc.Controls.Find("txtTempSet", true).FirstOrDefault() as TextBox;
                trkTempSet = uc.Controls.Find("trkTempSet", true).FirstOrDefault() as TrackBar;
                pbrTemp = uc.Controls.Find("pbrTemp", true).FirstOrDefault() as ProgressBarEx.ProgressBarEx;

                if (btnDpeakHold != null) btnDpeakHold.Visible = false;
                if (btnDpeakSet != null) btnDpeakSet.Visible = false;
                if (btnNearTareSet != null) btnNearTareSet.Visible = false;
                if (btnFarTareSet != null) btnFarTareSet.Visible = false;
            }

            /// <summary>
            /// The user control itself, whose Enabled state mirrors whether a channel is shown.
            /// </summary>
            public Control ContrRef { get; set; }
            public Label lblSerial { get; set; }
            public Label lblCMSid { get; set; }
            public Label lblRow { get; set; }
            public ComboBox cmbAvg { get; set; }
            public NumericUpDown numGain { get; set; }
            public NumericUpDown numTempSet { get; set; }
            public ComboBox cmbCal { get; set; }
            public Label lblDpeak { get; set; }
            public Label lblTemp { get; set; }
            public Label lblSNR100 { get; set; }
            public Label lblRatio { get; set; }
            public Label lblNear { get; set; }
            public Label lblNearTare { get; set; }
            public Label lblFar { get; set; }
            public Label lblFarTare { get; set; }
            public Label lblRefP { get; set; }
            public Button btnNearTareSet { get; set; }
            public Button btnFarTareSet { get; set; }
            public Label lblModCharge { get; set; }
            public Label lblModVolt { get; set; }
            public Label lblModGX { get; set; }
            public Label lblModGY { get; set; }
            public Label lblModGZ { get; set; }
            public Label lblModAngleL { get; set; }
            public Label lblModAngleS { get; set; }
            public Button btnDpeakSet { get; set; }
            public Button btnDpeakHold { get; set; }
            public TextBox txtGain { get; set; }
            public TrackBar trkGain { get; set; }
            public ProgressBarEx.ProgressBarEx pbrSNR100 { get; set; }
            public TextBox txtTempSet { get; set; }
            public TrackBar trkTempSet { get; set; }
            public ProgressBarEx.ProgressBarEx pbrTemp { get; set; }
        }

        /// <summary>
        /// Resolves the controls and subscribes the handlers, skipping those whose controls are
        /// missing.
        /// </summary>
        public DMSglobalUC(UserControl uc)
        {
            LC = new uclinkedControls(uc);

            // Disabling the user control from anywhere blanks the display through enabled_Changed.
            LC.ContrRef.EnabledChanged += new EventHandler(enabled_Changed);

            if (LC.btnDpeakSet != null) LC.btnDpeakSet.Click += new EventHandler(btnDpeakSet_Click);
            if (LC.btnDpeakHold != null) LC.btnDpeakHold.Click += new EventHandler(btnDpeakHold_Click);
            if (LC.lblDpeak != null) LC.lblDpeak.Click += new EventHandler(lblDpeak_Click);

            if (LC.lblNearTare != null)
            {
                LC.lblNearTare.Click += new EventHandler(Tare_Click);
                LC.btnNearTareSet.Click += new EventHandler(btnNearTareSet_Click);
            }
            if (LC.lblFarTare != null)
            {
                LC.lblFarTare.Click += new EventHandler(Tare_Click);
                LC.btnFarTareSet.Click += new EventHandler(btnFarTareSet_Click);
            }

            if (LC.trkGain != null) LC.trkGain.ValueChanged += new EventHandler(trkGain_ValueChanged);
            if (LC.txtGain != null) LC.txtGain.Leave += new EventHandler(txtGain_Leave);
            if (LC.trkTempSet != null) LC.trkTempSet.ValueChanged += new EventHandler(trkTempSet_ValueChanged);
            if (LC.txtTempSet != null) LC.txtTempSet.Leave += new EventHandler(txtTempSet_Leave);
            if (LC.txtGain != null) LC.txtGain.KeyDown += new KeyEventHandler(txtBox_Numeric_KeyDown);
            if (LC.txtTempSet != null) LC.txtTempSet.KeyDown += new KeyEventHandler(txtBox_Numeric_KeyDown);
        }

        /// <summary>
        /// Loads the channel's configuration into both snapshots and the controls and clears the
        /// request flags; a null channel blanks the display instead.
        /// </summary>
        public void DisplayInit(SelleLin.clsDMSv2 dms)
        {
            if (dms ==  null)
            {
                DisplayZero();
                return;
            }

            LC.ContrRef.Enabled = true;
            // Passes ConfigCnt by reference, so the read can update the local count as well.
            var config = dms.getConfigRead(ref ConfigCnt);
            CurrDMSwr.Copy(config);
            // Both snapshots start equal, so DisplayWr sends nothing until a control changes.
            PrevDMSwr.Copy(CurrDMSwr);
            if (LC.lblSerial != null) LC.lblSerial.Text = dms.Ro.serial.ToString();
            if (LC.lblCMSid != null)
            {
                if (dms.target.cms != null)
                {
                    // Shows row / device short name / serial, with "none" replacing the row when
                    // no module is attached.
                    LC.lblCMSid.Text = dms.target.cms.row.ToString() + " / " + dms.ComDev.ShortName + " / " + dms.Ro.serial.ToString();
                }
                else
                {
                    LC.lblCMSid.Text = "none / " + dms.ComDev.ShortName + " / " + dms.Ro.serial.ToString();
                }
            }

            if (LC.cmbAvg != null)
            {
                // The list is held in reverse: readAvg 12 maps to index 0 and readAvg 1 to index
                // 11; readAvg 4 gives index 8. Values outside 1 to 12 leave nothing selected.
                if ((config.readAvg >= 1) && (config.readAvg <= 12)) LC.cmbAvg.SelectedIndex = 12 - config.readAvg;
                else LC.cmbAvg.SelectedIndex = -1;
            }
            if (LC.cmbCal != null) dms.CalTablesToComboBox(LC.cmbCal);
            RC = dms.Ro.RC;
            DMSch = dms.UIch;

            if (LC.lblDpeak != null)
            {
                // Shows at least one decimal and up to six, so 0.5 gives "0.5" and 1.2345678 gives
                // "1.234568".
                LC.lblDpeak.Text = config.peakSignal.ToString("0.0#####");
                PeakHold = false;
                PeakSet = false;
                NearTareSet = false;
                FarTareSet = false;
                PeakHoldDisplay();
            }

            // Uses the NumericUpDown pair if present and the trackbar and textbox pairs otherwise.
            // Setting a Value outside the control's Minimum and Maximum throws in either kind.
            if (LC.numGain != null)
            {
                LC.numGain.Value = (decimal)config.gain;
                LC.numTempSet.Value = (decimal)config.setTemperature;
            }
            else
            {
                if (LC.trkGain != null) LC.trkGain.Value = (int)config.gain;
                if (LC.trkGain != null) LC.txtGain.Text = LC.trkGain.Value.ToString(); 


                if (LC.trkTempSet != null) LC.trkTempSet.Value = config.setTemperature;
                if (LC.txtTempSet != null) LC.txtTempSet.Text = LC.trkTempSet.Value.ToString(); 
            }

            // Records the channel's count so the next DisplayWr treats the display as current.
            ConfigCnt = dms.ConfigCnt;

        }
        /// <summary>
        /// Blanks every present control and disables the user control. Resetting ConfigCnt to -1
        /// makes the next DisplayWr with a usable channel reload it through DisplayInit.
        /// </summary>
        public void DisplayZero()
        {
            // This raises EnabledChanged when the control was enabled, and enabled_Changed then
            // runs DisplayZero once more with the same result.
            LC.ContrRef.Enabled = false;
            if (LC.cmbAvg != null) LC.cmbAvg.SelectedIndex = -1;
            if (LC.cmbCal != null) LC.cmbCal.SelectedIndex = -1;
            if (LC.lblTemp != null) LC.lblTemp.Text = "";
            if (LC.lblSNR100 != null) LC.lblSNR100.Text = "";
            if (LC.lblRatio != null) LC.lblRatio.Text = "";
            if (LC.lblNear != null) LC.lblNear.Text = "";
            if (LC.lblNearTare != null) LC.lblNearTare.Text = "";
            if (LC.lblFar != null) LC.lblFar.Text = "";
            if (LC.lblFarTare != null) LC.lblFarTare.Text = "";
            if (LC.lblRefP != null) LC.lblRefP.Text = "";
            ConfigCnt = -1;
            if (LC.trkGain != null)
            {
                LC.trkGain.Value = 0;
                LC.txtGain.Text = "0";
                LC.pbrSNR100.Value = 0;
                LC.trkTempSet.Value = 0;
                LC.txtTempSet.Text = "0";
                LC.pbrTemp.Value = 0;
            }
            else
            {
                if (LC.numGain != null) LC.numGain.Value = 0;
                if (LC.numTempSet != null) LC.numTempSet.Value = 0;
            }
            if (LC.lblDpeak != null)
            {
                LC.lblDpeak.Text = "0";
                PeakHold = false;
                PeakSet = false;
            }
            if (LC.lblModCharge != null) LC.lblModCharge.Text = "";
            if (LC.lblModVolt != null) LC.lblModVolt.Text = "";
            if (LC.lblModGX != null) LC.lblModGX.Text = "";
            if (LC.lblModGY != null) LC.lblModGY.Text = "";
            if (LC.lblModGZ != null) LC.lblModGZ.Text = "";

            if (LC.lblModAngleL != null) LC.lblModAngleL.Text = "";
            if (LC.lblModAngleS != null) LC.lblModAngleS.Text = "";

            if (LC.lblRow != null) LC.lblRow.Text = "-";
        }

        /// <summary>
        /// Returns true only when a configuration write changed the calibration selection. A null
        /// or disabled channel, a reload or a rejected write all return false.
        /// </summary>
        public bool DisplayWr(SelleLin.clsDMSv2 dms)
        {
            if ( (dms == null) || !dms.ChEnabled)
            {
                DisplayZero();
                return false;
            }

            LC.ContrRef.Enabled = true;

            // A channel switch discards the stored count, so the test below reloads from the new
            // channel.
            if (DMSch != dms.UIch) ConfigCnt = -1;
            // A newer count on the channel means it was changed elsewhere; the controls are
            // reloaded rather than written back, so nothing is sent on this call.
            if (ConfigCnt < dms.ConfigCnt)
            {
                DisplayInit(dms);
                return false;
            }

            // Copies the edited values from whichever control pair the user control uses into the
            // working snapshot.
            if (LC.trkGain != null)
            {
                CurrDMSwr.setTemperature = LC.trkTempSet.Value;
                CurrDMSwr.gain = (uint)LC.trkGain.Value;
            }
            else
            {
                if (LC.numTempSet != null) CurrDMSwr.setTemperature = (int)LC.numTempSet.Value;
                if (LC.numGain != null) CurrDMSwr.gain = (uint)LC.numGain.Value;
            }
            if (LC.cmbAvg != null)
            {
                // This is the inverse of the mapping in DisplayInit: index 8 gives readAvg 12 - 8
                // = 4. An open drop-down is skipped so a half-made choice is not sent.
                if (!LC.cmbAvg.DroppedDown && LC.cmbAvg.SelectedIndex >= 0) CurrDMSwr.readAvg = 12 - LC.cmbAvg.SelectedIndex; //none shown: the sensor's own
                // The calibration number is the index plus one, so the first entry is 1 and no
                // selection gives 0.
                if (!LC.cmbCal.DroppedDown) CurrDMSwr.calSelect = (LC.cmbCal.SelectedIndex + 1);
            }
            {
                // A set request copies the current signal once and is cleared even when RC blocks
                // the copy.
                if (PeakSet)
                {
                    PeakSet = false;
                    if (!dms.Ro.RC)
                    {
                        CurrDMSwr.peakSignal = dms.target.signal;
                        if (LC.lblDpeak != null) LC.lblDpeak.Text = CurrDMSwr.peakSignal.ToString();
                    }
                }

                // Hold keeps the highest signal seen. With a peak of 0.40, readings of 0.35 and
                // then 0.52 leave it at 0.52.
                if (PeakHold)
                {
                    if (!dms.Ro.RC)
                    {
                        if (dms.target.signal > CurrDMSwr.peakSignal)
                        {
                            CurrDMSwr.peakSignal = dms.target.signal;
                            if (LC.lblDpeak != null) LC.lblDpeak.Text = CurrDMSwr.peakSignal.ToString();
                        }
                    }
                }

                // Tare requests write the live near or far position straight to the channel
                // instead of to the snapshot.
                if (NearTareSet)
                {
                    NearTareSet = false;
                    dms.nearTarePos = dms.target.near;
                }
                if (FarTareSet)
                {
                    FarTareSet = false;
                    dms.farTarePos = dms.target.far;
                }
            }

            {
                bool calUpdated = false;
                // Sends the working snapshot only when it differs from the last accepted one,
                // passing ConfigCnt so the channel can update it.
                if (CurrDMSwr != PrevDMSwr)
                    if (dms.ConfigUpdate(CurrDMSwr, ref ConfigCnt))
                    {
                        // Compares calibration before PrevDMSwr is overwritten, which tells the
                        // caller the calibration changed.
                        calUpdated = (PrevDMSwr.calSelect != CurrDMSwr.calSelect);
                        PrevDMSwr.Copy(CurrDMSwr);
                    }
                    else
                    {
                        //config locked externally
                        //revert to current state
                        DisplayInit(dms);
                    }
                return calUpdated;
            }

        }


        /// <summary>
        /// Writes the channel's live target readings into the labels, formatting distances in the
        /// given unit and length; a null or disabled channel blanks the display instead.
        /// </summary>
        public void DisplayTarget(SelleLin.clsDMSv2 dms, SelleLin.clsUOM.E_UOM uom, int distLen)
        {
            if ((dms == null) || !dms.ChEnabled)
            {
                DisplayZero();
                return;
            }

            LC.ContrRef.Enabled = true;

            SelleLin.Target target;
            target = dms.target;

            // "#0.0" keeps one decimal, so 23.46 shows as "23.5".
            if (LC.lblTemp != null) LC.lblTemp.Text = target.tempBrd.ToString("#0.0");
            if (LC.lblSNR100 != null) LC.lblSNR100.Text = target.snr100.ToString("##0");
            if (LC.lblRatio != null) LC.lblRatio.Text = target.signal.ToString("#0.000000");
            if (LC.lblNear != null) LC.lblNear.Text = SelleLin.Util.ToDist(uom, target.near, distLen);
            if (LC.lblNearTare != null) LC.lblNearTare.Text = SelleLin.Util.ToDist(uom, target.nearTare, distLen);
            if (LC.lblFar != null) LC.lblFar.Text = SelleLin.Util.ToDist(uom, target.far, distLen);
            if (LC.lblFarTare != null) LC.lblFarTare.Text = SelleLin.Util.ToDist(uom, target.farTare, distLen);
            // The RC flag from the last DisplayInit picks an integer or a three-decimal format for
            // the reference value.
            if (RC)
            {
                if (LC.lblRefP != null) LC.lblRefP.Text = target.snrp.ToString("##0");
            }
            else
            {
                if (LC.lblRefP != null) LC.lblRefP.Text = target.snrp.ToString("##0.000");
            }
            // Progress bars exist only in the trackbar layout and take the readings truncated to
            // int.
            if (LC.trkGain != null)
            {
                LC.pbrTemp.Value = (int)target.tempBrd;
                LC.pbrSNR100.Value = (int)target.snr100;
            }

            // The module group is updated only when the user control has the charge label. Without
            // an attached module it shows zeros and an empty row.
            if (LC.lblModCharge != null)
            {
                if (target.cms != null)
                {
                    if (LC.lblModCharge != null) LC.lblModCharge.Text = target.cms.batChrg.ToString("##0");
                    if (LC.lblModVolt != null) LC.lblModVolt.Text = target.cms.batVolt.ToString("0.000");
                    if (LC.lblModGX != null) LC.lblModGX.Text = target.cms.GX.ToString("#0.000");
                    if (LC.lblModGY != null) LC.lblModGY.Text = target.cms.GY.ToString("#0.000");
                    if (LC.lblModGZ != null) LC.lblModGZ.Text = target.cms.GZ.ToString("#0.000");
                    if (LC.lblModAngleL != null) LC.lblModAngleL.Text = target.cms.AngleL.ToString("##0.0");
                    if (LC.lblModAngleS != null) LC.lblModAngleS.Text = target.cms.AngleS.ToString("##0.0");

                    if (LC.lblRow != null) LC.lblRow.Text = target.cms.row.ToString();
                }
                else
                {
                    if (LC.lblModCharge != null) LC.lblModCharge.Text = "0";
                    if (LC.lblModVolt != null) LC.lblModVolt.Text = "0";
                    if (LC.lblModGX != null) LC.lblModGX.Text = "0";
                    if (LC.lblModGY != null) LC.lblModGY.Text = "0";
                    if (LC.lblModGZ != null) LC.lblModGZ.Text = "0";
                    if (LC.lblModAngleL != null) LC.lblModAngleL.Text = "0.0";
                    if (LC.lblModAngleS != null) LC.lblModAngleS.Text = "0.0";

                    if (LC.lblRow != null) LC.lblRow.Text = "";
                }
            }

        }

        /// <summary>
        /// Uses a distance length of 7.
        /// </summary>
        public bool DisplaySync(SelleLin.clsDMSv2 dms, SelleLin.clsUOM.E_UOM uom)
        {
            return DisplaySync(dms, uom, 7);
        }
        /// <summary>
        /// Applies edits and requests first, then shows readings, and returns DisplayWr's
        /// calibration-changed result.
        /// </summary>
        public bool DisplaySync(SelleLin.clsDMSv2 dms, SelleLin.clsUOM.E_UOM uom, int distLen)
        {
            bool calUpdated = DisplayWr(dms);
            DisplayTarget(dms, uom, distLen);
            return calUpdated;
        }

        //---middle interface


        public void Tare_Click(object sender, EventArgs e)
        {
            // Clicking either tare label shows both tare set buttons for three seconds.
            LC.btnNearTareSet.Visible = true;
            if (LC.btnFarTareSet != null) LC.btnFarTareSet.Visible = true;

            // Stop followed by Start restarts the countdown on a repeat click. Removing the
            // handler before adding it keeps exactly one subscription however often this runs.
            tmrTareSet.Stop();  //reset time on repeat click
            tmrTareSet.Interval = 3000;
            tmrTareSet.Tick -= tmrTareSet_Tick;
            tmrTareSet.Tick += new EventHandler(tmrTareSet_Tick);
            tmrTareSet.Start();
        }
        /// <summary>
        /// Stops the timer and hides both tare buttons; the set handlers also call it directly to
        /// close the pop-up at once.
        /// </summary>
        public void tmrTareSet_Tick(object sender, EventArgs e)
        {
            tmrTareSet.Stop();
            if (LC.btnNearTareSet != null)
            {
                LC.btnNearTareSet.Visible = false;
            }
            if (LC.btnFarTareSet != null)
            {
                LC.btnFarTareSet.Visible = false;
            }
        }

        /// <summary>
        /// Only flags the request; DisplayWr applies it on its next call.
        /// </summary>
        public void btnNearTareSet_Click(object sender, EventArgs e)
        {
            if (!NearTareSet) NearTareSet = true;
            tmrTareSet_Tick(null, null);
        }
        public void btnFarTareSet_Click(object sender, EventArgs e)
        {
            if (!FarTareSet) FarTareSet = true;
            tmrTareSet_Tick(null, null);
        }

        /// <summary>
        /// Flags a one-shot peak capture for the next DisplayWr and hides the peak buttons.
        /// </summary>
        public void btnDpeakSet_Click(object sender, EventArgs e)
        {
            if (!PeakSet) PeakSet = true;
            tmrDpeak_Tick(null, null);
        }

        /// <summary>
        /// Toggles hold mode, updates its highlight and hides the peak buttons.
        /// </summary>
        public void btnDpeakHold_Click(object sender, EventArgs e)
        {
            PeakHold = !PeakHold;
            PeakHoldDisplay();
            tmrDpeak_Tick(null, null);

        }
        /// <summary>
        /// Lime marks hold mode on both the button and the peak label; otherwise the system colours
        /// are restored.
        /// </summary>
        private void PeakHoldDisplay()
        {
            if (PeakHold)
            {
                LC.btnDpeakHold.BackColor = System.Drawing.Color.Lime;
                LC.lblDpeak.BackColor = System.Drawing.Color.Lime;
            }
            else
            {
                LC.btnDpeakHold.BackColor = System.Drawing.SystemColors.Control;
                LC.lblDpeak.BackColor = System.Drawing.SystemColors.ControlLight;
            }
        }

        /// <summary>
        /// Shows the peak buttons for three seconds and restarts the countdown on a repeat click,
        /// in the same way as Tare_Click.
        /// </summary>
        public void lblDpeak_Click(object sender, EventArgs e)
        {
            // RC channels do not allow peak editing, so no buttons appear.
            if (RC) return;

            LC.btnDpeakSet.Visible = true;
            LC.btnDpeakHold.Visible = true;

            tmrDpeak.Stop();  //reset time on repeat click
            tmrDpeak.Interval = 3000;
            tmrDpeak.Tick -= tmrDpeak_Tick;
            tmrDpeak.Tick += new EventHandler(tmrDpeak_Tick);
            tmrDpeak.Start();
        }

        /// <summary>
        /// Also called directly by both peak button handlers to close the pop-up immediately.
        /// </summary>
        public void tmrDpeak_Tick(object sender, EventArgs e)
        {
            tmrDpeak.Stop();
            LC.btnDpeakSet.Visible = false;
            LC.btnDpeakHold.Visible = false;
        }

        /// <summary>
        /// Keeps the textbox showing the trackbar value.
        /// </summary>
        private void trkGain_ValueChanged(object sender, EventArgs e)
        {
            LC.txtGain.Text = LC.trkGain.Value.ToString();
        }
        /// <summary>
        /// Commits the typed gain to the trackbar. Text that is not an integer, or lies outside 0
        /// to 100 such as "150", reverts to the current trackbar value.
        /// </summary>
        private void txtGain_Leave(object sender, EventArgs e)
        {
            int gain;
            if (!Int32.TryParse(LC.txtGain.Text, out gain)) gain = LC.trkGain.Value;
            if (gain < 0 || gain > 100) gain = LC.trkGain.Value;
            LC.trkGain.Value = gain;
            LC.txtGain.Text = gain.ToString();
        }
        private void trkTempSet_ValueChanged(object sender, EventArgs e)
        {
            LC.txtTempSet.Text = LC.trkTempSet.Value.ToString();
        }
        /// <summary>
        /// Same as the gain commit, but the accepted range is 0 to 50.
        /// </summary>
        private void txtTempSet_Leave(object sender, EventArgs e)
        {
            int tempSet;
            if (!Int32.TryParse(LC.txtTempSet.Text, out tempSet)) tempSet = LC.trkTempSet.Value;
            if (tempSet < 0 || tempSet > 50) tempSet = LC.trkTempSet.Value;
            LC.trkTempSet.Value = tempSet;
            LC.txtTempSet.Text = tempSet.ToString();
        }

        /// <summary>
        /// Shared by both textboxes. Enter commits both values, and every key except the digits,
        /// keypad digits, Backspace, Delete and the left and right arrows is suppressed, Enter
        /// included.
        /// </summary>
        private void txtBox_Numeric_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                txtTempSet_Leave(null, EventArgs.Empty);
                txtGain_Leave(null, EventArgs.Empty);
            }
            // D0 to D9 have key codes equal to the characters '0' to '9', so the IsDigit test
            // accepts the top-row digits.
            bool isNumericDecimal = (char.IsDigit((char)e.KeyCode) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) || (e.KeyCode == Keys.Back));
            bool isNumeric = (isNumericDecimal || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right));
            e.SuppressKeyPress = !isNumeric;
        }

        /// <summary>
        /// Blanks the display only when the user control becomes disabled; enabling it again waits
        /// for the next DisplayWr or DisplayInit to fill it.
        /// </summary>
        private void enabled_Changed(object sender, EventArgs e)
        {
            if (!LC.ContrRef.Enabled) DisplayZero();
        }
    }
}
