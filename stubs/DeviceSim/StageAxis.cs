// Stand-in for what the bench's three motion stages (StageNeat.cs, StageAir.cs, StageNewport.cs) have in common: the
// one linear axis that carries the bench target, and a controller that reads text commands from its serial line.
//
// Convention (all three stages): the axis position is the target's distance from the sensor in microns; 0 = home =
// distance 0 (touching the sensor), increasing away from it, up to the stage's travel. While and after a move,
// Bench.Distance = the axis position. The controllers count the other way (negative = away from the sensor), as the
// host classes (src/Equip/Stages/Stage_*.cs) expect. A stage starts where the bench target is (Bench.Distance, kept
// inside its travel), so starting one does not move the target; its state lasts across connections.
//
// A move takes a short settle plus the distance at the stage's speed (option speed=N, mm/s, default 10), at most 1 s
// however far it goes (so a test's moves stay short); the position runs linearly from start to target meanwhile.
// A new move or a stop replaces the one under way, from where the axis is.
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace DeviceSim
{
    public sealed class StageAxis
    {
        public const double DefaultSpeed = 10;       // mm/s
        public const double SettleSeconds = 0.05;
        public const double MaxMoveSeconds = 1.0;
        public const int TickMs = 10;                // how often a move updates Bench.Distance

        /// <summary>how far from home the stage goes, microns</summary>
        public readonly double Travel;
        /// <summary>microns per second</summary>
        public readonly double Speed;

        private readonly object gate = new object();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double from, to;          // microns
        private double startAt, duration; // clock seconds
        private int moveId;               // the move under way: an older move's thread ends
        private bool settled = true;      // Bench.Distance has the move's end (until then every look at the axis sets it)

        public StageAxis(DeviceSpec spec, double travel)
        {
            Travel = travel;
            Speed = spec.Number("speed", DefaultSpeed, 0.001, 1e6) * 1000;
            from = to = Clamp(Bench.Distance);
        }

        public double Clamp(double um) { return Math.Max(0, Math.Min(Travel, um)); }

        /// <summary>where the axis is now, microns</summary>
        public double Position { get { lock (gate) return Update(clock.Elapsed.TotalSeconds); } }

        public bool Moving
        {
            get
            {
                lock (gate)
                {
                    double now = clock.Elapsed.TotalSeconds;
                    Update(now);
                    return now < startAt + duration;
                }
            }
        }

        /// <summary>
        /// the position now; during a move it goes to Bench.Distance as well, so the bench target is where the
        /// controller says the stage is (a test may set Bench.Distance itself once the stage stands still). Under gate.
        /// </summary>
        private double Update(double now)
        {
            double p = At(now);
            if (!settled)
            {
                Bench.Distance = p;
                settled = now >= startAt + duration;
            }
            return p;
        }

        private double At(double now)
        {
            if (now >= startAt + duration) return to;
            return from + (to - from) * (now - startAt) / duration;
        }

        /// <summary>
        /// start a move to um (kept inside the travel); arrived runs (on the move's thread) once the axis is there,
        /// unless another move or a stop came first
        /// </summary>
        public void MoveTo(double um, Action arrived = null)
        {
            int id;
            lock (gate)
            {
                double now = clock.Elapsed.TotalSeconds;
                from = At(now);
                to = Clamp(um);
                startAt = now;
                double d = Math.Abs(to - from);
                duration = d == 0 ? 0 : Math.Min(SettleSeconds + d / Speed, MaxMoveSeconds);
                id = ++moveId;
                settled = false;
            }
            new Thread(() => Run(id, arrived)) { IsBackground = true, Name = "stage move" }.Start();
        }

        /// <summary>stop where the axis is</summary>
        public void Stop()
        {
            lock (gate)
            {
                double now = clock.Elapsed.TotalSeconds;
                from = to = At(now);
                startAt = now;
                duration = 0;
                moveId++;
                Bench.Distance = to;
                settled = true;
            }
        }

        private void Run(int id, Action arrived)
        {
            while (true)
            {
                bool done;
                lock (gate)
                {
                    if (id != moveId) return;   // replaced by a newer move or a stop
                    double now = clock.Elapsed.TotalSeconds;
                    Update(now);
                    done = now >= startAt + duration;
                }
                if (done) break;
                Thread.Sleep(TickMs);
            }
            arrived?.Invoke();
        }
    }

    /// <summary>a stage controller: its axis, and text commands that end with CR or LF (empty lines are skipped)</summary>
    public abstract class StageDevice : SimDevice
    {
        protected StageAxis Axis;

        public override void Serve(Connection conn)
        {
            foreach (string l in Lines(conn, 1024))
            {
                try { Handle(conn, l); }
                catch (Exception e) { Console.Error.WriteLine("DeviceSim " + Spec.Kind + ": '" + l + "': " + e.Message); }
            }
        }

        /// <summary>one command line, without its line end</summary>
        protected abstract void Handle(Connection conn, string line);

        protected static void Send(Connection conn, string text)
        {
            conn.Write(Encoding.ASCII.GetBytes(text));
        }
    }
}
