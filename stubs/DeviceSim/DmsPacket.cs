// Stand-in for the DMS sensor's packet (binary) protocol, as clsDMSv2 (DMSreset, GetPacket, GetConfig, SetConfig,
// GetCalibrations, SetCal, GetTarget, StreamRead, DMSstreamExit, BPSchange) frames and reads it.
//   Command: 4-byte prefix  192+((sn>>9)&63)  192+((sn>>3)&63)  192+((sn&7)<<3)  128+cmd   (sn 0 = any sensor).
//     Bytes that do not complete a prefix are ignored: text such as "/Pbtb\n", the reset bytes 0a 0a 81 81 00 00.
//   Reply:   length (2 bytes, big-endian) | payload | checksum (2 bytes, big-endian: sum of the length bytes and
//     the payload, 16 bits). Payload = serial addressed (2 bytes, so 0 until the host has read the real one) | cmd |
//     data. Numbers are big-endian; floats are IEEE singles, big-endian.
//   1  GetStatus    data: status 0, 0
//   3  GetConfig    63 data bytes, payload offsets: 3 fwVer float | 7 model 'D'/'R' | 8 dualCh | 9 Tformat | 10 avg |
//                   11 setTemp | 12 signature (24, space padded) | 36 peakSignal float | 40 gain | 41..49 0 | 50 RSforce |
//                   51 calSelect | 52 serial u16 | 54 deltaT float | 60 modelcode | 62 aout1 | 63 aout2 | 64,65 0
//   4  SetConfig    the sensor answers 3 bytes (serial, cmd), then reads text lines: "16", the 16 values (0, Tformat,
//                   avg, setTemp, signature, calSelect, peakSignal, gain, position, uom, model, RSforce, sn, sn, aout1,
//                   aout2; 0 = no change for position/uom/sn, model is never changed), then the decimal byte sum of
//                   those lines (with their '\n'). data: result (0 ok, 1 range, 2 checksum), 0
//   5  GetCal       the selected cal table, as SendNextCal
//   7  SetCal       as SetConfig with lines: count (3 + 3 per point), slot, description, calGain, then per point
//                   distance (um), signal, snr; then the sum. data: result
//   11 GetTarget    one target per Tformat: 0x01 delta u16 (us) | 0x02 signal float (else u16 = signal / peakSignal) |
//                   0x04 snr byte | 0x08 temperature u16 (1/16 C) | 0x10 ran, adj u24 (adj first on RC models);
//                   zero padded to at least 10 payload bytes
//   12 StreamStart  stream packets of 255 targets (as GetTarget, without ran/adj), the first one as the reply, then
//                   one every 25.5 ms (10 kHz) or, if longer, the packet's time on the line at the sensor's bit rate
//                   (2298 bytes: 1.2 s at the default 19200, 0.2 s at 115200); any byte from the host stops the stream
//   14 MaxCalSlot   data: number of cal slots (8); the next SendNextCal sends slot 1
//   15 SendNextCal  data: slot | description (24, space padded) | calGain | count A | count B | A points in table
//                   order then B points in reverse order, each distance float, signal float, snr byte. D tables:
//                   A = up to the peak, B = the far side; RC tables: all in A
//   Single bytes 131..135 (not after a prefix) set the bit rate 9600, 19200, 57600, 115200, 38400: no reply.
// The bytes pass the firmware's text menu first (DmsBoot.cs): it answers the ping "/1" and starts the bootloaders;
// it leaves the bytes of a SetConfig/SetCal text block alone.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

namespace DeviceSim
{
    internal sealed class DmsPacketSession : IDmsProtocol
    {
        public const int StreamSamples = 255;
        public const double StreamPeriodMs = 25.5;
        private const int TextLen = 24;

        private const int GetStatus = 1, GetConfig = 3, SetConfig = 4, GetCal = 5, SetCal = 7, GetTarget = 11,
            StreamStart = 12, MaxCalSlot = 14, SendNextCal = 15;

        private readonly DmsSensor dev;
        private readonly Connection conn;
        private readonly byte[] hist = new byte[3];
        private int histCount;
        private TextBlock block;        // text lines of a SetConfig/SetCal being received
        private volatile bool streaming;
        private volatile int streamGen;   // the stream a loop belongs to: a loop of an earlier StreamStart ends
        private int nextCalSlot = 1;
        private readonly StringBuilder line = new StringBuilder();   // a text line to the Bluetooth module

