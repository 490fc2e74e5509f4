using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using SelleLin;
using UserControls;

namespace CyriVel
    {
    public class clsMainLoop : System.ComponentModel.INotifyPropertyChanged 
        {
        //------------------------INPC---------------------------------
        private E_MLstate _MLstate;
        public clsLogFile logLoop;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged == null) return;
            if (UI.CntrRef != null)
            {
                // Property changes are raised from the main loop thread and the timer thread. They
                // are marshalled through UI.CntrRef when it exists so bound controls update on
                // their own thread.
                UI.CntrRef.InvokeIfRequired(() => PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)));
            }
            else
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        //------------------------objects----------------------------
        public bool PreScan { get; set; } = false;
        public Thread mainT { get; set; }  //single thread that controls the mainloop
        public UIstate UI { get; set; }
        public SelleLin.clsErrorLog ErrLog { get; set; }

        //----------------------non-user values----------------------
        private int _cycleCnt = 0;
        private string _cycleCntStr = "Cycle:0";
        private double _cycleSec = 0;
        private string _cycleSecStr = "Cycle/Sec: 0";
        public int NewBPS = 0;
        public bool SetNewBPS = false;
        public clsDMSv2[] dmsA = new clsDMSv2[] { };

        //----------------------main loop events and data passing queue----------------------
        public event Action MainStateChanged;
        public Stopwatch TmrCycle = System.Diagnostics.Stopwatch.StartNew();
        public System.Timers.Timer tmrSec = new System.Timers.Timer(1000);
        private Int64[] CycleTimeTicks = new Int64[256];
        public ConcurrentQueue<E_MainCMD> queUItoMain = new ConcurrentQueue<E_MainCMD>();
        public ConcurrentQueue<Target[]> queTargetA = new ConcurrentQueue<Target[]>();
        public int TargetHistoryMaxCnt = 4096;

        //----------------------menu and state information enums and properties
        public E_MLstate MLstate
        {
            get { return _MLstate; }
            set
            {
                // The field starts as off, so the constructor's assignment of off returns here.
                // MainStateChanged and UI are not touched before the loop thread starts.
                if (_MLstate == value) return;
                _MLstate = value;
                OnPropertyChanged();
                UI.DMSstateStr = MLstate.ToString();
                this.MainStateChanged();
            }
        }
        public int CycleCnt
        {
            get { return _cycleCnt; }
            set
            {
                if (_cycleCnt == value) return;
                _cycleCnt = value;
            }
        }
        public string CycleCntStr
        {
            get { return _cycleCntStr; }
            set
            {
                if (_cycleCntStr == value) return;
                _cycleCntStr = value;
                OnPropertyChanged();
            }
        }
        public double CycleSec
        {
            get { return _cycleSec; }
            set
            {
                if (_cycleSec == value) return;
                _cycleSec = value;
                OnPropertyChanged();
                // Below 100 one decimal is kept, e.g. 9.5 gives "Cycle/Sec: 9.5". From 100 up it
                // is whole numbers, e.g. 250 gives "Cycle/Sec: 250".
                if (CycleSec < 100)
                {
                    CycleSecStr = "Cycle/Sec:" + CycleSec.ToString("#0.0").PadLeft(4);
                }
                else
                    CycleSecStr = "Cycle/Sec:" + CycleSec.ToString("###0").PadLeft(4);
            }
        }
        public string CycleSecStr
        {
            get { return _cycleSecStr; }
            set
            {
                if (_cycleSecStr == value) return;
                _cycleSecStr = value;
                OnPropertyChanged();
            }
        }
        public enum E_MLstate
        {
            off = 0,
            start = 1,
            run,
            streamStart,
            stream,
            streamStop,
            bpsChange,
            exit,
        }
        public enum E_MainCMD
        {
            none = 0,
            DMSrun = 1,
            DMSstop,
            Stream,
        }
        public void CmbChannelToUI(ComboBox cmb)
        {
            //if user is trying to change spinner, allow and ignore, otherwise revert back
            if (cmb.DroppedDown) return;

            //There are more comboboxes in this thing than dmss, so keep it in range
            if (cmb.SelectedIndex > dmsA.Length - 1)
            {
                // With an empty dmsA this sets -1. UI.Ch = -1 is the value IsDMSrunning treats as
                // "any channel".
                cmb.SelectedIndex = dmsA.Length - 1;
            }
            UI.Ch = cmb.SelectedIndex;
        }
        public clsMainLoop(UIstate ui, SelleLin.clsErrorLog errLog)
        {
            this.ErrLog = errLog;
            this.UI = ui;
            logLoop = new clsLogFile(UI, this.ErrLog, clsLogFile.E_LogFileFormat.DMS);

            //set initial state and start loop
            MLstate = E_MLstate.off;
            mainT = new Thread(() => MainLoop());
            mainT.IsBackground = true;
            mainT.Start();
        }
        ~clsMainLoop()
        {
            // Raising AppState.Shutdown ends the while loop in MainLoop.
            if ((mainT != null) && (mainT.IsAlive)) AppState.Shutdown = true;
        }
        public bool IsDMSrunning() //for any channel
        { return IsDMSrunning(UI.Ch); }
        public bool IsDMSrunning(int ch)  //for the ch equals arg
        {
            if ((mainT == null) || (!mainT.IsAlive)) return false;
            if (dmsA.Length == 0) return false;
            if (!IsMLrunning()) return false;
            // A negative ch checks every channel and returns true if any enabled one is not off.
            if (ch >= 0)
            {
                return dmsA[ch].ChEnabled && (dmsA[ch].DMSstate != clsDMSv2.E_DMSstate.off);
            }
            else //checking all channels
            {
                for (int i = dmsA.Length - 1; i >= 0; i--)
                {
                    if (i < 0) continue;
                    if (dmsA[i].ChEnabled && (dmsA[i].DMSstate != clsDMSv2.E_DMSstate.off))
                        return true;
                }
                return false;
            }
        }
        public bool IsMLrunning()
        {
            if (MLstate == E_MLstate.off) return false;
            return true;
        }
        public bool IsDMSInitFinished()
        {
            foreach (clsDMSv2 dms in dmsA)
            {
                // Disabled channels are ignored, so an empty or all-disabled array counts as
                // finished.
                if (!dms.ChEnabled) continue;
                if (dms.ConfigCnt < 0) return false;
                if (dms.DMSsyncOn && !dms.calsInitialized) return false;
            }
            return true;
        }
        //our processing loop requires cycle time data to calculate cycles per second in real time
        private void CycleTimeQadd()
        {
            lock (CycleTimeTicks)
            {
                // Shifts every slot one place older and drops slot 255, keeping the newest 256
                // timestamps. It runs under the same lock the timer reads with.
                for (int i = CycleTimeTicks.Length - 1; i > 0; i--)
                    CycleTimeTicks[i] = CycleTimeTicks[i - 1];
                CycleTimeTicks[0] = TmrCycle.ElapsedTicks;
            }
        }
        #region MainLoop

        public bool queNewData()
        {
            foreach (clsDMSv2 dms in dmsA)
            {
                if (!dms.queTarget.IsEmpty)
                    return true;
            }
            return false;
        }
        public Target[] DeQueTargetArray()
        {
            //unlike the queTargetArray static, this property can wait on data
            Target[] tA = new Target[dmsA.Length];
            // Slots for disabled channels stay null. For each enabled channel this polls every 1
            // ms, with no time limit, until that channel's queue has data.
            for (int i = 0; i < tA.Length; i++)
            {
                if (!(dmsA[i].ChEnabled))
                {
                    continue;
                }
                while (dmsA[i].queTarget.IsEmpty) Task.Delay(1).Wait();
                if (!(dmsA[i].queTarget.TryDequeue(out tA[i])))
                    MessageBox.Show("DeQue failed");
            }
            return tA;
        }
        private bool DMSstart()
        {
            //run all clean up processes,
            //1. start logic can touch many channels
            //2. punt on any channel that isn't able to initialize, return false to reject start
            //3. synchronize must happen on all channels simulanteously

            string errorDetail = "";
            //get rid of dead ports
            if (dmsA == null)
            {
                MessageBox.Show("Error: sensor data not properly loaded (1)"); return false;
            }
            if (dmsA.Count() < 1)
            {
                MessageBox.Show("Error: sensor data not properly loaded (2)"); return false;
            }
            //3. program exit condition, no dms data
            bool errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD != null)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: All channels NULL");
                return false;
            }
            //2. program exit condition, no dms data
            errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD.ChEnabled)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: No channels enabled");
                return false;
            }
            //1. program exit condition, no DMSdata and no CMSdata enabled on all enabled channels
            errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD.DMSsyncOn || dmsD.CMSsyncOn)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: No data selected (DMS and CMS turned off)");
                return false;
            }
            //con program exit, no com selected on active channel
            errrB = false;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                bool comSelected = (dmsD.ComDev.Name != null && dmsD.ComDev.Name.Trim() != "");
                if (dmsD.ChEnabled && !comSelected)
                    errrB = true;
            }
            if (errrB)
            {
                MessageBox.Show("Error: no com selected on active channel");
                return false;
            }
            //con program exit, no com selected on active channel
            int cnt1, cnt2;
            for (cnt1 = 0; cnt1 < dmsA.Count(); cnt1++)
            {
                for (cnt2 = 0; cnt2 < dmsA.Count(); cnt2++)
                {
                    // Compares every ordered pair of enabled channels. The non-short-circuit &
                    // evaluates every operand, and the first match rejects the start.
                    if (dmsA[cnt1].Com.Connect.Name == dmsA[cnt2].Com.Connect.Name
                        & cnt1 != cnt2 & dmsA[cnt1].ChEnabled & dmsA[cnt2].ChEnabled)
                    {
                        MessageBox.Show("Error: duplicate entries in com port list" + "\r\n" +
                            "Com ports can only be selected once in a group");
                        return false;
                    }
                }
            }
            //store active selection in dummy ints, then replace selection with set to triger dummys to non-selected
            //set connect status to N/A
            //Combos turn white when channel is disabled
            foreach (var dms in dmsA)
            {
                if (dms.ComDev.Cmb != null)
                {
                    // Saves each combo's selection before its text is overwritten with progress
                    // messages. DMSstart_comboReset and the exit state restore it.
                    dms.ComDev.Cmb.InvokeIfRequired(() => dms.ComDev.Cmb.xSelectedIndexSave = dms.ComDev.Cmb.SelectedIndex);
                }
            }

            //potential to run DMSreads in pararell here
            //1. if write fails turn combo read as a failed connect, fail logic must be addressed, initialization will reset
            //2. prep channels if connection succeeds
            //3. allow 4 seconds to diagnose the success
            //4. cycle, skip finished channels
            //5. test fail at 4+ seconds
            //6. process item that exceed allowable time
            //7. handle display

            //0. puts text on combobox once disbled and red once finished
            bool errTest = false;
            foreach (clsDMSv2 dms in dmsA)
            {
                if (dms.ComDev.Cmb == null) continue;
                if (!(dms.ChEnabled)) continue;
                //define behavior
                DMSstart_comboDisplay(dms, Color.LightGray, "..opening port");
                // Only channels with BTinfo are checked. One unpaired channel rejects the whole
                // start before any port is opened.
                if (dms.Com.Connect.BTinfo != null && !dms.Com.Connect.BTinfo.Authenticated
                    && (!dms.Com.Connect.BTpairX))
                    errTest = true;
            }
            if (errTest)
            {
                MessageBox.Show("Pair all channels and retry");
                return false;
            }
            // logic by channel
            //1. open port, reject bad channels from the sample
            Parallel.ForEach(dmsA, dms =>
            {
                // Status codes: -1 = opening/resetting, -2 = reset done and waiting, 0 = finished
                // or disabled, 1 = open failed, 2 = reset failed, 3 = sync failed. Only values
                // above 0 reject the start.
                dms.Status = -1;
                if (!(dms.ChEnabled))
                {
                    dms.Status = 0;
                    return;
                }
                int rc = dms.Com.Open();
                if (rc > 0)
                {
                    // errorDetail is shared by the parallel iterations, so the append is done
                    // under the lock.
                    lock (dmsA) errorDetail = errorDetail + "\r\n Cannot find: " + dms.ComDev.Name;
                    DMSstart_comboDisplay(dms, Color.LightCoral, null);
                    dms.Status = 1;
                    return;
                }
                DMSstart_comboDisplay(dms, Color.RoyalBlue, "..DMS reset");
                //write with resend on failure
                Debug.WriteLine("BTdelay " + dms.ComDev.ShortName);
                // Only Bluetooth ports get the 4 s pause before the first reset.
                if (dms.ComDev.comType == ComV1.eComTypes.BT) Task.Delay(4000).Wait();
                Debug.WriteLine("type " + dms.ComDev.comType.ToString());
                Debug.WriteLine("exit BTdelay " + dms.ComDev.ShortName);
                bool OKdms = false;
                // At most 4 reset attempts, 1 s apart. A channel that fails all of them ends at
                // status 2 and does not hold up the first barrier.
                for (int cnt = 0; cnt < 4; cnt++)
                {
                    OKdms = dms.DMSreset(true);
                    if (OKdms) break;
                    DMSstart_comboDisplay(dms, Color.Yellow, "..DMS reset :" + (cnt + 1).ToString());
                    Task.Delay(1000).Wait();
                }
                if (!(OKdms))
                {
                    lock (dmsA) errorDetail = errorDetail + "\r\n Sensor reset failed: " + dms.ComDev.Name;
                    DMSstart_comboDisplay(dms, Color.LightCoral, null);
                    dms.Status = 2;
                    return;
                }
                //hold until every channel has passed the open stage
                dms.Status = -2;
                // First barrier. No channel starts sync until every channel has left status -1,
                // meaning it has either reset or failed. This keeps the sync steps of all channels
                // together. The command is resent every 2 s while waiting.
                while (true)
                {
                    bool allPrepped = true;
                    foreach (var dmsX in dmsA)
                        if (dmsX.Status == -1) allPrepped = false;
                    if (allPrepped) break;
                    dms.Com.WriteLn("/Pbtb");
                    string s = "-2-holding ";
                    foreach (var dmsX in dmsA)
                        s = s + " " + dmsX.Status.ToString();
                    Debug.WriteLine(s);
                    Task.Delay(2000).Wait();
                }
                //synchronize
                DMSstart_comboDisplay(dms, Color.Yellow, "..DMS sync");
                // The return value only ends the retries early. Success is judged afterwards from
                // DMSsyncStatus.
                for (int cnt = 0; cnt < 3; cnt++)  //in cases where invalid targets are returned, a third attempt should kick that out
                {
                    if (dms.DMSsynchronize()) break;
                    DMSstart_comboDisplay(dms, Color.Yellow, "..DMS sync :" + (cnt + 1).ToString());
                    Task.Delay(1000).Wait();
                }
                if (!(dms.DMSsyncStatus))
                {
                    lock (dmsA) errorDetail = errorDetail + "\r\n Sensor sync failed: " + dms.ComDev.Name;
                    DMSstart_comboDisplay(dms, Color.LightCoral, null);
                    dms.Status = 3;
                    return;
                }
                DMSstart_comboDisplay(dms, Color.LimeGreen, "..DMS sync complete");
                //hold until every channel has finished
                dms.Status = 0;
                // Second barrier. A channel stays here until no channel is negative, so all
                // iterations finish only after every channel has finished or failed.
                while (true)
                {
                    bool allPrepped = true;
                    foreach (var dmsX in dmsA)
                        if (dmsX.Status < 0) allPrepped = false;
                    if (allPrepped) break;
                    dms.Com.WriteLn("/Pbtb");
                    string s = "last holding ";
                    foreach (var dmsX in dmsA)
                        s = s + " " + dmsX.Status.ToString();
                    Debug.WriteLine(s);
                    Task.Delay(2000).Wait();
                }
            });
            // //2nd pass to see if any rejections created in logic are to reported to user
            errTest = false;
            // Any status above 0 fails the whole start. Ports that did open stay open here. The
            // start case then moves to exit, which closes every channel.
            foreach (clsDMSv2 dms in dmsA)
                if (dms.Status > 0)
                    errTest = true;
            if (errTest)
            {
                MessageBox.Show("Error:" + errorDetail);
                foreach (clsDMSv2 dms in dmsA)
                    DMSstart_comboReset(dms);
                return false;
            }
            //3. restore combo selection and color
            foreach (clsDMSv2 dms in dmsA)
            {
                DMSstart_comboReset(dms);
            }

            //4. pass dms array to logfile
            logLoop.dA = dmsA;

            return true;
        }
        private void DMSstart_comboReset(clsDMSv2 dms)
        {
            if (dms.ComDev.Cmb != null)
            {
                dms.ComDev.Cmb.InvokeIfRequired(() =>
                {
                    // Setting -1 first makes the following assignment a real index change even
                    // when the saved index is the current one. This replaces the progress text
                    // left by DMSstart_comboDisplay.
                    dms.ComDev.Cmb.SelectedIndex = -1;
                    dms.ComDev.Cmb.SelectedIndex = dms.ComDev.Cmb.xSelectedIndexSave;
                });
            }
        }
        private void DMSstart_comboDisplay(clsDMSv2 dms, Color c, string suffix)
        {
            if (dms.ComDev.Cmb != null)
                dms.ComDev.Cmb.InvokeIfRequired(() =>
                {
                    dms.ComDev.Cmb.BackColor = c;
                    // A null or empty suffix only recolors the combo and keeps its current text.
                    if (!String.IsNullOrEmpty(suffix)) dms.ComDev.Cmb.Text = dms.ComDev.ShortName + suffix;
                });
        }
        /// <summary>
        /// Older start sequence. Each channel runs open, reset and sync on its own with no hold
        /// stages. Every opened port waits 4 s, and a sync is sent once more after success.
        /// </summary>
        private bool DMSstart_old()
        {
            //run all clean up processes,
            //1. start logic can touch many channels
            //2. punt on any channel that isn't able to initialize, return false to reject start
            //3. synchronize must happen on all channels simulanteously

            string errorDetail = "";
            //get rid of dead ports
            if (dmsA == null)
            {
                MessageBox.Show("Error: sensor data not properly loaded (1)"); return false;
            }
            if (dmsA.Count() < 1)
            {
                MessageBox.Show("Error: sensor data not properly loaded (2)"); return false;
            }
            //3. program exit condition, no dms data
            bool errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD != null)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: All channels NULL");
                return false;
            }
            //2. program exit condition, no dms data
            errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD.ChEnabled)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: No channels enabled");
                return false;
            }
            //1. program exit condition, no DMSdata and no CMSdata enabled on all enabled channels
            errrB = true;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                if (dmsD.DMSsyncOn || dmsD.CMSsyncOn)
                    errrB = false;
            }
            if (errrB)
            {
                MessageBox.Show("Error: No data selected (DMS and CMS turned off)");
                return false;
            }
            //con program exit, no com selected on active channel
            errrB = false;
            foreach (clsDMSv2 dmsD in dmsA)
            {
                bool comSelected = (dmsD.ComDev.Name != null && dmsD.ComDev.Name.Trim() != "");
                if (dmsD.ChEnabled && !comSelected)
                    errrB = true;
            }
            if (errrB)
            {
                MessageBox.Show("Error: no com selected on active channel");
                return false;
            }
            //con program exit, no com selected on active channel
            int cnt1, cnt2;
            for (cnt1 = 0; cnt1 < dmsA.Count(); cnt1++)
            {
                for (cnt2 = 0; cnt2 < dmsA.Count(); cnt2++)
                {
                    if (dmsA[cnt1].Com.Connect.Name == dmsA[cnt2].Com.Connect.Name
                        & cnt1 != cnt2 & dmsA[cnt1].ChEnabled & dmsA[cnt2].ChEnabled)
                    {
                        MessageBox.Show("Error: duplicate entries in com port list" + "\r\n" +
                            "Com ports can only be selected once in a group");
                        return false;
                    }
                }
            }
            //store active selection in dummy ints, then replace selection with set to triger dummys to non-selected
            //set connect status to N/A
            //Combos turn white when channel is disabled
            foreach (var dms in dmsA)
            {
                if (dms.ComDev.Cmb != null)
                {
                    dms.ComDev.Cmb.InvokeIfRequired(() => dms.ComDev.Cmb.xSelectedIndexSave = dms.ComDev.Cmb.SelectedIndex);
                }
            }

            //potential to run DMSreads in pararell here
            //1. if write fails turn combo read as a failed connect, fail logic must be addressed, initialization will reset
            //2. prep channels if connection succeeds
            //3. allow 4 seconds to diagnose the success
            //4. cycle, skip finished channels
            //5. test fail at 4+ seconds
            //6. process item that exceed allowable time
            //7. handle display

            //0. puts text on combobox once disbled and red once finished
            bool tmpError = false;
            foreach (clsDMSv2 dms in dmsA)
            {
                if (dms.ComDev.Cmb == null) continue;
                if (!(dms.ChEnabled)) continue;
                //define behavior
                dms.ComDev.Cmb.InvokeIfRequired(() =>
                {
                    dms.ComDev.Cmb.BackColor = Color.LightGray;
                    dms.ComDev.Cmb.Text = dms.ComDev.ShortName + "..opening port";
                });
                if (!dms.Com.Connect.BTinfo.Authenticated
                    && (!dms.Com.Connect.BTpairX))
                    tmpError = true;
            }
            if (tmpError)
            {
                MessageBox.Show("Pair all channels and retry");
                return false;
            }
            if (PreScan) SelleLin.ComUtilV1.FindComs_BT(ComUtilV1.E_BTscan.All); //scans BT, need to decouple to USB scan if connect fails
            // logic by channel
            //1. open port, reject bad channels from the sample
            Parallel.ForEach(dmsA, dms =>
            {
                dms.Status = -1;
                if (!(dms.ChEnabled))
                {
                    dms.Status = 0;
                    return;
                }
                int rc = dms.Com.Open();
                if (rc > 0)
                {
                    lock (dmsA) errorDetail = errorDetail + "\r\n Cannot find: " + dms.ComDev.Name;
                    if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() => dms.ComDev.Cmb.BackColor = Color.LightCoral);
                    dms.Status = 1;
                }
                else
                {
                    if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() =>
                    {
                        dms.ComDev.Cmb.BackColor = Color.RoyalBlue;
                        dms.ComDev.Cmb.Text = dms.ComDev.ShortName + "..DMS reset";
                    });
                    //write with resend on failure
                    Debug.WriteLine("BT delay " + dms.ComDev.ShortName);
                    Task.Delay(4000).Wait();
                    bool OKdms = false;
                    for (int cnt = 0; cnt < 4; cnt++)
                    {
                        OKdms = dms.DMSreset();
                        if (OKdms) break;
                        Task.Delay(1000).Wait();
                        Debug.WriteLine("reset retry " + dms.ComDev.ShortName + " " + cnt.ToString());
                    }
                    if (!(OKdms))
                    {
                        lock (dmsA) errorDetail = errorDetail + "\r\n Sensor reset failed: " + dms.ComDev.Name;
                        if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() => dms.ComDev.Cmb.BackColor = Color.LightCoral);
                        dms.Status = 2;
                    }
                    //synchronize
                    else
                    {
                        if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() =>
                        {
                            dms.ComDev.Cmb.BackColor = Color.Yellow;
                            dms.ComDev.Cmb.Text = dms.ComDev.ShortName + "..DMS sync";
                        });
                        //write with resend on failure
                        //synchronize is supposed to set forward perspective
                        for (int cnt = 0; cnt < 3; cnt++)  //in cases where invalid targets are returned, a third attempt should kick that out
                        {
                            if (dms.DMSsynchronize()) break;
                            Task.Delay(1000).Wait();
                        }
                        if (!(dms.DMSsyncStatus))
                        {
                            lock (dmsA) errorDetail = errorDetail + "\r\n Sensor sync failed: " + dms.ComDev.Name;
                            if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() => dms.ComDev.Cmb.BackColor = Color.LightCoral);
                            dms.Status = 3;
                        }
                        else
                        {
                            dms.Status = 0;
                            Debug.WriteLine("complete dms " + dms.ComDev.Name);
                            dms.DMSsynchronize();
                        }
                    }
                }
            });
            //2nd pass to report rejections to the user
            tmpError = false;
            foreach (clsDMSv2 dms in dmsA)
                if (dms.Status > 0)
                    tmpError = true;
            if (tmpError)
            {
                MessageBox.Show("Error (Error 1)" + errorDetail);
                foreach (clsDMSv2 dms in dmsA)
                {
                    if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() =>
                    {
                        dms.ComDev.Cmb.SelectedIndex = -1;
                        dms.ComDev.Cmb.SelectedIndex = dms.ComDev.Cmb.xSelectedIndexSave;
                    });
                }
                return false;
            }
            //restore combo selection
            foreach (clsDMSv2 dms in dmsA)
            {
                if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() =>
                {
                    dms.ComDev.Cmb.SelectedIndex = -1;
                    dms.ComDev.Cmb.SelectedIndex = dms.ComDev.Cmb.xSelectedIndexSave;
                });
            }
            logLoop.dA = dmsA;
            return true;
        }
        private void DMSprocess()
        {
            switch (MLstate)
            {
                #region off
                case E_MLstate.off:
                    Task.Delay(50).Wait();
                    CycleSec = 0;
                    break;
                #endregion off
                #region start
                case E_MLstate.start:
                    // A rejected start goes through exit, so ports get closed and dmsA is emptied
                    // before returning to off.
                    if (DMSstart() == false) MLstate = E_MLstate.exit;
                    else MLstate = E_MLstate.run;
                    CycleCnt = 0;
                    break;
                    #endregion start
                #region run
                case E_MLstate.run:
                    // Each run cycle synchronizes all channels in parallel before collecting their
                    // targets. tgtA slots for null or disabled channels stay null.
                    Parallel.ForEach(dmsA, dms => dms.DMSsynchronize());
                    Target[] tgtA = new Target[dmsA.Length];
                    for (int i = 0; i < dmsA.Length; i++)
                    {
                        if (dmsA[i] == null || !(dmsA[i].ChEnabled))
                        {
                            continue;
                        }
                        // The state moves to exit, but the loop still fills the remaining slots,
                        // and this cycle's data is still queued.
                        if (!dmsA[i].Com.IsOpen())
                        {
                            MessageBox.Show("Error: Connection lost: " + dmsA[i].Com.Connect.Name);
                            MLstate = E_MLstate.exit;
                        }
                        tgtA[i] = new Target(dmsA[i].target);
                    }
                    //check for a bps change
                    if (this.SetNewBPS && MLstate == E_MLstate.run) //not on a connection lost this cycle
                    {
                        // Skipped on a cycle where a connection was lost, because MLstate is then
                        // exit. Only channel 0 receives the new rate, and a result of 0 or less is
                        // reported as an error. bpsChange is set only for the call, and
                        // subscribers see both transitions.
                        MLstate = E_MLstate.bpsChange;
                        int result = dmsA[0].BPSchange(NewBPS);
                        if (result <= 0) MessageBox.Show("Error setting BPS : " + result.ToString());
                        this.SetNewBPS = false;
                        MLstate = E_MLstate.run;
                    }
                    // Run cycles always leave the log file out of stream mode, even directly after
                    // streamStop.
                    logLoop.StreamMode = false;  /*turns off logfile max rate if stream mode is still on*/
                    if (logLoop.LogSave)
                    {
                        if (logLoop.tmrLogReady())
                        {
                            if (!UI.FilterNoTargetLog || !logLoop.tAOutOfRange(tgtA))
                                logLoop.queLogFile.Enqueue(tgtA);
                        }
                    }
                    // queTargetA is trimmed to 10 arrays each cycle, so a slow consumer sees only
                    // the newest cycles.
                    queTargetA.Enqueue(tgtA);
                    queTargetA.ExQueMax(10); //don't let it get bigger than this, 10 samples each cycle
                    CycleCnt++;
                    CycleTimeQadd(); //acumulate timestamp array for cycle/sec calc
                    logLoop.CntrEnableNonStream = true;
                    break;
                    #endregion run
                #region streamStart
                case E_MLstate.streamStart:
                    logLoop.CntrEnableStream = true;
                    logLoop.StreamMode = true;
                    // The state is set to stream before the channels start. Any channel that fails
                    // overrides it with streamStop, which sends every channel back through stream
                    // exit.
                    MLstate = E_MLstate.stream;
                    Parallel.ForEach(dmsA, dms => 
                        {
                            if (!dms.StreamRead(true))
                            {
                                MLstate = E_MLstate.streamStop;
                                this.ErrLog.Add("stream start error");
                            }
                        });
                    logLoop.CntrEnableNonStream = false;
                    break;
                #endregion streamStart
                #region stream
                case E_MLstate.stream:
                    logLoop.StreamMode = true; /*this forces logging interval to go off freerun*/
                    // OK2 is written from parallel iterations, but only ever to false, so any
                    // failing channel leaves it false.
                    bool OK2 = true;
                    Parallel.ForEach(dmsA, dms => 
                        {
                            if (!dms.DMSsynchronize()) OK2 = false;
                            if (!dms.StreamMode) OK2 = false;
                        });
                    if (!OK2)
                    {
                        this.MLstate = E_MLstate.streamStop;
                        this.ErrLog.Add("stream sync error-dropping to run");
                    }
                    //determine whether applicable channels are still connected
                    for (int i = 0; i < dmsA.Length; i++)
                    {
                        if (dmsA[i] == null || !(dmsA[i].ChEnabled))
                        {
                            continue;
                        }
                        if (!dmsA[i].Com.IsOpen())
                        {
                            MessageBox.Show("Error: Connection lost: " + dmsA[i].Com.Connect.Name);
                            MLstate = E_MLstate.exit;
                        }
                    }
                    CycleCnt++;
                    CycleTimeQadd(); //acumulate timestamp array for cycle/sec calc
                    break;
                    #endregion stream
                #region streamStop
                case E_MLstate.streamStop:
                    Debug.WriteLine("ML Stream Stop");
                    //exit stream mode, every dms must exit stream mode even if tests fail
                    bool OK = true;
                    // Every channel is asked to exit stream mode even if others fail. The loop
                    // returns to run regardless of the outcome.
                    Parallel.ForEach(dmsA, dms => { if (!dms.DMSstreamExit()) OK = false; });
                    if (!OK) Debug.WriteLine("failed stream exit");
                    MLstate = E_MLstate.run;
                    break;
                #endregion streamStop
                #region exit
                case E_MLstate.exit:
                    foreach (clsDMSv2 dms in dmsA)
                    {
                        if (dms == null) continue;
                        dms.Com.Close();
                        if (dms.ComDev.Cmb != null) dms.ComDev.Cmb.InvokeIfRequired(() =>
                        {
                            dms.ComDev.Cmb.BackColor = SystemColors.Window;
                            dms.ComDev.Cmb.SelectedIndex = -1;
                            try
                            {
                                dms.ComDev.Cmb.SelectedIndex = dms.ComDev.Cmb.xSelectedIndexSave;
                            }
                            catch (Exception)
                            {
                                //after launching GUI comport can shift the index value out of the range, dity but fine
                                dms.ComDev.Cmb.SelectedIndex = -1;                                
                            }
                        });
                    }
                    // Replacing dmsA with an empty array makes IsDMSrunning, queNewData and
                    // UItick_dataProcess report no activity until the next start loads channels.
                    dmsA = new clsDMSv2[] { };
                    logLoop.dA = null;
                    MLstate = E_MLstate.off;
                    break;
                    #endregion
            }
        }
        private void CMDprocess()
        {
            //process que items into commands
            if (queUItoMain.IsEmpty) return;
            E_MainCMD cmd;
            // Drains every queued command in one pass. Each command sees the state left by the one
            // before it. For example, DMSrun then Stream in one batch leaves start, and the Stream
            // is dropped because the state is not yet run.
            while (!queUItoMain.IsEmpty)
            {
                if (queUItoMain.TryDequeue(out cmd))
                {
                    Debug.WriteLine("command:" + cmd.ToString());
                    switch (cmd)
                    {
                        // DMSrun starts from off or leaves streaming via streamStop. In every
                        // other state it has no effect.
                        case E_MainCMD.DMSrun:
                            if (MLstate == E_MLstate.off) { MLstate = E_MLstate.start; }
                            if (MLstate == E_MLstate.stream) { MLstate = E_MLstate.streamStop; }
                            break;
                        // Stop only applies while running or streaming. During start, bpsChange or
                        // streamStart it is dropped.
                        case E_MainCMD.DMSstop:
                            if (MLstate == E_MLstate.run || MLstate == E_MLstate.stream)
                                MLstate = E_MLstate.exit;
                            break;
                        // Streaming can only begin from run.
                        case E_MainCMD.Stream:
                            if (MLstate == E_MLstate.run) MLstate = E_MLstate.streamStart;
                            break;
                    }
                }
            }
        }
        public bool UItick_dataProcess(int ch, params object[] objA)
        {
            bool blCntrUpdate = true;
            // Controls are disabled while no channels are loaded. The specific user-control types
            // are tested before Control, so an object matching both takes the specific branch.
            if (dmsA.Length == 0) blCntrUpdate = false;
            foreach (Object objC in objA)
            {
                if (objC is ucCMS_V1)
                    ((ucCMS_V1)objC).G.LC.ContrRef.Enabled = blCntrUpdate;
                else if (objC is ucCMS_V1[])
                {
                    ucCMS_V1[] ucA = (ucCMS_V1[])objC;
                    for (int ii = 0; ii < ucA.Length; ii++)
                    {
                        if ((this.dmsA != null) && (ii < this.dmsA.Length) && (this.dmsA[ii] != null) && (this.dmsA[ii].ChEnabled))
                        {
                            if (!blCntrUpdate)
                                ucA[ii].G.DisplayZero();
                        }
                        else
                            ucA[ii].G.LC.ContrRef.Enabled = false;
                    }
                }
                else if (objC is ucCMS_V4)
                    ((ucCMS_V4)objC).G.LC.ContrRef.Enabled = blCntrUpdate;
                else if (objC is ucCMS_V4[])
                    foreach (ucCMS_V4 uc in (ucCMS_V4[])objC)
                        uc.G.LC.ContrRef.Enabled = blCntrUpdate;
                else if (objC is Control[])
                    foreach (Control cntr in (Control[])objC)
                        cntr.Enabled = blCntrUpdate;
                else if (objC is Control)
                    ((Control)objC).Enabled = blCntrUpdate;
                else if (objC is clsUcDMSconfig)
                    ((clsUcDMSconfig)objC).LC.lblSignal.Enabled = blCntrUpdate;
                else if (objC is clsAdminCal)
                    ((clsAdminCal)objC).DisplayEnable(blCntrUpdate);
            }
            //stop process controls until UI has data to work with
            if (!blCntrUpdate) return false;
            // When the loop is not running the queues are emptied here, because this consumer is
            // the one that clears them.
            if (!IsMLrunning())
            {
                //statemachine will always exit when UI does, remaining enque data must be cleared
                foreach (var dms in dmsA)
                {
                    dms.queTarget.ExClearQue(); //fifo data passed from dms class, cleared by the consumer
                    dms.queTargetHistory.ExClearQue(); //fifo data is passed from dms class, cleared by the consumer
                    dms.queTargetLog.ExClearQue();
                }
                return false;
            }
            //test for dms output and control screens
            if (!queNewData()) return false;
            //if display tick passed with empty Que, the UI is lagging, ignore tick for data processing
            foreach (clsDMSv2 dms in dmsA)
            {
                if (dms.DMSsyncOn)
                {
                    // Channels that stream DMS data are pushed back to Tformat 14 whenever the
                    // reported format differs.
                    if (dms.Rd.Tformat == 14) continue; //dont bother forcing it back to 14bit
                    DMSwrNull dro = new DMSwrNull();
                    dro.Tformat = 14;
                    dms.ConfigUpdate(dro);
                }
            }
            return true;
        }
        public void DataDisplaySelectionInit(ComboBox cmb, clsDMSv2 dms)
        {
            //need stupid workarounds to get to the enum in RO due to the circular order of object dependencies
            DataDisplaySelectionInit(cmb, dms.Ro.RC);
        }
        public void DataDisplaySelectionInit(ComboBox cmb, bool RCflag)
        {
            int index = cmb.SelectedIndex;
            // With nothing selected the default is index 4, the first distance entry in both
            // lists.
            if (index < 0) index = 4;
            cmb.Items.Clear();
            string[] sA;
            if (RCflag)
                sA = new string[] {"Signal", "SNR", "SNR%", "Temperature", "Distance", "Reflect %", "Distance Tare" };
            else
                sA = new string[] {"Signal", "SNR", "SNR%", "Temperature", "Distance Near", "Distance Far", "Reflect %",
                "Near Tare","Far Tare" };
            cmb.Items.AddRange(sA);
            try
            {
                // The RC list has 7 entries and the other has 9. A kept index past the end of the
                // new list throws and falls back to 4.
                cmb.SelectedIndex = index;
            }
            catch { cmb.SelectedIndex = 4; }
        }
        public void DataDisplaySelection(ComboBox cmb, Chart cht, Label lbl, Label lblMin, Label lblMax, Label lblPkPk, clsUOM.E_UOM uom, int ch)
        {
            //start by editing the charting capability, it has what you actually want to see
            //ignore catch the selectedIndex exception when the pointer isn't active
            //switch index offset past RCflag and spinners, 
            int index = cmb.SelectedIndex;
            // The RC list has no "Distance Far", so from index 5 on its entries sit one place
            // lower. For example, RC "Reflect %" (5) maps to case 6 and "Distance Tare" (6) maps
            // to case 7.
            if (index > 4) //magic required here to get it to work, pas index 4 and the cutoff index shifts up a spot there are an extra 3 indecies in the array
            {
                if (this.dmsA[ch].Ro.RC) index++;
            }
            Target[] tA = this.dmsA[ch].queTargetHistory.ToArray();
            // With no history, the chart and min/max use the channel's current target alone, so
            // pk-pk shows 0.
            if ((tA == null) || (tA.Length == 0)) { tA = new Target[] { new Target(this.dmsA[ch].target) }; }
            cht.Series[0].Points.Clear();
            foreach (Target tgt in tA)
            {
                //0                         1             2              3                   4                5            6               7           8           9
                if (index == 0) cht.Series[0].Points.AddY(tgt.signal);
                if (index == 1) cht.Series[0].Points.AddY(tgt.snr);
                if (index == 2) cht.Series[0].Points.AddY(tgt.snr100);
                if (index == 3) cht.Series[0].Points.AddY(tgt.tempBrd);
                if (index == 4) cht.Series[0].Points.AddY(tgt.near.ToDbl(uom));
                if (index == 5) cht.Series[0].Points.AddY(tgt.far.ToDbl(uom));
                if (index == 6) cht.Series[0].Points.AddY(tgt.snrp);
                if (index == 7) cht.Series[0].Points.AddY(tgt.nearTare.ToDbl(uom));
                if (index == 8) cht.Series[0].Points.AddY(tgt.farTare.ToDbl(uom));
            }

            Target T = this.dmsA[ch].target;
            string strfmt = "";
            double lblValue = 0, lblValueMax = 0, lblValueMin = 0;
            if (index == 0)
            {
                strfmt = "0.00000"; lblValue = T.signal;
                lblValueMax = tA.Max(e => e.signal); lblValueMin = tA.Min(e => e.signal);

            }
            if (index == 1)
            {
                strfmt = "##0"; lblValue = T.snr;
                lblValueMax = tA.Max(e => e.snr); lblValueMin = tA.Min(e => e.snr);
            }
            if (index == 2)
            {
                strfmt = "##0"; lblValue = T.snr100;
                lblValueMax = tA.Max(e => e.snr100); lblValueMin = tA.Min(e => e.snr100);
            }
            if (index == 3)
            {
                strfmt = "##.0"; lblValue = T.tempBrd;
                lblValueMax = tA.Max(e => e.tempBrd); lblValueMin = tA.Min(e => e.tempBrd);
            }
            if (index == 4)
            {
                strfmt = "G5"; lblValue = T.near.ToDbl(uom);
                lblValueMax = tA.Max(e => e.near).ToDbl(uom); lblValueMin = tA.Min(e => e.near).ToDbl(uom);
            }
            if (index == 5)
            {
                strfmt = "G5"; lblValue = T.far.ToDbl(uom);
                lblValueMax = tA.Max(e => e.far).ToDbl(uom); lblValueMin = tA.Min(e => e.far).ToDbl(uom);
            }
            if (index == 6)
            {
                if (this.dmsA[ch].Ro.RC) strfmt = "##0"; else strfmt = "##0.000"; lblValue = T.snrp;
                lblValueMax = tA.Max(e => e.snrp); lblValueMin = tA.Min(e => e.snrp);
            }
            if (index == 7)
            {
                strfmt = "G5"; lblValue = T.nearTare.ToDbl(uom);
                lblValueMax = tA.Max(e => e.nearTare).ToDbl(uom); lblValueMin = tA.Min(e => e.nearTare).ToDbl(uom);
            }
            if (index == 8)
            {
                strfmt = "G5"; lblValue = T.farTare.ToDbl(uom);
                lblValueMax = tA.Max(e => e.farTare).ToDbl(uom); lblValueMin = tA.Min(e => e.farTare).ToDbl(uom);
            }
            lbl.Text = lblValue.ToString(strfmt);
            lblMax.Text = lblValueMax.ToString(strfmt);
            lblMin.Text = lblValueMin.ToString(strfmt);
            // Peak-to-peak always uses G5, whatever format the selected value uses.
            lblPkPk.Text = (lblValueMax - lblValueMin).ToString("G5");
        }
        public void MainLoop()
        {
            tmrSec.AutoReset = true;
            tmrSec.Elapsed += TmrSec_Elapsed;
            tmrSec.Start();

            // Commands are applied before each state step. Only the off state pauses (50 ms), so
            // the run and stream states loop with no pause of their own.
            while (!AppState.Shutdown)
            {
                CMDprocess();
                DMSprocess();
            }
        }
        private void TmrSec_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (MLstate == E_MLstate.off)
            {
                CycleSec = 0;
                return;
            }
            double cycSec;
            int cycCnt;
            double sec255, sec31, sec8, sec3;
            lock (CycleTimeTicks) //not while the main loop shifts it
            {
                // Slot 0 is the newest timestamp. Slots never written since construction are still
                // 0, so until 256 cycles have run the 255 window is measured back to the
                // stopwatch's start and reads low.
                sec255 = (CycleTimeTicks[0] - CycleTimeTicks[255]) / (double)Stopwatch.Frequency;
                sec31 = (CycleTimeTicks[0] - CycleTimeTicks[31]) / (double)Stopwatch.Frequency;
                sec8 = (CycleTimeTicks[0] - CycleTimeTicks[8]) / (double)Stopwatch.Frequency;
                sec3 = (CycleTimeTicks[0] - CycleTimeTicks[3]) / (double)Stopwatch.Frequency;
            }
            // Picks the shortest window that spans more than 0.9 s, so the rate follows quick
            // changes without jitter. For example, at 10 cycles/s sec3 is 0.3 and sec8 is 0.8, but
            // sec31 is 3.1, so the rate is 31 / 3.1 = 10.
            if (sec3 > .9)
            {
                cycSec = sec3; cycCnt = 3;
            }
            else if (sec8 > .9)
            {
                cycSec = sec8; cycCnt = 8;
            }
            else if (sec31 > .9)
            {
                cycSec = sec31; cycCnt = 31;
            }
            else
            {
                cycSec = sec255; cycCnt = 255;
            }
            // With no cycles recorded every window is 0. Returning here leaves the previous
            // CycleSec in place instead of dividing by zero.
            if (cycSec <= 0) return;
            if (MLstate == E_MLstate.stream)
            {
                if (dmsA[0].CLImode) //sample rate is 10k maintain timing for cli
                {
                    CycleSec = cycCnt / cycSec;
                }
                else
                { //at 255 cycles there are 10k cycles per second
                    // Outside CLI mode each streaming cycle counts as 255. For example, 31 cycles
                    // in 3.1 s shows 255 * 31 / 3.1 = 2550.
                    CycleSec = (255.0f * cycCnt) / (cycSec);
                }
            }
            else
            {
                CycleSec = cycCnt / cycSec;
            }
            CycleCntStr = "Cycle:" + CycleCnt.ToString();
        }
        #endregion
    }
    }
