// Stand-in for what the bench's two Rigol oscilloscopes (ScopeDS1102E.cs, ScopeDS2072.cs) have in common: two
// channels, an edge trigger, 8-bit acquisition and the SCPI commands the host classes (src/SelleLin/Scope.cs,
// src/SelleLin/Rigol_DS1102E.cs, src/Equip/Scopes/Rigol_DS2072.cs) send. The model files give the differences: the
// *IDN? string, the number format of replies, the screen (divisions, points per division), the byte order of the
// waveform codes, the block header and the setting ranges.
//
// Inputs (Instruments.cs): CH1 is wired to the DG1022 generator's output, CH2 and EXT to nothing (0 V). State
// (kept across connections; *RST and power-on: 1 V/div, 0 V offset, DC coupling on both channels, 1 us/div, edge
// trigger on CH1 at 0 V, measurement and waveform source CH1):
//
// Commands (a leading ':' optional; short or long keywords; CHANnel# is CHAN1 or CHAN2; replies end with '\n'):
//   *IDN?                      the model's identity
//   *RST, *CLS, :RUN, :STOP    accepted (every :WAV:DATA? is a fresh acquisition, running or not)
//   :CHAN#:COUP AC|DC|GND      coupling; ? -> "DC" / "AC" / "GND" (AC removes the DC mean, GND shows 0 V)
//   :CHAN#:SCAL v              volts/div, set to the nearest 1-2-5 step in the model's range; ? -> e.g. "1.000e+00"
//   :CHAN#:OFFS v              volts, added to the signal on screen (positive moves the trace up), kept inside the
//                              model's range for the scale; ? -> number
//   :TIM[:MAIN]:SCAL s         s/div, the nearest 1-2-5 step in the model's range; ? -> number
//   :TRIG:MODE EDGE            ? -> "EDGE"
//   :TRIG:EDGE:SOUR CHAN1|CHAN2|EXT (or CH1, CH2)   ? -> "CH1" / "CH2" / "EXT"
//   :TRIG:EDGE:LEV v           volts (on the source as coupled), kept within the model's divisions of the screen
//                              centre; ? -> number
//   :TRIG%50                   the level to the middle of the source's swing
//   :MEAS:SOUR CHAN1|CHAN2     ? -> "CH1" / "CH2"
//   :MEAS:VPP? [CHAN#]         peak-to-peak volts on screen (from the 8-bit codes, so clipped to what the ADC sees)
//   :MEAS:VMAX? :MEAS:VMIN? :MEAS:VAVG? [CHAN#]   likewise
//   :MEAS:FREQ? [CHAN#]        Hz of a periodic signal with a whole cycle on screen and at least 0.2 div of swing,
//   :MEAS:PER? [CHAN#]         (seconds) otherwise 9.9e37 (Rigol's "no value")
//   :WAV:MODE NORM|MAX|RAW, :WAV:POIN:MODE NORM|MAX|RAW   accepted; :WAV:POIN:MODE? -> "NORMAL", :WAV:MODE? -> "NORM"
//   :WAV:SOUR CHAN#            the channel :WAV:DATA? sends (default CHAN1); ? -> "CHAN1"
//   :WAV:FORM BYTE             ? -> "BYTE"
//   :WAV:RES, :WAV:BEG, :WAV:END   accepted; :WAV:STAT? -> "READ,n" after :WAV:BEG, else "IDLE,n" (n = screen points)
//   :WAV:DATA? [CHAN#]         one screen of 8-bit codes as an IEEE block: '#', the count of digits, the byte count,
//                              the bytes, and nothing after (no '\n': exactly as many bytes as the host reads)
// else nothing is sent (shown on stderr).
//
// Acquisition: the screen is Divs divisions of PointsPerDiv points; point k is at t = (k - points/2) * s/div /
// PointsPerDiv from the trigger at the screen centre. Triggered (the source's signal, as coupled, rises through the
// level), the waveform crosses the level rising at the centre; otherwise (AUTO sweep, free running) it is shown at
// the generator's phase at the moment of the capture. A voltage v shows as the code
//   125 + 25 * (v + offset) / (V/div)     (rising voltage, higher code: DS2072)
//   125 - 25 * (v + offset) / (V/div)     (rising voltage, lower code: DS1102E)
// rounded and clipped to 0..255 (the screen's +-4 div are codes 25..225; the ADC's range ends a bit past its edges).
using System;
using System.Text;

namespace DeviceSim
{
    public abstract class ScopeRigol : ScpiDevice
    {
        public const int CenterCode = 125;
        public const int CodesPerDiv = 25;
        public const double NoValue = 9.9e37;