        public DmsPacketSession(DmsSensor dev, Connection conn)
        {
            this.dev = dev;
            this.conn = conn;
        }

        /// <summary>inside a SetConfig/SetCal text block: its lines are values, not for the text menu</summary>
        public bool Busy { get { return block != null; } }

        /// <summary>one byte from the host (DmsTextMenu passes on what is not its own)</summary>
        public void Feed(byte b)
        {
            try { Take(b); }
            catch (Exception e)
            {
                Console.Error.WriteLine("DeviceSim dms (packet): " + e.Message);
                block = null;
                histCount = 0;
            }
        }

        /// <summary>the connection ended or the firmware stopped (bootloader): no more stream packets</summary>
        public void Halt()
        {
            lock (conn.WriteLock) streaming = false;
        }

        private void Take(byte b)
        {
            if (streaming)
            {
                lock (conn.WriteLock) streaming = false;   // any byte from the host ends the stream
            }
            if (block != null)
            {
                if (b < 0x80)
                {
                    if (block.Add(b))
                    {
                        TextBlock done = block;
                        block = null;
                        Finish(done);
                    }
                    return;
                }
                block = null;   // a command byte ends an unfinished text block
            }
            if (dev.Module) ModuleText(b);
            if (b >= 0x80 && b < 0xC0 && histCount == 3 && hist[0] >= 0xC0 && hist[1] >= 0xC0 && hist[2] >= 0xC0)
            {
                int serial = ((hist[0] & 0x3f) << 9) | ((hist[1] & 0x3f) << 3) | ((hist[2] >> 3) & 7);
                histCount = 0;
                if (serial == 0 || serial == dev.Serial) Command(b - 0x80, serial);
                return;
            }
            if (b >= 131 && b <= 135)
            {
                int[] rates = { 9600, 19200, 57600, 115200, 38400 };
                lock (dev.Sync) dev.Bps = rates[b - 131];
                histCount = 0;
                return;
            }
            if (histCount == 3)
            {
                hist[0] = hist[1];
                hist[1] = hist[2];
                hist[2] = b;
            }
            else hist[histCount++] = b;
        }

        /// <summary>
        /// the Bluetooth module in front of the sensor answers its own text line "/Pbtb"
        /// </summary>
        private void ModuleText(byte b)
        {
            if (b == '\n')
            {
                if (line.ToString().Trim() == "/Pbtb") conn.WriteLine(dev.ModuleLine());
                line.Clear();
            }
            else if (b >= 0x20 && b < 0x7f && line.Length < 64) line.Append((char)b);
            else line.Clear();
        }

        private void Command(int cmd, int serial)
        {
            switch (cmd)
            {
                case GetStatus:
                    Send(Payload(serial, cmd, 2));
                    break;
                case GetConfig:
                    Send(ConfigPayload(serial));
                    break;
                case SetConfig:
                case SetCal:
                    conn.Write(new[] { (byte)(serial >> 8), (byte)serial, (byte)cmd });   // ready for the text
                    block = new TextBlock(cmd, serial);
                    break;
                case GetCal:
                    int sel;
                    lock (dev.Sync) sel = dev.CalSelect;
                    Send(CalPayload(serial, cmd, sel));
                    break;
                case GetTarget:
                    {
                        List<byte> p = new List<byte>(Payload(serial, cmd, 0));
                        AddTarget(p, dev.Measure(-1), true);
                        while (p.Count < 10) p.Add(0);
                        Send(p.ToArray());
                        break;
                    }
                case StreamStart:
                    {
                        int gen;
                        lock (conn.WriteLock)
                        {
                            streaming = true;
                            gen = ++streamGen;
                            Send(StreamPayload(serial, cmd));
                        }
                        new Thread(() => StreamLoop(serial, cmd, gen)) { IsBackground = true, Name = "dms packet stream" }.Start();
                        break;
                    }
                case MaxCalSlot:
                    {
                        byte[] p = Payload(serial, cmd, 1);
                        p[3] = DmsSensor.CalSlots;
                        nextCalSlot = 1;
                        Send(p);
                        break;
                    }
                case SendNextCal:
                    Send(CalPayload(serial, cmd, nextCalSlot));
                    nextCalSlot = nextCalSlot % DmsSensor.CalSlots + 1;
                    break;
                default:
                    break;   // not a DMS command (the bootloader's and others'): no reply
            }
        }

