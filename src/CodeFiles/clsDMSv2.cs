using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Data;


namespace SelleLin
{
  /// <summary>
  /// Create DMS object and connect to DMS using either FTDI, RS232, Bluetooth, or Nat-Inst Visa
  /// </summary>
  public class clsDMSv2
  {

    #region DMSstate
    /// <summary>
    /// state of DMS -keep track of DMS activity
    /// </summary>
    
    private E_DMSstate _dmsState = E_DMSstate.off;
    /// <summary>
    /// operating state of the DMS (active packet correspondence)
    /// </summary>
    /// <returns>current state</returns>
    public E_DMSstate DMSstate
    {
      get
      {
        return _dmsState;
      }
      set
      {
        // Setting the same state again is ignored.
        if (_dmsState == value) return;
        _dmsState = value;
      }
    }

    #endregion DMSstate

    /// <summary>
    /// allow Status flags to travel with this object
    /// </summary>
    public int Status { get; set; } = 0;


    public clsDMSv2.clsCalNew CalNew = new clsDMSv2.clsCalNew();
    /// <summary>
    /// calibration tables in this DMS. First cal is included, but not used. 
    /// </summary>
    /// <returns>array of calibrations indexed by Rd.CalSlot</returns>
    public CalTable[] CalTables;

    /// <summary>
    /// Connection port for this DMS (ComSubclass)
    /// </summary>
    /// <returns>ComV1 port</returns>
    public ComV1 Com { get; set; }
    /// <summary>
    /// DMS supports 2 different packet formats
    /// </summary>
    public bool CLImode = false;
    public bool StreamMode = false;
    public int UIch = 0; //UI channel
    clsErrorLog ErrLog { get; set; }
    public int CMSrow=1;
    
    public ComConnectV1 ComDev { get; set; }

    //communication between UI thread and DMS threads
    private DMSrw Wr;
    /// <summary>
    /// Counter of the pending write held in Wr; -1 means nothing is pending. A write is sent only
    /// when this is greater than ConfigCnt.
    /// </summary>
    public int WrConfigCnt;//WrParam.ConfigCnt
    /// <summary>
    /// Guards Rd, Wr, ConfigCnt and WrConfigCnt, which are shared between the UI thread and the
    /// sync thread.
    /// </summary>
    private object ConfigUpdateObj = new object();
    /// <summary>
    /// Counter of the settings last read from or written to the sensor. A value of -1 means the
    /// configuration must be read again before any write.
    /// </summary>
    public int ConfigCnt;//RdParam.ConfigCnt

    public DMSrw Rd;
    public DMSro Ro;

    /// <summary>
    /// enable or disable this channel. data acquisition is paused if false.
    /// </summary>
    /// <returns></returns>
    public bool ChEnabled { get; set; }
    public bool CMSsyncOn;
    public bool DMSsyncOn;
    public bool calsInitialized;

    public Target target;

    public clsUOM.DistUOM nearTarePos;
    public clsUOM.DistUOM farTarePos;

    public ConcurrentQueue<Target> queTarget = new ConcurrentQueue<Target>();
    public ConcurrentQueue<Target> queTargetLog = new ConcurrentQueue<Target>();
    public ConcurrentQueue<Target> queTargetHistory = new ConcurrentQueue<Target>();
    public int queTargetMaxCnt = 4092;
    public void queTargetMaxTrim()
    {
      queTarget.ExQueMax(queTargetMaxCnt);
      queTargetLog.ExQueMax(queTargetMaxCnt);
      queTargetHistory.ExQueMax(queTargetMaxCnt);
    }
    private byte[] packetPrefix;
    private int streamCnt = 0;
    public bool DMSsyncStatus;

    public clsCMSdata CMSread()
    {
      if (!Com.IsOpen())
      {
        System.Diagnostics.Debug.WriteLine("CMSread called on closed port");
        return null;
      }

      // The reply is five whitespace-separated numbers: charge, voltage, GX, GY, GZ. A field that
      // does not parse becomes -1.
      int stat = Com.WriteLn("/Pbtb");
      if (stat != 0)
      {
        System.Diagnostics.Debug.WriteLine("CMSread Com.Write failed");
        return null;
      }
      string reply = Com.ReadLn();
      if (reply == null)
      {
        System.Diagnostics.Debug.WriteLine("CMS Com.ReadLn failed");
        return null;
      }
      reply = reply.Trim();
      if (reply == "")
      {
        System.Diagnostics.Debug.WriteLine("CMSread returned blank line");
        return null;
      }
      string[] strA = reply.Split('\t',' ');
      if (strA.Count() != 5)
      {
        System.Diagnostics.Debug.WriteLine("ReadBT returned wrong # of vals:" + strA.Count().ToString());
        return null;
      }

      clsCMSdata BTa = new clsCMSdata();
      if (!float.TryParse(strA[0], out BTa.batChrg)) BTa.batChrg = -1f;
      if (!float.TryParse(strA[1], out BTa.batVolt)) BTa.batVolt = -1f;
      if (!float.TryParse(strA[2], out BTa.GX)) BTa.GX = -1f;
      if (!float.TryParse(strA[3], out BTa.GY)) BTa.GY = -1f;
      if (!float.TryParse(strA[4], out BTa.GZ)) BTa.GZ = -1f;


      double t1, t2;
      // Tilt angles in degrees, folded into 0-360. Example: GZ 1 and GY -1 give 135; GZ -1 and GY
      // 1 give -45, stored as 315.
      t1 = Math.Atan2(BTa.GZ, BTa.GY);
      BTa.AngleL = (float)(t1 / Math.PI * 180);
      if (BTa.AngleL < 0) BTa.AngleL = 360 + BTa.AngleL;
      t2 = Math.Atan2(BTa.GZ, BTa.GX);
      BTa.AngleS = (float)(t2 / Math.PI * 180);
      if (BTa.AngleS < 0) BTa.AngleS = 360 + BTa.AngleS;
      BTa.row = CMSrow;
      return BTa;
    }


    #region Common