        // the model (set by the model's constructor)
        protected string Idn;
        /// <summary>the number format of replies, e.g. "0.000e+00"</summary>
        protected string Num;
        protected int Divs, PointsPerDiv;
        /// <summary>how many codes :WAV:DATA? sends (the first of the screen's points)</summary>
        protected int SentPoints;
        /// <summary>how many digits the block header's byte count has</summary>
        protected int HeaderDigits;
        /// <summary>the code falls as the voltage rises</summary>
        protected bool Inverted;
        protected double SdivMin, SdivMax, VdivMin, VdivMax;
        /// <summary>how far (divisions) from the screen centre the trigger level may go</summary>
        protected double TrigDivs;
        /// <summary>the largest offset (volts, either sign) at a scale (volts/div)</summary>
        protected abstract double OffsetLimit(double vdiv);

        private sealed class Channel
        {
            public double Scale = 1, Offset = 0;
            public string Coupling = "DC";
        }

        private readonly Channel[] chans = new Channel[3];
        private double sdiv;
        private double trigLevel;
        private int trigSource;         // 1, 2, or 0 = EXT
        private int measSource, wavSource;
        private bool began;
        private readonly Random rnd;

        protected ScopeRigol(DeviceSpec spec, int number)
        {
            spec.Check(new string[0], new string[0]);
            Spec = spec;
            rnd = new Random(number);
            Reset();
        }

        /// <summary>the screen's points</summary>
        public int Points { get { return Divs * PointsPerDiv; } }

        /// <summary>
        /// Only the state this class keeps is restored. On a real scope, *RST also resets every
        /// other setting to its default.
        /// </summary>
        private void Reset()
        {
            chans[1] = new Channel();
            chans[2] = new Channel();
            sdiv = 1e-6;
            trigLevel = 0;
            trigSource = 1;
            measSource = wavSource = 1;
            began = false;
        }

