// Stand-in for the NEAT motion stage: a 2 inch stepper stage with a linear encoder on a NEAT controller (9600 bps),
// as the host (src/Equip/Stages/Stage_NEAT.cs) drives it. Position convention: StageAxis.cs (0 = home = distance 0
// from the sensor, increasing away from it; Bench.Distance follows the stage).
//
// Commands end with CR (a LF ends one too); upper or lower case. A command is answered "*" (the prompt), a query
// its value, CR LF and "*". No echo.
//   MED, MFD   the set-up the host sends at Init: "*" (no effect here)
//   MH+        home (to the home switch, distance 0): "*" at once, then the stage moves
//   MA n       move to n motor steps of 10 microinch (0.254 um), negative away from the sensor: "*" at once, then the
//              stage moves. Past either end of the travel the stage stops at the limit switch.
//   RS         status: "B" (busy) while the stage moves, "F" (finished) when it stands still:  "F\r\n*"
//   RE         the encoder: "E" and its count, 0.1 um counts, negative away from the sensor:    "E-12700\r\n*"
//   else       "?\r\n*" (a MA without a whole number too), and nothing moves
// So MA -5000 (1.27 mm) reads back E-12700.
//
// Options: speed=N  mm/s (default 10), see StageAxis.cs
using System;
using System.Globalization;

namespace DeviceSim
{
    public sealed class StageNeat : StageDevice
    {
        public const double Travel = 2 * 25400;    // um
        public const double UmPerStep = 0.254;     // 10 microinch
        public const double UmPerCount = 0.1;      // encoder

        public StageNeat(DeviceSpec spec, int number)
        {
            spec.Check(new string[0], new[] { "speed" });
            Spec = spec;
            Axis = new StageAxis(spec, Travel);
        }

        protected override void Handle(Connection conn, string line)
        {
            string s = line.Trim().ToUpperInvariant();
            if (s == "MED" || s == "MFD")
            {
                Send(conn, "*");
            }
            else if (s == "MH+")
            {
                Axis.MoveTo(0);
                Send(conn, "*");
            }
            else if (s.StartsWith("MA") && long.TryParse(s.Substring(2).Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long steps))
            {
                Axis.MoveTo(-steps * UmPerStep);
                Send(conn, "*");
            }
            else if (s == "RS")
            {
                Send(conn, (Axis.Moving ? "B" : "F") + "\r\n*");
            }
            else if (s == "RE")
            {
                long count = (long)Math.Round(-Axis.Position / UmPerCount);
                Send(conn, "E" + count.ToString(CultureInfo.InvariantCulture) + "\r\n*");
            }
            else
            {
                Send(conn, "?\r\n*");
            }
        }
    }
}
