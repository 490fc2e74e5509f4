/*
 * Links one device channel's configuration and live readings to a set of optional WinForms
 * controls. The host fills LC with whichever controls it has and calls bind to hook the click
 * handlers. It then calls DisplaySync to push edits to the device and refresh the readings.
 * DisplayInit loads the device configuration into two copies: one is edited from the controls, and
 * the other records what the device last accepted. DisplayWr sends the edited copy only when the
 * two differ. Button clicks only raise flags, which the next DisplayWr consumes.
 */
using ProgressBarEx;
using System;
using System.Windows.Forms;
using System.Drawing;

using SelleLin;

namespace CyriVel
{
    public class clsUcDMSconfig
    {
        /// <summary>
        /// Channel number (dms.UIch) of the device last loaded by DisplayInit; DisplayWr forces a
        /// reload when a different channel is passed in.
        /// </summary>
        public int DMSch = -1;
        /// <summary>
        /// Configuration counter seen at the last load or update. The starting value of -1 means
        /// nothing is loaded yet, so any device counter of 0 or more triggers DisplayInit.
        /// </summary>
        public int ConfigCnt = -1;
        /// <summary>
        /// Configuration last read from or accepted by the device; DisplayWr sends CurrDMSwr only
        /// when it compares different from this copy.
        /// </summary>
        SelleLin.DMSrw PrevDMSwr = new SelleLin.DMSrw();
        public SelleLin.DMSrw CurrDMSwr = new SelleLin.DMSrw();
        /// <summary>
        /// PeakSet, NearTareSet and FarTareSet are one-shot requests set by clicks and cleared by
        /// DisplayWr. PeakHold is a toggle. RC caches dms.Ro.RC from the last DisplayInit.
        /// </summary>
        public bool PeakHold, PeakSet, NearTareSet, FarTareSet, RC;
        public uclinkedControls LC;

        public clsUcDMSconfig()
        {
            LC = new uclinkedControls();
        }
        /// <summary>
        /// Holds the controls this instance drives. Most members may be left null and are then
        /// skipped, but lblSignal is used unchecked, and some controls must be linked in pairs, as
        /// noted where they are used.
        /// </summary>
        public class uclinkedControls 
        { 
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
            public Label lblSignal { get; set; }
            public Label lblNear { get; set; }
            public Label lblNearTare { get; set; }
            public Label lblFar { get; set; }
            public Label lblFarTare { get; set; }
            public Label lblRefP { get; set; }

            public ButtonSync1 btnNearTareSet { get; set; }
            public ButtonSync1 btnFarTareSet { get; set; }

            public Label lblModCharge { get; set; }
            public Label lblModVolt { get; set; }
            public Label lblModGX { get; set; }
            public Label lblModGY { get; set; }
            public Label lblModGZ { get; set; }
            public Label lblModAngleL { get; set; }
            public Label lblModAngleS { get; set; }
            public ButtonSync1 btnDpeakSet { get; set; }
            public ButtonSync1 btnDpeakHold { get; set; }
            public ProgressBarEx.ProgressBarEx pbrSNR100 { get; set; }
            public ProgressBarEx.ProgressBarEx pbrTemp { get; set; }
        }
        /// <summary>
        /// Private template that names every LC member; it only assigns null.
        /// </summary>
        void ConnectControlsExample() // example; must define all controls linked in and LC members in constructor
        {
            LC.lblSerial = null;
            LC.lblCMSid = null;
            LC.lblRow = null;
            LC.cmbAvg = null;
            LC.numGain = null;
            LC.numTempSet = null;
            LC.cmbCal = null;
            LC.lblDpeak = null;
            LC.lblTemp = null;
            LC.lblSNR100 = null;
            LC.lblSignal = null;
            LC.lblNear = null;
            LC.lblNearTare = null;
            LC.btnNearTareSet = null;
            LC.lblFar = null;
            LC.lblFarTare = null;
            LC.btnFarTareSet = null;
            LC.lblRefP = null;
            LC.lblModCharge = null;
            LC.lblModVolt = null;
            LC.lblModGX = null;
            LC.lblModGY = null;
            LC.lblModGZ = null;
            LC.lblModAngleL = null;
            LC.lblModAngleS = null;
            LC.btnDpeakSet = null;
            LC.btnDpeakHold = null;
            LC.lblDpeak = null;
            LC.pbrSNR100 = null;
            LC.pbrTemp = null;
        } 