        protected override bool Handle(Connection conn, ScpiCommand c)
        {
            double v;
            if (c.Is("*IDN") && c.Query) Reply(conn, Idn);
            else if (c.Is("*RST") && !c.Query) Reset();
            else if ((c.Is("*CLS") || c.Is("RUN") || c.Is("STOP")) && !c.Query) { }
            else if (c.Is("CHANnel#:COUPling") && c.Suffix >= 1 && c.Suffix <= 2)
            {
                Channel ch = chans[c.Suffix];
                if (c.Query) Reply(conn, ch.Coupling);
                else if (c.ArgIs("AC")) ch.Coupling = "AC";
                else if (c.ArgIs("DC")) ch.Coupling = "DC";
                else if (c.ArgIs("GND")) ch.Coupling = "GND";
                else return false;
            }
            else if (c.Is("CHANnel#:SCALe") && c.Suffix >= 1 && c.Suffix <= 2)
            {
                Channel ch = chans[c.Suffix];
                if (c.Query) Reply(conn, Format(ch.Scale, Num));
                else if (c.Number(VdivMin, VdivMax, out v) && v > 0)
                {
                    ch.Scale = Snap125(v, VdivMin, VdivMax);
                    ch.Offset = Clamp(ch.Offset, OffsetLimit(ch.Scale));
                    trigLevel = ClampTrig(trigLevel);
                }
                else return false;
            }
            else if (c.Is("CHANnel#:OFFSet") && c.Suffix >= 1 && c.Suffix <= 2)
            {
                Channel ch = chans[c.Suffix];
                if (c.Query) Reply(conn, Format(ch.Offset, Num));
                else if (c.Number(-OffsetLimit(ch.Scale), OffsetLimit(ch.Scale), out v))
                {
                    ch.Offset = Clamp(v, OffsetLimit(ch.Scale));
                    trigLevel = ClampTrig(trigLevel);
                }
                else return false;
            }
            else if (c.Is("TIMebase[:MAIN]:SCALe"))
            {
                if (c.Query) Reply(conn, Format(sdiv, Num));
                else if (c.Number(SdivMin, SdivMax, out v) && v > 0) sdiv = Snap125(v, SdivMin, SdivMax);
                else return false;
            }
            else if (c.Is("TRIGger:MODE"))
            {
                // Only EDGE is accepted and any other mode is refused. The real scopes also take
                // other trigger types, such as PULSe.
                if (c.Query) Reply(conn, "EDGE");
                else if (!c.ArgIs("EDGE")) return false;
            }
            else if (c.Is("TRIGger:EDGE:SOURce"))
            {
                if (c.Query) Reply(conn, trigSource == 0 ? "EXT" : "CH" + trigSource);
                else if (c.ArgIs("EXTernal")) trigSource = 0;
                else if ((c.ArgIs("CHANnel#") || c.ArgIs("CH#")) && c.Suffix >= 1 && c.Suffix <= 2) trigSource = c.Suffix;
                else return false;
                trigLevel = ClampTrig(trigLevel);
            }
            else if (c.Is("TRIGger:EDGE:LEVel"))
            {
                if (c.Query) Reply(conn, Format(trigLevel, Num));
                else if (c.Number(-1e3, 1e3, out v)) trigLevel = ClampTrig(v);
                else return false;
            }
            else if ((c.Header == "TRIG%50" || c.Header == "TRIGGER%50") && !c.Query)
            {
                trigLevel = trigSource == 0 ? 0 : ClampTrig((High(trigSource) + Low(trigSource)) / 2);
            }
            else if (c.Is("MEASure:SOURce"))
            {
                if (c.Query) Reply(conn, "CH" + measSource);
                else if (!Source(c, ref measSource)) return false;
            }
            else if (c.Is("MEASure:VPP") && c.Query) Measure(conn, c, m => Peak(m, true) - Peak(m, false));
            else if (c.Is("MEASure:VMAX") && c.Query) Measure(conn, c, m => Peak(m, true));
            else if (c.Is("MEASure:VMIN") && c.Query) Measure(conn, c, m => Peak(m, false));
            else if (c.Is("MEASure:VAVerage") && c.Query) Measure(conn, c, Average);
            else if (c.Is("MEASure:FREQuency") && c.Query) Measure(conn, c, m => Cycles(m) ? Instruments.ScopeInput(m).Frequency : NoValue);
            else if (c.Is("MEASure:PERiod") && c.Query) Measure(conn, c, m => Cycles(m) ? 1 / Instruments.ScopeInput(m).Frequency : NoValue);
            else if (c.Is("WAVeform:MODE"))
            {
                if (c.Query) Reply(conn, "NORM");
                else if (!(c.ArgIs("NORMal") || c.ArgIs("MAXimum") || c.ArgIs("RAW"))) return false;
            }
            else if (c.Is("WAVeform:POINts:MODE"))
            {
                if (c.Query) Reply(conn, "NORMAL");
                else if (!(c.ArgIs("NORMal") || c.ArgIs("MAXimum") || c.ArgIs("RAW"))) return false;
            }
            else if (c.Is("WAVeform:SOURce"))
            {
                if (c.Query) Reply(conn, "CHAN" + wavSource);
                else if (!Source(c, ref wavSource)) return false;
            }
            else if (c.Is("WAVeform:FORMat"))
            {
                if (c.Query) Reply(conn, "BYTE");
                else if (!c.ArgIs("BYTE")) return false;
            }
            else if (c.Is("WAVeform:RESet") && !c.Query) began = false;
            else if (c.Is("WAVeform:BEGin") && !c.Query) began = true;
            else if (c.Is("WAVeform:END") && !c.Query) began = false;
            else if (c.Is("WAVeform:STATus") && c.Query) Reply(conn, (began ? "READ," : "IDLE,") + Points);
            else if (c.Is("WAVeform:DATA") && c.Query)
            {
                int src = wavSource;
                if (c.Arg != "" && !Source(c, ref src)) return false;
                SendBlock(conn, src);
                began = false;
            }
            else return false;
            return true;
        }

        /// <summary>a source argument CHANnel# / CH# (1 or 2) into source; false if it is none</summary>
        private static bool Source(ScpiCommand c, ref int source)
        {
            if (!(c.ArgIs("CHANnel#") || c.ArgIs("CH#")) || c.Suffix < 1 || c.Suffix > 2) return false;
            source = c.Suffix;
            return true;
        }

        private void Measure(Connection conn, ScpiCommand c, Func<int, double> value)
        {
            int m = measSource;
            if (c.Arg != "" && !Source(c, ref m)) m = measSource;
            Reply(conn, Format(value(m), Num));
        }

        private static double Clamp(double v, double limit)
        {
            return Math.Max(-limit, Math.Min(limit, v));
        }

        private double ClampTrig(double level)
        {
            if (trigSource == 0) return Clamp(level, 5);
            Channel ch = chans[trigSource];
            return -ch.Offset + Clamp(level + ch.Offset, TrigDivs * ch.Scale);
        }

        // ---- what a channel sees: its input as coupled

        private double View(int ch, double phase)
        {
            Signal s = Instruments.ScopeInput(ch);
            switch (chans[ch].Coupling)
            {
                case "GND": return 0;
                case "AC": return s.At(phase, rnd) - s.Mean;
                default: return s.At(phase, rnd);
            }
        }

