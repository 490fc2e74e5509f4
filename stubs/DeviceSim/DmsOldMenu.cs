// Stand-in for the text menu of the DMS sensor's old firmware (option fw=2.615 or fw=2.665), as the customer
// sequences drive it (src/clsGrace.cs, src/clsZalveLin.cs, through ComV1.SendExpect: each reply ends with the text
// the host waits for). Such a sensor speaks only this menu. Bytes 0x7F and 0x00 (the wake-up) are ignored; no line
// ends are needed, and a '\n' alone does nothing.
//   /1        selects the sensor: "1:" ("//1" too); then one letter is a command of sensor 1:
//     v         "version:<fw>:"                      e.g. "version:2.615:"
//     y, x      the time stamp, the binary mode toggle: "timestamp off" / "timestamp on", "binary mode off" / "... on"
//     n         "Enter target temperature:"; a number line: ":<n>:" (the set temperature)
//     m         "Enter gain setting 0-100:"; a number line: ":<n>:" (the gain)
//     r         "RS232 force:"; 'n' or 'y': "n:" / "y:"
//     c         "Enter serial delay number:"; a number line n: the custom speed 2000000/(n+1): "custom RS-232 speed:<bps>:"
//     p         "reflect:"; 's': "peak set:" (the peak signal becomes the signal now)
//   /j, /d    averaging 128, 4096: "average=128:", "average=4096:"
//   /a, /b    9600, 19200 bit/s: "RS-232 speed=9.6Kbps:", "RS-232 speed=19.2Kbps:"
//   /c        the custom speed: "RS-232 speed=<bps>:"        e.g. "RS-232 speed=62500:"
// The settings are the sensor's (they last across connections); over TCP or a pty the bit rate only is recorded.
using System;
using System.Text;

namespace DeviceSim
{
    internal sealed class DmsOldMenu
    {
        private readonly DmsSensor dev;
        private readonly Connection conn;
        private bool slash, selected;
        private char waiting;                  // the command whose answer is being read ('n', 'm', 'c', 'r', 'p'), or 0
        private readonly StringBuilder number = new StringBuilder();

        public DmsOldMenu(DmsSensor dev, Connection conn)
        {
            this.dev = dev;
            this.conn = conn;
        }

        public void Run()
        {
            int b;
            while ((b = conn.ReadByte()) >= 0)
                if (b != 0 && b != 0x7f) lock (dev.Sync) Take((char)b);
        }

        private void Take(char c)
        {
            if (waiting != 0)
            {
                Answer(c);
                return;
            }
            if (slash)
            {
                slash = false;
                if (c == '/') { slash = true; return; }
                if (c == '1') { selected = true; conn.Write("1:"); return; }
                Global(c);
                return;
            }
            if (c == '/') { slash = true; selected = false; return; }
            if (!selected) return;
            selected = false;
            switch (c)
            {
                case 'v': conn.Write("version:" + dev.OldFw + ":"); break;
                case 'y': dev.OldTimeStamp = !dev.OldTimeStamp; conn.Write("timestamp " + (dev.OldTimeStamp ? "on" : "off")); break;
                case 'x': dev.OldBinary = !dev.OldBinary; conn.Write("binary mode " + (dev.OldBinary ? "on" : "off")); break;
                case 'n': Ask(c, "Enter target temperature:"); break;
                case 'm': Ask(c, "Enter gain setting 0-100:"); break;
                case 'c': Ask(c, "Enter serial delay number:"); break;
                case 'r': Ask(c, "RS232 force:"); break;
                case 'p': Ask(c, "reflect:"); break;
            }
        }

        private void Global(char c)
        {
            switch (c)
            {
                case 'j': dev.ReadAvg = 7; conn.Write("average=128:"); break;
                case 'd': dev.ReadAvg = 12; conn.Write("average=4096:"); break;
                case 'a': dev.Bps = 9600; conn.Write("RS-232 speed=9.6Kbps:"); break;
                case 'b': dev.Bps = 19200; conn.Write("RS-232 speed=19.2Kbps:"); break;
                case 'c': dev.Bps = dev.OldCustomBps; conn.Write("RS-232 speed=" + dev.OldCustomBps + ":"); break;
            }
        }

        private void Ask(char cmd, string prompt)
        {
            waiting = cmd;
            number.Clear();
            conn.Write(prompt);
        }

        /// <summary>the answer to a prompt: one letter for r and p, a number line for the others</summary>
        private void Answer(char c)
        {
            char cmd = waiting;
            if (cmd == 'r' || cmd == 'p')
            {
                waiting = (char)0;
                if (cmd == 'r' && (c == 'n' || c == 'y')) { dev.RSforce = c == 'y'; conn.Write(c + ":"); }
                if (cmd == 'p' && c == 's') { dev.PeakSignal = dev.Measure(-1).Signal; conn.Write("peak set:"); }
                return;
            }
            if (char.IsDigit(c)) { number.Append(c); return; }
            if (c != '\n') return;
            waiting = (char)0;
            if (!int.TryParse(number.ToString(), out int n)) return;
            if (cmd == 'n') dev.SetTemp = n;
            if (cmd == 'm') dev.Gain = (uint)Math.Min(100, n);
            if (cmd == 'c') { dev.OldCustomBps = 2000000 / (n + 1); conn.Write("custom RS-232 speed:" + dev.OldCustomBps + ":"); return; }
            conn.Write(":" + n + ":");
        }
    }
}
