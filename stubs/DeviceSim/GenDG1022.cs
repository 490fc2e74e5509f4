// Stand-in for the Rigol DG1022 signal generator (2 channels, 20 MHz) as the host drives it
// (src/Equip/SigGens/Rigol_DG1022.cs over src/Equip/SigGens/SigGen.cs). Only CH1 is simulated: it is the bench's one
// generator, wired to CH1 of both scopes and to the DMM (Instruments.cs keeps its settings, so every dg1022 started
// drives that same wire). Starting a dg1022 is its power-on: SIN, 1 kHz, 5 Vpp, 0 V offset, output OFF (as a real
// one), or what the options say. The output drives a high-impedance load (limits below are the DG1022's High Z ones).
//
// Commands (upper or lower case, short or long keywords, [SOURce:] optional; replies end with '\n'; numbers in
// replies "0.000000e+00", 7 significant digits, as the DG1022 sends them):
//   *IDN?                 "RIGOL TECHNOLOGIES,DG1022 ,DG1D1001000NN,,00.03.00.09.00.02.08"  (NN: start number)
//   *RST                  SIN, 1 kHz, 5 Vpp, 0 V offset, output OFF (whatever the options)
//   OUTP ON|OFF|1|0       the output relay; OUTP? -> "ON" / "OFF"
//   FUNC SIN|SQU|RAMP|PULS|NOIS|DC   the waveform (the frequency is kept inside the new shape's range);
//                         FUNC? -> "SIN" / "SQU" / "RAMP" / "PULSE" / "NOISE" / "DC"
//   FREQ f                Hz (MIN / MAX too), kept inside the shape's range: SIN 1 uHz..20 MHz, SQU 1 uHz..5 MHz,
//                         RAMP 1 uHz..150 kHz, PULS 500 uHz..5 MHz; FREQ? -> e.g. "1.000000e+03"
//   VOLT v                amplitude, Vpp, 4 mVpp..20 Vpp and no more than the offset leaves (|offset| + Vpp/2 <= 10 V);
//                         VOLT? -> e.g. "2.000000e+00"
//   VOLT:OFFS v           DC offset, volts, |offset| <= 10 V - Vpp/2 (10 V for DC); VOLT:OFFS? -> e.g. "-5.000000e-01"
// A value out of range is set to the nearest allowed one (as the DG1022 does). Anything else: nothing is sent (shown
// on stderr).
//
// Options (the power-on state): on (output ON), func=sin|squ|ramp|puls|nois|dc, freq=Hz, vpp=V, offs=V.
using System;

namespace DeviceSim
{
    public sealed class GenDG1022 : ScpiDevice
    {
        public const double MaxLevel = 10;     // |offset| + Vpp/2, High Z
        public const double VppMin = 0.004, VppMax = 20;

        private readonly string idn;
        private readonly Signal powerOn;

        public GenDG1022(DeviceSpec spec, int number)
        {
            spec.Check(new[] { "on" }, new[] { "func", "freq", "vpp", "offs" });
            Spec = spec;
            idn = "RIGOL TECHNOLOGIES,DG1022 ,DG1D" + (100100000 + number) + ",,00.03.00.09.00.02.08";
            Waveform shape = Waveform.Sine;
            if (spec.Values.TryGetValue("func", out string f))
            {
                ScpiCommand fc = new ScpiCommand("FUNC " + f);
                if (!ShapeArg(fc, out shape)) throw new ArgumentException("bad value func=" + f);
            }
            Signal s = Instruments.PowerOn.With(shape: shape, on: spec.Has("on"));
            s = s.With(frequency: ClampFreq(shape, spec.Number("freq", s.Frequency, 1e-6, 20e6)));
            s = s.With(vpp: Math.Max(VppMin, Math.Min(VppMax, spec.Number("vpp", s.Vpp, VppMin, VppMax))));
            double offs = spec.Number("offs", 0, -MaxLevel, MaxLevel);
            s = s.With(offset: Math.Max(-OffsetLimit(s), Math.Min(OffsetLimit(s), offs)));
            powerOn = s;
            Instruments.Generator = powerOn;
        }