        private double High(int ch)
        {
            Signal s = Instruments.ScopeInput(ch);
            return chans[ch].Coupling == "GND" ? 0 : s.High - (chans[ch].Coupling == "AC" ? s.Mean : 0);
        }

        private double Low(int ch)
        {
            Signal s = Instruments.ScopeInput(ch);
            return chans[ch].Coupling == "GND" ? 0 : s.Low - (chans[ch].Coupling == "AC" ? s.Mean : 0);
        }

        /// <summary>the generator phase (cycles) at the screen centre: triggered, or free running</summary>
        private double CenterPhase()
        {
            Signal g = Instruments.Generator;
            if (trigSource != 0 && chans[trigSource].Coupling != "GND")
            {
                Signal s = Instruments.ScopeInput(trigSource);
                double level = trigLevel + (chans[trigSource].Coupling == "AC" ? s.Mean : 0);
                double p = s.RisingPhase(level);
                if (!double.IsNaN(p)) return p;
            }
            double free = g.Frequency * Instruments.Clock.Elapsed.TotalSeconds;
            return free - Math.Floor(free);
        }

        /// <summary>the volts one screen point (k = 0 .. Points-1) shows</summary>
        private double[] Screen(int ch)
        {
            double phase0 = CenterPhase();
            double f = Instruments.Generator.Frequency;
            double[] v = new double[Points];
            for (int k = 0; k < v.Length; k++)
            {
                double t = (k - Points / 2) * sdiv / PointsPerDiv;
                v[k] = View(ch, phase0 + f * t);
            }
            return v;
        }

        /// <summary>the 8-bit code a voltage shows as on a channel</summary>
        private byte Code(int ch, double volts)
        {
            Channel c = chans[ch];
            double d = CodesPerDiv * (volts + c.Offset) / c.Scale;
            double code = Math.Round(Inverted ? CenterCode - d : CenterCode + d);
            return (byte)Math.Max(0, Math.Min(255, code));
        }

        /// <summary>the volts a code stands for (what the host computes from it)</summary>
        private double VoltsOfCode(byte code, int ch)
        {
            Channel c = chans[ch];
            int d = Inverted ? CenterCode - code : code - CenterCode;
            return d * c.Scale / CodesPerDiv - c.Offset;
        }

        /// <summary>
        /// the highest (or lowest) volts on screen, as the codes give them: the signal's peaks when a whole cycle is on
        /// screen, else the extremes of the part that is
        /// </summary>
        private double Peak(int ch, bool highest)
        {
            Signal s = Instruments.ScopeInput(ch);
            double hi = High(ch), lo = Low(ch);
            if (s.Periodic && Divs * sdiv < 1 / s.Frequency)
            {
                double phase0 = CenterPhase();
                hi = double.MinValue;
                lo = double.MaxValue;
                for (int k = 0; k <= 4 * Points; k++)
                {
                    double x = View(ch, phase0 + s.Frequency * (k - 2 * Points) * sdiv / (4 * PointsPerDiv));
                    hi = Math.Max(hi, x);
                    lo = Math.Min(lo, x);
                }
            }
            double a = VoltsOfCode(Code(ch, hi), ch), b = VoltsOfCode(Code(ch, lo), ch);
            return highest ? Math.Max(a, b) : Math.Min(a, b);
        }

        private double Average(int ch)
        {
            double sum = 0;
            double[] v = Screen(ch);
            foreach (double x in v) sum += VoltsOfCode(Code(ch, x), ch);
            return sum / v.Length;
        }

        /// <summary>a frequency can be measured: a periodic signal, a whole cycle on screen, 0.2 div of swing</summary>
        private bool Cycles(int ch)
        {
            Signal s = Instruments.ScopeInput(ch);
            if (!s.Periodic || chans[ch].Coupling == "GND") return false;
            if (Divs * sdiv < 1 / s.Frequency) return false;
            return Math.Abs(Code(ch, High(ch)) - Code(ch, Low(ch))) >= CodesPerDiv / 5;
        }

        private void SendBlock(Connection conn, int ch)
        {
            double[] v = Screen(ch);
            string header = "#" + HeaderDigits + SentPoints.ToString(new string('0', HeaderDigits));
            byte[] block = new byte[header.Length + SentPoints];
            Encoding.ASCII.GetBytes(header, 0, header.Length, block, 0);
            for (int k = 0; k < SentPoints; k++) block[header.Length + k] = Code(ch, v[k]);
            conn.Write(block);
        }
    }
}
