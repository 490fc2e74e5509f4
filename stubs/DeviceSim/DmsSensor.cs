// Stand-in for the Welralor DMS distance sensor: its configuration, its calibration tables and its optics. The
// protocols the host (src/CodeFiles/clsDMSv2.cs) speaks to it are in DmsCli.cs (text lines, "microDMS") and
// DmsPacket.cs (binary packets); the option "packet" picks the packet protocol. The option "bt" is a sensor behind
// the CMS Bluetooth module (bDMS): packet protocol, and the module answers "/Pbtb" with its battery charge (%) and
// volts and the gravity vector (g) of its mount, which tilts slowly (ModuleLine).
// Firmware paths (DmsBoot.cs): the text menu in front of both protocols answers the ping "/1" and starts the
// bootloaders ("~" after a ping for the DMSv2, "/reboot" for the DMSv3 and D_X (option hw=v3|dx), "/Pbtbrst" for
// the Bluetooth module); a firmware image the host programs is kept here (Firmware), and the DMSv2 bootloader's
// serial-config menu sets the model and serial number (Model, Serial) the protocols report from then on.
//
// Optics: the signal follows the Bench's target distance through the model's response curve, plus a little noise
// (less with more averaging):
//   D model (near/far):  signal = 2.5 * r(d) (2.5 = the default Dpeak),  r(d) = 0.01 + 0.99 * x^2 * exp(2 (1 - x)),  x = d / 1500 um
//                        (rises from 0.01 at 0 to 1.0 at 1.5 mm, falls to 0.05 at 6 mm); cal tables hold r
//   RC model:            signal = 0.2 + 4.8 * (1 - exp(-d / 2500 um)), rising over 0..10 mm; cal tables hold signal
// SNR = (20 + 220 * q) * gain / 100 (q = the signal normalised to 0..1), at most 255; the board temperature settles
// to the set temperature (or 25 C ambient, whichever is higher) with a 5 s time constant.
// The default cal tables are this curve sampled at calGain 100, so the host's GetDistance finds the bench distance.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DeviceSim
{
    public sealed class DmsSensor : SimDevice
    {
        public const int CalSlots = 8;
        public const double PeakDistance = 1500;   // um, where the D curve peaks
        public const double PhysicalPeak = 2.5;    // signal at the D curve's peak
        public const double Ambient = 25;          // C
        public const float FirmwareVersion = 2.4f;

        public readonly bool PacketMode;
        public readonly bool Module;
        /// <summary>the hardware generation (option hw): "v2" (default), "v3" or "dx"; it picks the bootloader</summary>
        public readonly string Hw;

        /// <summary>serial number 1..32767 (option sn; the serial-config menu changes it)</summary>
        public int Serial { get; private set; }

        /// <summary>"d" (near/far) or "r" (RC) (option rc; the serial-config menu changes it)</summary>
        public string Model { get; private set; }

        /// <summary>an RC model (signal rises with distance) rather than a D model</summary>
        public bool RC { get { return Model == "r"; } }

        /// <summary>the last firmware image a bootloader received (64 KiB, 0xFF where not written); null until then</summary>
        public byte[] Firmware
        {
            get { lock (Sync) return firmware == null ? null : (byte[])firmware.Clone(); }
        }

        /// <summary>guards the configuration, the cal tables and the measurement state</summary>
        internal readonly object Sync = new object();

        // configuration (what getConfig reports and setConfig writes)
        internal uint Tformat, TformatDef;
        internal int ReadAvg = 4;      // averaging exponent 1..12: 2^ReadAvg samples a reading
        public readonly string OldFw;  // an old firmware (2.615, 2.665) speaking only its text menu (DmsOldMenu.cs)
        internal bool OldTimeStamp = true, OldBinary = true;
        internal int OldCustomBps = 62500;
        internal int SetTemp = 35;
        internal string Signature = "Welralor";
        internal int CalSelect = 1;
        internal double PeakSignal = PhysicalPeak;
        internal uint Gain = 100;
        internal bool RSforce;
        internal int Position;
        internal string Uom = "micron";
        internal int Aout1, Aout2;
        public int Bps;
        internal readonly DmsCal[] Cals = new DmsCal[CalSlots + 1];   // [0] unused

        private readonly Random rnd;
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double temp;
        private double tempAt;     // clock seconds of the last temperature update
        private double lastSampleAt = -1;
        private byte[] firmware;

        // firmware paths (DmsBoot.cs), guarded by BootGate: they outlive a connection (the host reopens its port)
        internal readonly object BootGate = new object();
        internal DmsBootloader Boot;     // the bootloader running, null while the normal firmware runs
        internal bool BootArmed;         // "/b" came: the normal firmware is off, waiting for "~"
        internal int FirmwareStarts;     // counts starts of the normal firmware; a protocol session belongs to one

        public DmsSensor(DeviceSpec spec, int number)
        {
            spec.Check(new[] { "packet", "rc", "bt" }, new[] { "dist", "sn", "bps", "hw", "fw" });
            OldFw = spec.Values.TryGetValue("fw", out string fw) ? fw : null;
            if (OldFw != null && OldFw != "2.615" && OldFw != "2.665") throw new ArgumentException("bad value fw=" + fw + " (2.615 or 2.665)");
            Spec = spec;
            Module = spec.Has("bt");
            PacketMode = spec.Has("packet") || Module;
            Model = spec.Has("rc") ? "r" : "d";
            Hw = spec.Values.TryGetValue("hw", out string hw) ? hw.ToLowerInvariant() : "v2";
            if (Hw != "v2" && Hw != "v3" && Hw != "dx") throw new ArgumentException("bad value hw=" + hw + " (v2, v3 or dx)");
            Serial = (int)spec.Number("sn", 1000 + number, 1, 0x7fff);
            if (spec.Values.ContainsKey("dist")) Bench.Distance = spec.Number("dist", Bench.DefaultDistance, -1e6, 1e6);
            Tformat = TformatDef = PacketMode ? 0x0Fu : 0x3Fu;
            Bps = (int)spec.Number("bps", PacketMode ? 19200 : 1000000, 300, 1000000);
            if (!ValidBps(Bps)) throw new ArgumentException("bps=" + Bps + " is not a rate the sensor knows");
            rnd = new Random(Serial * 7919 + 17);
            temp = TempTarget();
            DefaultCals();
        }

        /// <summary>the model's factory cal tables in slots 1 and 2</summary>
        private void DefaultCals()
        {
            if (RC)
            {
                Cals[1] = MakeCal("RC_0-10mm", 0, 10000, 500);
                Cals[2] = MakeCal("RC_fine_0-4mm", 0, 4000, 200);
            }
            else
            {
                Cals[1] = MakeCal("D_0-6mm", 0, 6000, 250);
                Cals[2] = MakeCal("D_fine_0-3mm", 0, 3000, 100);
            }
        }

        /// <summary>every byte passes the text menu (DmsBoot.cs) on its way to the protocol session or a bootloader</summary>
        public override void Serve(Connection conn)
        {
            if (OldFw != null) new DmsOldMenu(this, conn).Run();
            else new DmsTextMenu(this, conn).Run();
        }

        /// <summary>the normal firmware's protocol session for a connection</summary>
        internal IDmsProtocol NewSession(Connection conn)
        {
            if (PacketMode) return new DmsPacketSession(this, conn);
            return new DmsCliSession(this, conn);
        }

        // ---------------------------------------------------------------- firmware paths

        /// <summary>a bootloader received a whole image: keep it, and tell the user running the stand-in</summary>
        internal void FirmwareReceived(byte[] image, int pages, int pageSize, string bootloader, int port)
        {
            lock (Sync) firmware = (byte[])image.Clone();
            Console.Error.WriteLine("DeviceSim dms " + port + ": firmware image received (" + bootloader + "), " + pages
                + " pages of " + pageSize + " bytes, crc32 " + Crc32(image).ToString("X8"));
        }

        /// <summary>the serial-config menu saved a model ("d"/"r") and serial; another model gets that model's cal tables</summary>
        internal void SaveIdentity(string model, int serial, int port)
        {
            lock (Sync)
            {
                if (model != Model)
                {
                    Model = model;
                    DefaultCals();
                }
                Serial = serial;
            }
            Console.Error.WriteLine("DeviceSim dms " + port + ": serial config saved, model " + model + ", serial " + serial);
        }

        /// <summary>CRC-32 (IEEE 802.3, as zip) of an image, for the report</summary>
        public static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        // ---------------------------------------------------------------- optics

        /// <summary>D curve: signal / peak signal at distance d (um)</summary>
        public static double DRatio(double d)
        {
            double x = Math.Max(d, 0) / PeakDistance;
            return 0.01 + 0.99 * x * x * Math.Exp(2 * (1 - x));
        }

        /// <summary>RC curve: signal at distance d (um)</summary>
        public static double RcSignal(double d)
        {
            return 0.2 + 4.8 * (1 - Math.Exp(-Math.Max(d, 0) / 2500));
        }

        /// <summary>noise-free signal at distance d</summary>
        public double CleanSignal(double d) { return RC ? RcSignal(d) : PhysicalPeak * DRatio(d); }

        /// <summary>the signal normalised to 0..1 (sets the SNR)</summary>
        private double Normalised(double d) { return RC ? (RcSignal(d) - 0.2) / 4.8 : DRatio(d); }

        private static double SnrAt(double q, double gain) { return Math.Min(255, (20 + 220 * q) * gain / 100); }

        /// <summary>what the cal tables store as "signal" for distance d: the ratio for D, the signal for RC</summary>
        private double CalSignal(double d) { return RC ? RcSignal(d) : DRatio(d); }

        private DmsCal MakeCal(string description, double from, double to, double step)
        {
            DmsCal cal = new DmsCal { Description = description, CalGain = 100 };
            for (double d = from; d <= to + step / 2; d += step)
                cal.Points.Add(new DmsCalPoint(d, Math.Round(CalSignal(d), 6), (uint)Math.Round(SnrAt(Normalised(d), 100))));
            return cal;
        }

        private double TempTarget() { return Math.Max(Ambient, SetTemp); }

        /// <summary>
        /// the Bluetooth module's "/Pbtb" answer: charge volts GX GY GZ; the mount tilts 20 +- 5 degrees about X
        /// </summary>
        internal string ModuleLine()
        {
            lock (Sync)
            {
                double t = clock.Elapsed.TotalSeconds;
                double charge = Math.Max(5, 90 - t / 60), tilt = (20 + 5 * Math.Sin(t / 8)) * Math.PI / 180;
                return Num.F(Math.Round(charge, 1)) + " " + Num.F(Math.Round(3.3 + 0.009 * charge, 3)) + " " +
                       Num.F(Math.Round(0.3 + 0.002 * Gauss(), 4)) + " " + Num.F(Math.Round(Math.Cos(tilt), 4)) + " " +
                       Num.F(Math.Round(Math.Sin(tilt), 4));
            }
        }

        private double Gauss()
        {
            double u1 = 1.0 - rnd.NextDouble(), u2 = rnd.NextDouble();
            return Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
        }

        /// <summary>
        /// take one reading of the bench target. deltaUs: the sample spacing to report (stream), or -1 for the time
        /// since the previous reading
        /// </summary>
        public DmsSample Measure(int deltaUs)
        {
            double d = Bench.Distance;
            lock (Sync)
            {
                double now = clock.Elapsed.TotalSeconds;
                double dt = now - tempAt;
                tempAt = now;
                temp += (TempTarget() - temp) * (1 - Math.Exp(-dt / 5.0));

                DmsSample s = new DmsSample();
                if (deltaUs < 0) deltaUs = lastSampleAt < 0 ? 0 : (int)Math.Min(65535, (now - lastSampleAt) * 1e6);
                lastSampleAt = now;
                s.DeltaUs = (ushort)deltaUs;

                double scale = RC ? 5.0 : PhysicalPeak;
                double noise = 0.002 * scale / Math.Sqrt(Math.Pow(2, Math.Max(0, ReadAvg)));
                s.Signal = Math.Max(1e-4, CleanSignal(d) + noise * Gauss());
                s.Snr = (uint)Math.Max(0, Math.Min(255, Math.Round(SnrAt(Normalised(d), Gain) + Gauss())));
                s.Temp = temp + 0.03 * Gauss();
                Lookup(s);
                return s;
            }
        }

        /// <summary>the sensor's own distance look-up in the selected cal table (as the host's GetDistance does)</summary>
        private void Lookup(DmsSample t)
        {
            t.Near = t.Far = t.Snrp = 0;
            DmsCal cal = CalSelect >= 1 && CalSelect <= CalSlots ? Cals[CalSelect] : null;
            if (cal == null || cal.Points.Count < 3 || t.Signal <= 0) return;
            List<DmsCalPoint> p = cal.Points;
            int n = p.Count, i;
            if (RC)
            {
                double min = double.MaxValue;
                foreach (DmsCalPoint q in p) min = Math.Min(min, q.Signal);
                if (t.Signal < min || t.Signal > p[n - 1].Signal * 1.01) return;
                for (i = n - 2; i > 0; i--) if (p[i].Signal <= t.Signal) break;
                t.Near = Interp(p[i], p[i + 1], t.Signal);
                double cpSnr = p[i].Snr + (t.Signal - p[i].Signal) * ((double)p[i + 1].Snr - p[i].Snr) / (p[i + 1].Signal - p[i].Signal);
                if (cpSnr > 0 && Gain > 0) t.Snrp = t.Snr * 100.0 / cpSnr * cal.CalGain / Gain;
            }
            else
            {
                double r = t.Signal / PeakSignal;
                t.Snrp = r * 100;
                if (n < 4) return;
                double max = 0;
                foreach (DmsCalPoint q in p) max = Math.Max(max, q.Signal);
                if (r > max) return;
                if (r > p[n - 1].Signal * 0.99)
                {
                    for (i = n - 2; i >= 1; i--) if (p[i].Signal >= r) break;
                    t.Far = Interp(p[i], p[i + 1], r);
                }
                if (r >= p[0].Signal)
                {
                    for (i = 0; i <= n - 2; i++) if (p[i].Signal >= r) break;
                    if (i > 0) i--;
                    t.Near = Interp(p[i], p[i + 1], r);
                }
            }
            if (double.IsNaN(t.Near) || t.Near < 0 || t.Near > 999999) t.Near = 0;
            if (double.IsNaN(t.Far) || t.Far < 0 || t.Far > 999999) t.Far = 0;
        }

        private static double Interp(DmsCalPoint a, DmsCalPoint b, double s)
        {
            if (b.Signal == a.Signal) return a.Distance;
            return a.Distance + (s - a.Signal) * (b.Distance - a.Distance) / (b.Signal - a.Signal);
        }

        /// <summary>
        /// how long the serial line at the sensor's bit rate takes for n bytes (10 bits each), ms: a stream cannot go
        /// faster than its line, even over TCP (and the host, reading byte by byte, keeps up only so far)
        /// </summary>
        internal double WireMs(int bytes)
        {
            int bps;
            lock (Sync) bps = Bps;
            return bytes * 10.0 * 1000 / Math.Max(300, bps);
        }

        // ---------------------------------------------------------------- configuration

        /// <summary>the bit rates the sensor accepts (over TCP the rate has no effect)</summary>
        internal static bool ValidBps(int bps)
        {
            return Array.IndexOf(new[] { 9600, 19200, 38400, 57600, 115200, 230400, 250000, 460800, 500000, 921600, 1000000 }, bps) >= 0;
        }

        internal static bool ValidCalGain(long g) { return g >= 1 && g <= 255; }

        /// <summary>
        /// check one configuration value by its CLI name (names as in getConfig); returns the normalised value text to
        /// store with Apply, or null when the value is out of range. Call under Sync.
        /// </summary>
        internal string Validate(string key, string value)
        {
            switch (key.ToLowerInvariant())
            {
                case "avg": return Int(value, 0, 255);
                case "settemp": return Int(value, 0, 85);
                case "gain": return Int(value, 1, 255);
                case "caltable": return Int(value, 1, CalSlots);
                case "tformat":
                case "tformatdef": return Int(value, 0, 255);
                case "poscode": return Int(value, 0, 255);
                case "aout1":
                case "aout2": return Int(value, 0, 255);
                case "rsforce": return Int(value, 0, 1);
                case "bps":
                    string b = Int(value, 1, 1000000);
                    return b != null && ValidBps(int.Parse(b)) ? b : null;
                case "dpeak":
                    return Num.TryDouble(value, out double p) && p > 0 && p < 1e6 ? Num.F(p) : null;
                case "sign":
                    return value != null && value.Length <= 24 ? value.Trim() : null;
                case "uom":
                    return Num.MicronsPer(value) > 0 ? value : null;
                default: return null;
            }
        }

        /// <summary>store a value that Validate returned. Call under Sync.</summary>
        internal void Apply(string key, string v)
        {
            switch (key.ToLowerInvariant())
            {
                case "avg": ReadAvg = int.Parse(v); break;
                case "settemp": SetTemp = int.Parse(v); break;
                case "gain": Gain = uint.Parse(v); break;
                case "caltable": CalSelect = int.Parse(v); break;
                case "tformat": Tformat = uint.Parse(v); break;
                case "tformatdef": TformatDef = uint.Parse(v); break;
                case "poscode": Position = int.Parse(v); break;
                case "aout1": Aout1 = int.Parse(v); break;
                case "aout2": Aout2 = int.Parse(v); break;
                case "rsforce": RSforce = v == "1"; break;
                case "bps": Bps = int.Parse(v); break;
                case "dpeak": PeakSignal = Num.ParseDouble(v); break;
                case "sign": Signature = v; break;
                case "uom": Uom = v; break;
            }
        }

        private static string Int(string value, long min, long max)
        {
            if (!Num.TryDouble(value, out double d) || d != Math.Floor(d) || d < min || d > max) return null;
            return ((long)d).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public sealed class DmsSample
    {
        public ushort DeltaUs;
        public double Signal;
        public uint Snr;
        public double Temp;
        public double Near, Far, Snrp;
    }

    public sealed class DmsCal
    {
        public string Description = "empty";
        public uint CalGain = 100;
        public readonly List<DmsCalPoint> Points = new List<DmsCalPoint>();
    }

    public struct DmsCalPoint
    {
        public double Distance;   // um
        public double Signal;
        public uint Snr;
        public DmsCalPoint(double distance, double signal, uint snr) { Distance = distance; Signal = signal; Snr = snr; }
    }

    /// <summary>number text as the sensor reads and writes it: '.' decimal point whatever the culture</summary>
    internal static class Num
    {
        public static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

        public static bool TryDouble(string s, out double d)
        {
            d = 0;
            if (s == null) return false;
            return double.TryParse(s.Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float, Inv, out d)
                && !double.IsNaN(d) && !double.IsInfinity(d);
        }

        public static double ParseDouble(string s) { TryDouble(s, out double d); return d; }

        public static string F(double d) { return d.ToString("0.######", Inv); }

        /// <summary>microns per unit of a unit name as the host writes it (micron, mm, mI, inch), 0 if unknown</summary>
        public static double MicronsPer(string uom)
        {
            switch ((uom ?? "").Trim().ToLowerInvariant())
            {
                case "micron": case "um": case "µm": return 1;
                case "mm": return 1000;
                case "mi": case "minch": case "milliinch": return 25.4;
                case "inch": case "in": return 25400;
                default: return 0;
            }
        }
    }
}
