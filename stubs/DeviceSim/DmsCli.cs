// Stand-in for the DMS sensor's CLI (text line) protocol, as the "microDMS" speaks it and clsDMSv2 (writeCLI,
// readConfigCLI, GetTargetCLI, GetCalibrationsCLI, SetCalCLI, SetConfigCLI, BPSchange, DMSstreamExit) reads it.
// Commands are lines ending '\n'; anything before the first '/' is ignored (the host sends "M" before "/idn?"),
// and so are lines without a command and unknown commands (e.g. the Bluetooth module's "/Pbtb"): no reply.
// Every reply's first word is the command's name ("idn" for "/idn?"):
//   /idn?                  idn Welralor microDMS-D sn 1001 fw 2.40
//   /getConfig             getConfig avg 16 calTable 1 setTemp 35 gain 100 uom micron Dpeak 2.5 posCode 0 sign Welralor
//                            bps 1000000 Tformat 63 TformatDef 63 modelCode uD serial 1001 fwVer 2.40 maxSNR 255
//   /setConfig k v [k v..] setConfig k v ...  (the stored values; keys as in getConfig, plus aout1 aout2 RSforce);
//                          "setConfig error k" if a key is unknown or out of range (then nothing is changed)
//   /T                     one target. Tformat bit 0 set: "T signal 2.123456 snr 201 timer 1234 temp 35.02 distN 1000.3
//                            distF 2076.1 snrp 86.6" (signal 0x02, snr 0x04, temp 0x08, distN 0x10, distF 0x20, snrp 0x40,
//                            timer 0x80); bit 0 clear: "T 2.123456 201 35.02 ..." (the same fields in that order, no timer)
//   /T stream              the same lines every 5 ms (or the line's time at the sensor's bit rate, if longer) until /stop
//   /stop                  stop (also when not streaming)
//   /getCal all | /getCal N  one line per slot "getCal slot N descr D calGain G length L" then L triples
//                            "distance signal snr" (microns), then "getCal end"; descriptions are one word (' ' -> '_')
//   /setCal N G uom descr  setCal slot N calGain G uom micron descr D; then point lines "distance signal snr", each
//                            answered "setCal point i distance signal snr", until "-1 -1 0": "setCal calTable N length L"
//                            (errors: "setCal error slot|calGain|uom|descr|point|length")
// The bytes pass the firmware's text menu first (DmsBoot.cs): it answers the ping "/1" and starts the bootloaders, and
// keeps the ping's wake-up bytes 0x7F and 0x00 from the lines.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

namespace DeviceSim
{
    internal sealed class DmsCliSession : IDmsProtocol
    {
        public const int StreamPeriodMs = 5;

        private readonly DmsSensor dev;
        private readonly Connection conn;
        private volatile bool streaming;
        private volatile int streamGen;   // the stream a loop belongs to: a loop of an earlier /T stream ends
        private DmsCal pendingCal;     // a /setCal in progress: its points follow as lines
        private int pendingSlot;
        private double pendingScale = 1;

        public DmsCliSession(DmsSensor dev, Connection conn)
        {
            this.dev = dev;
            this.conn = conn;
        }

        /// <summary>the line being received</summary>
        private readonly StringBuilder line = new StringBuilder();

        /// <summary>the CLI has no binary blocks: the text menu may watch every line</summary>
        public bool Busy { get { return false; } }

        /// <summary>one byte from the host (DmsTextMenu passes on what is not its own)</summary>
        public void Feed(byte b)
        {
            if (b == '\n')
            {
                string l = line.ToString();
                line.Clear();
                try { Handle(l); }
                catch (Exception e) { Console.Error.WriteLine("DeviceSim dms (CLI): '" + l + "': " + e.Message); }
            }
            else if (line.Length < 16384) line.Append((char)b);
        }

        /// <summary>the connection ended or the firmware stopped (bootloader): no more stream lines</summary>
        public void Halt()
        {
            lock (conn.WriteLock) streaming = false;
        }