    /// <summary>
    /// Creates DMS object. For connecting to DMS, use comdev. For other devices that conform to the serial packet
    /// protocol, serial can be any 15 bit value. Intended to permit use mixed sensors that share a single
    /// serial line.
    /// </summary>
    /// <param name="comdev"></param>
    /// <param name="UIchannel"></param>
    /// <param name="errlog"></param>
    public clsDMSv2(ComConnectV1 comdev, int UIchannel, clsErrorLog errlog)
      : this(comdev, UIchannel, 0, errlog)
    {
    }
    /// <summary>
    /// Creates DMS object. For connecting to DMS, use comdev. For other devices that conform to the PLIP packet
    /// protocol, serial can be any 15 bit value. Intended to permit use mixed sensors that share a single
    /// serial line.
    /// </summary>
    /// <param name="comdev"></param>
    /// <param name="UIchannel"></param>
    /// <param name="serial"></param>
    /// <param name="errLog"></param>
    public clsDMSv2(ComConnectV1 comdev, int UIchannel, uint serial, clsErrorLog errLog)
    {

      this.ErrLog = errLog;
      ComDev = new ComConnectV1();
      ComDev.Copy(comdev);
      Com = ComDev.GetComSubClass();

      // Slot 0 plus slots 1-24, the range that GetCal and the packet slot count allow.
      this.CalTables = new CalTable[25];
      Wr = new DMSrw();
      WrConfigCnt = -1;

      Rd = new DMSrw();
      Ro = new DMSro();
      this.target = new Target();

      DMSsyncOn = true;
      // The CMS is polled by default only on Bluetooth connections.
      if (comdev.comType == ComV1.eComTypes.BT) CMSsyncOn = true; else CMSsyncOn = false;

      ConfigCnt = -1;
      Debug.WriteLine("clsDMS constructor");
      calsInitialized = false;
      SetSerialPrefix(serial);
      UIch = UIchannel;
      ChEnabled = true;
      DMSsyncStatus = true;


    }
    /// <summary>
    ///  BT requires button push prior to packet. skip. BT has no prefix.
    /// </summary>
    /// <param name="serial"></param>
    public void SetSerialPrefix(uint serial)
    {


      packetPrefix = new byte[4];

      if (serial < 0)
      {
        System.Windows.Forms.MessageBox.Show("serial out of range (cannot be negative)");
        serial = 0;
      }
      // An out-of-range serial shows a message and falls back to 0 instead of failing.
      if (serial > 0x7fff)//--32767
      {
        System.Windows.Forms.MessageBox.Show("serial cannot be greater than 32767");
        serial = 0;
      }
      // The 15-bit serial is spread over three bytes. Each byte keeps 11 in its top two bits (192
      // + a 6-bit field): bits 14-9 go in the first, bits 8-3 in the second, and bits 2-0 shifted
      // into bits 5-3 of the third. Example: serial 1000 gives 193, 253, 192.
      packetPrefix[0] = (byte)(192 + ((serial >> 9) & 0x3f));
      packetPrefix[1] = (byte)(192 + ((serial >> 3) & 0x3f));
      packetPrefix[2] = (byte)(192 + ((serial & 7) << 3));
      // Placeholder only; GetPacket overwrites this byte with 128 + command on every send.
      packetPrefix[3] = 0x80;

    }
    /// <summary>
    /// PLIP CLI mode commands use ascii by default while packet uses 8 bit binary
    /// either mode can be used independently. CLI mode is required to upgrade any
    /// subsequent changes in the protocol (eg adding new parameters).
    /// This function can be removed when packet format isn't used.
    /// </summary>
    /// <param name="packet"></param>
    /// <param name="start"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    byte[] PacketSubset(byte[] packet, int start, int length)
    {
      byte[] subPacket = new byte[length];
      
      if (packet == null) return null;
      if (packet.Length < length) return null;
      Array.Copy(packet, start, subPacket, 0, length);
      return subPacket;
    }
    /// <summary>
    /// packets use reversed byte ordering
    /// This function can be removed when packet format isn't used.
    /// </summary>
    /// <param name="packet"></param>
    /// <param name="start"></param>
    /// <returns></returns>
    float PacketSingle(byte[] packet, int start)
    {
      // Four big-endian bytes of an IEEE single. NaN is returned when fewer than 4 bytes remain
      // from start.
      byte[] subPacket = new byte[4];
      if (packet == null) return float.NaN;
      if (packet.Length - start < 4) return float.NaN;
      Array.Copy(packet, start, subPacket, 0, 4);
      return BitConverter.ToSingle(subPacket.Reverse().ToArray(), 0);

    }
    /// <summary>
    /// packets use reversed byte ordering
    /// This function can be removed when packet format isn't used.
    /// </summary>
    /// <param name="packet"></param>
    /// <param name="start"></param>
    /// <returns></returns>
    ushort PacketUint16(byte[] packet, int start)
    {
      // Packet integers are big-endian, so the bytes are reversed for BitConverter on a
      // little-endian host; 01 02 gives 258. Null or too-short input returns 0, which looks the
      // same as a real zero.
      byte[] subPacket = new byte[2];
      if (packet == null) return 0;
      if ((packet.Length - start) < 2) return 0;
      Array.Copy(packet, start, subPacket, 0, 2);
      return BitConverter.ToUInt16(subPacket.Reverse().ToArray(), 0);
    }
    /// <summary>
    /// packets use reversed byte ordering
    /// This function can be removed when packet format isn't used.
    /// </summary>
    /// <param name="packet"></param>
    /// <param name="start"></param>
    /// <returns></returns>
    uint PacketUint24(byte[] packet, int start)
    {
      // Three big-endian bytes are placed behind a zero high byte, so 01 02 03 gives 66051.
      byte[] subPacket = new byte[4];
      if (packet == null) return 0;
      if ((packet.Length - start) < 3) return 0;
      subPacket[0] = 0;
      Array.Copy(packet, start, subPacket, 1, 3);
      return BitConverter.ToUInt32(subPacket.Reverse().ToArray(), 0);
    }
    /// <summary>
    /// prevents noise on port from misalign protocol
    /// </summary>
    /// <param name="packet1">header</param>
    /// <param name="packet2">may be null</param>
    /// <returns></returns>
    ushort ChkSum(byte[] packet1, byte[] packet2)
    {
      // ushort arithmetic wraps, so the sum is taken modulo 65536 to match the 2-byte checksum
      // field. packet2 may be null.
      ushort total = 0;
      foreach (byte packet1A in packet1)
        total += packet1A;
      if (packet2 != null)
      {
        foreach (byte packet2A in packet2)
          total += packet2A;
      }
      return total;
    }
    /// <summary>
    /// network errors happen on occasion.  issue command and expect response.  False with lots of
    /// debug statements when network is ill.
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="strCliA"></param>
    /// <returns></returns>
    public bool writeCLI(string cmd, out string[] strCliA)
    {
      strCliA = null;
      int stat;
      // Two attempts are made; a failed write or an unparsable reply uses one up.
      const int cCliRetryMax = 2;
      // The reply must echo the command name without the leading slash and arguments. Example:
      // "/setConfig bps 57600" expects "setConfig" as the first token.
      string cmdName = cmd;
      if (cmdName.Contains(" "))
        cmdName = cmdName.Split(' ')[0];
      if (cmdName.StartsWith("/"))
        cmdName = cmdName.Substring(1);
      for (int i = 0; i < cCliRetryMax; i++)
      {
        // An empty command only reads the next line and accepts any parsable reply, as used in
        // stream mode.
        if (cmd != "")
        {
          stat = Com.WriteLn(cmd);
          if (stat != 0)
            continue;
          Task.Delay(1).Wait();
        }
        string reply = Com.ReadLn();
        
        if (!Util.SplitStr(reply, out strCliA))
          continue;

        if (cmd == "")
          return true;

        if (strCliA[0] == cmdName)
          return true;
        // "/idn?" is answered with "idn".
        if ((strCliA[0] == "idn") && (cmdName == "idn?"))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// RS232 2000versions have problem--lock by getting serial number before bpschange
    /// </summary>
    /// <param name="newBPS"></param>
    /// <returns></returns>
    public int BPSchange(int newBPS)
    {
      // Returns 0 and changes nothing for rates below 19200, above 1000000 or equal to the current
      // rate. Negative values are errors.
      if (newBPS < 19200) return 0;
      if (newBPS > 1000000) return 0;
      if (newBPS == Com.Connect.BPS) return 0;
      if (CLImode)
      {
        if (!writeCLI("/setConfig bps " + newBPS.ToString(), out string[] strCliA))
        {
          return -1;
        }
        // The echo must be "setConfig bps <rate>": -2 for any other shape, -3 if the rate does not
        // parse.
        if (strCliA.Length < 3) return -2;
        if (strCliA[1] != "bps") return -2;
        if (!int.TryParse(strCliA[2], out int sensorBPS)) return -3;
        // After 100 ms the input is cleared and the port reopened at the requested rate. The rate
        // the sensor reported is returned.
        Task.Delay(100).Wait();
        Com.ClearRx();
        Com.Open(newBPS);
        return (sensorBPS);
      }
      else
      {//packet - requires fast response--
        // Packet mode sends a one-byte code for the rate, twice with 500 ms between, and reads no
        // reply. A rate with no code returns -1.
        byte[] packet = new byte[1];
        if (newBPS == 9600) packet[0] = 131;
        if (newBPS == 19200) packet[0] = 132;
        if (newBPS == 38400) packet[0] = 135;
        if (newBPS == 57600) packet[0] = 133;
        if (newBPS == 115200) packet[0] = 134;

        if (packet[0] == 0) return -1;
        Com.Write(packet);
        Task.Delay(500).Wait();
        Com.Write(packet);
        Task.Delay(100).Wait();
        Com.ClearRx();
        Com.Open(newBPS);
        return (newBPS);
      }
    }

    /// <summary>
    /// reset and identify sensor
    /// </summary>
    /// <returns></returns>
    public bool DMSreset()
    {
      return (DMSreset(false));
    }
    /// <summary>
    /// reset and identify sensor
    /// </summary>
    /// <param name="autoCLIdetect">true to detect CLI or packet mode before reset</param>
    /// <returns></returns>
    public bool DMSreset(bool autoCLIdetect)
    {
      if (!ChEnabled) return true; //don't reset if disabled
      int stat = 0;
      Com.ClearRx();

      // Up to two CMS reads with 1 s pauses. Only the second failure is logged, and the result
      // does not affect the return value.
      if (CMSsyncOn)
      {
        for (int i = 0; i < 2; i++)
        {
          if (CMSread() == null)
          {
            Debug.WriteLine("Warning: CMSread retry");
            if (i > 0) ErrLog.Add("CMS read failed:" + i.ToString());
            Task.Delay(1000).Wait();
          }
          else
          {
            break;
          }
        }
      }
      if (!DMSsyncOn) return true;
      if (autoCLIdetect)
      {
        if (!DetectCLImode())
        {
          System.Windows.Forms.MessageBox.Show("Cannot detect sensor (E2)");
          return false;
        }
      }
      byte[] packet;
      if (CLImode)
      {
        Com.Write("M");
        if (writeCLI("/idn?",out string[] strA))
          return true;
        ErrLog.Add("DMS reset /idn? failed -retry");
        // The sensor may be streaming, so /stop is sent and "stop" is awaited for up to 1 s before
        // the second /idn?.
        Com.Write("M");
        Com.WriteLn("/stop");
        Com.SendExpect("", "stop\n", 1000);
        Com.ClearRx();
        if (writeCLI("/idn?", out strA))
          return true;
        
        ErrLog.Add("DMS reset /idn? failed");

        return false;
      }
      else
      {
        // Packet reset sends a fixed byte sequence followed by GetStatus, whose reply must be at
        // least 4 bytes. One retry is made.
        stat = Com.Write(new byte[] { 0x0a, 0x0a, 0x81, 0x81, 0x00, 0x00 });
        if (stat != 0)
        {
          Debug.WriteLine("DMS reset Com.Write failed");
          ErrLog.Add("DMS reset Com.Write failed");
          return false;
        }
        packet = GetPacket(E_PacketCmd.GetStatus);
        if ((packet == null) || (packet.Length < 4))
        {
          stat = Com.Write(new byte[] { 0x0a, 0x0a, 0x81, 0x81, 0x00, 0x00 });
          if (stat != 0)
          {
            ErrLog.Add("DMS reset Com.Write failed v2");
            return false;
          }
          packet = GetPacket(E_PacketCmd.GetStatus);
          if ((packet == null) || (packet.Length < 4))
          {
            // Failures during mode detection are expected and are not logged.
            if (DMSstate != E_DMSstate.CLIdetect) ErrLog.Add("DMS reset packet failed");
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// loads CLIMode
    /// </summary>
    /// <returns></returns>
    public bool DetectCLImode()
    {
      // FTDI devices whose name contains "micro" are taken as CLI, and Bluetooth as packet,
      // without probing.
      if (Com.Connect.comType == ComV1.eComTypes.FTDI)
      {
        if (Com.Connect.Name.Contains("micro"))
        {
          CLImode = true;
          return true;
        }
      }
      if (Com.Connect.comType == ComV1.eComTypes.BT)
      {
        CLImode = false;
        return true;
      }

      E_DMSstate PriorDMSstate = DMSstate;
      // Probing sets the state to CLIdetect so DMSreset does not log the expected failure, then
      // restores the prior state.
      DMSstate = E_DMSstate.CLIdetect;
      bool ret = DetectCLImode2();
      DMSstate = PriorDMSstate;
      return (ret);
    }
    public bool DetectCLImode2()
    {
      // Packet mode is tried first. If both modes fail, CLImode is left true.
      CLImode = false;
      if (DMSreset()) return true; //packet reset successful
      CLImode = true;
      if (DMSreset()) return true; //CLI reset successful
      return false;
    }
    public bool DMSstreamExit()
    {
      Debug.WriteLine("clsDMS stream exit");
      // Stream mode is cleared even for disabled or unsynchronized channels, which then return
      // true at once.
      DMSstate = E_DMSstate.streamStop;
      StreamMode = false;
      if (!ChEnabled) return true; //skip disabled channels
      if (!DMSsyncOn) return true;

      if (CLImode)
      {
        Com.ClearRx();
        Com.WriteLn("/stop");
        // One /stop with a 1 s wait for "stop", then one more attempt through writeCLI.
        if (Com.SendExpect("", "stop\n", 1000).OK)
          return true;
        Debug.WriteLine("stream stop attempt 2");
        if (writeCLI("/stop", out string[] strCliA))
          return true;
        
        ErrLog.Add("DMS stream /stop failed");
        return false;
      }
      else
      {
        // In packet mode, three spaces are written and input is drained until the port stays empty
        // for 20 ms. Reset is then tried twice.
        Com.Write("   ");
        Task.Delay(250).Wait();
        while (Com.BytesAtPort() > 0)
        {
          Com.ClearRx();
          Task.Delay(20).Wait();
        }
        if (DMSreset()) return true;
        if (DMSreset()) return true; //BT updt 3.0.3 attempt number 2
        return false;
      }
    }
    /// <summary>
    /// select correct cal table and use it to convert signal to distance
    /// using linear interpolation
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool GetDistance(Target t)
    {
      // Slot 0 is never used for conversion.
      if (Rd.calSelect == 0)  return false; 
      if (CalTables[Rd.calSelect] == null) return false; 
      return (GetDistance(ref t, CalTables[Rd.calSelect]));
    }
    public bool GetDistance(CalTable cal)
    {
      return (GetDistance(ref target, cal));
    }
    public bool GetDistance(ref Target t, CalTable cal)
    {
      CalPnt[] cp = cal.Pnts;
      // All outputs are reset first, so an early false return leaves them reset and snrp at 0.
      t.near.Set();
      t.nearTare.Set();
      t.far.Set();
      t.farTare.Set();
      t.snrp = 0;
      if (double.IsNaN(t.signal))
        return false;
      if (t.signal <= 0)
        return false;
      int i;
      // Reverse-calibration tables use the raw signal, which rises with distance. A signal below
      // the table minimum, or more than 1% above the last point, is rejected.
      if (Ro.RC)
      {//reverse calibration
        if (cp == null)
        {
          return false; // Pnts object dimension has not been correctly loaded
        }
        if (cp.Length < 3) return false;

        double sig = t.signal;
        if (sig < cp.Min(pnt => pnt.signal))
        {
          return false;
        }
        if (sig > cp.Last().signal*1.01)
        {
          return false;
        }
        // Searches down from the second-to-last point for the first point at or below the signal,
        // then interpolates linearly to the next one. Example: points (100 µm, 2.0) and (200 µm,
        // 4.0) with signal 3.0 give 150 µm.
        for (i = cp.Length - 2; i >= 0; i--)
          if (cp[i].signal <= sig)
            break;
        t.near.UOM = clsUOM.E_UOM.micron; //always stored in micron
        t.near.Distance = cp[i].Distance.ToDbl() + ((sig - cp[i].signal) * (cp[i + 1].Distance - cp[i].Distance).ToDbl() / (cp[i + 1].signal - cp[i].signal));
        double cpsnra = cp[i].snr + (sig - cp[i].signal) * ((double)cp[i + 1].snr - (double)cp[i].snr) / (cp[i + 1].signal - cp[i].signal);
        // snrp is the measured snr as a percentage of the table's snr, interpolated at the same
        // signal, then scaled by calGain/gain. Example: table snr 200 and measured 150 give 75;
        // calGain 100 with gain 50 turns that into 150.
        double snrp = ((double)t.snr) * 100 / cpsnra;
        t.snrp = snrp * (double)cal.calGain / (double)Rd.gain;
        t.far.Set();
      }
      else
      {
        // Other tables use the signal as a fraction of Rd.peakSignal. Example: signal 1.5 with
        // peak 2.0 gives 0.75 and snrp 75. The table rises on the near side and falls on the far
        // side, so one ratio can yield both a near and a far distance.
        double sigRatio = t.signal / Rd.peakSignal;
        t.snrp = sigRatio * 100;
        if (cp == null)
        {
          return false; // Pnts object dimension has not been correctly loaded
        }
        if (cp.Length < 4)
        {
          return false; //table too small--ask for recalibration
        }

        double highestSignal = cp.Max(pnt => pnt.signal);
        if (sigRatio > highestSignal)
        {
          return false;
        }
        // The far solution is computed only when the ratio is above 99% of the last point's
        // signal. Its search runs down from the second-to-last point.
        if (sigRatio > cp.Last().signal * 0.99)
        {
          //far distance operation
          for (i = cp.Length - 2; i >= 1; i--)
            if (cp[i].signal >= sigRatio)
              break;
          if (cp[i].signal > cp[i + 1].signal) t.far.UOM = clsUOM.E_UOM.micron; //always stored in micron
          t.far.Distance = cp[i].Distance.ToDbl() + ((sigRatio - cp[i].signal) * (cp[i + 1].Distance - cp[i].Distance).ToDbl() / (cp[i + 1].signal - cp[i].signal));
        }
        // The near solution needs a ratio at least equal to the first point's signal. The search
        // stops at the first point at or above the ratio, then steps back one to get the segment
        // below it.
        if (sigRatio >= cp.First().signal)
        {
          //near distance operation
          for (i = 0; i <= cp.Length - 2; i++)
            if (cp[i].signal >= sigRatio)
              break;
          if (i > 0) i--;
          if (cp[i].signal < cp[i + 1].signal) t.near.UOM = clsUOM.E_UOM.micron; //always stored in micron
          t.near.Distance = cp[i].Distance.ToDbl() + ((sigRatio - cp[i].signal) * (cp[i + 1].Distance - cp[i].Distance).ToDbl() / (cp[i + 1].signal - cp[i].signal));
        }
      }
      // Results that are negative, above 999999 or NaN are stored as 0, so 0 stands for "no valid
      // distance".
      if (t.near < 0) t.near.Distance = 0;
      if (t.near > 999999) t.near.Distance = 0;
      if (double.IsNaN(t.near.Distance)) t.near.Distance = 0;

      if (t.far < 0) t.far.Distance = 0;
      if (t.far > 999999) t.far.Distance = 0;
      if (double.IsNaN(t.far.Distance)) t.far.Distance = 0;
      
      //tare
      t.nearTare = t.near - nearTarePos;
      // Tares are the distances minus the stored tare positions. They are computed even when a
      // distance was forced to 0.
      t.farTare = t.far - farTarePos;
      return true;
    }
    /// <summary>
    /// called ~1Hz to update sensor measurement
    /// </summary>
    /// <returns></returns>
    public bool GetTargetCLI()
    {
      DMSstate = E_DMSstate.getTarget;
      target = new Target(target) { timeStamp = DateTime.Now }; //a copy: the queued sample keeps its read time
      Target t = new Target(target);
      if (DMSsyncOn)
      {
        string[] strCliA;
        if (StreamMode)
        { 
          // While streaming nothing is sent; the next pushed line is read.
          if (!writeCLI("", out strCliA)) return false;
        }
        else
        {
          if (!writeCLI("/T", out strCliA)) return false;
        }
        // With bit 0 set, the reply is name/value pairs. j advances once in the switch and once in
        // the loop. Unknown names are skipped.
        if ((Rd.Tformat & 0x0001) != 0)
        {
          for (ushort j = 1; j < strCliA.Length; j++)
          {
            switch (strCliA[j++])
            {
              case "signal":
                if (!double.TryParse(strCliA[j], out t.signal))
                  t.signal = 0;
                break;
              case "snr":
                if (!uint.TryParse(strCliA[j], out t.snr))
                  t.snr = 0;
                break;
              case "timer":
                if (!ushort.TryParse(strCliA[j], out t.delta))
                  t.delta = 0;
                break;
              case "temp":
                if (!float.TryParse(strCliA[j], out t.tempBrd))
                  t.tempBrd = 0;

                break;
              case "distN":

                if (!double.TryParse(strCliA[j], out t.near.Distance))
                  t.near.Distance = 0;
                break;
              case "distF":

                if (!double.TryParse(strCliA[j], out t.far.Distance))
                  t.far.Distance = 0;
                break;
              case "snrp":        
                if (!double.TryParse(strCliA[j], out t.snrp))
                  t.snrp = 0;
                break;
            }
          }
        }
        else //relative
        {
          // Otherwise the values follow the command name by position, in the order of Tformat bits
          // 1 to 6.
          ushort mPtr = 1;

          if ((Rd.Tformat & 0x0002) != 0) if (!double.TryParse(strCliA[mPtr++], out t.signal)) t.signal = 0;
          if ((Rd.Tformat & 0x0004) != 0) if (!uint.TryParse(strCliA[mPtr++], out t.snr)) t.snr = 0;
          if ((Rd.Tformat & 0x0008) != 0) if (!float.TryParse(strCliA[mPtr++], out t.tempBrd)) t.tempBrd = 0;
          if ((Rd.Tformat & 0x0010) != 0) if (!double.TryParse(strCliA[mPtr++], out t.near.Distance)) t.near.Distance = 0;
          if ((Rd.Tformat & 0x0020) != 0) if (!double.TryParse(strCliA[mPtr++], out t.far.Distance)) t.far.Distance = 0;
          if ((Rd.Tformat & 0x0040) != 0) if (!double.TryParse(strCliA[mPtr++], out t.snrp)) t.snrp = 0;

        }

        // snr as a percentage of the sensor's maxSNR: 128 of 255 gives about 50.2.
        t.snr100 = (float)((100d * t.snr) / Ro.maxSNR);
        GetDistance(t);  //distacne depends on signal
      }
      // Unlike packet mode, the CMS is read on every sample, including while streaming.
      if (CMSsyncOn) t.cms = CMSread();
      else t.cms = null;
      queTarget.Enqueue(t);
      queTargetHistory.Enqueue(t);
      if (StreamMode) queTargetLog.Enqueue(t);
      this.target = t;
      queTargetMaxTrim();
      return true;
    }
    /// <summary>
    /// sensor measurement
    /// </summary>
    /// <returns></returns>
    public bool GetTarget()
    {
      if (CLImode) return (GetTargetCLI());
      DMSstate = E_DMSstate.getTarget;
      target = new Target(target) { timeStamp = DateTime.Now }; //a copy: the queued sample keeps its read time
      Target t = new Target(target);
      if (DMSsyncOn)
      {
        byte[] packet = GetPacket(E_PacketCmd.GetTarget);
        // One reset and one retry are made. A payload under 10 bytes counts as a failure.
        if ((packet == null) || (packet.Length < 10))
        {
          Debug.WriteLine("GetTarget retry");
          if (!DMSreset())
          {
            Debug.WriteLine("DMSreset GetTarget failed");
            ErrLog.Add("DMSreset GetTarget failed");
            return false;
          }
          byte[] packetB = GetPacket(E_PacketCmd.GetTarget);
          if ((packetB == null) || (packetB.Length < 10))
          {
            Debug.WriteLine("GetTarget failed");
            ErrLog.Add("GetTarget failed");
            return false;
          }
          packet = packetB;
        }
        // Payload fields start at byte 3, after the serial and command bytes, and appear in
        // Tformat bit order. Each present field moves ptr on, so the bits that are set fix the
        // offsets.
        int ptr = 3;
        if ((Rd.Tformat & 0x0001) != 0) { t.delta = PacketUint16(packet, ptr); ptr += 2; } else t.delta = 0;
        // Without bit 1, the signal is a 16-bit value scaled by peakSignal.
        if ((Rd.Tformat & 0x0002) != 0) { t.signal = PacketSingle(packet, ptr); ptr += 4;} else { t.signal = PacketUint16(packet, ptr) * Rd.peakSignal; ptr += 2; }
        if ((Rd.Tformat & 0x0004) != 0) { t.snr = packet[ptr]; ptr += 1;} else t.snr = 0;
        // The raw value counts sixteenths: 400 gives 25.0.
        if ((Rd.Tformat & 0x0008) != 0) { t.tempBrd = 0.0625f * (PacketUint16(packet, ptr)); ptr += 2;} else t.tempBrd = 0;
        if ((Rd.Tformat & 0x0010) != 0)
        {
          // The two 24-bit values come from fixed offsets 12 and 15, and their roles swap with
          // reverse calibration.
          if (Ro.RC)
          {
            t.adj = PacketUint24(packet, ptr); ptr += 3;
            t.ran = PacketUint24(packet, 15); ptr += 3;
          }
          else
          {
            t.ran = PacketUint24(packet, 12); ptr += 3;
            t.adj = PacketUint24(packet, 15); ptr += 3;
          }
        }
        else 
        { t.ran = 0; t.adj = 0; }
        // snr is one byte, so dividing by 2.55 maps 0-255 onto 0-100; 128 gives about 50.2.
        t.snr100 = (float)((t.snr) / 2.55);
        GetDistance(t);  //distacne depends on signal
      }
      // The CMS is not polled in stream mode.
      if (CMSsyncOn && !StreamMode) t.cms = CMSread();
      else t.cms = null;
      queTarget.Enqueue(t);
      queTargetHistory.Enqueue(t);
      if (StreamMode) queTargetLog.Enqueue(t);
      this.queTargetMaxTrim();
      this.target = t;
      return true;
    }


    /// <summary>
    /// send a packet to DMS and return reply
    /// </summary>
    /// <param name="cmd">command to execute (target, cal, configuration, etc</param>
    /// <returns></returns>
    private byte[] GetPacket(E_PacketCmd cmd)
    {
      return (GetPacket(cmd, null, -1));
    }
    /// <summary>
    /// send a packet to DMS and return reply--assume timeout used by port
    /// </summary>
    /// <param name="cmd">command to execute (target, cal, configuration, etc</param>
    /// <returns></returns>
    private byte[] GetPacket(E_PacketCmd cmd, int msTimeOut)
    {
      return (GetPacket(cmd, null, msTimeOut));
    }
    /// <summary>
    /// send a packet to DMS and return reply - StringBuilder contains calibration data 
    /// </summary>
    /// <param name="cmd">setCal</param>
    /// <param name="strSet">cal data</param>
    /// <returns>true if success</returns>
    private byte[] GetPacket(E_PacketCmd cmd, StringBuilder strSet)
    {
      return (GetPacket(cmd, strSet, -1));
    }
    /// <summary>
    /// general purpose packet sender & receiver for all PLIP packets
    /// </summary>
    /// <param name="cmd">which command to execute (getCal, getConfig etc)</param>
    /// <param name="strSet">(can be null) data field containing string formats of the calibration bytes</param>
    /// <param name="msTimeOut">(can be set to -1 for default)</param>
    /// <returns></returns>
    private byte[] GetPacket(E_PacketCmd cmd, StringBuilder strSet, int msTimeOut)
    {

      // A negative timeout selects the port default. Bluetooth adds cTimeOutW on top of whichever
      // timeout was given.
      if (msTimeOut < 0) msTimeOut = Com.cTimeOut;
      if (this.Com.Connect.comType == ComV1.eComTypes.BT)
      {
        msTimeOut += Com.cTimeOutW;
      }

      // StreamRead is not a real command (-1). In stream mode the sensor sends frames unasked, so
      // nothing is written and the next frame is read. Every other command clears stale input
      // first, so the reply read below belongs to this command.
      if (cmd != E_PacketCmd.StreamRead)
      {
        Com.ClearRx();
        // The fourth prefix byte carries the command as 128 + code, so GetTarget (11) is sent as
        // 139.
        packetPrefix[3] = (byte)(128 + (int)cmd);

        Com.Write(packetPrefix);
        Task.Delay(1).Wait();
      }

      if (strSet != null) //calibration send
      {
        // When there is a data field, three bytes that come back after the command header are read
        // and discarded before the text is sent.
        byte[] junk = new byte[3];
        Com.Read(ref junk, msTimeOut);
        byte[] sTSbyte = Encoding.ASCII.GetBytes(strSet.ToString());
        // The checksum is the byte sum of the ASCII text. It is appended as a decimal number
        // followed by a newline.
        int sTSchk = ChkSum(sTSbyte, null);
        strSet = new StringBuilder(strSet.ToString()); //the caller's data stays as it was for a retry
        strSet.Append(sTSchk);
        strSet.Append('\n');
        // Texts over 128 characters are sent one character per millisecond.
        if (strSet.Length > 128) //usb 1 bps hack
        {
          System.Diagnostics.Debug.WriteLine("slow packet transmit >128");
          for (int i1 = 0; i1 < strSet.Length; i1++)
          {
            Com.Write(strSet.ToString().Substring(i1, 1));
            Task.Delay(1).Wait();
          }
        }
        else
          Com.Write(strSet.ToString());
      }
      // Every reply frame is a 2-byte big-endian length, then that many payload bytes, then a
      // 2-byte big-endian checksum. The checksum is the byte sum of the two length bytes and the
      // payload, wrapping at 65536. Example: length bytes 00 0A and a payload summing to 500 give
      // checksum 510. Any short read or checksum mismatch returns null, and callers treat null
      // like a too-short reply.
      byte[] packetLen_b = new byte[2];
      if (!Com.Read(ref packetLen_b, msTimeOut))
      {
        System.Diagnostics.Debug.WriteLine("GetPacket length error");
        return null;
      }
      ushort packetLen = PacketUint16(packetLen_b, 0);
      byte[] packet = new byte[packetLen];
      if (!Com.Read(ref packet, msTimeOut))
      {
        System.Diagnostics.Debug.WriteLine("GetPacket Rx error");
        return null;
      }
      byte[] packetSum_b = new byte[2];
      if (!Com.Read(ref packetSum_b, msTimeOut))
      {
        System.Diagnostics.Debug.WriteLine("GetPacket 2byte chksum error");
        return null;
      }
      int packetSum = PacketUint16(packetSum_b, 0);

      int recSum = ChkSum(packetLen_b, packet);
      if (packetSum != recSum)
      {
        System.Diagnostics.Debug.WriteLine("GetPacket chksum error, DMS=" + packetSum.ToString() + " PC=" + recSum.ToString() + " packlen_b len=" + packetLen_b.Length.ToString());
        return null;
      }
      return packet;
    }
    /// <summary>
    /// read all calibration tables from the sensor in CLI mode
    /// </summary>
    /// <returns></returns>
    public bool GetCalibrationsCLI()
    {
      if (!DMSsyncOn) return true; //cal untouched

      DMSstate = E_DMSstate.getCal;
      string[] strA;

      // Slots 1-24 are first reset to one-point "empty" placeholders, so any slot the sensor does
      // not report stays empty.
      for (int i1 = 1; i1 < CalTables.Length; i1++)
      {
        CalTables[i1] = new CalTable();
        CalTables[i1].description = "empty";
        CalTables[i1].slot = i1;
        CalTables[i1].calGain = 100;
        CalTables[i1].Pnts = new CalPnt[1];

      }
      if (!writeCLI("/getCal all", out strA))
        return false;
      bool flagEnd = false;
      while (!flagEnd)
      {
        // Each reply line is "getCal" followed by values at fixed positions: slot at 2,
        // description at 4 (a single token), gain at 6, point count at 8. Distance, signal and snr
        // triples follow from position 9. A line with "end" at position 1 finishes the list.
        if (strA[0] != "getCal")
          return false;
        if (strA[1] == "end")
        {
          flagEnd = true;
          continue;
        }
        // Parse failures leave 0. The slot number from the reply indexes CalTables directly.
        int.TryParse(strA[2], out int slot);
        string descr = strA[4].Trim();
        uint.TryParse(strA[6], out uint calGain);
        int.TryParse(strA[8], out int length);
        CalTable cal = new CalTable(length);
        cal.slot = slot;
        cal.calGain = calGain;
        cal.description = descr;
        int ptr = 9;
        for (int i = 0; i < length; i++)
        {
          double.TryParse(strA[ptr++], out cal.Pnts[i].Distance.Distance); 
          cal.Pnts[i].Distance.UOM = clsUOM.E_UOM.micron;
          double.TryParse(strA[ptr++], out cal.Pnts[i].signal);
          uint.TryParse(strA[ptr++], out cal.Pnts[i].snr);
        }
        this.CalTables[cal.slot] = cal;
        string reply = Com.ReadLn();
        if (!Util.SplitStr(reply, out strA))
          return false;
      }
      
      calsInitialized = true;

      return true;
    }
    /// <summary>
    /// get calibrations from dms -also alters number of calTables
    /// and read each one--speed limited by dms
    /// </summary>
    /// <returns></returns>
    public bool GetCalibrations()
    {
      int mTimeout = Com.cTimeOut;
      // Bluetooth uses a fixed 5 s timeout for calibration packets.
      if (Com.Connect.comType == ComV1.eComTypes.BT)
        mTimeout = 5000;
      if (CLImode)
        return (GetCalibrationsCLI());
      if (!DMSsyncOn) return true; //no ch, no cal needed

      DMSstate = E_DMSstate.getCal;
      //check number of calibs
      Com.ClearRx();
      byte[] packet = GetPacket(E_PacketCmd.MaxCalSlot, mTimeout);
      if ((packet == null) || (packet.Length < 4))
      {
        Debug.WriteLine("failed maxcalslot check--retry");
        Com.ClearRx();
        packet = GetPacket(E_PacketCmd.MaxCalSlot, mTimeout);
        if ((packet == null) || (packet.Length < 4))
        {
          Debug.WriteLine("failed maxcalslot check");
          return false;
        }
      }

      // Byte 3 of the MaxCalSlot reply is the number of slots, 1 to 24. The array is resized to
      // that count plus slot 0.
      int CalSlotMax = packet[3];
      if ((CalSlotMax < 1) || (CalSlotMax > 24))
      {
        Debug.WriteLine("max cal table out of range:" + CalSlotMax.ToString());
        return false;
      }
      //realloc cal tables
      CalTable oldDefCal = new CalTable(this.CalTables[0]);
      // Slot 0 is carried over as a copy, and replaced by an empty table if it has no points.
      this.CalTables = new CalTable[CalSlotMax + 1];
      this.CalTables[0] = oldDefCal;
      if (this.CalTables[0].Pnts == null) this.CalTables[0] = new CalTable();
      for (int i = 1; i <= CalSlotMax; i++)
      {

        // Each SendNextCal returns the next table in turn. The loop therefore makes exactly
        // CalSlotMax requests, and any failure abandons the whole load.
        packet = GetPacket(E_PacketCmd.SendNextCal, mTimeout);

        if ((packet == null) || (packet.Length < 31)) return false;
        CalTable atab = new CalTable();
        // Layout: byte 3 is the slot, bytes 4-27 the description (24 ASCII bytes), byte 28
        // calGain, and bytes 29 and 30 the two point counts. Then come 9 bytes per point: float
        // distance in micron, float signal, byte snr.
        atab.slot = packet[3];

        atab.description = Encoding.ASCII.GetString(PacketSubset(packet, 4, 24));
        atab.calGain = packet[28];

        ushort calRCcnt = packet[29];
        ushort calPcnt = packet[30];
        ushort ptr = 31; //32nd byte in packet
        // Example: counts of 5 and 6 points need 31 + 11*9 = 130 bytes.
        if (packet.Length < ptr + (calRCcnt + calPcnt) * 9) return false;
        if (atab.slot >= this.CalTables.Length) return false;

        atab.Pnts = new CalPnt[calRCcnt + calPcnt];
        for (ushort j = 0; j < calRCcnt; j++)
        {
          atab.Pnts[j].Distance.Distance = PacketSingle(packet, ptr); ptr += 4;
          atab.Pnts[j].Distance.UOM = clsUOM.E_UOM.micron;
          atab.Pnts[j].signal = PacketSingle(packet, ptr); ptr += 4;
          atab.Pnts[j].snr = packet[ptr]; ptr++;
        }
        for (ushort j = 0; j < calPcnt; j++)
        {
          // The second group is stored backwards after the first. Example: with counts 2 and 3,
          // the first point read in the second group goes to index 4 and the last to index 2.
          ushort k = (ushort)(calPcnt - 1 - j + calRCcnt);
          atab.Pnts[k].Distance.Distance = PacketSingle(packet, ptr); ptr += 4;
          atab.Pnts[k].Distance.UOM = clsUOM.E_UOM.micron;
          atab.Pnts[k].signal = PacketSingle(packet, ptr); ptr += 4;
          atab.Pnts[k].snr = packet[ptr]; ptr++;
        }
        if (atab.Pnts.Length > 1)
        {
          for (int j = 1; j < atab.Pnts.Length; j++)
          {
            // A point with the same distance as its predecessor is removed.
            if (atab.Pnts[j].Distance.Distance == atab.Pnts[j - 1].Distance.Distance)
            {
              atab.Pnts = atab.Pnts.ExDelIndex(j); //remove duplicate
                                                 //sensor error -but if row removed--then cal table is missing cal.
            }
          }
        }

        this.CalTables[atab.slot] = atab;

        // Bluetooth gets a 100 ms gap between table requests.
        if (Com.Connect.comType == ComV1.eComTypes.BT) Task.Delay(100).Wait(); //avoid CMD delay error

      }
      calsInitialized = true;
      return true;
    }
    /// <summary>
    /// parse the CLI getConfig reply into the local read parameters
    /// </summary>
    /// <returns></returns>
    public bool readConfigCLI(ref string[] strCliA)
    {
      bool parseFailed = false;
      // The reply is key/value pairs after the command name. i advances once in the switch and
      // once in the loop, so each pass consumes one pair. Unknown keys and bps are skipped. A
      // failed parse stores a default and marks the result false, but the rest is still read.
      for(int i = 1; i<strCliA.Length; i++)
      {
        switch (strCliA[i++])
        {
          case "avg":
            if (!int.TryParse(strCliA[i], out Rd.readAvg)) 
            {parseFailed = true; Rd.readAvg = 0;}
            break;
          case "calTable":
            if (!int.TryParse(strCliA[i], out Rd.calSelect))
            { parseFailed = true; Rd.calSelect = 0;}
            break;
          case "setTemp":
            if (!int.TryParse(strCliA[i], out Rd.setTemperature))
            { parseFailed = true; Rd.setTemperature = 0;}
            break;
          case "gain":
            if (!uint.TryParse(strCliA[i], out Rd.gain))
            {parseFailed = true; Rd.gain = 0;}
            break;
          case "uom":
            Rd.UOM = clsUOM.UOMstrEnum(strCliA[i]);
            break;
          case "Dpeak":
            // A peak of 1 on failure keeps the ratio in GetDistance from dividing by zero.
            if (!double.TryParse(strCliA[i], out Rd.peakSignal))
            {parseFailed = true; Rd.peakSignal = 1;}
            break;
          case "posCode":
            if (!int.TryParse(strCliA[i], out Rd.position))
            {parseFailed = true; Rd.position = 0;}
            break;
          case "sign":
            Rd.signature = strCliA[i];
            break;
          case "bps":
            break;
          case "Tformat":
            if (!uint.TryParse(strCliA[i], out Rd.Tformat))
            {parseFailed = true; Rd.Tformat=0;}
            break;
          case "TformatDef":
            if (!uint.TryParse(strCliA[i], out Rd.TformatDef))
            { parseFailed = true; Rd.TformatDef = 0; }
            break;
          // Only the R suffix matters here: it selects reverse calibration.
          case "modelCode":
            Ro.modelcode = 0;
            Ro.dualCh = false;
            if (strCliA[i] == "uD") Ro.RC = false;
            if (strCliA[i] == "uR") Ro.RC = true;
            if (strCliA[i] == "mD") Ro.RC = false;
            if (strCliA[i] == "mR") Ro.RC = true;
            if (strCliA[i] == "D") Ro.RC = false;
            if (strCliA[i] == "R") Ro.RC = true;
            break;
          case "serial":
            if (!uint.TryParse(strCliA[i], out Ro.serial))
            {parseFailed=true; Ro.serial=0;}
            break;
          case "fwVer":
            if (!float.TryParse(strCliA[i], out Ro.firmwareVer))
            {parseFailed = true; Ro.firmwareVer=0;}
            break;
          case "maxsnr":
          case "maxSNR":
          case "maxSnr":
            // 255 on failure matches the full scale of the one-byte snr used in packet mode.
            if (!uint.TryParse(strCliA[i], out Ro.maxSNR))
            {parseFailed=true; Ro.maxSNR=255;}
            break;
        }
      }
      return !parseFailed;
    }
    public bool GetConfigCLI()
    {
      if (!DMSsyncOn) return true; //nothing to configure
      DMSstate = E_DMSstate.getConfig;
      string[] strCliA;
      if (!writeCLI("/getConfig", out strCliA)) return false;
      if (!readConfigCLI(ref strCliA)) return false;
      // Wr starts equal to the sensor's settings.
      Wr.Copy(Rd);
      return true;
    }

    public bool GetConfig()
    {
      if (CLImode) 
        return (GetConfigCLI());
      if (!DMSsyncOn) return true; //nothing to configure
      DMSstate = E_DMSstate.getConfig;
      byte[] packet = GetPacket(E_PacketCmd.GetConfig);
      if ((packet == null) || (packet.Length < 10))
      {
        Debug.WriteLine("GetConfig retry");
        if (!DMSreset())
        {
          Debug.WriteLine("DMSreset GetConfig failed");
          ErrLog.Add("DMSreset GetConfig failed");
          return false;
        }
        packet = GetPacket(E_PacketCmd.GetConfig);
        if ((packet == null) || (packet.Length < 10))
        {
          Debug.WriteLine("GetConfig failed");
          ErrLog.Add("GetConfig failed");
          return false;
        }
      }
      // Reply bytes 0-1 are the responding sensor's serial and byte 2 is the command.
      byte[] serialchannelbyte = PacketSubset(packet, 0, 3); //SN-Ch-cmd
      if (serialchannelbyte == null || serialchannelbyte.Length < 3)
      {
        Debug.WriteLine("GetConfig sn-ch-cmd null error");
        ErrLog.Add("GetConfig sn-ch-cmd null error");
        return false;
      }
      ushort serial = PacketUint16(serialchannelbyte, 0);   //first 2 bytes of packet contain SN
      // A reply carrying a different serial is rejected; a header serial of 0 is accepted.
      if ((serial != Ro.serial) && serial != 0)
      {
        Debug.WriteLine("GetConfig sn-ch-cmd serial error");
        ErrLog.Add("GetConfig sn-ch-cmd serial error");
        return false; //probably just lost network hardware connection
      }
      // Fixed layout: bytes 3-6 firmware version, 7 model letter ('R' selects reverse
      // calibration), 8 dual channel, 9 Tformat, 10 averaging, 11 set temperature, 12-35
      // signature, 36-39 peak signal, 40 gain, 50 RSforce, 51 cal slot, 52-53 serial, 54-57
      // deltaT, 60 model code. Bytes 62 and 63 are the analog outputs, read only when the payload
      // is longer than 64 bytes.
      Ro.firmwareVer = PacketSingle(packet, 3);
      Ro.RC = (Char.ToUpper((char)packet[7]) == 'R');
      Ro.dualCh = (packet[8] == 1);
      Rd.Tformat = packet[9];

      Rd.readAvg = packet[10];
      Rd.setTemperature = packet[11];
      Rd.signature = Encoding.ASCII.GetString(PacketSubset(packet, 12, 24));
      Rd.peakSignal = PacketSingle(packet, 36);
      Rd.gain = packet[40];

      //41-48 are new defined parms used in BT modules
      //50 and 51 are new  Android DMSv2Apps
      Rd.RSforce = (packet[50] == 1);
      Rd.calSelect = packet[51];
      Ro.serial = PacketUint16(packet, 52);
      Ro.deltaT = PacketSingle(packet, 54);
      Ro.modelcode = packet[60];
      if (packet.Length > 64)
      {
        Rd.aout1 = packet[62];
        Rd.aout2 = packet[63];
      }
      else
      {
        Rd.aout1 = 0;
        Rd.aout2 = 0;
      }
      Wr.Copy(Rd);
      // The prefix is rebuilt from the sensor's serial, so later commands are addressed to it.
      if (Ro.serial != 0)
          SetSerialPrefix(Ro.serial);
      return true;
    }

    /// <summary>
    /// set configuration if requested by sync function.  To update in
    /// sync thread, set the configCnt to 0.  if configCtn=ConfigCtn, then
    /// no configuration needs updating.
    /// </summary>
    /// <returns></returns>
    public bool SetConfigCLI()
    {
      DMSstate = E_DMSstate.setConfig;

      if (ConfigCnt < 0)
      {
        MessageBox.Show("Error:setConfig called before getConfig");
        Debug.WriteLine("Error:setConfig called before getConfig");
        return false;
      }

      if (WrConfigCnt < 0)
        return true;
      Debug.WriteLine("setConfig-a wrC:" + WrConfigCnt.ToString());
      if (!(WrConfigCnt > ConfigCnt))
      {
        Debug.WriteLine("wrConfig older --skip WrConfigCnt/ConfigCnt" + WrConfigCnt.ToString() + "/" + ConfigCnt.ToString());
        // The condition is tested again under the lock. This keeps an update that ConfigUpdate
        // queued between the first test and the lock.
        lock (ConfigUpdateObj) { if (!(WrConfigCnt > ConfigCnt)) WrConfigCnt = -1; } //not a newer update queued meanwhile
        return true;
      }
      Debug.WriteLine("setConfig-b wrC:" + WrConfigCnt.ToString());

      StringBuilder cliLi = new StringBuilder();
      DMSrw Ra, Wa;
      // Rd and ConfigCnt take the pending values, and WrConfigCnt returns to -1, inside the lock
      // and before the command is sent. An update queued while the send runs gets a new counter
      // and is sent on a later call.
      lock (ConfigUpdateObj)
      {
        Ra = new DMSrw(Rd); //precaution
        Wa = new DMSrw(Wr);
        Rd.Copy(Wr);
        ConfigCnt = WrConfigCnt;
        WrConfigCnt = -1;
      }
      cliLi.Append("/setConfig");
      cliLi.Append(" avg " + Wa.readAvg.ToString());
      cliLi.Append(" setTemp " + Wa.setTemperature.ToString());
      cliLi.Append(" gain " + Wa.gain.ToString());
      cliLi.Append(" calTable " + Wa.calSelect.ToString());
      cliLi.Append(" Tformat " + Wa.Tformat.ToString());
      string[] strCliA;
      if (!writeCLI(cliLi.ToString(), out strCliA))
        return false;
      if (strCliA.Length > 1 && strCliA[1] == "error")
        return false;
      return true;
    }
    public bool SetConfig()
    {
      // With no sensor attached, a pending write is discarded so it is not sent later.
      if (!DMSsyncOn) { lock (ConfigUpdateObj) { WrConfigCnt = -1; } return true; }//don't set config when no sensor
      if (CLImode) return (SetConfigCLI());

      DMSstate = E_DMSstate.setConfig;

      if (ConfigCnt < 0)
      {
        MessageBox.Show("Error:setConfig called before getConfig");
        Debug.WriteLine("Error:setConfig called before getConfig");
        return false;
      }

      if (WrConfigCnt < 0)
        return true;
      Debug.WriteLine("setConfig-a wrC:" + WrConfigCnt.ToString());
      if (!(WrConfigCnt > ConfigCnt))
      {
        Debug.WriteLine("wrConfig older --skip WrConfigCnt/ConfigCnt" + WrConfigCnt.ToString() + "/" + ConfigCnt.ToString());
        lock (ConfigUpdateObj) { if (!(WrConfigCnt > ConfigCnt)) WrConfigCnt = -1; } //not a newer update queued meanwhile
        return true;
      }
      Debug.WriteLine("setConfig-b wrC:" + WrConfigCnt.ToString());

      StringBuilder configTS = new StringBuilder(); //config parameter string (max 128 bytes)
      // The parameter text is built from Wr and Rd adopts Wr inside one lock, so the values sent
      // and the values recorded are the same set.
      lock (ConfigUpdateObj)
      {
        // The first line counts the 16 lines that follow. Each value's position in this list is
        // fixed.
        configTS.Append("16"); //number of parameters
        configTS.Append('\n');
        configTS.Append("0"); //parmabyte0
        configTS.Append('\n');
        configTS.Append(Wr.Tformat);
        configTS.Append('\n');
        configTS.Append(Wr.readAvg);
        configTS.Append('\n');
        configTS.Append(Wr.setTemperature);
        configTS.Append('\n');
        configTS.Append(Wr.signature);
        configTS.Append('\n');
        configTS.Append(Wr.calSelect);
        configTS.Append('\n');
        configTS.Append(Wr.peakSignal);
        configTS.Append('\n');
        configTS.Append(Wr.gain);
        configTS.Append('\n');
        configTS.Append("0"); //no position code
        configTS.Append('\n');
        configTS.Append("0"); //no UOM
        configTS.Append('\n');
        configTS.Append("1"); //no model code alteration allowed
        configTS.Append('\n');
        configTS.Append(Wr.RSforce ? 1 : 0);
        configTS.Append('\n');
        configTS.Append("0"); //no serial num change
        configTS.Append('\n');
        configTS.Append("0"); //no serial num change
        configTS.Append('\n');
        configTS.Append(Wr.aout1);
        configTS.Append('\n');
        configTS.Append(Wr.aout2);
        configTS.Append('\n');

        Rd.Copy(Wr);
        ConfigCnt = WrConfigCnt;
        WrConfigCnt = -1;
      }
      // GetPacket appends the checksum to a copy, so the same configTS can be sent again after a
      // reset.
      byte[] packet = GetPacket(E_PacketCmd.SetConfig, configTS);
      if ((packet == null) || (packet.Length < 5))
      {
        if (!DMSreset())
        {
          Debug.WriteLine("DMSreset SetConfig failed");
          ErrLog.Add("DMSreset SetConfig failed");
          return false;
        }
        packet = GetPacket(E_PacketCmd.SetConfig, configTS);
        if ((packet == null) || (packet.Length < 5))
        {
          Debug.WriteLine("SetConfig failed");
          ErrLog.Add("SetConfig failed");
          return false;
        }
      }
      // Byte 3 of the reply is a result code: 0 is success, 1 a range error, 2 a checksum error.
      if (packet[3] != 0)
      {
        switch (packet[3])
        {
          case 1:
            Debug.WriteLine("SetConfig error range");
            ErrLog.Add("SetConfig error range");
            break;
          case 2:
            Debug.WriteLine("SetConfig error checksum");
            ErrLog.Add("SetConfig error checksum");
            break;
          default:
            Debug.WriteLine("SetConfig error resultCode=" + packet[3].ToString());
            ErrLog.Add("SetConfig error resultCode=" + packet[3].ToString());
            break;
        }
        return false;
      }

      Debug.WriteLine("ConfigCnt=" + ConfigCnt.ToString());
      return true;
    }
    /// <summary>
    /// update the configuration using a null object
    /// </summary>
    /// <param name="newDMSwr"></param>
    /// <returns></returns>
    public bool ConfigUpdate(DMSwrNull newDMSwr)
    {
      // Null members of newDMSwr mean "leave unchanged". The change is merged onto the pending
      // write if there is one, otherwise onto the last read settings, so two quick updates to
      // different fields both survive.
      if (newDMSwr.AllNULL()) return false; //no need to update
      if (!DMSsyncOn) return false; //nothing to update

      lock (ConfigUpdateObj)
      {
        DMSrw tempwr;
        if (WrConfigCnt == -1)
        {
          tempwr = new DMSrw(Rd);
          tempwr.Copy(newDMSwr);
          // An update that changes nothing queues nothing and still reports true.
          if (tempwr == Rd) return true; //no need to update
        }
        else
        {
          tempwr = new DMSrw(Wr);
          tempwr.Copy(newDMSwr);
          if (tempwr == Wr) return true; //no need to update
        }
        Wr.Copy(tempwr);
        // A fresh counter marks Wr as pending. SetConfig sends it only if this counter is greater
        // than ConfigCnt.
        WrConfigCnt = Util.GUID();
        return true;

      }
    }
    /// <summary>
    /// new config setting from UI thread for setConfig thread
    /// </summary>
    /// <param name="wrNew"></param>
    /// <returns></returns>
    public bool ConfigUpdate(DMSrw wrNew, ref int wrconfigCnt)
    {
      if (!DMSsyncOn) return false; //nothing to update
      // Accepted only when the caller's counter is greater than WrConfigCnt. While nothing is
      // pending, WrConfigCnt is -1, so any counter of 0 or more passes. On success the caller's
      // counter is replaced with the new one.
      lock (ConfigUpdateObj)
      {
        //if not unique...then nothing to update
        if (!(wrconfigCnt > WrConfigCnt))
        {
          Debug.WriteLine("ConfigUpdate: wrconfigCnt<=WrConfigCnt:" + wrconfigCnt.ToString() + "/" + WrConfigCnt.ToString());
          return false;
        }
        Wr.Copy(wrNew);
        WrConfigCnt = Util.GUID();
        wrconfigCnt = WrConfigCnt;
        return true;
      }
    }

    /// <summary>
    /// return a copy of read parameter set from sensor
    /// </summary>
    /// <returns></returns>
    public DMSrw getConfigRead(ref int configCnt)
    {
      lock (ConfigUpdateObj)
      {
        DMSrw tmp = new DMSrw(Rd);
        configCnt = ConfigCnt;
        return tmp;
      }
    }
    /// <summary>
    /// get a copy of locally stored write configuration
    /// </summary>
    /// <param name="wrconfigCnt"></param>
    /// <returns></returns>
    public DMSrw getConfigWrite(ref int wrconfigCnt)
    {
      lock (ConfigUpdateObj)
      {
        DMSrw tmp = new DMSrw(Wr);
        wrconfigCnt = WrConfigCnt;
        return tmp;
      }
    }
    /// <summary>
    /// set calibrations if requested by sync function.
    /// </summary>
    /// <returns></returns>
    public bool SetCalCLI()
    {
      // One queued table is handled per call. A table that fails validation or sending is not
      // queued again.
      if (CalNew.QueCal.IsEmpty)
        return true;
      CalTable cal;
      CalNew.QueCal.TryDequeue(out cal);

      if (!cal.ValidData())
      {
        Debug.WriteLine("Invalid calibration--cannot save to sensor");
        return false;
      }

      DMSstate = E_DMSstate.setCal;

      // Cleared so the next synchronize reloads the tables from the sensor.
      calsInitialized = false;

      StringBuilder strB = new StringBuilder();
      // The header is "/setCal slot gain micron description". One "distance signal snr" line
      // follows per point, each answered "setCal point". The list ends with "-1 -1 0", answered
      // "setCal calTable".
      strB.Append("/setCal");
      strB.Append(" " + cal.slot.ToString());
      strB.Append(" " + cal.calGain.ToString());
      strB.Append(" micron");
      strB.Append(" " + cal.description);
      if (!writeCLI(strB.ToString(), out string[] strCliA))
        return false;
      if (strCliA[1] == "error")
        return false;

      for (int i = 0; i<cal.Pnts.Length; i++)
      {
        strB.Clear();
        strB.Append(cal.Pnts[i].Distance.ToDbl().ToString("0.######") + " " + cal.Pnts[i].signal.ToString("0.######") + " " + cal.Pnts[i].snr.ToString());
        Com.WriteLn(strB.ToString());
        string pointReply = Com.ReadLn();
        if (!Util.SplitStr(pointReply, out strCliA))
          return false;
        if (strCliA[0] != "setCal")
          return false;
        if (strCliA[1] != "point")
          return false;
      }
      Com.WriteLn("-1 -1 0"); //final point
      string endReply = Com.ReadLn();
      if (!Util.SplitStr(endReply, out strCliA))
        return false;
      if (strCliA[0] != "setCal")
        return false;
      if (strCliA[1] != "calTable")
        return false;

      return true;
    }
    public bool SetCal()
    {

      if (CLImode) return (SetCalCLI());
      if (CalNew.QueCal.IsEmpty)
        return true;
      Debug.WriteLine("new cal detected by mainLoop");
      CalTable cal;
      CalNew.QueCal.TryDequeue(out cal);
      if (!cal.ValidData())
      {
        Debug.WriteLine("Invalid calibration--cannot load");
        return false;
      }
      DMSstate = E_DMSstate.setCal;

      calsInitialized = false;

      StringBuilder calTS = new StringBuilder(); //calibration data stringbuilder (max 128 bytes)
      // Example: 10 points give 33 lines.
      int numLines = cal.Pnts.Length * 3 + 3; //3 lines for each cal point + calSlot,description,calGain
      calTS.Append(numLines);
      calTS.Append('\n');
      calTS.Append(cal.slot);
      calTS.Append('\n');
      calTS.Append(cal.description);
      calTS.Append('\n');
      calTS.Append(cal.calGain);
      calTS.Append('\n');
      for (int i = 0; i < cal.Pnts.Length; i++)
      {
        calTS.Append(cal.Pnts[i].Distance.ToDbl().ToString("0.######"));
        calTS.Append('\n');
        calTS.Append(cal.Pnts[i].signal.ToString("0.######"));
        calTS.Append('\n');
        calTS.Append(cal.Pnts[i].snr);
        calTS.Append('\n');
      }

      Debug.WriteLine("preparing to send cal packet");

      byte[] packet = GetPacket(E_PacketCmd.SetCal, calTS);

      Debug.WriteLine("cal packet send complete");
      if ((packet == null) || (packet.Length < 4))
      {
        if (!DMSreset())
        {
          Debug.WriteLine("DMSreset SetCal failed");
          ErrLog.Add("DMSreset SetCal failed");
          return false;
        }
        packet = GetPacket(E_PacketCmd.SetCal, calTS);
        if ((packet == null) || (packet.Length < 4))
        {
          Debug.WriteLine("SetCal failed");
          ErrLog.Add("SetCal failed");
          return false;
        }
      }
      // Byte 3 holds the same result codes as for SetConfig.
      if (packet[3] != 0)
      {
        switch (packet[3])
        {
          case 1:
            Debug.WriteLine("SetCal error range");
            ErrLog.Add("SetCal error range");
            break;
          case 2:
            Debug.WriteLine("SetCal error checksum");
            ErrLog.Add("SetCal error checksum");
            break;
          default:
            Debug.WriteLine("SetCal error resultCode=" + packet[3].ToString());
            ErrLog.Add("SetCal error resultCode=" + packet[3].ToString());
            break;
        }
        return false;
      }

      return true;
    }

    public CalTable GetCal(int calSlot)
    {
      // A negative slot means the selected one. A slot above 24 shows a message and also falls
      // back to it.
      if (calSlot < 0)
        calSlot = Rd.calSelect;
      if (calSlot > 24)
      {
        MessageBox.Show("Error: Cal slot request >24");
        calSlot = Rd.calSelect;
      }

      return CalTables[calSlot];
    }
    public int CalTablesToComboBox(ComboBox cmb)
    {

      cmb.Items.Clear();

      if (CalTables == null) return 1; //one empty
      if (CalTables.Length < 1) return 1; //one empty.
      for (int i = 1; i < CalTables.Length; i++)
      {
        if (this.CalTables[i] != null)
          cmb.Items.Add(this.CalTables[i].ToString()); //get caltable description
        else
          cmb.Items.Add("empty");
      }
      if ((Rd.calSelect >= 1) && (Rd.calSelect <= 24))
        cmb.SelectedIndex = Rd.calSelect - 1;//index into second CalTable which is first active calTable
      else
        cmb.SelectedIndex = -1;
      return (0);
    }
    public static int ChannelsToComboBox(ComboBox cmb, clsDMSv2[] dmsA)
    {
      // The previous selection is kept while still in range, otherwise the first item is selected.
      int cmbIdx = cmb.SelectedIndex;
      if (cmbIdx == -1) cmbIdx = 0;
      cmb.Items.Clear();
      if (dmsA == null) return 0;
      if (dmsA.Length == 0) return 0;
      for (int i = 0; i < dmsA.Length; i++)
      {
        if (dmsA[i].ChEnabled)
        {
          cmb.Items.Add(dmsA[i].ToString());
        }
        else
        {
          cmb.Items.Add("OFF:" + dmsA[i].ToString());
        }
      }
      if (cmb.Items.Count > cmbIdx)
        cmb.SelectedIndex = cmbIdx;
      else if (cmb.Items.Count > 0)
        cmb.SelectedIndex = 0;
      else cmb.SelectedIndex = -1;
      return dmsA.Count();
    }
    #endregion Common
    /// <summary>
    /// describe the connection of this sensor
    /// </summary>
    /// <returns>a string indicating connection</returns>
    public override string ToString()
    {
      string cx = this.Com.Connect.ConnectString;
      if ((Ro.serial > 0) && (this.Com.Connect.comType != ComV1.eComTypes.FTDI)) cx = cx + " sn:" + Ro.serial;
      switch (this.Com.Connect.comType)
      {
        case ComV1.eComTypes.RS232:
          cx = Com.Connect.ConnectString;
          if (Ro.serial != 0) cx = cx + " sn:" + Ro.serial.ToString();
          break;
        case ComV1.eComTypes.FTDI:
          //Revert to the desciption to let the user know which actual device is being used
          cx = Com.Connect.ConnectString;
          break;
        case ComV1.eComTypes.BT:
          cx = Com.Connect.Name;
          break;
        case ComV1.eComTypes.VISA:
          cx = Com.Connect.Name;
          break;
        default:
          cx = "unknown";
          break;
      }
      return cx;

    }

    #region DMSsynchronize

    /// <summary>
    /// runs a sequences to negotiate connection establish connection to sensor negotiate sensor settings. Returns false 
    /// if connection could not be established. For standard RS232 operation.
    /// </summary>
    /// <returns></returns>
    public bool DMSsynchronize()
    {
      return (this.DMSsynchronize(false, false));
    }

    /// <summary>
    /// runs a sequences to negotiate connection establish connection to sensor negotiate sensor settings. Returns false 
    /// if connection could not be established. For standard RS232 operation.
    /// </summary>
    /// <param name="ForceInit"></param>
    /// <param name="ForceCalLoad"></param>
    /// <returns></returns>
    public bool DMSsynchronize(bool ForceInit, bool ForceCalLoad)
    {
      if (!ChEnabled) //ignore channels disabled
      {
        target.Clear();
        return (DMSsyncStatus = true);
      }
      if (!Com.IsOpen())
      {
        target.Clear();
        ErrLog.Add("Connection closed: " + this.Com.Connect.Name);
        Task.Delay(10).Wait();
        return (DMSsyncStatus = false);
      }
      // Stream mode bypasses configuration and calibration and only reads samples.
      if (StreamMode) return StreamRead(false);

      // The configuration is read only when none is held or when forced; ConfigCnt then gets a
      // fresh counter.
      if (ConfigCnt < 0 || ForceInit)
      {
        if (!GetConfig())
        {
          ErrLog.Add("Config failed");
          ConfigCnt = -1;
          target.timeStamp = DateTime.Now;
          return (DMSsyncStatus = false);
        }
        ConfigCnt = Util.GUID();
      }
      // SetCal runs before the calibration load because it clears calsInitialized, so a table just
      // written is read back in this same pass.
      if (!SetCal())
      {
        ErrLog.Add("SetCalibrations failed");
        // Every failure sets ConfigCnt to -1, which forces a configuration read next time, and
        // stamps target with the time of the attempt.
        ConfigCnt = -1;
        target.timeStamp = DateTime.Now;
        return (DMSsyncStatus = false);
      }
      if (ForceCalLoad) this.calsInitialized = false;
      if (!calsInitialized)
      {
        Debug.WriteLine("loading cal tables");
        // Set before loading, and reset to false after a second failure so the next call reloads.
        calsInitialized = true;
        if (!GetCalibrations()) //get all calibration tables.
        {
          Debug.WriteLine("cal load failed-retry");
          if (!this.GetCalibrations())
          {
            ErrLog.Add("GetCalibrations failed");
            calsInitialized = false; //reload on the next synchronize
            ConfigCnt = -1;
            target.timeStamp = DateTime.Now;
            return (DMSsyncStatus = false);
          }
        }
        ConfigCnt = Util.GUID();
        Debug.WriteLine("cal loading complete");
      }
      if (!SetConfig())
      {
        ErrLog.Add("SetConfig failed");
        ConfigCnt = -1;
        target.timeStamp = DateTime.Now;
        return (DMSsyncStatus = false);
      }

      if (!GetTarget())
      {
        ErrLog.Add("GetTarget failed");
        return (DMSsyncStatus = false);
      }
      return (DMSsyncStatus = true);
    }

    #endregion DMSsynchronize

    #region StreamStartStop

    public bool StreamRead(bool start)
    {
      // A disabled channel is marked as streaming and reports success.
      if (!ChEnabled) return (StreamMode = true); //skip disabled channels
      target = new Target(target) { timeStamp = DateTime.Now }; //a copy: the queued sample keeps its read time
      byte[] packet;

      if (CLImode)
      {//CLI mode
        // In CLI mode, start sends "/T stream" and later calls read one pushed line through
        // GetTargetCLI.
        if (start)
        {
          writeCLI("/T stream", out _);
          StreamMode = true;
        }
        else GetTargetCLI();
        return true;
      }
      Debug.WriteLine("Stream read:" + start.ToString() + " :" + streamCnt++.ToString());

      packet = null;
      if (start)
      {
        DMSstate = E_DMSstate.streamStart;

        // Stream start waits up to 5 s. Its reply already carries samples and is decoded like a
        // stream read.
        packet = GetPacket(E_PacketCmd.StreamStart, 5000);

        if ((packet == null) || (packet.Length < 10))
        {
          Debug.WriteLine("stream start error");
          return false;
        }
        StreamMode = true;
      }
      else
      {
        DMSstate = E_DMSstate.stream;
        packet = GetPacket(E_PacketCmd.StreamRead, 5000);
        if ((packet == null) || (packet.Length < 10))
        {
          Debug.WriteLine("stream read error");
          return false;
        }
      }
      int ptr = 3;
      // Each packet holds 255 samples back to back. Each sample is laid out by Tformat bits 0-3;
      // bit 4 values are not streamed. Example: Tformat 0x0F takes 9 bytes per sample, so a packet
      // is 3 + 255*9 = 2298 bytes.
      for (int i = 0; i < 255; i++)
      {

        Target t = new Target(target);
        if ((Rd.Tformat & 0x0001) != 0) //tformat PLIP packet single packet read buffer
        { t.delta = PacketUint16(packet, ptr); ptr += 2; } else t.delta = 0;
        if ((Rd.Tformat & 0x0002) != 0) //tformat PLIP packet single packet read buffer
        { t.signal = PacketSingle(packet, ptr); ptr += 4; } else { t.signal = PacketUint16(packet, ptr) * Rd.peakSignal; ptr += 2; }
        if ((Rd.Tformat & 0x0004) != 0) //tformat
        { t.snr = packet[ptr]; ptr += 1; } else t.snr = 0;
        if ((Rd.Tformat & 0x0008) != 0) //tformat
        { t.tempBrd = 0.0625f * (PacketUint16(packet, ptr)); ptr += 2; } else t.tempBrd = 0;
        t.ran = 0;
        t.adj = 0;
        t.snr100 = (float)((t.snr) / 2.55);
        GetDistance(t);  //distacne depends on signal
        queTarget.Enqueue(t);
        queTargetHistory.Enqueue(t);
        queTargetLog.Enqueue(t);
        queTargetMaxTrim();
        this.target = t;
      }
      return true;
    }

    #endregion StreamStartStop

    public static void DMShardReset(E_DMS_HWtype dms, ComV1 com)
    {
      if (dms == E_DMS_HWtype.DMSv2)
      {
        string packetHdr = "250\nAA\n0\n3\n";
        byte[] hdrBytes = Encoding.ASCII.GetBytes(packetHdr);
        // The checksum line is the decimal byte sum of the header's ASCII text, the same rule
        // GetPacket uses for data text.
        int chksum = 0;
        foreach (byte hdrByte in hdrBytes) chksum += hdrByte;
        string packetHdrChkSum = chksum.ToString() + "\n";
        byte[] junk = new byte[3];
        com.Write(new byte[] { 129, 129, 129, 192, 192, 192, 153 });
        com.Read(ref junk);
        com.Write(packetHdr + packetHdrChkSum);
        com.ClearRx();

      }
      if (dms == E_DMS_HWtype.DMSv3) { }
      if (dms == E_DMS_HWtype.BTmod) { }

    }

    public static bool DMSping(E_DMS_HWtype dms, ComV1 com)
    {
      if (dms == E_DMS_HWtype.DMSv2)
      {
        com.Write(new byte[] { 127, 127, 127, 0x00, 0x00, 0x0a, 0x0a, 0x0a, 0x7f, 0x7f });
        com.ClearRx();
        // Two attempts, each waiting up to 2 s for "1:".
        if (com.SendExpect("/1", "1:", 2000).OK) return true;
        return (com.SendExpect("/1", "1:", 2000).OK);
      }
      if (dms == E_DMS_HWtype.DMSv3) { }
      if (dms == E_DMS_HWtype.BTmod) { }
      return false;
    }

    public enum E_DMS_HWtype
    {
      DMSv2,
      DMSv3,
      BTmod,
      D_X,
      unknown,

    }
    #region genericEnum
    /// <summary>
    /// Codes are sent as 128 + value in the fourth prefix byte.
    /// </summary>
    enum E_PacketCmd
    {
      GetStatus      =1,
      GetConfig      =3,
      SetConfig      =4,
      GetCal        =5,
      SetCal      =7,
      GetTarget        =11,
      StreamStart    =12,
      /// <summary>
      /// Never sent; GetPacket treats it as "read the next pushed frame".
      /// </summary>
      StreamRead    =-1,
      MaxCalSlot    =14,
      SendNextCal    =15,
    };
    /// <summary>
    /// keep track of operating state so caller can avoid new commands while gathering data
    /// </summary>
    public enum E_DMSstate
    {
      off,
      opening,
      getConfig,
      setConfig,
      getCal,
      setCal,
      getTarget,
      streamStart,
      stream,
      streamStop,
      closing,
      CLIdetect,
      bpsChange
    };
    #endregion genericEnum


      public class clsCalNew
      {

          public DMScalConfirmPt[] Confirm;

          public ConcurrentQueue<CalTable> QueCal = new ConcurrentQueue<CalTable>();

          public void Add(CalTable cal)
          {
              QueCal.Enqueue(cal);
              System.Diagnostics.Debug.WriteLine("QueCal cal added");
          }

      }

  }


}