        /// <summary>
        /// Subscribes handlers only for linked controls. Call it once: a second call subscribes
        /// again, and the hold button would then toggle twice per click and end unchanged.
        /// </summary>
        public void bind()
        {
            if (LC.btnDpeakSet != null) LC.btnDpeakSet.Click += btnDpeakSet_Click;
            if (LC.btnDpeakHold != null) LC.btnDpeakHold.Click += btnDpeakHold_Click;

            if (LC.lblDpeak != null) LC.lblDpeak.Click += lblDpeak_Click;

            // btnNearTareSet is subscribed without a null check, so it must be linked whenever
            // lblNearTare is; the far pair follows the same rule.
            if (LC.lblNearTare != null)
            {
                LC.lblNearTare.Click += Tare_Click;
                LC.btnNearTareSet.Click += btnNearTareSet_Click;
            }
            if (LC.lblFarTare != null)
            {
                LC.lblFarTare.Click += Tare_Click;
                LC.btnFarTareSet.Click += btnFarTareSet_Click;
            }
        }
        /// <summary>
        /// Reloads everything from the device. Both copies are overwritten with the read
        /// configuration, so any unsent edits in CurrDMSwr are discarded.
        /// </summary>
        public void DisplayInit(SelleLin.clsDMSv2 dms)
        {
            if (dms == null) {  LC.lblSignal.Enabled = false;  return; }
            LC.lblSignal.Enabled = true;

            // getConfigRead takes the counter by ref, and ConfigCnt is set again from
            // dms.ConfigCnt at the end.
            SelleLin.DMSrw config = dms.getConfigRead(ref ConfigCnt);
            CurrDMSwr.Copy(config);
            PrevDMSwr.Copy(CurrDMSwr);

			if (LC.lblSerial != null) LC.lblSerial.Text = dms.Ro.serial.ToString();
			if (LC.lblCMSid != null) 
			{ 
				if (dms.target.cms != null) 
				{
					LC.lblCMSid.Text = dms.target.cms.row.ToString() + " / " + dms.ComDev.ShortName + " / " +dms.Ro.serial.ToString() ;
				}
				else 
				{	
					LC.lblCMSid.Text = "none / " + dms.ComDev.ShortName + " / " +dms.Ro.serial.ToString() ;
				}
			}
			if (LC.cmbAvg != null)
			{
				// The average list is in reverse order: readAvg 12 is index 0 and readAvg 1 is
				// index 11, so readAvg 4 selects index 8. Any other value leaves no selection, and
				// DisplayWr then leaves readAvg unchanged.
				if ((config.readAvg >= 1) && (config.readAvg <= 12)) LC.cmbAvg.SelectedIndex = 12 - config.readAvg;
				else LC.cmbAvg.SelectedIndex = -1;
			}
			if (LC.cmbCal != null) dms.CalTablesToComboBox(LC.cmbCal);

            RC = dms.Ro.RC;
            DMSch = dms.UIch;

			// Loading clears the hold state and any pending peak or tare request. PeakHoldDisplay
			// also needs btnDpeakHold to be linked.
			if (LC.lblDpeak != null) 
			{
            	LC.lblDpeak.Text = config.peakSignal.ToString("0.0#####");	
            	PeakHold = false;
            	PeakSet = false;
            	NearTareSet = false;
            	FarTareSet = false;
            	PeakHoldDisplay();
            }
			// numTempSet is set under the numGain check, so the two must be linked together.
			if (LC.numGain != null) 
			{
				LC.numGain.Value = config.gain;
           		LC.numTempSet.Value = config.setTemperature;
			}
            ConfigCnt = dms.ConfigCnt;
        }
        /// <summary>
        /// Returns true only when the device accepts an update that changed the calibration
        /// selection. It returns false without writing when the device is missing or disabled, or
        /// when a reload was needed first.
        /// </summary>
        public bool DisplayWr(SelleLin.clsDMSv2 dms) 
        {
            if (dms == null || !dms.ChEnabled) { LC.lblSignal.Enabled = false;  return false; }
            
            if(DMSch != dms.UIch ) ConfigCnt = -1;

            // A device counter ahead of ours means the configuration changed elsewhere, so the
            // controls are reloaded rather than sending stale values over it.
            if (ConfigCnt < dms.ConfigCnt) 
            {
                DisplayInit(dms);
                return false;
            }

            if (LC.numTempSet != null) CurrDMSwr.setTemperature = (int)LC.numTempSet.Value;
            if (LC.numGain != null) CurrDMSwr.gain = (uint)LC.numGain.Value;
            if (LC.cmbAvg != null) 
            {
				// Lists are not read while dropped down. This inverts the mapping from
				// DisplayInit: index 8 gives readAvg 12 - 8 = 4.
				if (!LC.cmbAvg.DroppedDown && LC.cmbAvg.SelectedIndex >= 0) CurrDMSwr.readAvg = 12 - LC.cmbAvg.SelectedIndex; //none shown: the sensor's own
				    // calSelect is one more than the index, so the first entry gives 1 and no
				    // selection gives 0. It is read only when cmbAvg is linked.
				    if (!LC.cmbCal.DroppedDown ) CurrDMSwr.calSelect =  LC.cmbCal.SelectedIndex+1;
			}
            // The flag is cleared even in RC mode, so a set request made then is dropped.
            if (PeakSet) 
            {
                PeakSet = false;
                if (!dms.Ro.RC) 
                { 
                    CurrDMSwr.peakSignal = dms.target.signal;
                    if (LC.lblDpeak != null) LC.lblDpeak.Text = CurrDMSwr.peakSignal.ToString(); 
                }
            }

            // In RC mode the peak is neither held nor shown.
            if (PeakHold) //if hold is true constantly check if current signal is greater than SignalPeak, if so replace it
            {
                if (!dms.Ro.RC) 
                {
                    if (dms.target.signal > CurrDMSwr.peakSignal) { CurrDMSwr.peakSignal = dms.target.signal;  if (LC.lblDpeak != null) LC.lblDpeak.Text = CurrDMSwr.peakSignal.ToString(); }
                }
            }
            // Each tare request copies the current near or far position into the device's tare
            // position once.
            if (NearTareSet) { NearTareSet = false; dms.nearTarePos = dms.target.near; }
            if (FarTareSet) { FarTareSet = false; dms.farTarePos = dms.target.far; } 

            bool calChanged = false;
            // Nothing is sent unless the copies differ. If the update is refused, DisplayInit
            // reloads the device state so the controls show what the device actually holds.
            if (CurrDMSwr != PrevDMSwr)
            {
                if (dms.ConfigUpdate(CurrDMSwr, ref ConfigCnt))
                {
                	// Compared before PrevDMSwr is overwritten, since afterwards the two would
                	// always match.
                	calChanged = PrevDMSwr.calSelect != CurrDMSwr.calSelect;
                    PrevDMSwr.Copy(CurrDMSwr);
                }
                else
                {
                    DisplayInit(dms);
                }
            }
            
            return calChanged;
        }
        /// <summary>
        /// Shows the latest readings only. When the device is missing or disabled it greys out
        /// lblSignal and leaves the other labels as they were.
        /// </summary>
        public void DisplayTarget(SelleLin.clsDMSv2 dms, SelleLin.clsUOM.E_UOM uom, int distLen)
        {
            if (dms == null || !dms.ChEnabled) { LC.lblSignal.Enabled = false;  return; }
            LC.lblSignal.Enabled = true;

            SelleLin.Target target = dms.target;
            if (LC.lblTemp != null) LC.lblTemp.Text = target.tempBrd.ToString("#0.0");
            if (LC.lblSNR100 != null) LC.lblSNR100.Text = target.snr100.ToString("##0");

            if (LC.lblSignal != null) LC.lblSignal.Text = target.signal.ToString("#0.000000");
            if (LC.lblNear != null) LC.lblNear.Text = Util.ToDist(uom, target.near, distLen);
            if (LC.lblNearTare != null) LC.lblNearTare.Text = Util.ToDist(uom, target.nearTare, distLen);
            if (LC.lblFar != null) LC.lblFar.Text = Util.ToDist(uom, target.far, distLen);
            if (LC.lblFarTare != null) LC.lblFarTare.Text = Util.ToDist(uom, target.farTare, distLen);
            // RC mode shows snrp as a whole number; otherwise it is shown with three decimals.
            if (RC) { if (LC.lblRefP != null) LC.lblRefP.Text = target.snrp.ToString("##0"); }
            else { if (LC.lblRefP != null) LC.lblRefP.Text = target.snrp.ToString("##0.000"); }
			// pbrSNR100 is set under the pbrTemp check, so both bars must be linked together.
			// Readings are truncated to int before being assigned.
			if (LC.pbrTemp!=null) 
			{
				LC.pbrTemp.Value = (int)target.tempBrd;
				LC.pbrSNR100.Value = (int)target.snr100;
			}
            // The whole module group is gated on lblModCharge. Without module data it shows zeros
            // and a blank row.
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
        /// Applies edits and consumes pending clicks before showing readings, so a peak captured in
        /// DisplayWr appears in the same call. distLen is passed on to Util.ToDist, and the result
        /// is DisplayWr's.
        /// </summary>
        public bool DisplaySync(SelleLin.clsDMSv2 dms, SelleLin.clsUOM.E_UOM uom, int distLen = 7)
        {
            bool calChanged = DisplayWr(dms);
            DisplayTarget(dms, uom, distLen);

			return calChanged;
        }

        /// <summary>
        /// Shared by both tare labels. Calls xVisibleTime(3000) on the near set button, which must
        /// be linked, and on the far one only if it is linked.
        /// </summary>
        public void Tare_Click(object sender, EventArgs e)
        {
            LC.btnNearTareSet.xVisibleTime(3000);
            if (LC.btnFarTareSet != null) LC.btnFarTareSet.xVisibleTime(3000);
        }

        public void btnNearTareSet_Click(object sender, EventArgs e)
        {
            // Only raises the flag, so several clicks before the next DisplayWr still produce a
            // single tare.
            if (!NearTareSet) NearTareSet = true;
        }
        public void btnFarTareSet_Click(object sender, EventArgs e)
        {
            if (!FarTareSet) FarTareSet = true;
        }
        public void btnDpeakSet_Click(object sender, EventArgs e)
        {
            if (!PeakSet) PeakSet = true;
        }
        /// <summary>
        /// Toggles immediately, unlike the set buttons, and recolours at once; tracking happens in
        /// DisplayWr.
        /// </summary>
        public void btnDpeakHold_Click(object sender, EventArgs e)
        {
            PeakHold = !PeakHold;
            PeakHoldDisplay();
        }
        /// <summary>
        /// Lime marks hold as active; otherwise the system colours are restored. Both btnDpeakHold
        /// and lblDpeak must be linked.
        /// </summary>
        void PeakHoldDisplay()
        {
            if (PeakHold)
            {
                LC.btnDpeakHold.BackColor = Color.Lime;
                LC.lblDpeak.BackColor = Color.Lime;
            }
            else
            {
                LC.btnDpeakHold.BackColor = SystemColors.Control;
                LC.lblDpeak.BackColor = SystemColors.ControlLight;
            }
        }
        /// <summary>
        /// Ignored in RC mode, where DisplayWr never captures a peak. Otherwise both peak buttons
        /// must be linked.
        /// </summary>
        public void lblDpeak_Click(object sender, EventArgs e)
        {
            if (RC) return;
            LC.btnDpeakSet.xVisibleTime(3000);
            LC.btnDpeakHold.xVisibleTime(3000);
        }
   }
}