        protected override bool Handle(Connection conn, ScpiCommand c)
        {
            Signal g = Instruments.Generator;
            double v;
            if (c.Is("*IDN") && c.Query) Reply(conn, idn);
            else if (c.Is("*RST") && !c.Query) Instruments.Generator = Instruments.PowerOn;
            else if (c.Is("*CLS") && !c.Query) { }
            else if (c.Is("OUTPut[:STATe]"))
            {
                if (c.Query) Reply(conn, g.On ? "ON" : "OFF");
                else if (c.OnOff(out bool on)) Instruments.Generator = g.With(on: on);
                else return false;
            }
            else if (c.Is("[SOURce:]FUNCtion[:SHAPe]"))
            {
                if (c.Query) Reply(conn, ShapeName(g.Shape));
                else if (ShapeArg(c, out Waveform shape))
                {
                    g = g.With(shape: shape, frequency: ClampFreq(shape, g.Frequency));
                    Instruments.Generator = g.With(offset: Math.Max(-OffsetLimit(g), Math.Min(OffsetLimit(g), g.Offset)));
                }
                else return false;
            }
            else if (c.Is("[SOURce:]FREQuency[:FIXed]"))
            {
                if (c.Query) Reply(conn, Format(g.Frequency, "0.000000e+00"));
                else if (c.Number(FreqMin(g.Shape), FreqMax(g.Shape), out v)) Instruments.Generator = g.With(frequency: ClampFreq(g.Shape, v));
                else return false;
            }
            else if (c.Is("[SOURce:]VOLTage[:LEVel][:IMMediate][:AMPLitude]"))
            {
                if (c.Query) Reply(conn, Format(g.Vpp, "0.000000e+00"));
                else if (c.Number(VppMin, VppMax, out v))
                {
                    double max = Math.Min(VppMax, 2 * (MaxLevel - Math.Abs(g.Offset)));
                    Instruments.Generator = g.With(vpp: Math.Max(VppMin, Math.Min(max, v)));
                }
                else return false;
            }
            else if (c.Is("[SOURce:]VOLTage[:LEVel][:IMMediate]:OFFSet"))
            {
                if (c.Query) Reply(conn, Format(g.Offset, "0.000000e+00"));
                else if (c.Number(-OffsetLimit(g), OffsetLimit(g), out v))
                    Instruments.Generator = g.With(offset: Math.Max(-OffsetLimit(g), Math.Min(OffsetLimit(g), v)));
                else return false;
            }
            else return false;
            return true;
        }

        /// <summary>the largest |offset| the amplitude leaves</summary>
        private static double OffsetLimit(Signal g)
        {
            return g.Shape == Waveform.Dc ? MaxLevel : Math.Max(0, MaxLevel - g.Vpp / 2);
        }

        private static double FreqMin(Waveform shape) { return shape == Waveform.Pulse ? 500e-6 : 1e-6; }

        private static double FreqMax(Waveform shape)
        {
            switch (shape)
            {
                case Waveform.Square:
                case Waveform.Pulse: return 5e6;
                case Waveform.Ramp: return 150e3;
                default: return 20e6;
            }
        }

        private static double ClampFreq(Waveform shape, double f)
        {
            return Math.Max(FreqMin(shape), Math.Min(FreqMax(shape), f));
        }

        private static bool ShapeArg(ScpiCommand c, out Waveform shape)
        {
            shape = Waveform.Sine;
            if (c.ArgIs("SINusoid")) shape = Waveform.Sine;
            else if (c.ArgIs("SQUare")) shape = Waveform.Square;
            else if (c.ArgIs("RAMP")) shape = Waveform.Ramp;
            else if (c.ArgIs("PULSe")) shape = Waveform.Pulse;
            else if (c.ArgIs("NOISe")) shape = Waveform.Noise;
            else if (c.ArgIs("DC")) shape = Waveform.Dc;
            else return false;
            return true;
        }

        private static string ShapeName(Waveform shape)
        {
            switch (shape)
            {
                case Waveform.Square: return "SQU";
                case Waveform.Ramp: return "RAMP";
                case Waveform.Pulse: return "PULSE";
                case Waveform.Noise: return "NOISE";
                case Waveform.Dc: return "DC";
                default: return "SIN";
            }
        }
    }
}
