// Stand-in for the test bench itself: the one target whose distance every simulated device sees (the stages move
// it), the list of device kinds, and the in-process start/stop of devices for tests (Bench.Start(spec) -> port,
// Bench.Device(port) -> the device, e.g. a DmsSensor to look at the firmware image it received).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DeviceSim
{
    public static class Bench
    {
        /// <summary>default simulated target distance, microns: inside the default cal tables of every DMS model</summary>
        public const double DefaultDistance = 1000;

        private static readonly object gate = new object();
        private static double distance = DefaultDistance;
        private static readonly Dictionary<int, Listener> listeners = new Dictionary<int, Listener>();
        private static int devicesStarted;

        /// <summary>the device kinds: name (the part before '=' in a spec) and how to build one</summary>
        private static readonly Dictionary<string, Func<DeviceSpec, int, SimDevice>> kinds =
            new Dictionary<string, Func<DeviceSpec, int, SimDevice>>(StringComparer.OrdinalIgnoreCase)
            {
                { "dms", (spec, number) => new DmsSensor(spec, number) },
                { "neat", (spec, number) => new StageNeat(spec, number) },
                { "air", (spec, number) => new StageAir(spec, number) },
                { "newport", (spec, number) => new StageNewport(spec, number) },
                { "k2700", (spec, number) => new DmmK2700(spec, number) },
                { "ds1102e", (spec, number) => new ScopeDS1102E(spec, number) },
                { "ds2072", (spec, number) => new ScopeDS2072(spec, number) },
                { "dg1022", (spec, number) => new GenDG1022(spec, number) },
            };

        public static IEnumerable<string> Kinds { get { return kinds.Keys; } }

        /// <summary>the simulated target distance in microns, shared by all devices</summary>
        public static double Distance
        {
            get { lock (gate) return distance; }
            set { lock (gate) distance = value; }
        }

        /// <summary>
        /// start one device from a spec "kind=port[,option...]" (as on the command line), listening on 127.0.0.1;
        /// returns the bound port (port 0 picks a free one). Throws ArgumentException for a bad spec.
        /// </summary>
        public static int Start(string spec)
        {
            DeviceSpec s = DeviceSpec.Parse(spec);
            if (!kinds.TryGetValue(s.Kind, out var make))
                throw new ArgumentException("unknown device kind '" + s.Kind + "' (known: " + string.Join(", ", Kinds) + ")");
            int number;
            lock (gate) number = ++devicesStarted;
            SimDevice device = make(s, number);
            Listener l = new Listener(device, s.Port);
            lock (gate) listeners[l.Port] = l;
            return l.Port;
        }

        /// <summary>the device listening on port (started in this process), null if there is none</summary>
        public static SimDevice Device(int port)
        {
            lock (gate) return listeners.TryGetValue(port, out Listener l) ? l.Device : null;
        }

        /// <summary>stop the device listening on port (closes its connection); false if there is none</summary>
        public static bool Stop(int port)
        {
            Listener l;
            lock (gate)
            {
                if (!listeners.TryGetValue(port, out l)) return false;
                listeners.Remove(port);
            }
            l.Stop();
            return true;
        }

        /// <summary>stop every device started in this process</summary>
        public static void StopAll()
        {
            List<int> ports;
            lock (gate) ports = new List<int>(listeners.Keys);
            foreach (int p in ports) Stop(p);
        }
    }

    /// <summary>a parsed "kind=port[,option...]": options are flags ("packet") or key=value ("dist=1500")</summary>
    public sealed class DeviceSpec
    {
        public string Kind;
        public int Port;
        public readonly List<string> Flags = new List<string>();
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static DeviceSpec Parse(string spec)
        {
            if (spec == null) throw new ArgumentException("empty device spec");
            string[] parts = spec.Split(',');
            int eq = parts[0].IndexOf('=');
            if (eq <= 0) throw new ArgumentException("expected kind=port[,option...]");
            DeviceSpec s = new DeviceSpec { Kind = parts[0].Substring(0, eq).Trim().ToLowerInvariant() };
            if (!int.TryParse(parts[0].Substring(eq + 1).Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out s.Port) || s.Port > 65535)
                throw new ArgumentException("bad port '" + parts[0].Substring(eq + 1) + "'");
            for (int i = 1; i < parts.Length; i++)
            {
                string o = parts[i].Trim();
                if (o == "") continue;
                int e = o.IndexOf('=');
                if (e < 0) s.Flags.Add(o.ToLowerInvariant());
                else s.Values[o.Substring(0, e).Trim()] = o.Substring(e + 1).Trim();
            }
            return s;
        }

        public bool Has(string flag) { return Flags.Contains(flag); }

        public double Number(string key, double def, double min, double max)
        {
            if (!Values.TryGetValue(key, out string v)) return def;
            if (!double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) || d < min || d > max)
                throw new ArgumentException("bad value " + key + "=" + v);
            return d;
        }

        /// <summary>throw for options the device kind does not know (so typos do not pass silently)</summary>
        public void Check(string[] flags, string[] keys)
        {
            foreach (string f in Flags)
                if (Array.IndexOf(flags, f) < 0) throw new ArgumentException("unknown option '" + f + "' for " + Kind);
            foreach (string k in Values.Keys)
                if (Array.IndexOf(keys, k.ToLowerInvariant()) < 0) throw new ArgumentException("unknown option '" + k + "=' for " + Kind);
        }
    }

    /// <summary>one simulated device: it keeps its own state across connections and serves one connection at a time</summary>
    public abstract class SimDevice
    {
        public DeviceSpec Spec { get; protected set; }

        /// <summary>talk to one client until it disconnects (runs on that connection's own thread)</summary>
        public abstract void Serve(Connection conn);

        /// <summary>the client's command lines until it disconnects: each ends with CR or LF and is kept to maxLength
        /// characters; empty lines are skipped</summary>
        protected static IEnumerable<string> Lines(Connection conn, int maxLength)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = conn.ReadByte()) >= 0)
            {
                if (b == '\r' || b == '\n')
                {
                    string l = line.ToString();
                    line.Clear();
                    if (l.Trim() != "") yield return l;
                }
                else if (line.Length < maxLength) line.Append((char)b);
            }
        }
    }
}