        // ------------------------------------------------------------ framing

        private static byte[] Payload(int serial, int cmd, int dataLength)
        {
            byte[] p = new byte[3 + dataLength];
            p[0] = (byte)(serial >> 8);
            p[1] = (byte)serial;
            p[2] = (byte)cmd;
            return p;
        }

        private static byte[] Frame(byte[] payload)
        {
            byte[] f = new byte[payload.Length + 4];
            f[0] = (byte)(payload.Length >> 8);
            f[1] = (byte)payload.Length;
            Array.Copy(payload, 0, f, 2, payload.Length);
            int sum = 0;
            for (int i = 0; i < payload.Length + 2; i++) sum += f[i];
            f[f.Length - 2] = (byte)(sum >> 8);
            f[f.Length - 1] = (byte)sum;
            return f;
        }

        /// <summary>a reply takes its time on the sensor's serial line, as the stream does</summary>
        private void Send(byte[] payload)
        {
            byte[] frame = Frame(payload);
            Thread.Sleep((int)dev.WireMs(frame.Length));
            conn.Write(frame);
        }

        private static void PutFloat(byte[] p, int at, double v)
        {
            byte[] b = BitConverter.GetBytes((float)v);
            if (BitConverter.IsLittleEndian) Array.Reverse(b);
            Array.Copy(b, 0, p, at, 4);
        }

        private static void AddFloat(List<byte> p, double v)
        {
            byte[] b = new byte[4];
            PutFloat(b, 0, v);
            p.AddRange(b);
        }

        private static void AddU16(List<byte> p, double v)
        {
            int n = (int)Math.Max(0, Math.Min(65535, Math.Round(v)));
            p.Add((byte)(n >> 8));
            p.Add((byte)n);
        }

        private static void AddU24(List<byte> p, double v)
        {
            int n = (int)Math.Max(0, Math.Min(0xFFFFFF, Math.Round(v)));
            p.Add((byte)(n >> 16));
            p.Add((byte)(n >> 8));
            p.Add((byte)n);
        }

        private static void PutText(byte[] p, int at, string s)
        {
            for (int i = 0; i < TextLen; i++)
            {
                char c = s != null && i < s.Length ? s[i] : ' ';
                p[at + i] = (byte)(c < 0x80 ? c : '?');
            }
        }

        // ------------------------------------------------------------ contents

        private byte[] ConfigPayload(int serial)
        {
            byte[] p = Payload(serial, GetConfig, 63);
            lock (dev.Sync)
            {
                PutFloat(p, 3, DmsSensor.FirmwareVersion);
                p[7] = (byte)(dev.RC ? 'R' : 'D');
                p[8] = 0;
                p[9] = (byte)dev.Tformat;
                p[10] = (byte)dev.ReadAvg;
                p[11] = (byte)dev.SetTemp;
                PutText(p, 12, dev.Signature);
                PutFloat(p, 36, dev.PeakSignal);
                p[40] = (byte)Math.Min(255, dev.Gain);
                p[50] = (byte)(dev.RSforce ? 1 : 0);
                p[51] = (byte)dev.CalSelect;
                p[52] = (byte)(dev.Serial >> 8);
                p[53] = (byte)dev.Serial;
                PutFloat(p, 54, 0.25);
                p[60] = (byte)(dev.RC ? 2 : 1);
                p[62] = (byte)dev.Aout1;
                p[63] = (byte)dev.Aout2;
            }
            return p;
        }

