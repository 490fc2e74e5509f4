using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Drawing;

namespace SelleLin
{
    #region ----< UIstate >----
    /// <summary>
    /// UI state for redraw decisions. Most setters raise InitFlag, and stateChange reads and clears
    /// it.
    /// </summary>
    public class UIstate : INotifyPropertyChanged 
    {
        /// <summary>
        /// Get and set the uom dictionary for pushing into combobox
        /// </summary>
        public Dictionary<clsUOM.E_UOM, string> dicCmbUOMsrc; //uses the true enum value as a key
        #region ----< INotifyPropertyChanged >----
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Get or set the control reference that will have its methods InvokeRequire.
        /// </summary>
        public Control CntrRef { get; set; }

        /// <summary>
        /// Handlers are marshalled to CntrRef's thread when it is set, as in clsErrorLog.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                if (CntrRef != null)
                {
                    CntrRef.InvokeIfRequired(() => { handler(this, new PropertyChangedEventArgs(propertyName)); });
                }
                else
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region /----< int PropertyChanged Setting >----
        private int _configCnt;
        /// <summary>
        /// Get and set the local instance of the current selected device configCnt.  Use as a means to see if
        /// state in Nested Tab situation has change without accessing the device configuration in the dirty
        /// thread call.
        /// </summary>
        public int ConfigCnt
        {
            get { return _configCnt; }
            set
            {
                // A ConfigCnt change sets InitFlag but raises no PropertyChanged.
                if (_configCnt != value)
                {
                    _configCnt = value;
                    InitFlag = true;
                }
            }
        }

        private int _tabIndex;
        /// <summary>
        /// Get and set the main tab index.
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            set
            {
                if (_tabIndex == value) return;
                _tabIndex = value;
                // InitFlag is set before the event, so handlers already see it true.
                InitFlag = true;
                OnPropertyChanged("TabIndex");
            }
        }
        private int _tabSubIndex;
        /// <summary>
        /// Get and set the sub tab index.
        /// </summary>
        public int TabSubIndex
        {
            get { return _tabSubIndex; }
            set
            {
                if (_tabSubIndex == value) return;
                _tabSubIndex = value;
                InitFlag = true;
                OnPropertyChanged("TabSubIndex");
            }
        }
        private int _ch;
        /// <summary>
        /// Get and set the current device channel.
        /// </summary>
        public int Ch
        {
            get { return _ch; }
            set
            {
                if (_ch == value) return;
                _ch = value;
                InitFlag = true;
                OnPropertyChanged("Ch");
            }
        }
        private int _adminCal;
        /// <summary>
        /// Remembers the last value of Admin Cal state.
        /// </summary>
        public int AdminCal
        {
            get { return _adminCal; }
            set
            {
                if (_adminCal == value) return;
                _adminCal = value;
                InitFlag = true;
                OnPropertyChanged("AdminCal");
            }
        }
        #endregion

        #region /----< UOM Property Changed Setting >----
        private clsUOM.E_UOM _uom;
        /// <summary>
        /// Get and set micron, mm, other unit of measurement.
        /// </summary>
        public clsUOM.E_UOM UOM
        {
            get { return _uom; }
            set
            {
                if (_uom == value) return;
                _uom = value;
                InitFlag = true;
                OnPropertyChanged("UOM");
            }
        }
        #endregion

        #region /----< bool Property Changed Setting >----
        /// <summary>
        /// Get and set the UI screen update flag.
        /// </summary>
        public bool InitFlag { get; set; }

        #endregion
        #region/----< string PropertyChanged Setting >----
        private string _DMSstateStr;
        /// <summary>
        /// Get or set a string to be shown at the bottom of the GUI to display important messages.
        /// </summary>
        public string DMSstateStr
        {
            get { return _DMSstateStr; }
            set
            {
                if (_DMSstateStr == value) return;
                _DMSstateStr = value;
                OnPropertyChanged("DMSstateStr");
            }
        }
        private bool _filterNoTargetLog = false;
        /// <summary>
        /// Get or set whether no target entries are filtered from the log.
        /// </summary>
        public bool FilterNoTargetLog
        {
            get { return _filterNoTargetLog; }
            set
            {
                if (_filterNoTargetLog == value) return;
                _filterNoTargetLog = value;
                OnPropertyChanged("FilterNoTargetLog");
            }
        }
        #endregion
        /// <summary>
        /// Check if anything in the stateCnt has changed, if it has then set the initFlag.
        /// Next access the control states to know if not the program should redraw the screen.
        /// These fields deal with the visual State of the program.
        /// </summary>
        /// <param name="dA"></param>
        /// <returns></returns>
        public bool stateChange(clsDMSv2[] dA, string strDebug)
        {
            // With dA null or Ch outside it, _configCnt is zeroed without a redraw. When Ch is
            // valid again, any non-zero device count then sets InitFlag.
            if (dA != null && Ch >= 0 && Ch < dA.Length)
            {
                ConfigCnt = dA[Ch].ConfigCnt;
            }
            else
            {
                _configCnt = 0;//do not set InitFlag
            }
            // Read and clear: a batch of changes reports true once. If TabIndex and Ch both
            // change, the next call returns true and the one after false.
            if (InitFlag)
            {
                InitFlag = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="cntrRef">Pass a reference the propagate property changed updates.</param>
        public UIstate(Control cntrRef)
        {
            CntrRef = cntrRef;
            // Starting at -1 means selecting any real tab, 0 or above, counts as a change.
            TabIndex = -1;
            TabSubIndex = -1;
            Ch = 0;//must be 0
            AdminCal = 1;
            // Clears the flags raised by the setters above, so construction alone triggers no
            // redraw.
            InitFlag = false;
            // UOM is assigned after the reset, so it sets InitFlag again only if micron differs
            // from the default enum value.
            UOM = clsUOM.E_UOM.micron;


            // Keys are the enum values themselves; Add throws on a duplicate key.
            dicCmbUOMsrc = new Dictionary<clsUOM.E_UOM, string>();
            dicCmbUOMsrc.Add(clsUOM.E_UOM.micron, "UOM: micron");
            dicCmbUOMsrc.Add(clsUOM.E_UOM.mm, "UOM: mm");
            dicCmbUOMsrc.Add(clsUOM.E_UOM.mI, "UOM: milliInch");
            dicCmbUOMsrc.Add(clsUOM.E_UOM.inch, "UOM: inch");
        }

    }
    #endregion
    #region ----< BackColors >----
    /// <summary>
    /// A class of back color options for the UI.
    /// </summary>
    public static class BackColors
    {
        /// <summary>
        /// Yellow marks errors and stopping, Green a running process.
        /// </summary>
        public static Color Grey = Color.LightGray;
        public static Color Red = Color.LightCoral;
        public static Color Blue = Color.RoyalBlue;
        public static Color Yellow = Color.Yellow;
        public static Color Green = Color.LimeGreen;
    }
    #endregion
}
