// Stand-in for the wiring between the bench instruments: the Rigol DG1022 signal generator's CH1 output
// (GenDG1022.cs) goes by BNC tees to CH1 of both oscilloscopes (ScopeDS1102E.cs, ScopeDS2072.cs) and to the Keithley
// 2700 DMM (DmmK2700.cs: its front input and channel 101 of the 7700 card in slot 1). Nothing else is connected:
// a scope's CH2 and EXT trigger input and the DMM's channels 102..120 see 0 V.
//
// The generator drives a high-impedance load (every input on the wire is 1 MOhm or more), so the wire carries
// exactly what the generator is set to: while its output is ON,
//   v = offset + vpp/2 * u(phase)     phase = frequency * t (cycles),  u in -1..1:
//     SIN   sin(2 pi phase)
//     SQU   +1 in the first half of each cycle, -1 in the second (50 % duty)
//     RAMP  -1 rising to +1 over each cycle (100 % symmetry)
//     PULS  as SQU (50 % duty)
//     NOIS  a fresh random value in -1..1 for every sample (no period)
//     DC    0 (v = offset)
// and 0 V while it is OFF (the output relay is open). The DC mean is the offset when ON, 0 when OFF.
// Before any dg1022 is started the generator is as at power-on (SIN, 1 kHz, 5 Vpp, 0 V offset, output OFF).
using System;
using System.Diagnostics;

namespace DeviceSim
{
    public enum Waveform { Sine, Square, Ramp, Pulse, Noise, Dc }

    /// <summary>what one wire carries (immutable): the generator's output settings</summary>
    public sealed class Signal
    {
        public readonly Waveform Shape;
        /// <summary>Hz</summary>
        public readonly double Frequency;
        /// <summary>peak-to-peak volts of the waveform (not used by DC)</summary>
        public readonly double Vpp;
        /// <summary>DC offset, volts</summary>
        public readonly double Offset;
        /// <summary>the output is switched on (otherwise the wire is at 0 V)</summary>
        public readonly bool On;

        /// <summary>a wire with nothing driving it: 0 V</summary>
        public static readonly Signal None = new Signal(Waveform.Dc, 0, 0, 0, false);

        public Signal(Waveform shape, double frequency, double vpp, double offset, bool on)
        {
            Shape = shape;
            Frequency = frequency;
            Vpp = vpp;
            Offset = offset;
            On = on;
        }

        public Signal With(Waveform? shape = null, double? frequency = null, double? vpp = null, double? offset = null, bool? on = null)
        {
            return new Signal(shape ?? Shape, frequency ?? Frequency, vpp ?? Vpp, offset ?? Offset, on ?? On);
        }

        /// <summary>half the swing: v = Offset + Half * u(phase)</summary>
        private double Half { get { return On && Shape != Waveform.Dc ? Vpp / 2 : 0; } }

        /// <summary>a repeating waveform with edges (a scope can trigger on it and measure its frequency)</summary>
        public bool Periodic
        {
            get { return On && Shape != Waveform.Dc && Shape != Waveform.Noise && Frequency > 0 && Vpp > 0; }
        }

        /// <summary>the DC mean, volts</summary>
        public double Mean { get { return On ? Offset : 0; } }
        public double High { get { return Mean + Half; } }
        public double Low { get { return Mean - Half; } }

        /// <summary>the RMS of the AC part (what an AC-coupled RMS meter reads), volts</summary>
        public double AcRms
        {
            get
            {
                switch (Shape)
                {
                    case Waveform.Sine: return Half / Math.Sqrt(2);
                    case Waveform.Ramp:
                    case Waveform.Noise: return Half / Math.Sqrt(3);
                    default: return Half;     // square, pulse; 0 for DC / off
                }
            }
        }

        /// <summary>u(phase) in -1..1 (phase in cycles); noise draws from rnd</summary>
        public double Unit(double phase, Random rnd)
        {
            double f = phase - Math.Floor(phase);
            switch (Shape)
            {
                case Waveform.Sine: return Math.Sin(2 * Math.PI * f);
                case Waveform.Square:
                case Waveform.Pulse: return f < 0.5 ? 1 : -1;
                case Waveform.Ramp: return -1 + 2 * f;
                case Waveform.Noise: return rnd == null ? 0 : 2 * rnd.NextDouble() - 1;
                default: return 0;
            }
        }

        /// <summary>the voltage at the given phase (cycles)</summary>
        public double At(double phase, Random rnd)
        {
            return Mean + Half * Unit(phase, rnd);
        }

        /// <summary>
        /// the phase (cycles, within one period) where the waveform rises through level (volts); NaN if it never does (level
        /// not strictly between Low and High, or no period)
        /// </summary>
        public double RisingPhase(double level)
        {
            if (!Periodic || !(level > Low && level < High)) return double.NaN;
            double u = (level - Mean) / Half;
            switch (Shape)
            {
                case Waveform.Sine: return Math.Asin(u) / (2 * Math.PI);
                case Waveform.Ramp: return (u + 1) / 2;
                default: return 0;   // square, pulse: the rising edge at the start of the cycle
            }
        }
    }

    /// <summary>the bench wiring (see the top of the file); the one signal generator's output is the state here</summary>
    public static class Instruments
    {
        /// <summary>the DG1022's power-on output: SIN, 1 kHz, 5 Vpp, 0 V, output OFF</summary>
        public static readonly Signal PowerOn = new Signal(Waveform.Sine, 1000, 5, 0, false);

        private static readonly object gate = new object();
        private static Signal generator = PowerOn;

        /// <summary>runs from the first use; an untriggered scope shows the signal at the phase it has now</summary>
        public static readonly Stopwatch Clock = Stopwatch.StartNew();

        /// <summary>the signal generator's CH1 output (set by the dg1022; a test may set it directly)</summary>
        public static Signal Generator
        {
            get { lock (gate) return generator; }
            set { lock (gate) generator = value ?? PowerOn; }
        }

        /// <summary>what an oscilloscope's input channel (1 or 2) is wired to</summary>
        public static Signal ScopeInput(int channel)
        {
            return channel == 1 ? Generator : Signal.None;
        }

        /// <summary>what the DMM measures: 0 = its front input (no card channel closed), 101..120 = a card channel</summary>
        public static Signal DmmInput(int channel)
        {
            return channel == 0 || channel == 101 ? Generator : Signal.None;
        }
    }
}
