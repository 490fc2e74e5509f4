// Stand-in for the Keithley 2700 multimeter / switch system (6.5 digits, a 7700 20-channel multiplexer card in slot 1)
// on its RS-232 port, as the host drives it (src/SelleLin/Keithley_2700.cs over src/SelleLin/DMM.cs). Its input
// (Instruments.cs): the front terminals and card channel 101 are wired to the DG1022 generator's output; channels
// 102..120 see 0 V. With a channel closed the DMM measures that channel, else the front input.
//
// Commands end with CR or LF (empty lines are skipped); upper or lower case, short or long keywords, [SENSe:]
// optional. Replies end with the terminator (option term, default CR LF: the host reads up to the CR).
//   *IDN?                      "KEITHLEY INSTRUMENTS INC.,MODEL 2700,10010NN,B09  /A02"   (NN: the start number)
//   *RST                       DC volts, autorange, NPLC 1, elements READ,TST,RNUM,UNIT, all channels open
//   *CLS, SYST:CLE             clear the error queue
//   SYST:ERR?                  the oldest error, or 0,"No error":  -113,"Undefined header"  (a command it does not
//                              know), -221,"Settings conflict" (ROUT:CLOS without the card), -222,"Parameter data out of
//                              range" (a channel not on the card, a bad number), -224,"Illegal parameter value"
//   FORM:ELEM READ[,TST][,RNUM][,CHAN][,UNIT]   what a reading sends; ? -> "READ,TST,RNUM,UNIT"
//   FUNC 'VOLT:DC'|'VOLT:AC'|'FREQ'   (quotes optional; 'VOLT' is DC volts); FUNC? -> "VOLT:DC" (quoted)
//   VOLT:DC:NPLC n, VOLT:AC:NPLC n, FREQ:NPLC n    integration, 0.01..60 power-line cycles (50 Hz): a reading takes
//                              n/50 s; noise falls with it; ? -> number
//   VOLT:DC:RANG v | :RANG:AUTO ON|OFF   fixed range 0.1/1/10/100/1000 V (the next one up from v) or autorange;
//                              past 120 % of a fixed range a reading is +9.9E37 (overflow); ? -> number / 1 / 0
//   ROUT:CLOS (@101)           close one card channel (101..120), opening the others; ROUT:CLOS? -> "(@101)" or "(@)"
//   ROUT:OPEN:ALL              open every channel (measure the front input)
//   READ?                      take a reading and send it: with FORM:ELEM READ just "+1.00001234E+00", with all
//                              elements "+1.00001234E+00VDC,+0000012.345SECS,+00017RDNG#,101INTCHAN" (each element
//                              is left out when not chosen, the unit suffixes when UNIT is not)
// Readings: DC volts = the input's DC mean (the generator's offset while its output is ON, 0 V while OFF), AC volts =
// the RMS of its AC part, FREQ = its frequency (0 without a periodic signal), each plus Gaussian noise of
// noise / sqrt(NPLC) (option noise=V, default 10 uV; frequency: 1 ppm).
//
// Options: term=cr|lf|crlf|lfcr (reply terminator, default crlf), nocard (no 7700 card: ROUT:CLOS is -221),
//          noise=V (reading noise at NPLC 1, default 1e-5).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace DeviceSim
{
    public sealed class DmmK2700 : ScpiDevice
    {
        public const double Overflow = 9.9e37;

        private readonly string idn;
        private readonly bool card;
        private readonly double noise;
        private readonly Random rnd;
        private readonly Stopwatch clock = Stopwatch.StartNew();

        private string function;              // "VOLT:DC", "VOLT:AC", "FREQ"
        private double nplc;
        private double range;                 // 0 = autorange
        private readonly List<string> elements = new List<string>();
        private int closed;                   // 0 = none (front input)
        private int readingNumber;
        private readonly Queue<string> errors = new Queue<string>();

        public DmmK2700(DeviceSpec spec, int number)
        {
            spec.Check(new[] { "nocard" }, new[] { "term", "noise" });
            Spec = spec;
            card = !spec.Has("nocard");
            noise = spec.Number("noise", 1e-5, 0, 1);
            rnd = new Random(number);
            idn = "KEITHLEY INSTRUMENTS INC.,MODEL 2700," + (1001000 + number) + ",B09  /A02";
            string term = spec.Values.TryGetValue("term", out string t) ? t.ToLowerInvariant() : "crlf";
            switch (term)
            {
                case "cr": Terminator = "\r"; break;
                case "lf": Terminator = "\n"; break;
                case "crlf": Terminator = "\r\n"; break;
                case "lfcr": Terminator = "\n\r"; break;
                default: throw new ArgumentException("bad value term=" + t);
            }
            Reset();
        }

        private void Reset()
        {
            function = "VOLT:DC";
            nplc = 1;
            range = 0;
            elements.Clear();
            elements.AddRange(new[] { "READ", "TST", "RNUM", "UNIT" });
            closed = 0;
        }

        private void Error(string e)
        {
            // Once ten errors are queued, this stub silently drops any newer ones. A SCPI
            // instrument such as the 2700 instead replaces the last entry with -350,"Queue
            // overflow".
            if (errors.Count < 10) errors.Enqueue(e);
        }

        protected override void Unknown(ScpiCommand cmd)
        {
            lock (Gate) Error("-113,\"Undefined header\"");
            base.Unknown(cmd);
        }

        protected override bool Handle(Connection conn, ScpiCommand c)
        {
            double v;
            if (c.Is("*IDN") && c.Query) Reply(conn, idn);
            else if (c.Is("*RST") && !c.Query) Reset();
            else if ((c.Is("*CLS") || c.Is("SYSTem:CLEar")) && !c.Query) errors.Clear();
            else if (c.Is("SYSTem:ERRor[:NEXT]") && c.Query) Reply(conn, errors.Count > 0 ? errors.Dequeue() : "0,\"No error\"");
            else if (c.Is("FORMat:ELEMents"))
            {
                if (c.Query) { Reply(conn, string.Join(",", elements)); return true; }
                List<string> list = new List<string>();
                foreach (string e in c.Arg.Split(','))
                {
                    ScpiCommand a = new ScpiCommand(e);
                    if (a.Is("READing")) list.Add("READ");
                    else if (a.Is("TSTamp")) list.Add("TST");
                    else if (a.Is("RNUMber")) list.Add("RNUM");
                    else if (a.Is("CHANnel")) list.Add("CHAN");
                    else if (a.Is("UNITs")) list.Add("UNIT");
                    else { Error("-224,\"Illegal parameter value\""); return true; }
                }
                elements.Clear();
                elements.AddRange(list);
            }
            else if (c.Is("[SENSe:]FUNCtion"))
            {
                if (c.Query) Reply(conn, "\"" + function + "\"");
                else if (c.ArgIs("VOLTage[:DC]")) function = "VOLT:DC";
                else if (c.ArgIs("VOLTage:AC")) function = "VOLT:AC";
                else if (c.ArgIs("FREQuency")) function = "FREQ";
                else Error("-224,\"Illegal parameter value\"");
            }
            else if (c.Is("[SENSe:]VOLTage[:DC]:NPLCycles") || c.Is("[SENSe:]VOLTage:AC:NPLCycles") || c.Is("[SENSe:]FREQuency:NPLCycles"))
            {
                if (c.Query) Reply(conn, Format(nplc, "0.000000E+00"));
                else if (c.Number(0.01, 60, out v) && v >= 0.01 && v <= 60) nplc = v;
                else Error("-222,\"Parameter data out of range\"");
            }
            else if (c.Is("[SENSe:]VOLTage[:DC]:RANGe[:UPPer]") || c.Is("[SENSe:]VOLTage:AC:RANGe[:UPPer]"))
            {
                if (c.Query) Reply(conn, Format(range == 0 ? Autorange(Measure()) : range, "0.000000E+00"));
                else if (c.Number(0, 1010, out v) && v >= 0 && v <= 1010) range = RangeFor(v);
                else Error("-222,\"Parameter data out of range\"");
            }
            else if (c.Is("[SENSe:]VOLTage[:DC]:RANGe:AUTO") || c.Is("[SENSe:]VOLTage:AC:RANGe:AUTO"))
            {
                if (c.Query) Reply(conn, range == 0 ? "1" : "0");
                else if (c.OnOff(out bool on)) range = on ? 0 : Autorange(Measure());
                else Error("-224,\"Illegal parameter value\"");
            }
            else if (c.Is("ROUTe:CLOSe"))
            {
                if (c.Query) { Reply(conn, closed == 0 ? "(@)" : "(@" + closed + ")"); return true; }
                string list = c.Arg.Replace(" ", "");
                if (!card) Error("-221,\"Settings conflict\"");
                else if (list.StartsWith("(@") && list.EndsWith(")") && int.TryParse(list.Substring(2, list.Length - 3), out int ch) && ch >= 101 && ch <= 120)
                    closed = ch;
                else Error("-222,\"Parameter data out of range\"");
            }
            else if (c.Is("ROUTe:OPEN:ALL") && !c.Query) closed = 0;
            else if (c.Is("READ") && c.Query)
            {
                Thread.Sleep((int)Math.Round(1000 * nplc / 50));
                Reply(conn, Reading(Measure()));
            }
            else return false;
            return true;
        }

        /// <summary>the input's value in the present function, with noise</summary>
        private double Measure()
        {
            Signal s = Instruments.DmmInput(closed);
            double n = Gauss() / Math.Sqrt(nplc);
            switch (function)
            {
                case "VOLT:AC": return s.AcRms + Math.Abs(n * noise);
                case "FREQ": return s.Periodic ? s.Frequency * (1 + 1e-6 * n) : 0;
                default: return s.Mean + n * noise;
            }
        }

        private double Gauss()
        {
            double u1 = 1 - rnd.NextDouble(), u2 = rnd.NextDouble();
            return Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
        }

        private static double RangeFor(double v)
        {
            foreach (double r in new[] { 0.1, 1, 10, 100 }) if (v <= r) return r;
            return 1000;
        }

        private static double Autorange(double v) { return RangeFor(Math.Abs(v) / 1.2); }

        private string Reading(double value)
        {
            if (function != "FREQ" && range > 0 && Math.Abs(value) > 1.2 * range) value = Overflow;
            bool unit = elements.Contains("UNIT");
            List<string> parts = new List<string>();
            readingNumber++;
            foreach (string e in elements)
            {
                switch (e)
                {
                    case "READ":
                        parts.Add(Format(value, "+0.00000000E+00;-0.00000000E+00") + (unit ? (function == "FREQ" ? "HZ" : function == "VOLT:AC" ? "VAC" : "VDC") : ""));
                        break;
                    case "TST":
                        parts.Add(Format(clock.Elapsed.TotalSeconds, "+0000000.000") + (unit ? "SECS" : ""));
                        break;
                    case "RNUM":
                        parts.Add(Format(readingNumber, "+00000") + (unit ? "RDNG#" : ""));
                        break;
                    case "CHAN":
                        parts.Add(closed.ToString("000") + (unit ? "INTCHAN" : ""));
                        break;
                }
            }
            return string.Join(",", parts);
        }
    }
}
