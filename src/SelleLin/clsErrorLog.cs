using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using System.Text;

namespace SelleLin
{
    #region ----< clsErrorLog >----
    /// <summary>
    /// Error log whose count, color and text are bindable. Notifications go through CntrRef when
    /// one is set.
    /// </summary>
    public class clsErrorLog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Handlers run on CntrRef's thread, so bound controls can be updated from worker
                // threads. Without CntrRef they run on the caller's thread.
                if (CntrRef != null)
                {
                    CntrRef.InvokeIfRequired(() => { handler(this, new PropertyChangedEventArgs(propertyName)); });
                }
                else
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Get or set the control reference that will have its methods InvokeIfRequire (need the reference for the thread not queueing).
        /// </summary>
        public Control CntrRef { get; set; }
        public class clsError
        {
            public string ErrStr;
            public int Serial;
            public DateTime Time;

            /// <summary>
            /// Serial is always 0 through this constructor.
            /// </summary>
            public clsError(string errStr) : this(errStr, 0, DateTime.Now) { }
            public clsError(string errStr, int serial, DateTime time)
            {
                ErrStr = errStr;
                Serial = serial;
                Time = time;
            }
        }
        /// <summary>
        /// The thread secure error log queue.
        /// </summary>
        private ConcurrentQueue<clsError> queErrorLog = new ConcurrentQueue<clsError>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cntrRef">A control reference object that will be used in an all thread method call.</param>
        public clsErrorLog(Control cntrRef)
        {
            CntrRef = cntrRef;
        }
        /// <summary>
        /// Add an error to the error log (keeps at most the last 999 errors).
        /// </summary>
        /// <param name="errStr"></param>
        public void Add(string errStr)
        {
            queErrorLog.Enqueue(new clsError(errStr));
            queErrorLog.ExQueMax(999);
            _cnt = -1; //shown again even when the count stays at the 999 kept
            // Every Add rebuilds StrAll from the whole queue, up to 999 entries.
            Cnt = queErrorLog.Count;
        }
        /// <summary>
        /// Clear the error log (should display all ok state ... dependent on UI filtering).
        /// </summary>
        public void Clr()
        {
            queErrorLog.ExClearQue();
            // When the log is already empty and shown as 0, nothing is raised.
            Cnt = 0;
        }

        
        /// <summary>
        /// The number of errors in the error que.  On change display error. 
        /// </summary>
        private int _cnt = 0;
        public int Cnt
        {
            get { return _cnt; }
            set
            {
                // An equal value is ignored, which is why Add forces _cnt to -1 first.
                if (_cnt == value) return;
                _cnt = value;
                // Cnt is raised before CntStr, BackColor and StrAll change, so a Cnt handler still
                // sees their old values.
                OnPropertyChanged("Cnt");
                //propigate changes
                CntStr = "Error: " + _cnt.ToString();
                if (_cnt > 0) BackColor = BackColors.Yellow;
                else BackColor = SystemColors.Control;

                if (_cnt == 0) StrAll = "No Errors";
                else
                {
                    StringBuilder str = new StringBuilder();
                    // Snapshot in queue order, oldest first; the time format follows the current
                    // culture.
                    clsError[] arr = queErrorLog.ToArray();
                    for (int i = 0; i < arr.Length; i++)
                        str.Append(arr[i].Time.ToShortTimeString() + ":" + arr[i].ErrStr + "\r\n");
                    StrAll = str.ToString();
                }
            }
        }
        /// <summary>
        /// Back color reflects state = Num of errors (if no errors then no color).
        /// </summary>
        private Color _backColor = SystemColors.Control;
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor == value) return;
                _backColor = value;
                OnPropertyChanged("BackColor");
            }
        }
        /// <summary>
        /// Error log string is in the title format (total count).
        /// </summary>
        private string _cntStr = "Error:0";
        public string CntStr
        {
            get { return _cntStr; }
            set
            {
                if (_cntStr == value) return;
                _cntStr = value;
                OnPropertyChanged("CntStr");
            }
        }
        /// <summary>
        /// All the individual error strings concatenated together. 
        /// </summary>
        private string _strAll = "No Errors";
        public string StrAll
        {
            get { return _strAll; }
            set
            {
                if (_strAll == value) return;
                _strAll = value;
                OnPropertyChanged("StrAll");
            }
        }
    }
    #endregion
}
