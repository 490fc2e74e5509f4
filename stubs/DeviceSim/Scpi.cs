// Stand-in for what the bench's SCPI instruments (DmmK2700.cs, ScopeDS1102E.cs, ScopeDS2072.cs, GenDG1022.cs) have in
// common: a parser for the command lines they read from their line (serial, USB-serial or VISA/USBTMC: over the TCP
// stand-in all of them are bytes).
//
// A command line ends with LF or CR (empty lines are skipped); ';' separates commands on one line. A command is a
// header, optionally ending with '?' (a query), then optionally a space and its argument text. Headers are matched
// case-insensitively against patterns written in the SCPI manuals' way: "[SOURce:]VOLTage[:LEVel]:OFFSet" accepts
// VOLT:OFFS, :SOUR:VOLTAGE:OFFSET, ...: each keyword in its short form (its capitals) or its long form, a keyword in
// [ ] may be left out, a leading ':' is optional; '#' after a keyword is a numeric suffix (CHANnel# matches CHAN1,
// CHANNEL2; the number is the command's Suffix, 1 when left out).
// A reply is written at once, ended with the device's terminator. A command the device does not know is answered
// with nothing (as a real instrument does: it goes to the error queue) and is shown on stderr.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DeviceSim
{
    /// <summary>one SCPI command of a line</summary>
    public sealed class ScpiCommand
    {
        /// <summary>the whole command as received (for messages)</summary>
        public readonly string Text;
        /// <summary>the header, upper case, without leading ':' and trailing '?'</summary>
        public readonly string Header;
        public readonly bool Query;
        /// <summary>the argument text, trimmed ("" when there is none)</summary>
        public readonly string Arg;
        /// <summary>the numeric suffix ('#') of the pattern Is matched last, 1 when left out</summary>
        public int Suffix { get; private set; }

        public ScpiCommand(string text)
        {
            Text = text.Trim();
            int sp = 0;
            while (sp < Text.Length && !char.IsWhiteSpace(Text[sp])) sp++;
            string h = Text.Substring(0, sp);
            Arg = Text.Substring(sp).Trim();
            Query = h.EndsWith("?");
            if (Query) h = h.Substring(0, h.Length - 1);
            Header = h.TrimStart(':').ToUpperInvariant();
        }

        /// <summary>does the header match the pattern (see the top of the file)</summary>
        public bool Is(string pattern)
        {
            List<Key> keys = ParsePattern(pattern);
            string[] tokens = Header.Split(':');
            int suffix = 1;
            if (!Match(tokens, 0, keys, 0, ref suffix)) return false;
            Suffix = suffix;
            return true;
        }

        /// <summary>does the argument match the pattern (a keyword argument like SINusoid, CHANnel#; quotes dropped)</summary>
        public bool ArgIs(string pattern)
        {
            ScpiCommand a = new ScpiCommand(Arg.Trim('\'', '"'));
            if (!a.Is(pattern)) return false;
            Suffix = a.Suffix;
            return true;
        }

        /// <summary>
        /// the argument as a number (MINimum / MAXimum give min / max); a unit after the number is ignored.
        /// False if there is none.
        /// </summary>
        public bool Number(double min, double max, out double value)
        {
            value = 0;
            string a = Arg.ToUpperInvariant();
            if (a == "MIN" || a == "MINIMUM") { value = min; return true; }
            if (a == "MAX" || a == "MAXIMUM") { value = max; return true; }
            int end = 0;
            while (end < a.Length && "+-.0123456789E".IndexOf(a[end]) >= 0) end++;
            for (; end > 0; end--)     // the longest number at the start ("1E3HZ" is 1000, "5V" is 5)
                if (double.TryParse(a.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
            return false;
        }

        /// <summary>the argument as ON / OFF (1 / 0); false if it is neither</summary>
        public bool OnOff(out bool on)
        {
            string a = Arg.ToUpperInvariant();
            on = a == "ON" || a == "1";
            return on || a == "OFF" || a == "0";
        }

        private struct Key
        {
            public string Long, Short;
            public bool Optional, Numbered;
        }

        private static List<Key> ParsePattern(string pattern)
        {
            List<Key> keys = new List<Key>();
            bool optional = false;
            StringBuilder word = new StringBuilder();
            Action flush = () =>
            {
                if (word.Length == 0) return;
                string w = word.ToString();
                word.Clear();
                Key k = new Key { Optional = optional, Numbered = w.EndsWith("#") };
                if (k.Numbered) w = w.Substring(0, w.Length - 1);
                k.Long = w.ToUpperInvariant();
                StringBuilder s = new StringBuilder();
                foreach (char c in w) if (!char.IsLower(c)) s.Append(c);
                k.Short = s.ToString();
                keys.Add(k);
            };
            foreach (char c in pattern)
            {
                if (c == '[') { flush(); optional = true; }
                else if (c == ']') { flush(); optional = false; }
                else if (c == ':') flush();
                else word.Append(c);
            }
            flush();
            return keys;
        }

        private static bool Match(string[] tokens, int t, List<Key> keys, int k, ref int suffix)
        {
            if (k == keys.Count) return t == tokens.Length;
            if (keys[k].Optional && Match(tokens, t, keys, k + 1, ref suffix)) return true;
            if (t < tokens.Length && KeyMatch(tokens[t], keys[k], out int n) && Match(tokens, t + 1, keys, k + 1, ref suffix))
            {
                if (keys[k].Numbered) suffix = n;
                return true;
            }
            return false;
        }

        private static bool KeyMatch(string token, Key key, out int n)
        {
            n = 1;
            if (!key.Numbered) return token == key.Long || token == key.Short;
            int d = token.Length;
            while (d > 0 && char.IsDigit(token[d - 1])) d--;
            string alpha = token.Substring(0, d);
            if (alpha != key.Long && alpha != key.Short) return false;
            return d == token.Length || int.TryParse(token.Substring(d), NumberStyles.None, CultureInfo.InvariantCulture, out n);
        }
    }

    /// <summary>a SCPI instrument: it reads command lines and answers queries, one command at a time</summary>
    public abstract class ScpiDevice : SimDevice
    {
        /// <summary>what ends a reply ("\n"; the Keithley 2700 can be set otherwise)</summary>
        protected string Terminator = "\n";

        /// <summary>guards the device's state (a new connection replaces an old one, whose thread may still run)</summary>
        protected readonly object Gate = new object();

        public override void Serve(Connection conn)
        {
            foreach (string l in Lines(conn, 4096))
            {
                foreach (string part in l.Split(';'))
                {
                    if (part.Trim() == "") continue;
                    ScpiCommand cmd = new ScpiCommand(part);
                    try
                    {
                        bool known;
                        lock (Gate) known = Handle(conn, cmd);
                        if (!known) Unknown(cmd);
                    }
                    catch (Exception e) { Console.Error.WriteLine("DeviceSim " + Spec.Kind + ": '" + cmd.Text + "': " + e.Message); }
                }
            }
        }

        /// <summary>one command: act on it, reply to a query (Reply); false if the device does not know it</summary>
        protected abstract bool Handle(Connection conn, ScpiCommand cmd);

        /// <summary>a command the device does not know (or a bad argument): shown on stderr</summary>
        protected virtual void Unknown(ScpiCommand cmd)
        {
            Console.Error.WriteLine("DeviceSim " + Spec.Kind + ": not understood: '" + cmd.Text + "'");
        }

        protected void Reply(Connection conn, string text)
        {
            conn.Write(Encoding.ASCII.GetBytes(text + Terminator));
        }

        protected static string Format(double v, string format)
        {
            return v.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>the value of the 1-2-5 sequence from min to max nearest to v (on a log scale)</summary>
        protected static double Snap125(double v, double min, double max)
        {
            if (!(v > min)) return min;
            if (v >= max) return max;
            double best = min, bestDist = double.MaxValue;
            for (int e = -12; e <= 4; e++)
                foreach (double m in new[] { 1.0, 2.0, 5.0 })
                {
                    double step = m * Math.Pow(10, e);
                    if (step < min * 0.999 || step > max * 1.001) continue;
                    double dist = Math.Abs(Math.Log(v / step));
                    if (dist < bestDist) { bestDist = dist; best = step; }
                }
            // the steps are decimal numbers: drop the float noise of Pow
            return double.Parse(best.ToString("G6", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}