        private byte[] CalPayload(int serial, int cmd, int slot)
        {
            List<byte> p = new List<byte>(Payload(serial, cmd, 0));
            lock (dev.Sync)
            {
                DmsCal cal = slot >= 1 && slot <= DmsSensor.CalSlots && dev.Cals[slot] != null ? dev.Cals[slot] : new DmsCal();
                List<DmsCalPoint> pts = cal.Points;
                int first = pts.Count;
                if (!dev.RC && pts.Count > 0)
                {
                    int peak = 0;
                    for (int i = 1; i < pts.Count; i++) if (pts[i].Signal > pts[peak].Signal) peak = i;
                    first = peak + 1;
                }
                byte[] head = new byte[TextLen + 4];
                head[0] = (byte)slot;
                PutText(head, 1, cal.Description);
                head[TextLen + 1] = (byte)Math.Min(255, cal.CalGain);
                head[TextLen + 2] = (byte)first;
                head[TextLen + 3] = (byte)(pts.Count - first);
                p.AddRange(head);
                for (int i = 0; i < first; i++) AddPoint(p, pts[i]);
                for (int i = pts.Count - 1; i >= first; i--) AddPoint(p, pts[i]);
            }
            return p.ToArray();
        }

        private static void AddPoint(List<byte> p, DmsCalPoint pt)
        {
            AddFloat(p, pt.Distance);
            AddFloat(p, pt.Signal);
            p.Add((byte)Math.Min(255, pt.Snr));
        }

        private void AddTarget(List<byte> p, DmsSample t, bool ranAdj)
        {
            uint f;
            double peak;
            uint gain;
            lock (dev.Sync)
            {
                f = dev.Tformat;
                peak = dev.PeakSignal;
                gain = dev.Gain;
            }
            if ((f & 0x01) != 0) AddU16(p, t.DeltaUs);
            if ((f & 0x02) != 0) AddFloat(p, t.Signal);
            else AddU16(p, peak > 0 ? t.Signal / peak : 0);
            if ((f & 0x04) != 0) p.Add((byte)Math.Min(255, t.Snr));
            if ((f & 0x08) != 0) AddU16(p, t.Temp * 16);
            if ((f & 0x10) != 0 && ranAdj)
            {
                double ran = t.Signal / 5.0 * 0xFFFFFF;   // raw detector counts
                double adj = gain * 1000;                  // gain setting of the front end
                if (dev.RC) { AddU24(p, adj); AddU24(p, ran); }
                else { AddU24(p, ran); AddU24(p, adj); }
            }
        }

        /// <summary>one stream packet: 255 targets spaced by the stream period</summary>
        private byte[] StreamPayload(int serial, int cmd)
        {
            List<byte> p = new List<byte>(Payload(serial, cmd, 0));
            int deltaUs = (int)Math.Min(65535, Math.Round(StreamPeriod() * 1000 / StreamSamples));
            for (int i = 0; i < StreamSamples; i++) AddTarget(p, dev.Measure(deltaUs), false);
            return p.ToArray();
        }

        /// <summary>ms per stream packet: 255 samples at 10 kHz, or the packet's time on the line if that is longer</summary>
        private double StreamPeriod()
        {
            uint f;
            lock (dev.Sync) f = dev.Tformat;
            int record = ((f & 1) != 0 ? 2 : 0) + ((f & 2) != 0 ? 4 : 2) + ((f & 4) != 0 ? 1 : 0) + ((f & 8) != 0 ? 2 : 0);
            return Math.Max(StreamPeriodMs, dev.WireMs(3 + 4 + StreamSamples * record));
        }

        private void StreamLoop(int serial, int cmd, int gen)
        {
            try { StreamPackets(serial, cmd, gen); }
            catch (Exception e) { Console.Error.WriteLine("DeviceSim dms (packet) stream: " + e.Message); }
        }

        private void StreamPackets(int serial, int cmd, int gen)
        {
            Stopwatch sw = Stopwatch.StartNew();
            double next = StreamPeriod();
            while (streaming && gen == streamGen && conn.IsOpen)
            {
                double wait = next - sw.Elapsed.TotalMilliseconds;
                if (wait > 0) Thread.Sleep((int)Math.Ceiling(wait));
                else if (wait < -100) next = sw.Elapsed.TotalMilliseconds;   // fell behind: no catching up in bursts
                byte[] frame = Frame(StreamPayload(serial, cmd));
                lock (conn.WriteLock)
                {
                    if (!streaming || gen != streamGen) break;
                    conn.Write(frame);
                }
                next += StreamPeriod();
            }
        }

        // ------------------------------------------------------------ SetConfig / SetCal text

