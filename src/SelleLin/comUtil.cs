/*
 * Finds serial, FTDI USB, VISA and Bluetooth connections, lists them in registered combo boxes,
 * and wraps each kind behind one port interface. FindComs clears the shared g_coms list, runs each
 * per-type scan (each first drops entries of its own type), refills every registered combo box and
 * can restore saved selections from INI, optionally on a background thread via FindComsAsyc. A
 * selected ComConnectV1 becomes a live port through GetComSubClass, which picks the ComV1 subclass
 * for its comType and copies the settings into it. ComV1 builds line reads and send-and-expect
 * exchanges on top of each subclass's byte-level calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

using NationalInstruments.VisaNS;
using FTD2XX_NET;
using InTheHand.Net.Sockets;
using InTheHand.Net;


namespace SelleLin
{
    public class DMSeventArgs : EventArgs
    {
        public DMSeventArgs()
        {
        }
    }

    /// <summary>
    /// Com port utilities
    /// </summary>
    public static class ComUtilV1
    {
        /// <summary>
        /// Discovered connections, shared by every scan method and shown as combo box items;
        /// FindComs rebuilds it from empty on each run.
        /// </summary>
        public static List<ComConnectV1> g_coms = new List<ComConnectV1>();
        /// <summary>
        /// Combo boxes refilled by every scan, in registration order; the first one also runs the
        /// PostScan action.
        /// </summary>
        public static List<ComboSync1> g_cmbBox = new List<ComboSync1>();
        /// <summary>
        /// True from the start of FindComs until it reaches its final line.
        /// </summary>
        public static bool ScanInProgress = false;

        public enum E_BTmode
        {
            OFF,
            ON,
            Discover,
            noChange
        };
        /// <summary>
        /// Bluetooth scan mode for FindComs_BT; none skips discovery but still removes earlier
        /// Bluetooth entries.
        /// </summary>
        public enum E_BTscan
        {
            none,
            All,
            SavedOnly,
            InRange,
        }

        /// <summary>
        /// Set by FindComs when FTD2XX.DLL can be loaded; the FTDI scan runs only when it is true.
        /// </summary>
        public static bool FTDIflag;

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Add Combo box to list. When a new COM scan is executed this combo box will update
        /// </summary>
        /// <param name="cmb"></param>
        /// <returns></returns>
        public static bool AddCmbBox(ComboSync1 cmb)
        {
            if (cmb == null) return false;
            if (!g_cmbBox.Exists((val) => val == cmb))
            {
                g_cmbBox.Add(cmb);
            }
            return true;
        }

        public static void FindComs_RS()
        {
            // Replaces only RS232 entries, so entries from other scans survive; e.g. port "COM3"
            // is listed as "COM: COM3" with ConnectString "COM3".
            g_coms = g_coms.FindAll((c) => c.comType != ComV1.eComTypes.RS232);
            string[] ports = SerialPort.GetPortNames();
            foreach (string p in ports)
            {
                ComConnectV1 com = new ComConnectV1();
                com.Name = "COM: " + p;
                com.ShortName = p;
                com.ConnectString = p;
                com.comType = ComV1.eComTypes.RS232;
                g_coms.Add(com);
            }
        }
        public static void FindComs_FTDI()
        {
            g_coms = g_coms.FindAll((c) => c.comType != ComV1.eComTypes.FTDI);
            FTDI ftdi = new FTDI();
            UInt32 deviceCount = 0;
            List<FTDI.FT_DEVICE_INFO_NODE> ftlist = new List<FTDI.FT_DEVICE_INFO_NODE>();
            // The array is sized from the device count, so GetDeviceList fills exactly that many
            // nodes.
            ftdi.GetNumberOfDevices(ref deviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[deviceCount];
            ftdi.GetDeviceList(ftdiDeviceList);
            foreach (var dev in ftdiDeviceList)
            {
                // Only devices whose description, after leading spaces are trimmed, starts with
                // one of four prefixes are listed; the untrimmed description is also the key
                // Com_FTDI.Open passes to OpenByDescription.
                if (dev.Description.TrimStart().StartsWith("muDMS") || 
                    dev.Description.TrimStart().StartsWith("bDMS")||
                    dev.Description.TrimStart().StartsWith("microDMS") ||
                    dev.Description.TrimStart().StartsWith("Welralor"))
                {
                    ComConnectV1 com = new ComConnectV1();
                    com.Name = "USB: " + dev.Description;
                    com.ShortName = dev.Description;
                    com.ConnectString = dev.Description;
                    com.comType = ComV1.eComTypes.FTDI;
                    g_coms.Add(com);
                }
            }
        }

        public static void RemoveCMSpairings()
        {
            // Removes stored pairings for every authenticated or remembered Bluetooth device whose
            // name contains "bDMS"; without a usable radio the client constructor throws and only
            // a message is shown.
            BluetoothClient btc;
            try
            {
                btc = new BluetoothClient();
            }catch
            {
                MessageBox.Show("Radio device not found");
                return;
            }

            var devices = btc.DiscoverDevices(255, true, true, false, false);

            foreach (var dev in devices)
            {
                if(dev.DeviceName.Contains("bDMS"))
                InTheHand.Net.Bluetooth.BluetoothSecurity.RemoveDevice(dev.DeviceAddress);
            }
        }
        public static void FindComs_BT(E_BTscan BTscan)
        {
            // Bluetooth entries are removed before the mode check, so a none scan leaves the list
            // with no Bluetooth entries.
            g_coms = g_coms.FindAll((c) => c.comType != ComV1.eComTypes.BT);
            if (BTscan == E_BTscan.none) return;
            try
            {
                BluetoothClient btc = new BluetoothClient();
                BluetoothDeviceInfo[] devices= null;
                // All and SavedOnly both ask for authenticated and remembered devices, All also
                // for unknown ones; InRange asks only for discoverable devices in range.
                switch (BTscan)
                {
                    case E_BTscan.All: devices = btc.DiscoverDevices(255, true, true, true, false); break;
                    case E_BTscan.SavedOnly: devices = btc.DiscoverDevices(255, true, true, false, false); break;
                    case E_BTscan.InRange: devices = btc.DiscoverDevices(255, false, false, false, true); break;
                }

                foreach (var dev in devices)
                {
                    ComConnectV1 com = new ComConnectV1();
                    com.ShortName = dev.DeviceName;
                    // ConnectString stays empty for Bluetooth; the device is carried in BTinfo
                    // instead, and only names containing "bDMS" are kept.
                    com.Name = " BT: " + com.ShortName;
                    com.comType = ComV1.eComTypes.BT;
                    com.BTinfo = dev;
                    com.BTpairX = false;

                    if (com.Name.Contains("bDMS")) g_coms.Add(com);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Finds all avalialble VISA ports.
        /// </summary>
        public static void FindComs_VISA()
        {
            // Lists VISA resources matching "USB?*"; if the VISA resource manager fails, the
            // exception is swallowed and no VISA entries are added.
            g_coms = g_coms.FindAll((c) => c.comType != ComV1.eComTypes.VISA);
            try
            {
                var rm = ResourceManager.GetLocalManager();
                string[] ports = rm.FindResources("USB?*");
                foreach (string p in ports)
                {
                    ComConnectV1 com = new ComConnectV1();
                    com.Name = "VISA: " + p;
                    com.ShortName = p;
                    com.ConnectString = p;
                    com.comType = ComV1.eComTypes.VISA;
                    g_coms.Add(com);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Sets the primary radio's mode (noChange only queries it) and returns the mode read back
        /// afterwards.
        /// </summary>
        public static E_BTmode BT_State(E_BTmode state)
        {
            switch (state)
            {
                case E_BTmode.OFF:
                    InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = InTheHand.Net.Bluetooth.RadioMode.PowerOff;
                    break;
                case E_BTmode.ON:
                    InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = InTheHand.Net.Bluetooth.RadioMode.Connectable;
                    break;
                case E_BTmode.Discover:
                    InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = InTheHand.Net.Bluetooth.RadioMode.Discoverable;
                    break;
                case E_BTmode.noChange:
                    break;
            }

            // Mapping the read-back mode rather than the request reports what the radio actually
            // accepted.
            switch (InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode)
            {
                case InTheHand.Net.Bluetooth.RadioMode.PowerOff: return E_BTmode.OFF;
                case InTheHand.Net.Bluetooth.RadioMode.Connectable: return E_BTmode.ON;
                case InTheHand.Net.Bluetooth.RadioMode.Discoverable: return E_BTmode.Discover;
            }
            // Any radio mode other than the three mapped ones is reported as OFF.
            return E_BTmode.OFF;
        }

        /// <summary>
        /// Find all com devices and sets eiter default or current sellection
        /// </summary>
        /// <param name="setDefaults"> If true sets combobox to defalt else leaves values as they are</param>
        public static void FindComs(E_BTscan BTscan, bool setDefaults, Action PostScan)
        {
            // Scans every connection type, not only Bluetooth.
            FindComs(BTscan, setDefaults, PostScan, false);
        }
         /// <summary>
         /// Find all com devices and sets eiter default or current sellection
         /// </summary>
         /// <param name="setDefaults"> If true sets combobox to defalt else leaves values as they are</param>
        public static void FindComs(E_BTscan BTscan, bool setDefaults, Action PostScan, bool BTonly)
        {

            IntPtr FTlibrary;
            ScanInProgress = true;
            // Loads the FTDI driver only to test that it exists and frees it at once, so the FTDI
            // scan is skipped on machines without the driver instead of failing inside it.
            FTlibrary = LoadLibrary("FTD2XX.DLL");
            if (FTlibrary == IntPtr.Zero) FTDIflag = false; else FTDIflag = true;
            FreeLibrary(FTlibrary);
            bool[] setSet = new bool[g_cmbBox.Count()];
            // Each combo box is emptied, locked and shows "Scanning..." while the scan runs; the
            // update goes through InvokeIfRequired because this can run on the scan thread.
            for (int i = 0; i < g_cmbBox.Count(); i++) g_cmbBox[i].InvokeIfRequired(() =>
              {
                  g_cmbBox[i].Items.Clear();
                  g_cmbBox[i].xReadOnly = true;
                  g_cmbBox[i].Text = "Scanning...";
              });

            // Clearing first makes the list hold only this run's results.
            g_coms.Clear();
            if (!BTonly)
            {
                FindComs_RS();
                if (FTDIflag) FindComs_FTDI();
                FindComs_VISA();
            }


            // Runs even when BTonly is false, so Bluetooth entries follow RS232, FTDI and VISA in
            // the list.
            FindComs_BT(BTscan);
            for (int i = 0; i < g_cmbBox.Count(); i++) g_cmbBox[i].InvokeIfRequired(() =>
              {
                  g_cmbBox[i].Text = "";
                  // Every box gets the same ComConnectV1 objects, and ToString makes each display
                  // its Name.
                  g_cmbBox[i].Items.AddRange(g_coms.ToArray());
              });

            // Only this branch sets xReadOnly back to false; with setDefaults false the boxes keep
            // the value set at scan start.
            if (setDefaults)
            {
                for (int i = 0; i < g_cmbBox.Count(); i++) g_cmbBox[i].InvokeIfRequired(() =>
                    {
                        // When the box has no INI key of its own, the key comes from its TagX()
                        // result.
                        var defKey = g_cmbBox[i].INIvalue;
                        if (defKey == INI.eINI.none) defKey = g_cmbBox[i].TagX().INIvalue;
                        string defStr = INI.ReadVal(defKey);
                        // The saved string must equal a displayed Name exactly; e.g. "COM: COM3"
                        // selects that entry, while a missing name gives -1 and leaves nothing
                        // selected.
                        g_cmbBox[i].SelectedIndex = g_cmbBox[i].FindStringExact(defStr);
                        g_cmbBox[i].xReadOnly = false;
                    });
            }

            // PostScan runs through the first registered box, so a non-null PostScan needs at
            // least one box in g_cmbBox.
            if (PostScan != null) g_cmbBox[0].InvokeIfRequired(() => PostScan());

            ScanInProgress = false;
        }

         /// <summary>
        /// Find all com devices and sets eiter default or current sellection
        /// </summary>
         /// <param name="BTscan">Bluetooth scan mode</param>
         /// <param name="setDefaults"> If true sets combobox to defalt else leaves values as they are</param>
         /// <param name="PostScan"> Action run after the scan is completed</param>
        public static void FindComsAsyc( E_BTscan BTscan, bool setDefaults, Action PostScan)
        {
            // Scans every connection type, not only Bluetooth.
            FindComsAsyc(BTscan, setDefaults, PostScan, false);
        }
        /// <summary>
        /// Find all com devices and sets eiter default or current sellection
        /// </summary>
        /// <param name="BTscan">Bluetooth scan mode</param>
        /// <param name="setDefaults"> If true sets combobox to defalt else leaves values as they are</param>
        /// <param name="PostScan"> Action run after the scan is completed</param>
        /// <param name="BTonly"> If true only Bluetooth devices are scanned</param>
        public static void FindComsAsyc(E_BTscan BTscan, bool setDefaults, Action PostScan, bool BTonly)
        {
            // Makes sure comScanT is not null before IsAlive is read.
            if (comScanT == null) comScanT = new Thread(() => FindComs(BTscan, setDefaults, PostScan,BTonly));
            if (comScanT.IsAlive)
            {
                // A scan already running is aborted and waited for, so two scans never fill g_coms
                // and the boxes at once.
                comScanT.Abort();
                comScanT.Join();
            }
            comScanT = new Thread(() => FindComs(BTscan, setDefaults, PostScan,BTonly));
            // A background thread does not keep the process alive if the application closes
            // mid-scan.
            comScanT.IsBackground = true;
            comScanT.Start();
        }


        /// <summary>
        /// The one scan thread FindComsAsyc manages.
        /// </summary>
        private static Thread comScanT;
    }


    /// <summary>
    /// Describes one connection: display Name, key for opening (ConnectString or BTinfo), type and
    /// speed; this is also the object stored as a combo box item.
    /// </summary>
    public class ComConnectV1
    {
        public string Name { get; set; } = "";
        public string ShortName { get; set; } = "";
        public ComV1.eComTypes comType { get; set; } = ComV1.eComTypes.RS232;
        public string ConnectString { get; set; } = "";
        /// <summary>
        /// Default speed; the ports also fall back to 19200 when BPS is below 300.
        /// </summary>
        public int BPS { get; set; } = 19200;
        public BluetoothDeviceInfo BTinfo { get; set; } = null;
        public bool BTpairX { get; set; } = false;
        public int BTopenRetry { get; set; } = 6;
        public ComboSync1 Cmb { get; set; } = null;

        public ComConnectV1(ComboSync1 cmb)
        {
            // Takes the settings of the box's selected item; with nothing selected the cast gives
            // null and Copy resets type and ConnectString.
            this.Copy((ComConnectV1)cmb.SelectedItem);
            Cmb = cmb;
        }
        public ComConnectV1()
        {
        }

        public ComConnectV1(ComConnectV1 comcon)
        {
            Copy(comcon);
        }

        /// <summary>
        /// Returns the port class for comType with these settings copied into its Connect, or null
        /// for a type it does not map.
        /// </summary>
        public ComV1 GetComSubClass()
        {
            ComV1 retcom=null;
            if (comType == ComV1.eComTypes.FTDI) retcom = new Com_FTDI();
            if (comType == ComV1.eComTypes.RS232) retcom = new Com_RS232();
            if (comType == ComV1.eComTypes.BT) retcom = new Com_BT();
            if (comType == ComV1.eComTypes.VISA) retcom = new Com_VISA();
          
            if (retcom == null) return null;
            retcom.Connect.Copy(this);
            return retcom;
        }

        public void Copy(ComConnectV1 c)
        {
            // A null source resets only ConnectString and comType to RS232; the other fields keep
            // their values.
            if (c != null)
            {
                this.BPS = c.BPS;
                this.ConnectString = c.ConnectString;
                this.Name = c.Name;
                this.ShortName = c.ShortName;
                this.comType = c.comType;
                this.BTinfo = c.BTinfo;
                this.BTpairX = c.BTpairX;
                this.Cmb = c.Cmb;
            }
            else
            {
                this.ConnectString = "";
                this.comType = ComV1.eComTypes.RS232;
            }
        }

        /// <summary>
        /// Combo boxes display this, and FindComs matches saved INI strings against it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Port interface used by every connection type; Open and Write return 0 on success and 1 on
    /// failure, and the line and expect helpers here rely only on BytesAtPort, ReadByte, Write and
    /// ClearRx.
    /// </summary>
    public abstract class ComV1
    {
     
        /// <summary>
        /// Default read timeout in milliseconds, used by Read(ref byte[]) and by Com_RS232 as its
        /// serial timeouts when opening.
        /// </summary>
        public int cTimeOut { get { return _cTimeOut; } set { if (_cTimeOut == value) return; _cTimeOut = value; } }
        public int cTimeOutW { get { return _cTimeOutW; } set { if (_cTimeOutW == value) return; _cTimeOutW = value; } }

        /// <summary>
        /// Settings of the current connection; Open copies its argument into this.
        /// </summary>
        public ComConnectV1 Connect = new ComConnectV1();

        public abstract int Open(ComConnectV1 connect);
        /// <summary>
        /// Reopens with the stored settings; Open(int) first overrides the speed.
        /// </summary>
        public int Open() { return Open(Connect); }
        public int Open(int BPS) { Connect.BPS = BPS; return Open(Connect); }
          public abstract void Close();
        public abstract bool IsOpen();
        public abstract int BytesAtPort();
        public abstract void ClearRx();
        public abstract int Write(string str);
        public abstract int Write(byte[] data);
        public abstract int WriteLn(string str);
        public abstract string Read(int count);
        public abstract bool Read(ref byte[] rdbuf, int timeout_ms);
        public bool Read(ref byte[] rdbuf) { return Read(ref rdbuf, cTimeOut); }
        public abstract string ReadLn();
        /// <summary>
        /// Reads to '\n' with no length limit.
        /// </summary>
        public string ReadLn(int timeout_ms) { return ReadLn('\n', timeout_ms, 0); }
        public string ReadLn(char eol, int timeout_ms) { return ReadLn(eol, timeout_ms, 0); }
        public abstract byte[] ReadByte(int count);

        /// <summary>
        /// Polls one byte at a time until eol arrives, timeout_ms passes or maxcnt characters are
        /// collected; maxcnt 0 means no limit, and the eol itself is dropped.
        /// </summary>
        public string ReadLn(char eol, int timeout_ms, int maxcnt)
        {
            if (maxcnt == 0) maxcnt = Int32.MaxValue;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            char c;
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeout_ms)
            {
                if (BytesAtPort() > 0)
                {
                    // Bytes map one-to-one to chars, so the text is treated as single-byte data.
                    c = (char)ReadByte();
                    if (eol == c) { break; }
                    else
                        sb.Append(c);
                    if (sb.Length == maxcnt) { break; }
                }
                else System.Threading.Tasks.Task.Delay(1).Wait();
            }
            // Trailing whitespace is trimmed, so "OK\r\n" read with eol '\n' gives "OK".
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Waits with no timeout until a byte is available, so callers here check BytesAtPort
        /// first.
        /// </summary>
        public byte ReadByte()
        {
            byte[] buf = new byte[1];
            while (BytesAtPort() == 0);
            buf = ReadByte(1);
            return buf[0];
        }

        /// <summary>
        /// Result of SendExpect: whether Expect was seen and the text received up to that point.
        /// </summary>
        public class SendExpectRtn
        {
            public bool OK;
            public string rtnString;

            public SendExpectRtn(bool ok, string rtnstring)
            {
                OK = ok;
                rtnString = rtnstring;
            }
            public SendExpectRtn(bool ok) : this(ok, "")
            {
            }
            public SendExpectRtn() : this(false, "")
            {
            }
        }
        public SendExpectRtn SendExpect(string Send, string Expect, int Timeout_ms)
          { return SendExpect(Send, Expect, Timeout_ms, "");}
        public SendExpectRtn SendExpect(string Send, string Expect, int Timeout_ms, string errStrMessage)
        {
            // Stale input is discarded only when something is being sent, so a reply cannot match
            // old data; an empty Send keeps the buffer for a pure wait.
            if (Send.Length > 0) ClearRx();
            // Any non-zero Write result, such as a closed port, fails at once.
            if (Write(Send) != 0) 
            {
                if (errStrMessage != "") MessageBox.Show(errStrMessage);
                return new SendExpectRtn(false); }
            // An empty Expect means sending alone counts as success.
            if (Expect.Length == 0) return new SendExpectRtn(true);
            if (IsOpen() == false) {
                if (errStrMessage != "") MessageBox.Show(errStrMessage);
                return new SendExpectRtn(false); }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < Timeout_ms)
            {
                if (BytesAtPort() > 0)
                {
                    sb.Append((char)ReadByte());
                    // Matches the end of everything received so far; e.g. with Expect "OK>" the
                    // reply "V1\r\nOK>" succeeds and the whole text is returned.
                    if (sb.ToString().EndsWith(Expect))
                    {
                        return new SendExpectRtn(true, sb.ToString());
                    }
                }
                else System.Threading.Tasks.Task.Delay(1).Wait();
            }
            // On timeout the partial text is still returned, and the message box appears only when
            // a message was given.
            if (errStrMessage != "") MessageBox.Show(errStrMessage);
            return new SendExpectRtn(false, sb.ToString());
        }

        private int _cTimeOut = 2000;
        private int _cTimeOutW = 1000;

        public override string ToString()
        {
            return Connect.Name;
        }

        protected ComV1()
        {
        }
        public enum eComTypes
        {
            RS232,
            FTDI,
            BT,
            VISA
        };
    }

   
    /// <summary>
    /// Port over a SerialPort opened by name from ConnectString.
    /// </summary>
    public class Com_RS232 : ComV1
    {
        SerialPort com;

        public override int Open(ComConnectV1 connect)
        {
            // An empty port name fails before any existing port is closed.
            if (connect.ConnectString == "")
            {
                System.Diagnostics.Debug.WriteLine("Open Error: invalid comConnect");
                return 1;
            }
            Close();
            Connect.Copy(connect);
            // Speeds below 300 fall back to 19200.
            if (Connect.BPS < 300) Connect.BPS = 19200;
            com = new SerialPort(Connect.ConnectString, Connect.BPS);
            com.NewLine = "\n";
            // Timeouts are taken from cTimeOut at open time, so a later cTimeOut change affects
            // only the next Open.
            com.ReadTimeout = cTimeOut;
            com.WriteTimeout = cTimeOut;

            try
            {
                if (com.IsOpen) com.Close();
                com.Open();
                return 0;
            }
            catch
            {
                return 1;
            }
        }

        public override void Close()
        {
            try
            {
                // Exceptions while closing are only logged.
                if (com != null) com.Close();
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("warning: com exception");
            }
        }

        public override int BytesAtPort()
        {
            // Before Open, or when the port throws, this reports 0 bytes instead of throwing.
            try
            {
                return com.BytesToRead;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("warning: com exception");
                return 0;
            }
        }

        public override void ClearRx()
        {
            while(BytesAtPort()>0) ReadByte();
        }

        public override bool IsOpen()
        {
            if (com == null) return false;
            return com.IsOpen;
        }

        public override int WriteLn(string str)
        {
            return Write(str + "\n");
        }
        public override int Write(byte[] data)
        {
            // A closed port fails with 1 without trying to write.
            if (!IsOpen()) return 1;
            try
            {
                com.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                System.Threading.Tasks.Task.Delay(1).Wait();
                return 1;
            }
            return 0;
        }

        public override int Write(string str)
        {
            // Non-ASCII characters are replaced by the ASCII encoder before sending.
            return Write(System.Text.Encoding.ASCII.GetBytes(str));
        }

        public override byte[] ReadByte(int count)
        {
            byte[] rdbuf = new byte[count];
            // The buffer is shrunk to the count actually read, which can be fewer than requested.
            Array.Resize(ref rdbuf, com.Read(rdbuf, 0, count));
            return rdbuf;
        }

        public override string ReadLn()
        {
            try
            {
                // NewLine is "\n", so the line excludes '\n' but keeps a '\r'; null is returned on
                // timeout or any other failure.
                return com.ReadLine();
            }
            catch
            {
                return null;
            }
        }

        public override string Read(int count)
        {
            byte[] rdbuf = new byte[count];
            int n;
            // A read timeout yields an empty string rather than an exception.
            try { n = com.Read(rdbuf, 0, count); } catch (TimeoutException) { n = 0; }
            return System.Text.Encoding.Default.GetString(rdbuf, 0, n);
        }

        /// <summary>
        /// Fills the whole buffer within timeout_ms, one byte at a time; true only when every byte
        /// arrived, and any bytes read before a timeout stay in the buffer.
        /// </summary>
        public override bool Read(ref byte[] rdbuf, int timeout_ms)
        {
            int ndx = 0;
            System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < timeout_ms && ndx < rdbuf.Length)
            {
                if (BytesAtPort() > 0)
                    rdbuf[ndx++] = ReadByte();
                else
                    System.Threading.Tasks.Task.Delay(1).Wait();
            }
            if (stopwatch.ElapsedMilliseconds > timeout_ms)
            {
                var elapsed_ms = stopwatch.ElapsedMilliseconds;
                System.Threading.Tasks.Task.Delay(1).Wait();
                System.Diagnostics.Debug.WriteLine("Read timeout");
            }
            if (ndx == rdbuf.Length) return true;
            return false;
        }
    }

    /// <summary>
    /// Port over the FTD2XX driver, opened by device description.
    /// </summary>
    public class Com_FTDI : ComV1
    {
        FTDI ftdi = new FTDI();

        FTDI.FT_STATUS ftstatus;

        public override int Open(ComConnectV1 connect)
        {
            Connect.Copy(connect);
            // Speeds for these names override BPS, so the below-300 fallback applies only to other
            // names; e.g. "USB: microDMS" gets 1000000.
            if (Connect.Name.Contains("muDMS")) Connect.BPS = 250000;
            if (Connect.Name.Contains("micro")) Connect.BPS = 1000000;
            if (Connect.BPS < 300)
            {
                Connect.BPS = 19200;
            }

            try
            {
                if (ftdi.IsOpen) ftdi.Close();
                // ConnectString holds the description found by FindComs_FTDI; any status other
                // than FT_OK gives 1.
                ftstatus = ftdi.OpenByDescription(Connect.ConnectString);
                if (ftstatus != FTDI.FT_STATUS.FT_OK) return 1;
                ftdi.SetBaudRate((uint)Connect.BPS);
                // 2000 ms read and write timeouts, 8 data bits with no flow control, and DTR and
                // RTS raised.
                ftdi.SetTimeouts(2000, 2000);
                ftdi.SetDataCharacteristics(8, 0, 0);
                ftdi.SetFlowControl(0, 0x00, 0x00);
                ftdi.SetDTR(true);
                ftdi.SetRTS(true);

                return 0;
            }
            catch
            {
                return 1;
            }
        }

        public override void Close()
        {
            ftdi.Close();
        }

        public override int BytesAtPort()
        {
            UInt32 numBytesAvailable = 0;
            // The driver status is not checked here, so a failed query reports 0.
            ftdi.GetRxBytesAvailable(ref numBytesAvailable);
            return (int)numBytesAvailable;
        }

        public override void ClearRx()
        {
            // Purge flag 1 clears the driver's receive buffer.
            ftstatus = ftdi.Purge(1);
        }

        public override bool IsOpen()
        {
            if (ftdi == null) return false;
            return ftdi.IsOpen;
        }

        public override int WriteLn(string str)
        {
            return Write(str + "\n");
        }
        public override int Write(byte[] data)
        {
            if (!IsOpen()) return 1;
            uint numBytesWritten = 0;
            ftstatus = ftdi.Write(data, data.Length, ref numBytesWritten);
            if (ftstatus != FTDI.FT_STATUS.FT_OK)
            {
                System.Diagnostics.Debug.WriteLine("FTDI write ftstatus error");
                System.Threading.Tasks.Task.Delay(1).Wait();
                return 1;
            }
            else
            {
                // A write counts as successful only when every byte was accepted.
                if (numBytesWritten < data.Length)
                {
                    System.Diagnostics.Debug.WriteLine("FTDI partial write");
                    return 1;
                }
            }
            return 0;
        }

        public override int Write(string str)
        {
            return Write(System.Text.Encoding.ASCII.GetBytes(str));
        }

        public override byte[] ReadByte(int count)
        {
            byte[] rdbuf = new byte[count];
            uint numBytesRead = 0;

            ftstatus = ftdi.Read(rdbuf, (uint)count, ref numBytesRead);
            // The buffer is shrunk to the count actually read.
            Array.Resize(ref rdbuf, (int)numBytesRead);
            return rdbuf;
        }

        public override string ReadLn()
        {

            List<Byte> s = new List<byte>();
            byte[] rdbuf = new byte[1];
            uint numBytesRead = 0;

            ftstatus = ftdi.Read(rdbuf, 1, ref numBytesRead);

            // Reads single bytes until 0x0A or until a read returns nothing within the driver
            // timeout; the 0x0A is not included.
            while (rdbuf[0] != 0xa && numBytesRead == 1)
            {
                s.Add(rdbuf[0]);
                ftstatus = ftdi.Read(rdbuf, 1, ref numBytesRead);
            }

            return System.Text.Encoding.ASCII.GetString(s.ToArray());
        }

        public override string Read(int count)
        {
            byte[] rdbuf = new byte[count];
            uint numBytesRead = 0;

            ftstatus = ftdi.Read(rdbuf, (uint)count, ref numBytesRead);

            // Only the bytes actually read are decoded, so a timeout gives a shorter or empty
            // string.
            return System.Text.Encoding.ASCII.GetString(rdbuf, 0, (int)numBytesRead);
        }

        public override bool Read(ref byte[] rdbuf, int timeout_ms)
        {
            if (!IsOpen()) return false;
            int ndx = 0;
            System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
            // Unlike the RS232 version this loop also accepts a byte when exactly timeout_ms has
            // passed, and a closed port returns false at once.
            while (stopwatch.ElapsedMilliseconds <= timeout_ms && ndx < rdbuf.Length)
            {
                if (BytesAtPort() > 0)
                    rdbuf[ndx++] = ReadByte();
                else
                    System.Threading.Tasks.Task.Delay(1).Wait();
            }
            if (ndx == rdbuf.Length) return true;
            return false;
        }
    }


}
