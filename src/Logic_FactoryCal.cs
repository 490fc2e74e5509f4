/*
 * Runs a factory calibration for one sensor channel: it drives a motion stage through a set of
 * distances, records the sensor's signal and SNR at each stop into calibration slot 0, and then
 * revisits the same stops to chart the distance error. A background thread (Tdata) runs funcAsync,
 * which calls funcAsync2 for the sweep. The UI reaches the shared state only through the static LC
 * control bundle, calDt (the grid's data table) and dmsRef/calSlotRef, which SetCalData sets. Grid
 * edits set UImodChanged, and UpdateCalData later copies them back into the sensor's table.
 * ReadFcalData turns a text block of model presets into clsFcalData entries for a combo box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SelleLin;
using System.Threading.Tasks;
using System.IO.Ports;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using static SelleLin.Util;
using static SelleLin.clsUOM;
using static SelleLin.TagX;
using System.Drawing;
namespace CyriVel
{
    /// <summary>
    /// Static state shared by the worker thread and the UI handlers, so only one calibration
    /// context exists at a time.
    /// </summary>
    public static class clsFactoryCal
    {

        /// <summary>
        /// Holds references to the form controls that this logic reads and updates. The form fills
        /// these in and then calls bind before a calibration runs.
        /// </summary>
        public class uclinkedControls
        {
            /// <summary>
            /// Reads and changes the unit of whichever calDt is current. SetCalData replaces calDt,
            /// so this property follows the newest table rather than one fixed instance.
            /// </summary>
            public clsUOM.E_UOM uom { get { return clsFactoryCal.calDt.UOM; }
                set { if (clsFactoryCal.calDt != null) clsFactoryCal.calDt.UOMchange(value); }
            }
            public NumericUpDown numSlot { get; set; }
            public TextBox txtDesc { get; set; }
            public NumericUpDown numGain { get; set; }
            public TextBox txtMaxRangeN;
            public NumericUpDown numPntCntN;
            public TextBox txtMaxRangeF;
            public NumericUpDown numPntCntF;
            public Label lblPntCnt { get; set; }
            public Button btnSaveToClipBoard { get; set; }
            public CheckBox chkSaveToSensor { get; set; }
            public DataGridView dgvCal { get; set; }
            /// <summary>
            /// Text of the model presets. bind parses it into FcalDataA on its first call.
            /// </summary>
            public string DefFcalData;
            public ComboBox cmbFmodels;
            public ComboBox cmbFcalSlots;
            public CheckBox chkDautoPeak;
            public NumericUpDown numDelay;
            public TextBox txtConfMinMax;
            public clsMainLoop mainLoop;
            public ComboBox cmbStageCom;
            public ComboBox cmbStageType;
            public Chart chtConfirm;
            public Chart chtDMScal { get; set; }
            /// <summary>
            /// Index into mainLoop.dmsA that selects the sensor being calibrated.
            /// </summary>
            public int ch = 0;
            public bool bindComplete = false;
            public uclinkedControls()
            {

            }
            /// <summary>
            /// Wires the UI events and loads the model presets. It returns early once bindComplete
            /// is set, but that flag is set only after mainLoop is assigned, so the method can run
            /// again until then.
            /// </summary>
            public void bind()
            {
                if (bindComplete) return;

                // Removing the handler before adding it keeps a repeated bind from attaching the
                // same handler twice.
                txtConfMinMax.TextChanged -= TxtConfMinMax_TextChanged;
                txtConfMinMax.TextChanged += TxtConfMinMax_TextChanged;


                if (chtDMScal != null)
                {
                    chtDMScal.MouseWheel -= chart_MouseWheel;
                    chtDMScal.MouseWheel += chart_MouseWheel;
                }
                if (dgvCal != null)
                {
                    // Any change to rows, key presses or the slot number marks the grid as edited.
                    // UpdateCalData acts on that mark.
                    dgvCal.UserAddedRow += dgv_UserChange;
                    dgvCal.RowsRemoved += dgv_UserChange;
                    dgvCal.RowValidated += dgv_UserChange;
                    dgvCal.RowStateChanged += dgv_UserChange;
                    dgvCal.RowsAdded += dgv_UserChange;
                    dgvCal.KeyPress += dgv_UserChange;
                    dgvCal.DataError += dgvCal_DataError;
                }


                if (numSlot != null) numSlot.ValueChanged += dgv_UserChange;

                if (chkSaveToSensor != null) chkSaveToSensor.CheckedChanged += chkSaveToSensor_CheckedChanged;
                if (btnSaveToClipBoard != null) btnSaveToClipBoard.Click += btnSaveToClipBoard_Click;

                // FcalDataA is static and shared, so the presets are parsed once and the combo
                // boxes are filled on that first pass only.
                if (FcalDataA == null)
                {
                    FcalDataA = ReadFcalData(DefFcalData);
                    if (cmbFcalSlots != null)
                    {
                        cmbFcalSlots.Items.Clear();
                        cmbFcalSlots.Items.Add("Mirror (specular)");
                        cmbFcalSlots.Items.Add("Dull (diffuse)");

                    }

                    if (cmbFmodels != null)
                    {
                        cmbFmodels.Items.Clear();
                        for (int i = 0; i < FcalDataA.Length; i++)
                        {
                            cmbFmodels.Items.Add(FcalDataA[i]);
                        }
                    }
                }

                if (mainLoop != null) bindComplete = true;
            }
        }
        /// <summary>
        /// Presets parsed from DefFcalData, or null until bind runs.
        /// </summary>
        static clsFcalData[] FcalDataA;
        public class clsFcalData
        {
            public string name;
            public int PntsNear;
            public DistUOM RangeNear;
            public int PntsFar;
            public DistUOM RangeFar;
            /// <summary>
            /// Labels a preset with its name followed by the larger of its two ranges, which is the
            /// text shown in cmbFmodels.
            /// </summary>
            public override string ToString()
            {
                if (RangeFar > RangeNear)
                {
                    return name + " (" + RangeFar.ToString() + ")";
                }
                else
                {
                    return name + " (" + RangeNear.ToString() + ")";
                }

            }
        }

        /// <summary>
        /// Sensor whose table the grid is showing. SetCalData sets it, and the save and clipboard
        /// actions use it.
        /// </summary>
        public static clsDMSv2 dmsRef;


        /// <summary>
        /// Set by grid or slot edits and cleared by UpdateCalData when it copies the grid back into
        /// the sensor.
        /// </summary>
        public static bool UImodChanged = false;
        /// <summary>
        /// Thread wrapper whose worker body is funcAsync.
        /// </summary>
        public static ThreadData Tdata = new ThreadData(funcAsync);


 

        /// <summary>
        /// True while a sweep is in progress, which makes UpdateCalData ignore grid changes made by
        /// the sweep itself.
        /// </summary>
        public static bool CalInProgress = false;
        public static uclinkedControls LC = new uclinkedControls();



        /// <summary>
        /// Stage opened by funcAsync2, kept here so that funcAsync can close its port however the
        /// sweep ended.
        /// </summary>
        static Stage stage = null;

        /// <summary>
        /// Worker body. It closes any stage left open, runs the sweep, hands the sweep's message
        /// (null, or an error text) to ResetThread, and then unlocks the range, count and delay
        /// inputs that funcAsync2 locked.
        /// </summary>
        static void funcAsync()
        {

            if (stage != null)
            {
                stage.Com.Close();
                stage = null;
            }
            Tdata.ResetThread(funcAsync2());

            CalInProgress = false;

            LC.txtMaxRangeN.ExEnabled(true);
            LC.numDelay.ExEnabled(true);
            LC.numPntCntN.ExEnabled(true);
            LC.txtMaxRangeF.ExEnabled(true);
            LC.numPntCntF.ExEnabled(true);
            

        }

        static DataTableUOM calDt = new DataTableUOM();
        /// <summary>
        /// Slot shown in the grid, or -1 before SetCalData has run. UpdateCalData does nothing
        /// while it is negative.
        /// </summary>
        public static int calSlotRef = -1;
        /// <summary>
        /// Upper end of the sweep, used as the chart's X maximum. It stays NaN until a sweep sets
        /// it.
        /// </summary>
        public static DistUOM maxRange = new DistUOM(double.NaN, E_UOM.mI);

        /// <summary>
        /// Performs the calibration sweep followed by the confirm sweep. It returns a message for a
        /// validation or detection failure, and null on success, cancel, or a homing or move
        /// failure.
        /// </summary>
        static string funcAsync2()
        {
            clsDMSv2[] dA;
            dA = LC.mainLoop.dmsA;

            LC.txtMaxRangeN.ExEnabled(false);
            LC.numPntCntN.ExEnabled(false);
            LC.txtMaxRangeF.ExEnabled(false);
            LC.numPntCntF.ExEnabled(false);
            LC.numDelay.ExEnabled(false);


            // The range text boxes are read in the grid's current unit.
            DistUOM MaxDistN = clsUOM.DistUOMstr(LC.txtMaxRangeN.Text, calDt.UOM);
            DistUOM MaxDistF = clsUOM.DistUOMstr(LC.txtMaxRangeF.Text, calDt.UOM);
            int PntCntN =(int)LC.numPntCntN.Value;
            int PntCntF = (int)LC.numPntCntF.Value;
            // A side with zero points or zero range is disabled entirely, so later checks and the
            // point layout treat it as absent.
            if(PntCntF == 0 || MaxDistF.Distance == 0)
            {
                PntCntF = 0;
                MaxDistF = new DistUOM(0, calDt.UOM);
            }
            if (PntCntN == 0 || MaxDistN.Distance == 0)
            {
                PntCntN = 0;
                MaxDistN = new DistUOM(0, calDt.UOM);
            }
            
               
            // numDelay is in seconds and is converted to milliseconds for Task.Delay.
            int delay = (int)(LC.numDelay.Value*1000);
            

            // The gain box starts from the sensor's gain, so a table built later from the grid
            // carries that gain.
            LC.numGain.InvokeIfRequired(delegate
            {
                LC.numGain.Value = (decimal)dA[LC.ch].Rd.gain; //initial value to sensor value
            });

            CalInProgress = true;
            Tdata.Tstate = E_procState.Start;
            // Checks in order: total points from 2 to 255, the far range beyond the near range
            // when far is used, neither range above 4 inches, and a stage selected. A failed stage
            // selection returns null, which means no message is shown.
            if (PntCntF + PntCntN < 2 || PntCntF + PntCntN > 255) return "Point count must be between 2 - 255";
            else if (MaxDistF.Distance != 0 && PntCntF != 0 && MaxDistF <= MaxDistN) return "Far side must be >= Near side";
            else if (MaxDistN.ToDbl(E_UOM.inch) > 4 || MaxDistF.ToDbl(E_UOM.inch) > 4) return "Max Range exceeded"; //stage max
            else if (!Util.StageCmbSelected(LC.cmbStageCom, LC.cmbStageType)) return null;

            else
            {
                
                // Picks the stage driver from the type combo box. The stage must initialise on the
                // chosen port and then home before the user is asked to start.
                stage = Stage.GetSubObj(LC.cmbStageType);

                if(!stage.Init(LC.cmbStageCom))
                {
                    return "stage not detected";
                }
                
                else if (!stage.Home(true)) return null;
                

                DialogResult result = MessageBox.Show("Start Calibration", "Calibration", MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel) return null;

                // Replaces slot 0 with an empty table, so points from any earlier table are
                // discarded.
                DistUOM[] distDest = new DistUOM[PntCntN + PntCntF];
                dA[LC.ch].CalTables[0] = new CalTable();
                CalTable cT = dA[LC.ch].CalTables[0];
                long ccLatest;


                // Near points are spaced evenly from 0 to MaxDistN, both ends included. For
                // example, 5 points with a near range of 2 give 0, 0.5, 1, 1.5 and 2.
                for (int p = 0; p < PntCntN; p++)
                {
                    distDest[p] = (double)p / Math.Max(PntCntN - 1, 1) * MaxDistN; //one point: at zero
                }
                // Far points run from MaxDistN to MaxDistF, both ends included. For example, 3
                // points with near 2 and far 4 give 2, 3 and 4, so the first far point lands on
                // the same distance as the last near point.
                for (int p = 0; p < PntCntF; p++)
                {
                    double ratio = PntCntF == 1 ? 1 : (double)p / (PntCntF - 1); //one point: at the far range
                    distDest[p + PntCntN] = MaxDistN + ratio * (MaxDistF - MaxDistN);
                }

                LC.chtConfirm.InvokeIfRequired(delegate
                {
                    LC.chtConfirm.Series[0].Points.Clear();
                }
                );
                    MaxDistN.SetUOM(calDt.UOM);
                    MaxDistF.SetUOM(calDt.UOM);
                    // The chart's X limit becomes the farthest range that is in use.
                    if (PntCntF > 0) maxRange = MaxDistF; else maxRange = MaxDistN;
                
                Tdata.Tstate = E_procState.On;
                // LoopReqCheck lets the thread wrapper stop the sweep between points.
                for (int i = 0; i < distDest.Length && Tdata.LoopReqCheck(); i++)
                {
                    if (!stage.GotoDist(distDest[i])) return null; 
                    
                    Task.Delay(delay).Wait(); //mechanical settle

                    // After the settle delay, waits until mainLoop finishes at least one new
                    // cycle, so the signal that is read was taken at the new position.
                    ccLatest = LC.mainLoop.CycleCnt;
                    while(ccLatest == LC.mainLoop.CycleCnt)Task.Delay(1).Wait();
                    
                    DistUOM dist = stage.ReadDist();
                    // The stage's own distance reading is recorded rather than the target
                    // distance, and negative readings are clamped to 0.
                    if (dist < 0) dist.Distance = 0;
                           
                        double sig = dA[LC.ch].target.signal;
                        uint snr = dA[LC.ch].target.snr;
                        cT.AddPnt(dist, sig, snr);
                   

                    LC.dgvCal.InvokeIfRequired(delegate
                    {
                        SetCalData(dA[LC.ch], 0, calDt.UOM);
                    }
                );
                }


                // When Ro.RC is false, recorded signals are divided by a peak value. This is the
                // sensor's stored peak, unless auto-peak is checked or missing, in which case the
                // largest recorded signal is written to the sensor and used, so the top point
                // becomes 1.
                if (!dA[LC.ch].Ro.RC)
                {
                    double globalPeakSignal = dA[LC.ch].Rd.peakSignal;

                  

                    if (LC.chkDautoPeak == null || LC.chkDautoPeak.Checked)
                    {
                        DMSwrNull wrNull = new DMSwrNull();
                        wrNull.peakSignal = cT.Pnts.Max(pnt => pnt.signal);
                        dA[LC.ch].ConfigUpdate(wrNull);
                        globalPeakSignal = (float)(wrNull.peakSignal);
                    }

                    // Normalising in place changes the values stored in slot 0's table.
                    for (int i = 0; i < cT.Pnts.Length; i++)
                    {
                        cT.Pnts[i].signal /= globalPeakSignal;
                    }

                    //wait for model update
                    ccLatest = LC.mainLoop.CycleCnt;
                    while (ccLatest == LC.mainLoop.CycleCnt) Task.Delay(1).Wait();
                }
                
                // One confirm entry per calibration point, filled in order so the chart can plot
                // the entries that are done so far.
                dA[LC.ch].CalNew.Confirm = new DMScalConfirmPt[PntCntN + PntCntF];
                LC.chtConfirm.InvokeIfRequired(RefreshDisplay); //refresh the chart and
                for (int i = 0; i < distDest.Length && Tdata.LoopReqCheck(); i++)
                {
                    // A stop at zero is confirmed at half the next point's distance instead. For
                    // example, with points at 0 and 0.5 the stage goes to 0.25.
                    if (distDest[i].Distance == 0)
                    {
                        if (!stage.GotoDist(distDest[i + 1] / 2)) return null; //didn't start at zero to prevent loopback, seek to 50% for confirm
                    }
                    else
                    {
                        if (!stage.GotoDist(distDest[i])) return null;
                    }

                    Task.Delay(delay).Wait(); //mechanical settle

                    ccLatest = LC.mainLoop.CycleCnt;
                    while (ccLatest == LC.mainLoop.CycleCnt) Task.Delay(1).Wait();

                    DistUOM dist = new DistUOM(0, E_UOM.micron);
                    dist = stage.ReadDist();
                    if (dist < 0) dist.Distance = 0;
                        double sigConfirm = dA[LC.ch].target.signal;
                        uint snrConfirm = dA[LC.ch].target.snr;
                   

                    //translate DistAct to actual not linearized distance

                    dA[LC.ch].GetDistance(cT);
                    // The confirm distance is the stage's reading. GetDistance is given the new
                    // table first, which presumably updates target.near and target.far.
                    dA[LC.ch].CalNew.Confirm[i] = new DMScalConfirmPt();
                    dA[LC.ch].CalNew.Confirm[i].Distance.Set(dist); //confirm table distances are actual
                    // The error is taken from whichever of the sensor's near or far results is
                    // closer to the stage distance.
                    DistUOM conErrN = dA[LC.ch].target.near - dist;
                    DistUOM conErrF = dA[LC.ch].target.far - dist;
                    if (conErrN.Abs() < conErrF.Abs()) dA[LC.ch].CalNew.Confirm[i].DistError = conErrN;
                    else dA[LC.ch].CalNew.Confirm[i].DistError = conErrF;

                    LC.chtConfirm.InvokeIfRequired(delegate
                    {
                        LC.chtConfirm.Series[0].Points.Clear();
                        for (int g = 0; g <= i; g++)
                        {
                            LC.chtConfirm.Series[0].Points.AddXY(dA[LC.ch].CalNew.Confirm[g].Distance.ToDbl(calDt.UOM), dA[LC.ch].CalNew.Confirm[g].DistError.ToDbl(calDt.UOM));
                        }
                     }
                    );
                }
                return null;
            }
        }
        
        /// <summary>
        /// Redraws the confirm chart from the current channel's confirm points, refreshes the grid,
        /// and sets the Y axis to plus or minus the value in txtConfMinMax.
        /// </summary>
        public static void RefreshDisplay()
        {
            clsDMSv2[] dA;
            dA = LC.mainLoop.dmsA;
            
            LC.chtConfirm.InvokeIfRequired(delegate
            {
                LC.chtConfirm.Series[0].Points.Clear();
            }
                );
            // Plots only when the channel exists and has confirm data. Entries still null from an
            // unfinished sweep are skipped.
            if (dA.Length> LC.ch && dA[LC.ch].CalNew.Confirm != null && dA[LC.ch].CalNew.Confirm.Length>0)
            {
                LC.dgvCal.InvokeIfRequired(delegate
                {
                    SetCalData(dA[LC.ch], 0, calDt.UOM);
                }
                );
                for (int i = 0; i < dA[LC.ch].CalNew.Confirm.Length; i++)
                {
                   

                        if(dA[LC.ch].CalNew.Confirm[i] != null)
                        {
                            LC.chtConfirm.Series[0].Points.AddXY(dA[LC.ch].CalNew.Confirm[i].Distance.ToDbl(calDt.UOM), dA[LC.ch].CalNew.Confirm[i].DistError.ToDbl(calDt.UOM));
                        }
                      
                    
                }
            }
            

            // A zero entry becomes 1 and a negative one becomes positive, so the axis is always
            // symmetric and never empty. For example, "-0.5" gives -0.5 to 0.5.
            DistUOM MinMax = clsUOM.DistUOMstr(LC.txtConfMinMax.Text, calDt.UOM);
            if (MinMax.Distance == 0) MinMax.Distance = 1;
            if (MinMax < 0) MinMax.Distance = Math.Abs(MinMax.Distance);

            Axis AxisY = LC.chtConfirm.ChartAreas[0].AxisY;
            Axis AxisX = LC.chtConfirm.ChartAreas[0].AxisX;
            // The axis is rewritten only when its limit differs, which avoids redundant
            // cross-thread calls.
            if (AxisY.Maximum != MinMax.ToDbl(calDt.UOM))
            {

                LC.chtConfirm.InvokeIfRequired(delegate
                {
                    AxisY.Maximum = MinMax.ToDbl(calDt.UOM);
                    AxisY.Minimum = -1 * MinMax.ToDbl(calDt.UOM);
                }
                );
            }
        }

        private static void TxtConfMinMax_TextChanged(object sender, EventArgs e)
        {
            RefreshDisplay();
        }
        private static void dgv_UserChange(object sender, EventArgs e)
        {
            UImodChanged = true;
        }
        private static void dgvCal_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            LC.dgvCal.CancelEdit();
        }
        /// <summary>
        /// Checking the box saves the grid to the sensor. The UI stays responsive through DoEvents
        /// until the sensor's queue empties and it leaves the setCal state. Unchecking the box at
        /// the end re-enters this handler, and the else branch restores the normal look.
        /// </summary>
        private static void chkSaveToSensor_CheckedChanged(object sender, EventArgs e)
        {
            if (LC.chkSaveToSensor.Checked)
            {
                LC.chkSaveToSensor.Enabled = false;
                LC.chkSaveToSensor.Text = "Saving...";
                LC.chkSaveToSensor.BackColor = Color.Yellow; //attention
                CalTable cT = GetDataGridCal();
                dmsRef.CalNew.Add(cT);
                // Polls every 10 ms. There is no timeout, so this waits for as long as the sensor
                // keeps the save pending.
                while (!dmsRef.CalNew.QueCal.IsEmpty || dmsRef.DMSstate == clsDMSv2.E_DMSstate.setCal)
                {
                    Application.DoEvents();
                    Task.Delay(10).Wait();
                }
                LC.chkSaveToSensor.Checked = false;
            }
            else
            {
                LC.chkSaveToSensor.Checked = false;
                LC.chkSaveToSensor.Enabled = true;
                LC.chkSaveToSensor.Text = "Save To Sensor";
                LC.chkSaveToSensor.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// Copies slot 0 to the clipboard as tab-separated text: a header with serial, slot,
        /// description, gain and unit, then one row per point, then an End line.
        /// </summary>
        public static void SaveCalConfirmToClipBoard()
        {
            if (dmsRef == null)
            {
                MessageBox.Show("DMS sensor not loaded");
                return;
            }
            CalTable cT;
            StringBuilder sb = new StringBuilder();
            cT = dmsRef.CalTables[0];
            if (cT == null) return; //no factory table yet
            sb.Append("Serial\t" + dmsRef.Ro.serial.ToString() + "\r\n");
            sb.Append("Slot\t" + cT.slot.ToString() + "\r\n");
            sb.Append("Desc\t" + cT.description + "\r\n");
            sb.Append("Gain\t" + cT.calGain.ToString() + "\r\n");
            sb.Append("UOM\t" + UOMenumStr(calDt.UOM) + "\r\n");
            sb.Append("Format\tDistance\tSignal\tSNR\r\n");
            sb.Append("Points\t" + cT.Pnts.Length.ToString()+"\r\n");

            for (int i = 0; i < cT.Pnts.Length; i++)
            {
                sb.Append(cT.Pnts[i].Distance.ToDbl(calDt.UOM).ToString() + "\t" + cT.Pnts[i].signal.ToString() + "\t"+cT.Pnts[i].snr.ToString());
                // The confirm distance and error are appended only for rows that have a confirm
                // entry at the same index.
                if (dmsRef.CalNew.Confirm != null && i < dmsRef.CalNew.Confirm.Length && dmsRef.CalNew.Confirm[i] != null)
                    sb.Append("\t" + dmsRef.CalNew.Confirm[i].Distance.ToDbl(calDt.UOM).ToString() + "\t" + dmsRef.CalNew.Confirm[i].DistError.ToDbl(calDt.UOM).ToString());
                sb.Append("\r\n");
            }
            sb.Append("End\t" + dmsRef.Ro.serial.ToString() + "\t" + cT.slot.ToString() + "\r\n");
            Clipboard.SetText(sb.ToString());
        }

        private static void btnSaveToClipBoard_Click(object sender, EventArgs e)
        {
            SaveCalConfirmToClipBoard();
        }

        /// <summary>
        /// Builds a new table from the slot, description and gain boxes plus the rows in calDt.
        /// Non-integer box values are truncated by the casts.
        /// </summary>
        public static CalTable GetDataGridCal()
        {
            CalTable cT = new CalTable();
            cT.slot = (int)LC.numSlot.Value;
            cT.description = LC.txtDesc.Text;
            cT.calGain = (uint)LC.numGain.Value;
            cT.FromDataTable(calDt);
            return cT;
        }

        /// <summary>
        /// Makes the given sensor and slot the current ones, then shows that slot in the grid and
        /// the chart. A missing sensor or slot clears the grid instead.
        /// </summary>
        public static void SetCalData(clsDMSv2 dms, int calSlot, E_UOM uom)
        {
            dmsRef = dms;
            calSlotRef = calSlot;
            if(dms == null || dms.CalTables[calSlot] == null)
            {
                LC.chkSaveToSensor.Checked = false;
                LC.dgvCal.DataSource = null;
                LC.lblPntCnt.Text = "Point Count:0";
            }
            else
            { 
                CalTable cT = dms.CalTables[calSlotRef];
                // Replaces calDt, so later edits, unit changes and GetDataGridCal all work on this
                // new table.
                calDt = cT.ToDataTable(uom);

                LC.dgvCal.DataSource = calDt.Dt;
                LC.lblPntCnt.Text = "Point Count:" + calDt.Dt.Rows.Count.ToString();

                // When there are more rows than fit, the grid scrolls so the newest points are
                // visible during a sweep.
                if (LC.dgvCal.Visible && calDt.Dt.Rows.Count > LC.dgvCal.DisplayedRowCount(false))
                {
                    LC.dgvCal.FirstDisplayedScrollingRowIndex = LC.dgvCal.RowCount - LC.dgvCal.DisplayedRowCount(false);
                }

                // Both series read their points from the DataTable columns Distance, Signal and
                // SNR through DataBind. The SNR series is scaled on the secondary Y axis, whose
                // maximum is the sensor's maxSNR.
                foreach (Series s in LC.chtDMScal.Series) s.Points.Clear();
                LC.chtDMScal.Series["Cal"].XValueMember = "Distance";
                LC.chtDMScal.Series["Cal"].YValueMembers = "Signal";
                LC.chtDMScal.Series["SNR"].XValueMember = "Distance";
                LC.chtDMScal.Series["SNR"].YValueMembers = "SNR";


                LC.chtDMScal.DataSource = calDt.Dt;
                LC.chtDMScal.ChartAreas[0].AxisX.Maximum = maxRange.ToDbl(uom);
                LC.chtDMScal.DataBind();

                // Copies the description, gain and slot from the UI into the sensor's table
                // object.
                cT.description = LC.txtDesc.Text;
                cT.calGain = (uint)LC.numGain.Value;
                cT.slot = (int)LC.numSlot.Value;
                LC.chtDMScal.ChartAreas[0].AxisY2.Maximum = (double)dmsRef.Ro.maxSNR;
            }


        }

        /// <summary>
        /// Writes grid edits back into the current slot, but only when a sensor and slot are set,
        /// an edit is pending and no sweep is running.
        /// </summary>
        public static void UpdateCalData()
        {
            if (dmsRef == null) return;
            if (calSlotRef < 0) return;
            if (calSlotRef < 0) return;
           
            // The flag is cleared before the write, so one write covers all edits made up to this
            // point.
            if (CalInProgress || !UImodChanged)
            {
                return;
            }
            UImodChanged = false;


            if (dmsRef == null || dmsRef.CalTables[calSlotRef] == null)
            {
                LC.chkSaveToSensor.Checked = false;
                LC.dgvCal.DataSource = null;
                LC.lblPntCnt.Text = "Point Count:0";
            }

            else dmsRef.CalTables[calSlotRef] = GetDataGridCal();

        }


        /// <summary>
        /// Parses one preset per line. Each line is a series of label and value pairs: sensor,
        /// near, far, nearpnts and farpnts, matched without regard to case. Near and far values
        /// default to the mI unit. A number that fails to parse leaves 0. For example, "sensor A
        /// near 2 far 4 nearpnts 10 farpnts 5" gives a preset named A with 10 and 5 points.
        /// </summary>
        public static clsFcalData[] ReadFcalData(string strData)
        {
            List<clsFcalData> fcalList = new List<clsFcalData>();
            StringReader sr = new StringReader(strData.Trim());
            string s;
            string[] sA;
            while ((s = sr.ReadLine()) != null)
            {
                clsFcalData fD = new clsFcalData();
                SplitStr(s, out sA);

                for (int i = 0; i < sA.Length; i++)
                {

                    switch (sA[i].ToLower())
                    {
                        case "sensor":
                            // The pre-increment moves onto the value token, so the loop's own
                            // increment then goes to the next label.
                            if (sA.Length > ++i)
                            {
                                fD.name = sA[i];
                            }
                            else
                            {
                                MessageBox.Show("Error:caldata value missing:" + sA[i - 1]);
                            }
                            break;
                        case "near":
                            if (sA.Length > ++i)
                            {
                                fD.RangeNear = DistUOMstr(sA[i], E_UOM.mI);
                            }
                            else
                            {
                                MessageBox.Show("Error:caldata value missing:" + sA[i - 1]);
                            }
                            break;
                        case "far":
                            if (sA.Length > ++i)
                            {
                                fD.RangeFar = DistUOMstr(sA[i], E_UOM.mI);
                            }
                            else
                            {
                                MessageBox.Show("Error:caldata value missing:" + sA[i - 1]);
                            }
                            break;
                        case "nearpnts":
                            if (sA.Length > ++i)
                            {
                                int.TryParse(sA[i], out fD.PntsNear);
                            }
                            else
                            {
                                MessageBox.Show("Error:caldata value missing:" + sA[i - 1]);
                            }
                            break;
                        case "farpnts":
                            if (sA.Length > ++i)
                            {
                                int.TryParse(sA[i], out fD.PntsFar);
                            }
                            else
                            {
                                MessageBox.Show("Error:caldata value missing:" + sA[i - 1]);
                            }
                            break;
                        // An unknown label is reported and its following token is skipped as well,
                        // so parsing stays aligned on label and value pairs.
                        default:
                            MessageBox.Show("unknown calData label:" + sA[i]);
                            ++i;
                            break;
                    }
                }
                fcalList.Add(fD);
            }
            return fcalList.ToArray();
        }
       
    }
}