        private void Finish(TextBlock t)
        {
            byte[] reply = Payload(t.Serial, t.Cmd, t.Cmd == SetConfig ? 2 : 1);
            reply[3] = t.Bad ? (byte)1 : t.ChecksumOK ? (t.Cmd == SetConfig ? ApplyConfig(t.Values) : ApplyCal(t.Values)) : (byte)2;
            Send(reply);
        }

        /// <summary>the 16 SetConfig values; 0 ok, 1 out of range (nothing changed)</summary>
        private byte ApplyConfig(List<string> v)
        {
            if (v.Count < 16) return 1;
            string[] keys = { null, "Tformat", "avg", "setTemp", "sign", "calTable", "Dpeak", "gain", "posCode", null, null, "RSforce", null, null, "aout1", "aout2" };
            lock (dev.Sync)
            {
                List<KeyValuePair<string, string>> set = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < keys.Length; i++)
                {
                    if (keys[i] == null) continue;
                    if (keys[i] == "posCode" && v[i].Trim() == "0") continue;   // 0: no position code
                    string ok = dev.Validate(keys[i], keys[i] == "sign" ? v[i].TrimEnd(' ', '\0') : v[i]);
                    if (ok == null) return 1;
                    set.Add(new KeyValuePair<string, string>(keys[i], ok));
                }
                foreach (var kv in set) dev.Apply(kv.Key, kv.Value);
            }
            return 0;
        }

        /// <summary>slot, description, calGain, then distance/signal/snr per point; 0 ok, 1 out of range</summary>
        private byte ApplyCal(List<string> v)
        {
            if (v.Count < 3 + 3 * 3 || (v.Count - 3) % 3 != 0 || (v.Count - 3) / 3 > 255) return 1;
            if (!int.TryParse(v[0].Trim(), NumberStyles.Integer, Num.Inv, out int slot) || slot < 1 || slot > DmsSensor.CalSlots) return 1;
            string descr = v[1].TrimEnd(' ', '\0');
            if (descr.Length < 1 || descr.Length > TextLen) return 1;
            if (!long.TryParse(v[2].Trim(), NumberStyles.Integer, Num.Inv, out long gain) || !DmsSensor.ValidCalGain(gain)) return 1;
            DmsCal cal = new DmsCal { Description = descr, CalGain = (uint)gain };
            for (int i = 3; i < v.Count; i += 3)
            {
                if (!Num.TryDouble(v[i], out double d) || !Num.TryDouble(v[i + 1], out double s)
                    || !uint.TryParse(v[i + 2].Trim(), NumberStyles.Integer, Num.Inv, out uint snr)) return 1;
                cal.Points.Add(new DmsCalPoint(d, s, snr));
            }
            lock (dev.Sync) dev.Cals[slot] = cal;
            return 0;
        }

        /// <summary>"N\n", N lines, then the decimal 16-bit byte sum of everything before it, "\n"</summary>
        private sealed class TextBlock
        {
            public readonly int Cmd, Serial;
            public readonly List<string> Values = new List<string>();
            public bool Bad;
            private readonly StringBuilder cur = new StringBuilder();
            private int expected = -1, lines, sum;
            private bool inChecksum;
            private string checksumLine;

            public TextBlock(int cmd, int serial)
            {
                Cmd = cmd;
                Serial = serial;
            }

            public bool ChecksumOK
            {
                get { return int.TryParse((checksumLine ?? "").Trim(), NumberStyles.Integer, Num.Inv, out int c) && c == (sum & 0xffff); }
            }

            /// <summary>take one byte; true when the block is complete (or unreadable: Bad)</summary>
            public bool Add(byte b)
            {
                if (!inChecksum) sum += b;
                if (b != '\n')
                {
                    cur.Append((char)b);
                    if (cur.Length > 1024) return Bad = true;
                    return false;
                }
                string l = cur.ToString();
                cur.Clear();
                lines++;
                if (inChecksum)
                {
                    checksumLine = l;
                    return true;
                }
                if (lines == 1)
                {
                    if (!int.TryParse(l.Trim(), NumberStyles.Integer, Num.Inv, out expected) || expected < 0 || expected > 2000) return Bad = true;
                }
                else Values.Add(l);
                if (lines == expected + 1) inChecksum = true;
                return false;
            }
        }
    }
}
