using SelleLin;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace CyriVel
{
    /// <summary>
    /// A background thread (Loop) writes queued sensor data to a tab-separated file every 500 ms.
    /// In stream mode it drains each device's queTargetLog; otherwise it drains queLogFile.
    /// </summary>
    public class clsLogFile : INotifyPropertyChanged
    {
        // log file data

        public enum E_LogFileFormat { DMS, CMS, Stream, Drift }

        /// <summary>
        /// Each entry holds one Target per channel, indexed like dA. A null entry means that
        /// channel has no data for the sample.
        /// </summary>
        public ConcurrentQueue<Target[]> queLogFile = new ConcurrentQueue<Target[]>();
        public int LogDataMaxCnt = 1024;
        public string FileName = "";
        public string InitFileName = "";
        public E_LogFileFormat LogFileFormat = E_LogFileFormat.CMS;
        public bool Error = false;
        public SelleLin.clsDMSv2[] dA;
        public SelleLin.UIstate UI;

        public SelleLin.clsUOM.E_UOM LogUOM = SelleLin.clsUOM.E_UOM.inch;

        #region "Properties"
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters also run on the log thread (Loop sets LogSave), so handlers are marshalled
        /// through UI.CntrRef when it is set.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged == null) return;
            if (UI.CntrRef != null)
            {
                UI.CntrRef.InvokeIfRequired(() => PropertyChanged(this, new PropertyChangedEventArgs(propertyName)));
            }
            else PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool StreamMode { get; set; }

        private bool _logSave;
        /// <summary>
        /// Turning on raises the one-shot LogSaveToOn so Loop opens the file. EnableLogChange is
        /// always the inverse of LogSave, which locks log settings while saving.
        /// </summary>
        public bool LogSave
        {
            get { return this._logSave; }
            set
            {
                if (this._logSave == value) return;
                if (value == true) this.LogSaveToOn = true;
                this._logSave = value;
                EnableLogChange = !_logSave;
                OnPropertyChanged("LogSave");
            }
        }

        private bool logSaveToOn;

        /// <summary>
        /// Reading returns true once and clears the flag, so any read consumes a pending open
        /// request.
        /// </summary>
        public bool LogSaveToOn
        {
            get
            {
                if (logSaveToOn) { logSaveToOn = false; return true; }
                else return false;
            }
            set
            {
                logSaveToOn = value;
            }
        }

        private bool _enableLogChange;
        public bool EnableLogChange
        {
            get { return this._enableLogChange; }
            set
            {
                if (this._enableLogChange == value) return;
                this._enableLogChange = value;
                OnPropertyChanged("EnableLogChange");
            }
        }


        private string _logFileName;
        public string LogFileName
        {
            get { return _logFileName; }
            set
            {
                if (this._logFileName == value) return;
                _logFileName = value;
                OnPropertyChanged("LogFileName");
            }
        }

        private int _logDelaySec;
        public int LogDelaySec
        {
            get { return _logDelaySec; }
            set
            {
                if (this._logDelaySec == value) return;
                _logDelaySec = value;
                OnPropertyChanged("LogDelaySec");
            }
        }

        private bool _cntrEnableStream;

        /// <summary>
        /// CntrEnableStream and CntrEnableNonStream always hold opposite values. Each setter sets
        /// the other, and the equality guard ends the recursion.
        /// </summary>
        public bool CntrEnableStream
        {
            get { return _cntrEnableStream; }
            set
            {
                if (this._cntrEnableStream == value) return;
                _cntrEnableStream = value;
                CntrEnableNonStream = !value;
                OnPropertyChanged("CntrEnableStream");
            }
        }

        private bool _cntrEnableNonStream;

        public bool CntrEnableNonStream
        {
            get { return _cntrEnableNonStream; }
            set
            {
                if (this._cntrEnableNonStream == value) return;
                _cntrEnableNonStream = value;
                CntrEnableStream = !value;
                OnPropertyChanged("CntrEnableNonStream");
            }
        }

        private bool _addTimeStampToFileName = false;


        public bool AddTimeStampToFileName
        {
            get { return _addTimeStampToFileName; }
            set
            {
                if (this._addTimeStampToFileName == value) return;
                _addTimeStampToFileName = value;
                OnPropertyChanged("AddTimeStampToFileName");
            }
        }

        private int _logWrites = 0;
        public int LogWrites
        {
            get { return _logWrites; }
            set
            {
                if (this._logWrites == value) return;
                this._logWrites = value;
                OnPropertyChanged("LogWrites");
                LogWritesStr = "Log Writes:" + LogWrites.ToString();
            }
        }

        private string _logWritesStr = "Log Writes: 0";

        public string LogWritesStr
        {
            get { return this._logWritesStr; }
            set
            {
                if (this._logWritesStr == value) return;
                this._logWritesStr = value;
                OnPropertyChanged("LogWritesStr");
            }
        }

        #endregion

        // data log file support functions
        public clsLogFile(SelleLin.UIstate ui, SelleLin.clsErrorLog errLog, E_LogFileFormat logFileFormat )
        {
            UI = ui;
            ErrLog = errLog;
            LogFileFormat = logFileFormat;
            EnableLogChange = true;
            LogFileName = "";
            CntrEnableNonStream = true;
            CntrEnableStream = false;

            // The thread starts before dA is assigned; Loop polls every 10 ms until dA has
            // entries.
            if (queLogFile != null) queLogFile.ExClearQue();
            LogT = new Thread(() => Loop());
            LogT.IsBackground = true;
            LogT.Start();
            LogSave = false; LogSaveToOn = false;
            tmrLog_Reset(0);
        }


        public System.Timers.Timer tmrLog = new System.Timers.Timer();
        public int tmrLogCnt = 0;
        /// <summary>
        /// A delay of 0 or less leaves the timer off, and tmrLogReady then always returns true. The
        /// handler is removed before being added so repeated resets never attach it twice. The
        /// count starts at 1, so the first check passes at once.
        /// </summary>
        public void tmrLog_Reset(int delay_ms)
        {
            // turn off if not used
            tmrLog.Enabled = false;
            tmrLog.AutoReset = true;
            tmrLog.Elapsed -= tmrLog_Elapsed;
            tmrLog.Elapsed += tmrLog_Elapsed;
            tmrLogCnt = 1;
            if (delay_ms <= 0) return;
            // The interval is clamped to at least 250 ms.
            if (delay_ms < 250) delay_ms = 250; // 4hz,1 channel
            tmrLog.Interval = delay_ms;
            tmrLog.Enabled = true;
            return;
        }

        private void tmrLog_Elapsed(object sender, EventArgs e)
        {
            // At most 3 ticks are banked, so after a stall no more than 3 checks pass back to
            // back.
            if (tmrLogCnt < 3) tmrLogCnt++;
            return;
        }

        /// <summary>
        /// Each true result consumes one banked tick.
        /// </summary>
        public bool tmrLogReady()
        {
            if (!tmrLog.Enabled) return true; // feature not used/ready
            if (tmrLogCnt == 0) return false;
            Interlocked.Decrement(ref tmrLogCnt);
            return true;
        }
        #region "Logging"

        /// <summary>
        /// Inserts the local time before the extension with no separator: "run.txt" becomes "run" +
        /// "yyyy_MM_ddTHH_mm" + ".txt". Any exception yields "", which InitFile rejects as an
        /// invalid name.
        /// </summary>
        public string AddTimeStamp(string fileName)
        {
            string fn = "", path = "";
            try
            {
                fn = Path.GetFileNameWithoutExtension(fileName) + DateTime.Now.ToString("yyyy_MM_ddTHH_mm") +
                     Path.GetExtension(fileName);
                path = Path.Combine(Path.GetDirectoryName(fileName), fn);
            }
            catch (Exception) { path = ""; }
            return path;
        }

        /// <summary>
        /// The column group repeats once per channel; a count below 1 gives one group. Stream has
        /// no case, so stream files get an empty header.
        /// </summary>
        public String LogFormat_Header(int chCnt, E_LogFileFormat logFileFormat)
        {
            if (chCnt < 1) chCnt = 1;
            string str;
            switch (logFileFormat)
            {
                case E_LogFileFormat.DMS:
                    str = "TimeStamp";
                    for (int j = 0; j < chCnt; j++)
                    {
                        str += "\tSerial\tSignal\tSNR\tSNR percent\tTemperature\tDistance RC/Dnear\tDistance Dfar\tReflect Percent\tRC/Tare Dnear\tTare Dfar";
                    }
                    return str + "\r\n";

                case E_LogFileFormat.CMS:
                    str = "TimeStamp";
                    for (int j = 0; j < chCnt; j++)
                    {
                        str += "\tRow\tRatio\tSNR\tClearance\tTare\tAngle";
                    }
                    return str + "\r\n";

                case E_LogFileFormat.Drift:
                    str = "TimeStamp";
                    for (int j = 0; j < chCnt; j++)
                    {
                        str += "\tRow\tRatio\tSNR\tClearance\tTare\tAngle";
                    }
                    return str + "\r\n";

                default: return "";
            }
        }

        /// <summary>
        /// The timestamp comes from the first non-null channel. A null or NaN-signal channel writes
        /// 6 tabs, matching the 6 header columns, so later channels stay aligned.
        /// </summary>
        public bool LogFormatLine_CMS(ref Target[] tA, ref StringBuilder sb)
        {
            if (UI.FilterNoTargetLog && tAOutOfRange(tA)) return false;
            StringBuilder sbtemp = new StringBuilder();
            for (int i = 0; i < tA.Length; i++)
            {
                if (tA[i] != null)
                {
                    sbtemp.Append(tA[i].timeStamp.ToString("yyyy-MM-ddTHH:mm:ss.FFF") );
                    break;
                }
            }
            for (int cht = 0; cht < tA.Count(); cht++)
            {
                if (tA[cht] != null && !double.IsNaN(tA[cht].signal))
                {
                    int row ;
                    float angleL ;
                    if (tA[cht].cms != null)
                    {
                        row = tA[cht].cms.row;
                        angleL = tA[cht].cms.AngleL;
                    }
                    else { row = 0; angleL = 0; }
                    sbtemp.Append("\t" + row.ToString() + "\t" + tA[cht].signal.ToString("#0.######") +
                        "\t" + tA[cht].snr.ToString() + "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].near, 8) +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].nearTare, 8) +
                    "\t" + angleL.ToString("##0.0") );
                }
                else
                {
                    sbtemp.Append("\t\t\t\t\t\t");
                }
            }
            sbtemp.Append("\r\n");
            sb.Append(sbtemp);
            return true;
        }
        /// <summary>
        /// Requires at least one non-null entry for the timestamp, and tA[i] must belong to dA[i].
        /// An empty channel writes 10 tabs, matching its 10 header columns.
        /// </summary>
        public bool LogFormatLine_DMS(ref Target[] tA, ref StringBuilder sb)
        {
            StringBuilder sbtemp = new StringBuilder();
            sbtemp.Append(tA.First(t => t != null).timeStamp.ToString("yyyy-MM-ddTHH:mm:ss.FFF") );
            for (int cht = 0; cht < tA.Count(); cht++)
            {
                if (tA[cht] == null) { sbtemp.Append("\t\t\t\t\t\t\t\t\t\t"); continue; }
                sbtemp.Append("\t" + dA[cht].Ro.serial.ToString() + "\t" + tA[cht].signal.ToString("#0.######") +
                    "\t" + tA[cht].snr.ToString() +
                    "\t" + tA[cht].snr100.ToString("##0.##") + "\t" + tA[cht].tempBrd.ToString("#0.0") +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].near, 8) +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].far, 8) +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].snrp, 8) +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].nearTare, 8) +
                    "\t" + SelleLin.Util.ToDist(LogUOM, tA[cht].farTare, 8) );
            }

            sbtemp.Append("\r\n");
            sb.Append(sbtemp.ToString());
            return true; ;
        }

        /// <summary>
        /// The timestamp is added before the name is checked. An empty dA, or declining to append,
        /// returns false without setting Error. Stream files are appended without asking.
        /// </summary>
        public bool InitFile(String fileName, E_LogFileFormat logFileFormat)
        {
            if (AddTimeStampToFileName)
                fileName = AddTimeStamp(fileName);
            FileName = fileName;
            if (dA == null || dA.Length == 0) return false;
            Debug.WriteLine("Init File:" + FileName);
            if (FileName.Trim() == "") { Error = true; MessageBox.Show("Error: Invalid Log file name"); return false; }
            if (System.IO.File.Exists(FileName))
            {
                if (logFileFormat != E_LogFileFormat.Stream)
                {
                    DialogResult ynr = MessageBox.Show("append existing file?\r" + FileName, "Append File",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (ynr != DialogResult.Yes) return false;
                }
                // fall through
            }
            try
            {
                // The header is appended even to an existing file, so an appended file holds one
                // header line per start.
                File.AppendAllText(FileName, LogFormat_Header(dA.Length, logFileFormat));
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("You must run program as administrator to access this file location");
                Error = true;
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Log File Error (1):\r\n" + e.ToString());
                Error = true;
                return false;
            }
            Error = false;
            InitFileName = FileName;
            return true;
        }
        /// <summary>
        /// Returns true when every device queue is empty. Without a usable file, all queued data is
        /// thrown away. Lines are grouped by device in dA order, not by time.
        /// </summary>
        public bool WriteLogStream()
        {
            bool allEmpty = true;
            foreach (SelleLin.clsDMSv2 d in dA)
                if (!d.queTargetLog.IsEmpty) allEmpty = false;
            if (allEmpty) return true; // nothing to do

            if (this.Error || (this.FileName.Trim() == ""))
            {
                foreach (SelleLin.clsDMSv2 d in dA)
                    d.queTargetLog.ExClearQue();
                queLogFile.ExClearQue();
                return Error;
            }
            Target t;
            StringBuilder sbtemp = new StringBuilder();
            int logLines = 0;
            foreach (SelleLin.clsDMSv2 d in dA)
            {
                if (d.queTargetLog.IsEmpty) continue;
                while (!d.queTargetLog.IsEmpty)
                {
                    if (d.queTargetLog.TryDequeue(out t))
                    {
                        sbtemp.Append(d.Ro.serial.ToString());
                        sbtemp.Append("\t" + t.timeStamp.ToString("yyyy-MM-ddTHH:mm:ss.FFF"));
                        sbtemp.Append("\t" + t.signal.ToString() + "\t" + t.snr.ToString() + "\t" + t.snr100.ToString("#0.###") +
                            "\t" + SelleLin.Util.ToDist(LogUOM, t.near, 8) +
                            "\t" + SelleLin.Util.ToDist(LogUOM, t.nearTare, 8) +
                            "\t" + SelleLin.Util.ToDist(LogUOM, t.snrp, 8) +
                            "\t" + t.tempBrd.ToString("#0.0") );
                        sbtemp.Append("\r\n");
                        logLines++;
                    }
                }
            }
            try
            {
                File.AppendAllText(this.FileName, sbtemp.ToString());
                LogWrites += logLines;
            }
            catch (Exception e)
            {
                Error = true; ErrLog.Add("failed log write");
                MessageBox.Show("Log File Error(2):\r\n" + e.Message);
            }
            return Error;
        }
        /// <summary>
        /// Samples with no target are dropped when FilterNoTargetLog is set. Drift samples are
        /// dequeued but never written. LogWrites counts only lines actually formatted.
        /// </summary>
        public bool WriteLog()
        {
            // data extacted from device que converts and moves data to log file que
            if (queLogFile.IsEmpty) return true;

            if (this.Error || (this.FileName.Trim() == ""))
            {
                queLogFile.ExClearQue();
                foreach (SelleLin.clsDMSv2 d in dA)
                {
                    d.queTargetLog.ExClearQue();
                }
                return Error;
            }
            SelleLin.Target[] tA = null;
            StringBuilder sbtemp = new StringBuilder();
            int logLines = 0;
            while (!queLogFile.IsEmpty)
            {
                if (queLogFile.TryDequeue(out tA))
                {
                    if ((UI.FilterNoTargetLog) && tAOutOfRange(tA))
                    {
                        continue; // log only targets 2/7/2020
                    }
                    switch (LogFileFormat)
                    {
                        case E_LogFileFormat.DMS:

                            if (LogFormatLine_DMS(ref tA, ref sbtemp)) logLines++;
                            break;
                        case E_LogFileFormat.CMS:

                            if (LogFormatLine_CMS(ref tA, ref sbtemp)) logLines++;
                            break;
                        case E_LogFileFormat.Drift:
                            break;
                    }
                }
            }
            try
            {
                File.AppendAllText(this.FileName, sbtemp.ToString());
                LogWrites += logLines;
            }
            catch (Exception e)
            {
                Error = true; ErrLog.Add("failed log write");
                MessageBox.Show("Log File Error(2):\r\n" + e.Message);
            }
            return Error;
        }

        /// <summary>
        /// A sample counts as a target if any channel has snr100 above 2 and a non-zero near
        /// distance. A null array, or one with only null entries, counts as out of range.
        /// </summary>
        public bool tAOutOfRange(SelleLin.Target[] tA)
        {
            if (tA is null) return true;
            bool out_of_range = true;
            for (int i = 0; i < tA.Length; i++)
            {
                if (tA[i] is null) continue;
                if (tA[i].snr100 > 2 && tA[i].near.Distance != 0)
                {
                    out_of_range = false;
                    break;
                }
            }
            return out_of_range; // true to not save 
        }

        Thread LogT;

        /// <summary>
        /// LogSaveToOn is checked first so a start request opens the file before any data is
        /// written.
        /// </summary>
        public void Loop()
        {
            bool prevStreamMode = false;
            while (!this.Exit)
            {
                if (dA == null || dA.Length == 0) { Task.Delay(10).Wait(); continue; }
                // open the file
                if (LogSaveToOn)
                {
                    // clear file on user request
                    bool initFileOk;
                    if (StreamMode == false)
                        initFileOk = InitFile(LogFileName, LogFileFormat);
                    else
                        initFileOk = InitFile(LogFileName, E_LogFileFormat.Stream);
                    if (initFileOk) this.tmrLog_Reset(LogDelaySec * 1000);
                    else
                    {
                        LogSave = false;
                        // The failed request was already cleared by reading LogSaveToOn, so this
                        // retry pass does nothing.
                        continue; // LogSaveToOn is reset
                    }
                    // Data queued before the file opened is dropped so the log starts at the
                    // current time.
                    foreach (SelleLin.clsDMSv2 d in dA) d.queTargetLog.ExClearQue();
                    queLogFile.ExClearQue(); // Clear current log data, catch up to NOW
                }
                if (this.Error)
                {
                    // Error is cleared along with LogSave so the next start request can open the
                    // file again.
                    LogSave = false; Error = false;
                }

                // The unit follows the display on every pass and can change partway through a
                // file.
                LogUOM = UI.UOM; // Log UOM could follow display selection
                if (LogSave)
                {
                    if (StreamMode)
                    {
                        if (StreamMode != prevStreamMode)
                            LogFormat_Header(1, E_LogFileFormat.Stream);
                        prevStreamMode = StreamMode;
                        this.WriteLogStream();
                    }
                    else
                    {
                        if (StreamMode != prevStreamMode)
                            LogFormat_Header(dA.Length, E_LogFileFormat.DMS);
                        prevStreamMode = StreamMode;
                        this.WriteLog();
                    }
                }
                else
                {
                    // While not saving, the queues are drained on every pass so they cannot grow
                    // without bound.
                    queLogFile.ExClearQue();
                    foreach (SelleLin.clsDMSv2 d in dA) d.queTargetLog.ExClearQue();
                }
                Task.Delay(500).Wait();
            }
        }
        #endregion


        clsErrorLog ErrLog;
        public bool Exit = false;
    } // clsDataLog
} // namespace
