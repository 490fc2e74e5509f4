// Stand-in for the NEWPORT motion stage: a 50 mm linear stage on a Newport SMC100 controller (57600 bps), as the
// host (src/Equip/Stages/Stage_NEWPORT.cs) drives it. Position convention: StageAxis.cs (0 = home = distance 0 from
// the sensor, increasing away from it; Bench.Distance follows the stage).
//
// Commands are "1XXparam": the controller address (1), two letters, a parameter; they end with CR LF (either ends
// one). Only queries answer, "1XXvalue" CR LF. A command for another address, an unknown one, one with a bad or out
// of range parameter, or one the state does not allow is ignored: no reply, nothing moves (the SMC100 keeps an error
// code for TE, which the host does not ask, so it is not kept here).
//   1TS     "1TS" + the positioner error (4 hex, always 0000 here) + the state (2 hex):  "1TS000033"
//             0A not referenced (at power-on), 1E homing, 28 moving, 32 ready after homing, 33 ready after a move
//   1TP     the position in mm, negative away from the sensor:                         "1TP-1.27"
//   1OR     home (only when not referenced): the stage moves to 0
//   1PAx    move to x mm, -50..0 ('.' decimal point), when ready or moving (a new target replaces the old one)
//   1ACx    set the acceleration, mm/s2: accepted, the move's timing does not use it
//
// Options: homed     start referenced (ready, 32) rather than not referenced (0A), so the host's Init asks nothing
//          speed=N   mm/s (default 10), see StageAxis.cs
using System;
using System.Globalization;

namespace DeviceSim
{
    public sealed class StageNewport : StageDevice
    {
        public const double Travel = 50000;        // um

        private readonly object sync = new object();
        private bool referenced;
        private bool homing;          // the latest motion is the homing: 1E while it runs, 32 after (else 28, 33)

        public StageNewport(DeviceSpec spec, int number)
        {
            spec.Check(new[] { "homed" }, new[] { "speed" });
            Spec = spec;
            Axis = new StageAxis(spec, Travel);
            referenced = homing = spec.Has("homed");
        }

        protected override void Handle(Connection conn, string line)
        {
            string s = line.Trim();
            int a = 0;
            while (a < s.Length && a < 2 && char.IsDigit(s[a])) a++;
            if (a == 0 || s.Substring(0, a) != "1" || s.Length < a + 2) return;
            string cmd = s.Substring(a, 2).ToUpperInvariant();
            string param = s.Substring(a + 2).Trim();
            double x;
            lock (sync)
            {
                switch (cmd)
                {
                    case "TS":
                        if (param == "") Send(conn, "1TS0000" + State() + "\r\n");
                        break;
                    case "TP":
                        if (param == "") Send(conn, "1TP" + Mm(Axis.Position) + "\r\n");
                        break;
                    case "OR":
                        if (param != "" || referenced) break;
                        referenced = homing = true;
                        Axis.MoveTo(0);
                        break;
                    case "PA":
                        if (!referenced || (homing && Axis.Moving)) break;
                        if (!Number(param, out x) || x < -Travel / 1000 || x > 0) break;
                        homing = false;
                        Axis.MoveTo(-x * 1000);
                        break;
                    case "AC":   // accepted; the move's timing does not use it
                        break;
                }
            }
        }

        private string State()
        {
            if (!referenced) return "0A";
            if (Axis.Moving) return homing ? "1E" : "28";
            return homing ? "32" : "33";
        }

        /// <summary>a distance (um) as the controller's position, mm, negative away from the sensor</summary>
        private static string Mm(double um)
        {
            double mm = -um / 1000;
            if (mm == 0) mm = 0;   // no "-0"
            return mm.ToString("0.######", CultureInfo.InvariantCulture);
        }

        private static bool Number(string s, out double d)
        {
            return double.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                CultureInfo.InvariantCulture, out d) && !double.IsNaN(d) && !double.IsInfinity(d);
        }
    }
}
