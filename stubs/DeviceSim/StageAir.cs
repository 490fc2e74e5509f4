// Stand-in for the AIR motion stage: a 3 inch air-bearing stage on a servo drive with an ASCII terminal (9600 bps),
// as the host (src/Equip/Stages/Stage_AIR.cs) drives it. Position convention: StageAxis.cs (0 = home = distance 0
// from the sensor, increasing away from it; Bench.Distance follows the stage).
//
// Commands end with CR (a LF ends one too); upper or lower case. The drive echoes each command line with CR LF, then
// answers (lines end CR LF):
//   PFB          the position feedback: counts of 0.02 um (1270 a mil), negative away from the sensor, plus PFBOFF
//   PFBOFF n     set the feedback offset (counts; the host sends 0): nothing more
//   STOP         stop where the stage is: nothing more
//   MA p v a     move to feedback position p (counts; v, a: the profile numbers the host sends, "3 1", not modelled):
//                nothing at once; "!" CR LF once the stage is in position (none if a new MA or a STOP comes first)
//   else         "ERROR: ..." (an unknown command, a bad number, or a MA position outside the 0..3 inch travel; then
//                nothing moves). No other reply holds a '!' (unless the command echoed does).
// So "MA -63500 3 1" (1.27 mm) is answered "MA -63500 3 1\r\n", then "!\r\n" when the stage is there.
//
// Options: speed=N  mm/s (default 10), see StageAxis.cs
using System;
using System.Globalization;

namespace DeviceSim
{
    public sealed class StageAir : StageDevice
    {
        public const double Travel = 3 * 25400;    // um
        public const double CountsPerUm = 50;      // 0.02 um counts: 1270 a mil

        private readonly object sync = new object();
        private long offset;                       // PFBOFF, counts

        public StageAir(DeviceSpec spec, int number)
        {
            spec.Check(new string[0], new[] { "speed" });
            Spec = spec;
            Axis = new StageAxis(spec, Travel);
        }

        protected override void Handle(Connection conn, string line)
        {
            string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Send(conn, line + "\r\n");
            string cmd = w[0].ToUpperInvariant();
            long n;
            if (cmd == "PFB" && w.Length == 1)
            {
                long counts;
                lock (sync) counts = (long)Math.Round(-Axis.Position * CountsPerUm) + offset;
                Send(conn, counts.ToString(CultureInfo.InvariantCulture) + "\r\n");
            }
            else if (cmd == "PFBOFF" && w.Length == 2)
            {
                if (!Int(w[1], out n)) Send(conn, "ERROR: bad number\r\n");
                else lock (sync) offset = n;
            }
            else if (cmd == "STOP" && w.Length == 1)
            {
                Axis.Stop();
            }
            else if (cmd == "MA" && w.Length >= 2 && w.Length <= 4)
            {
                bool ok = Int(w[1], out long p);
                for (int i = 2; i < w.Length; i++) ok &= Int(w[i], out n);
                if (!ok)
                {
                    Send(conn, "ERROR: bad number\r\n");
                    return;
                }
                double um;
                lock (sync) um = -(p - offset) / CountsPerUm;
                if (um < -1e-9 || um > Travel + 1e-9)
                {
                    Send(conn, "ERROR: position out of range\r\n");
                    return;
                }
                Axis.MoveTo(um, () => Send(conn, "!\r\n"));
            }
            else
            {
                Send(conn, "ERROR: unknown command\r\n");
            }
        }

        private static bool Int(string s, out long n)
        {
            return long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n);
        }
    }
}
