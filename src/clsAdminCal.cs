/*
 * Links a set of WinForms controls (grid, chart, numeric boxes, buttons, checkboxes) to one
 * calibration table held in a clsDMSv2 object. The host fills the properties of LC and then calls
 * bind to hook the events. SetCalData loads a slot into dtUOM, which is the data source for both
 * the grid and the chart. UpdateCalData writes grid edits back into dmsRef.CalTables, but only
 * when UIvalChanged was raised by a grid or slot event and edit mode is on. Other paths export the
 * tables as tab-separated clipboard text, or queue the grid table on the sensor and pump the UI
 * until the queue drains.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SelleLin;


namespace CyriVel
{
    public class clsAdminCal
    {
        #region Control

        /// <summary>
        /// bind and DisplayEnable test each control for null, but other methods use dgvCal,
        /// chkEditEnabled, numGain, numSlot, txtDesc, lblPntCnt and chtDMScal directly, so those
        /// must be assigned.
        /// </summary>
        public uclinkedControls LC;
        /// <summary>
        /// The control references are only filled in by the host after construction, so bind must
        /// come after that assignment.
        /// </summary>
        public clsAdminCal()
        {
            LC = new uclinkedControls();
            ucInit();
        }
        public void bind()
        {
            if (LC.dgvCal != null)
            {
                // Each structural or key event on the grid only raises UIvalChanged; no data is
                // copied until UpdateCalData runs.
                LC.dgvCal.UserAddedRow += ValueChangedEvent;
                LC.dgvCal.RowsRemoved += ValueChangedEvent;
                LC.dgvCal.RowValidated += ValueChangedEvent;
                LC.dgvCal.RowStateChanged += ValueChangedEvent;
                LC.dgvCal.RowsAdded += ValueChangedEvent;
                LC.dgvCal.KeyPress += ValueChangedEvent;
                // With a handler attached, the grid shows no default error dialog; cancelling the
                // edit reverts the bad cell value.
                LC.dgvCal.DataError += dgvCal_DataError;
            }

            if (LC.numSlot != null) LC.numSlot.ValueChanged += ValueChangedEvent;
            if (LC.cmbUOM != null) LC.cmbUOM.SelectedIndexChanged += cmbUOM_SelectedIndexChanged;
            if (LC.btnResetData != null) LC.btnResetData.Click += btnResetData_Click;

            if (LC.chkEditEnabled != null) LC.chkEditEnabled.CheckedChanged += chkEditEnabled_CheckedChanged;
            if (LC.chkSaveToSensor != null) LC.chkSaveToSensor.CheckedChanged += chkSaveToSensor_CheckedChanged;
            if (LC.btnDeleteRow != null) LC.btnDeleteRow.Click += btnDeleteRow_Click;
            if (LC.btnSaveToClipBoard != null) LC.btnSaveToClipBoard.Click += btnSaveToClipBoard_Click;

            // Setting true then false makes CheckedChanged run at least once whatever the starting
            // state, so the controls always start in the Edit Mode OFF layout.
            LC.chkEditEnabled.Checked = true;
            LC.chkEditEnabled.Checked = false;
        }
        /// <summary>
        /// Only replaces the fields with an empty table and the default limits. Grid and chart keep
        /// their data source until SetCalData or the unit combo rebinds them.
        /// </summary>
        public void ucInit()
        {
            dtUOM = new DataTableUOM();
            // default for new sensor selected
            maxSNR = 255;
            // A NaN distance is later assigned to the chart X axis maximum, which the Chart
            // control treats as automatic scaling.
            maxDist = new clsUOM.DistUOM(double.NaN,clsUOM.E_UOM.mI);
        }

        void dgvCal_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            LC.dgvCal.CancelEdit();
        }
        void ValueChangedEvent(object sender, EventArgs e)
        {
            UIvalChanged = true;
        }

        #endregion

        #region Event

        void cmbUOM_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored when no slot is loaded, and in edit mode, so that reconverting the stored
            // table cannot overwrite grid edits that are not yet saved.
            if (dmsRef == null || calSlotRef < 0) return;
            if (LC.chkEditEnabled.Checked) return;

            // The new unit's table is built from the stored CalTable, not from the grid contents.
            dtUOM = dmsRef.CalTables[calSlotRef].ToDataTable(clsUOM.UOMcomboToEnum(LC.cmbUOM.SelectedIndex));
            LC.dgvCal.DataSource = dtUOM.Dt;
            LC.chtDMScal.DataSource = dtUOM.Dt;
            LC.chtDMScal.DataBind();
        }

        void btnResetData_Click(object sender, EventArgs e)
        {
            ucInit();
        }
        void chkEditEnabled_CheckedChanged(object sender, EventArgs e)
        {
            LC.dgvCal.CancelEdit();   // prevents crash from clearing a cell before has been edited
            LC.dgvCal.ReadOnly = !LC.chkEditEnabled.Checked;
            LC.dgvCal.AllowUserToAddRows = LC.chkEditEnabled.Checked;
            LC.dgvCal.AllowUserToDeleteRows = LC.chkEditEnabled.Checked;
            if (LC.btnDeleteRow != null) LC.btnDeleteRow.Enabled = LC.chkEditEnabled.Checked;
            LC.txtDesc.ReadOnly = !LC.chkEditEnabled.Checked;
            LC.numGain.ReadOnly = !LC.chkEditEnabled.Checked;
            LC.numSlot.ReadOnly = !LC.chkEditEnabled.Checked;

            // With Increment 0 the arrow buttons change nothing while editing is off; when on,
            // gain steps by 5 and slot by 1.
            if (LC.chkEditEnabled.Checked)
            {
                LC.numGain.Increment = 5;
                LC.numSlot.Increment = 1;
            }
            else
            {
                LC.numGain.Increment = 0;
                LC.numSlot.Increment = 0;
            }

            LC.numSlot.InterceptArrowKeys = !LC.chkEditEnabled.Checked;

            if (LC.chkEditEnabled.Checked)
            {
                LC.chkEditEnabled.Text = "Edit Mode ON";
                LC.chkEditEnabled.BackColor = Color.Yellow;
                if (LC.btnReadFromClipBoard != null) LC.btnReadFromClipBoard.Enabled = true;
            }
            else
            {
                LC.chkEditEnabled.Text = "Edit Mode OFF";
                LC.chkEditEnabled.BackColor = SystemColors.Control;
                if (LC.btnReadFromClipBoard != null) LC.btnReadFromClipBoard.Enabled = false;
            }
        }
        void chkSaveToSensor_CheckedChanged(object sender, EventArgs e)
        {
            if (LC.chkSaveToSensor.Checked) // this step occurs when checked by user
            {
                // Disabling the box stops a second save from starting while this handler is still
                // waiting.
                LC.chkSaveToSensor.Enabled = false;
                LC.chkSaveToSensor.Text = "Saving...";
                LC.chkSaveToSensor.BackColor = Color.Yellow;

                // The table sent is built from the grid and header fields, not from
                // dmsRef.CalTables.
                CalTable cT = GetDataGridCal();

                // Send to queue and send setCal when sensor connected and stable
                dmsRef.CalNew.Add(cT);   
                // Polls every 10 ms, with DoEvents keeping the form responsive, until the queue is
                // empty and the sensor has left setCal. There is no time limit. Unchecking
                // afterwards re-enters this handler through the else branch to restore the box.
                while (!dmsRef.CalNew.QueCal.IsEmpty || dmsRef.DMSstate == clsDMSv2.E_DMSstate.setCal)
                {
                    Application.DoEvents();
                    Task.Delay(10).Wait();
                }

                // Finished saving to sensor
                LC.chkSaveToSensor.Checked = false;
            }
            else
            {
                // Already unchecked here, so this assignment raises no further event.
                LC.chkSaveToSensor.Checked = false;
                LC.chkSaveToSensor.Enabled = true;

                LC.chkSaveToSensor.Text = "Save To Sensor";
                LC.chkSaveToSensor.BackColor = SystemColors.Control;
            }
        }
        /// <summary>
        /// cal -1 uses the sensor's selected slot; 1 to 24 exports that one slot; any other value
        /// exports every slot. For example, cal 0 gives t0=1 and t1=24, and with CalTables.Length
        /// 10 only slots 1 to 9 are written.
        /// </summary>
        public void SaveCalToClipBoard(int cal)
        {
            if (dmsRef == null)   
            {
                MessageBox.Show("DMS sensor not loaded");
                return;
            }
            if (cal ==-1) cal = dmsRef.Rd.calSelect;

            int t0 = 1;
            int t1 = 24;
            if (cal >= 1 && cal <= 24)
            {
                t0 = cal;
                t1 = cal;
            }

            CalTable calTemp;
            StringBuilder sb = new StringBuilder();
            for (int t = t0; t <= t1 && t < dmsRef.CalTables.Length; t++)
            {
                calTemp = dmsRef.GetCal(t);
                // Tables with fewer than three points are left out entirely.
                if (calTemp.Pnts.Length <3) continue;
                sb.Append("Serial\t" + dmsRef.Ro.serial.ToString()+"\r\n");
                sb.Append("Slot\t" + calTemp.slot.ToString() + "\r\n");
                sb.Append("Desc\t" + calTemp.description + "\r\n");
                sb.Append("Gain\t" + calTemp.calGain.ToString() + "\r\n");
                // Distances are written in the unit of the current dtUOM, which is the unit shown
                // in the grid, not the table's own unit.
                sb.Append("UOM\t" + clsUOM.UOMenumStr(dtUOM.UOM) + "\r\n");
                sb.Append("Format\tDistance\tSignal\tSNR\r\n");
                sb.Append("Points\t" + calTemp.Pnts.Length.ToString());
                sb.Append("\r\n");
          
                for (int j = 0; j < calTemp.Pnts.Length; j++)
                {
                    // One line per point, distance, signal and SNR separated by tabs, for example
                    // "1.5\t200\t37".
                    sb.Append(calTemp.Pnts[j].Distance.ToDbl(dtUOM.UOM).ToString() + "\t" +
                        calTemp.Pnts[j].signal.ToString() + "\t" +
                        calTemp.Pnts[j].snr.ToString() + "\r\n");
                }
                // The End line closes each block; the clipboard reader uses it to split tables.
                sb.Append("End\t" + dmsRef.Ro.serial.ToString() + "\t" + calTemp.slot.ToString()+"\r\n");
          
            }
            if (sb.Length > 0) Clipboard.SetText(sb.ToString()); //nothing to copy when no slot has 3 points
        }
        void btnSaveToClipBoard_Click(object sender, EventArgs e)
        {
            SaveCalToClipBoard(0);
        }
        void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Only the row of the first selected cell is removed, even when the selection spans
            // several rows.
            DataGridViewSelectedCellCollection cells = LC.dgvCal.SelectedCells;
            if (cells == null || cells.Count == 0 || cells[0].OwningRow.IsNewRow) return; //the uncommitted new row is not removed
            DataGridViewRow row = LC.dgvCal.SelectedCells[0].OwningRow;
            LC.dgvCal.Rows.Remove(row);
            UIvalChanged = true;
        }
        void btnReadFromClipBoard_Click(object sender, EventArgs e)
        {
            string ClipStr = Clipboard.GetText().Trim();
            if (string.IsNullOrEmpty(ClipStr))
            {
                MessageBox.Show("Clipboard empty");
                return;
            }
            // Accepts CRLF, CR or LF line endings; the earlier Trim dropped blank lines at both
            // ends.
            string[] lines = Regex.Split(ClipStr, "\r\n|\r|\n");
            string[] wd;
            Util.SplitStr(lines[0],out wd);


            List<CalTable> calList = new List<CalTable>();
            int i = 0;
            // Each pass of the outer loop collects one table, made of the lines up to and
            // including the next End line.
            while (i < lines.Length)
            {
                bool done = false;
                CalTable calTemp = new CalTable();
                while(!done && i < lines.Length) //the last table may have no End line
                {
                    Util.SplitStr(lines[i++],out wd);
                    if (wd[0].ToLower()=="end")  // End
                    {
                        done = true;
                    }
                    else if (wd.Length >= 3) //the header lines (Serial, Slot, Desc, ..) have fewer fields
                    {
                        clsUOM.DistUOM DU = new clsUOM.DistUOM();
                        if (!double.TryParse(wd[0],out DU.Distance)) continue; //the Format line
                        float Signal;  
                        // A field that fails to parse leaves Signal or snr at 0, and the point is
                        // still added.
                        float.TryParse(wd[1],out Signal);
                        uint snr; uint.TryParse(wd[2],out snr);
                        calTemp.AddPnt(DU, Signal, snr);
                    }
                }
                // A block holding only header lines still adds a CalTable with no points.
                calList.Add(calTemp);
            }
            
        }

        #endregion

        #region Function
        /// <summary>
        /// The header comes from the numeric and text boxes and the points from dtUOM, the grid's
        /// data source. The decimal-to-uint cast truncates fractions and throws OverflowException
        /// for negative values.
        /// </summary>
        public CalTable GetDataGridCal()
        {
            CalTable calTemp = new CalTable();

            calTemp.slot = (int)LC.numSlot.Value;
            calTemp.description = LC.txtDesc.Text;
            calTemp.calGain = (uint)LC.numGain.Value;
            calTemp.FromDataTable(dtUOM);

            return calTemp;
        }
        
        /// <summary>
        /// Stores the sensor and slot first, so a null sensor or a negative slot also clears the
        /// references used by the other handlers before the grid is emptied.
        /// </summary>
        public void SetCalData(clsDMSv2 dms, int calSlot, clsUOM.E_UOM uom)
        {
            dmsRef = dms;
            calSlotRef = calSlot;

            if (dmsRef == null || calSlotRef < 0)
            {
                LC.chkSaveToSensor.Checked = false;
                LC.dgvCal.DataSource = null;
                LC.lblPntCnt.Text = "Point Count:0";
                return;
            }

            Debug.WriteLine("ucDataGrid -- dmsRef update");
            LC.txtDesc.Text = dmsRef.CalTables[calSlotRef].description;
            // Assigning NumericUpDown.Value throws ArgumentOutOfRangeException when the stored
            // gain or slot lies outside the control's Minimum and Maximum.
            LC.numGain.Value = dmsRef.CalTables[calSlotRef].calGain;
            LC.numSlot.Value = dmsRef.CalTables[calSlotRef].slot;
            dtUOM = dmsRef.CalTables[calSlotRef].ToDataTable(uom);
            if (LC.cmbUOM != null) clsUOM.UOMenumToCombo(LC.cmbUOM, dtUOM.UOM);
            LC.dgvCal.DataSource = dtUOM.Dt;

            LC.lblPntCnt.Text = "Point Count:" + dtUOM.Dt.Rows.Count;

            if (LC.dgvCal.Visible)  // if this is not dont grid does not fully populate
            {
                // Scrolls to show the end of the table. For example, with RowCount 50 and 20 rows
                // displayed, row 30 becomes the top row.
                if (dtUOM.Dt.Rows.Count > LC.dgvCal.DisplayedRowCount(false))
                {
                    LC.dgvCal.FirstDisplayedScrollingRowIndex = LC.dgvCal.RowCount - LC.dgvCal.DisplayedRowCount(false);
                }
            }

            // Check maxSNR and maxDist
            if (maxSNR < 1) maxSNR = 255;
            LC.chtDMScal.ChartAreas[0].AxisY2.Maximum = maxSNR;

            // Old points are cleared before rebinding so a previously loaded slot leaves nothing
            // behind on the chart.
            foreach (Series S in LC.chtDMScal.Series) S.Points.Clear();
            // The chart must contain series named Cal and SNR, and dtUOM.Dt must have Distance,
            // Signal and SNR columns.
            LC.chtDMScal.Series["Cal"].XValueMember = "Distance";
            LC.chtDMScal.Series["Cal"].YValueMembers = "Signal";
            LC.chtDMScal.Series["SNR"].XValueMember = "Distance";
            LC.chtDMScal.Series["SNR"].YValueMembers = "SNR";
            LC.chtDMScal.DataSource = dtUOM.Dt;

            LC.chtDMScal.ChartAreas[0].AxisX.Maximum = maxDist.ToDbl(uom);
            LC.chtDMScal.DataBind();
        }
        /// <summary>
        /// The flag is cleared before the edit-mode test, so changes flagged while editing is off
        /// are dropped. Otherwise the stored slot is replaced by the grid's table and the chart
        /// rebinds.
        /// </summary>
        public void UpdateCalData()
        {
            if (dmsRef == null || calSlotRef < 0) return;

            if (!UIvalChanged) return;
            UIvalChanged = false;

            if (LC.chkEditEnabled == null || !LC.chkEditEnabled.Checked) return;

             if (dmsRef == null || dmsRef.CalTables[calSlotRef] == null)
            {
                LC.chkSaveToSensor.Checked = false;
                LC.dgvCal.DataSource = null;
                LC.lblPntCnt.Text = "Point Count:0";
                return;
            }
            dmsRef.CalTables[calSlotRef] = GetDataGridCal();
            LC.chtDMScal.DataBind();
        }

        #endregion
        #region Class

        public class uclinkedControls
        {
            public NumericUpDown numSlot { get; set; }
            public TextBox txtDesc { get; set; }
            public ComboBox cmbUOM { get; set; }
            public NumericUpDown numGain { get; set; }
            public Label lblPntCnt { get; set; }
            public Button btnSaveToClipBoard { get; set; }
            public Button btnResetData { get; set; }
            public Button btnReadFromClipBoard { get; set; }
            public Button btnDeleteRow { get; set; }
            public CheckBox chkSaveToSensor { get; set; }
            public CheckBox chkEditEnabled { get; set; }
            public DataGridView dgvCal { get; set; }
            public Chart chtDMScal { get; set; }
        }
        #endregion

        #region Variable

        /// <summary>
        /// Shared by the grid and the chart as their data source, and read by the clipboard export
        /// for its unit.
        /// </summary>
        DataTableUOM dtUOM;
        public clsDMSv2 dmsRef;
        /// <summary>
        /// -1 means no slot is loaded; every handler that uses the slot checks for a negative value
        /// first.
        /// </summary>
        public int calSlotRef = -1;
        public uint maxSNR = 255;
        public clsUOM.DistUOM maxDist  = new clsUOM.DistUOM(double.NaN, clsUOM.E_UOM.mI);

        #endregion
        /// <summary>
        /// Raised by the grid and slot events or a row deletion, and cleared only by UpdateCalData.
        /// </summary>
        public bool UIvalChanged;
        /// <summary>
        /// Enables every non-null control together without regard to edit mode, so enabling also
        /// turns on the delete and read buttons.
        /// </summary>
        public void DisplayEnable(bool enable)
        {
            if (LC.numSlot != null) LC.numSlot.Enabled = enable;
            if (LC.txtDesc != null) LC.txtDesc.Enabled = enable;
            if (LC.cmbUOM != null) LC.cmbUOM.Enabled = enable;
            if (LC.numGain != null) LC.numGain.Enabled = enable;
            if (LC.lblPntCnt != null) LC.lblPntCnt.Enabled= enable;
            if (LC.btnSaveToClipBoard != null) LC.btnSaveToClipBoard.Enabled = enable;
            if (LC.btnResetData != null) LC.btnResetData.Enabled = enable;
            if (LC.btnReadFromClipBoard != null) LC.btnReadFromClipBoard.Enabled = enable;
            if (LC.btnDeleteRow != null) LC.btnDeleteRow.Enabled = enable;
            if (LC.chkSaveToSensor != null) LC.chkSaveToSensor.Enabled = enable;
            if (LC.chkEditEnabled != null) LC.chkEditEnabled.Enabled = enable;
            if (LC.dgvCal != null) LC.dgvCal.Enabled = enable;
            if (LC.chtDMScal != null) LC.chtDMScal.Enabled = enable;
        }
    }
}