        private void Handle(string raw)
        {
            string s = raw.Replace('\r', ' ').Replace('\0', ' ');
            int slash = s.IndexOf('/');
            if (slash < 0)
            {
                if (pendingCal != null && s.Trim() != "") CalPoint(s);
                return;
            }
            pendingCal = null;
            string[] w = s.Substring(slash + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            switch (w[0].ToLowerInvariant())
            {
                case "idn?":
                    conn.WriteLine("idn Welralor microDMS-" + (dev.RC ? "R" : "D") + " sn " + dev.Serial + " fw " + Fw());
                    break;
                case "getconfig":
                    conn.WriteLine(GetConfig());
                    break;
                case "setconfig":
                    conn.WriteLine(SetConfig(w));
                    break;
                case "t":
                    if (w.Length > 1 && w[1].Equals("stream", StringComparison.OrdinalIgnoreCase)) StartStream();
                    else conn.WriteLine(TargetLine(dev.Measure(-1)));
                    break;
                case "stop":
                    lock (conn.WriteLock)
                    {
                        streaming = false;
                        conn.WriteLine("stop");
                    }
                    break;
                case "getcal":
                    GetCal(w);
                    break;
                case "setcal":
                    conn.WriteLine(SetCalStart(w));
                    break;
                default:
                    break;  // unknown command (e.g. the Bluetooth module's /Pbtb): the wired sensor does not answer
            }
        }

        private static string Fw() { return DmsSensor.FirmwareVersion.ToString("0.00", Num.Inv); }

        private static string Word(string s) { return string.IsNullOrEmpty(s) ? "-" : s.Trim().Replace(' ', '_').Replace('\t', '_'); }

        private string GetConfig()
        {
            lock (dev.Sync)
            {
                return "getConfig avg " + dev.ReadAvg + " calTable " + dev.CalSelect + " setTemp " + dev.SetTemp
                    + " gain " + dev.Gain + " uom " + dev.Uom + " Dpeak " + Num.F(dev.PeakSignal) + " posCode " + dev.Position
                    + " sign " + Word(dev.Signature) + " bps " + dev.Bps + " Tformat " + dev.Tformat + " TformatDef " + dev.TformatDef
                    + " modelCode " + (dev.RC ? "uR" : "uD") + " serial " + dev.Serial + " fwVer " + Fw() + " maxSNR 255";
            }
        }

        private string SetConfig(string[] w)
        {
            if (w.Length < 3 || (w.Length - 1) % 2 != 0) return "setConfig error syntax";
            lock (dev.Sync)
            {
                List<KeyValuePair<string, string>> set = new List<KeyValuePair<string, string>>();
                for (int i = 1; i + 1 < w.Length; i += 2)
                {
                    string v = dev.Validate(w[i], w[i + 1]);
                    if (v == null) return "setConfig error " + w[i];
                    set.Add(new KeyValuePair<string, string>(w[i], v));
                }
                StringBuilder reply = new StringBuilder("setConfig");
                foreach (var kv in set)
                {
                    dev.Apply(kv.Key, kv.Value);
                    reply.Append(' ').Append(kv.Key).Append(' ').Append(Word(kv.Value));
                }
                return reply.ToString();
            }
        }

        private string TargetLine(DmsSample t)
        {
            uint f;
            lock (dev.Sync) f = dev.Tformat;
            StringBuilder sb = new StringBuilder("T");
            bool keyed = (f & 0x01) != 0;
            void Field(uint bit, string key, string value)
            {
                if ((f & bit) == 0) return;
                if (keyed) sb.Append(' ').Append(key);
                sb.Append(' ').Append(value);
            }
            Field(0x02, "signal", t.Signal.ToString("0.000000", Num.Inv));
            Field(0x04, "snr", t.Snr.ToString(Num.Inv));
            if (keyed) Field(0x80, "timer", t.DeltaUs.ToString(Num.Inv));
            Field(0x08, "temp", t.Temp.ToString("0.00", Num.Inv));
            Field(0x10, "distN", t.Near.ToString("0.0", Num.Inv));
            Field(0x20, "distF", t.Far.ToString("0.0", Num.Inv));
            Field(0x40, "snrp", t.Snrp.ToString("0.0", Num.Inv));
            return sb.ToString();
        }

        private void StartStream()
        {
            int gen;
            lock (conn.WriteLock)
            {
                if (streaming) return;
                streaming = true;
                gen = ++streamGen;
                conn.WriteLine(TargetLine(dev.Measure(-1)));
            }
            new Thread(() => StreamLoop(gen)) { IsBackground = true, Name = "dms CLI stream" }.Start();
        }

        private void StreamLoop(int gen)
        {
            try { StreamLines(gen); }
            catch (Exception e) { Console.Error.WriteLine("DeviceSim dms (CLI) stream: " + e.Message); }
        }

        private void StreamLines(int gen)
        {
            Stopwatch sw = Stopwatch.StartNew();
            double next = StreamPeriodMs;
            while (streaming && gen == streamGen && conn.IsOpen)
            {
                double wait = next - sw.Elapsed.TotalMilliseconds;
                if (wait > 0) Thread.Sleep((int)Math.Ceiling(wait));
                else if (wait < -100) next = sw.Elapsed.TotalMilliseconds;   // fell behind: no catching up in bursts
                string line = TargetLine(dev.Measure(-1));
                lock (conn.WriteLock)
                {
                    if (!streaming || gen != streamGen) break;
                    conn.WriteLine(line);
                }
                next += Math.Max(StreamPeriodMs, dev.WireMs(line.Length + 1));
            }
        }

        private void GetCal(string[] w)
        {
            int from = 1, to = DmsSensor.CalSlots;
            if (w.Length > 1 && !w[1].Equals("all", StringComparison.OrdinalIgnoreCase))
            {
                if (!int.TryParse(w[1], NumberStyles.Integer, Num.Inv, out from) || from < 1 || from > DmsSensor.CalSlots)
                {
                    conn.WriteLine("getCal error slot");
                    return;
                }
                to = from;
            }
            List<string> lines = new List<string>();
            lock (dev.Sync)
            {
                for (int slot = from; slot <= to; slot++)
                {
                    DmsCal cal = dev.Cals[slot] ?? new DmsCal();
                    StringBuilder sb = new StringBuilder("getCal slot " + slot + " descr " + Word(cal.Description)
                        + " calGain " + cal.CalGain + " length " + cal.Points.Count);
                    foreach (DmsCalPoint p in cal.Points)
                        sb.Append(' ').Append(Num.F(p.Distance)).Append(' ').Append(Num.F(p.Signal)).Append(' ').Append(p.Snr);
                    lines.Add(sb.ToString());
                }
            }
            lines.Add("getCal end");
            lock (conn.WriteLock)
                foreach (string l in lines) conn.WriteLine(l);
        }

        private string SetCalStart(string[] w)
        {
            if (w.Length < 2 || !int.TryParse(w[1], NumberStyles.Integer, Num.Inv, out int slot) || slot < 1 || slot > DmsSensor.CalSlots)
                return "setCal error slot";
            if (w.Length < 3 || !long.TryParse(w[2], NumberStyles.Integer, Num.Inv, out long gain) || !DmsSensor.ValidCalGain(gain))
                return "setCal error calGain";
            double scale = w.Length > 3 ? Num.MicronsPer(w[3]) : 0;
            if (scale <= 0) return "setCal error uom";
            string descr = w.Length > 4 ? string.Join(" ", w, 4, w.Length - 4) : "";
            if (descr.Length < 1 || descr.Length > 24) return "setCal error descr";
            pendingCal = new DmsCal { Description = descr, CalGain = (uint)gain };
            pendingSlot = slot;
            pendingScale = scale;
            return "setCal slot " + slot + " calGain " + gain + " uom " + w[3] + " descr " + Word(descr);
        }

        private void CalPoint(string line)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length != 3 || !Num.TryDouble(w[0], out double d) || !Num.TryDouble(w[1], out double s)
                || !uint.TryParse(w[2], NumberStyles.Integer, Num.Inv, out uint snr))
            {
                pendingCal = null;
                conn.WriteLine("setCal error point");
                return;
            }
            if (d == -1 && s == -1)
            {
                DmsCal cal = pendingCal;
                pendingCal = null;
                if (cal.Points.Count < 3)
                {
                    conn.WriteLine("setCal error length");
                    return;
                }
                lock (dev.Sync) dev.Cals[pendingSlot] = cal;
                conn.WriteLine("setCal calTable " + pendingSlot + " length " + cal.Points.Count);
                return;
            }
            if (pendingCal.Points.Count >= 255)
            {
                pendingCal = null;
                conn.WriteLine("setCal error length");
                return;
            }
            pendingCal.Points.Add(new DmsCalPoint(d * pendingScale, s, snr));
            conn.WriteLine("setCal point " + pendingCal.Points.Count + " " + Num.F(d) + " " + Num.F(s) + " " + snr);
        }
    }
}
