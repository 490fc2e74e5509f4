/*
 * Base for oscilloscope drivers. A factory builds a driver from a type name or enum. Helpers
 * convert between channel enums, command names and 1-based numbers, and CompApprox checks
 * read-back values. Full_Write applies a channel's coupling, time scale, volts per division,
 * offset and trigger level, then calls Full_Read. Full_Read refreshes the cached CH1 settings,
 * captures and converts a waveform, reads measurements and, when given a chart, plots the samples.
 * Setters that send a new value raise change_flag, which Full_Write uses to decide whether to wait
 * for the instrument to settle.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelleLin
{
    public abstract class Scope
    {
        public ComConnectV1 ComCon;
        public ComV1 Com;

        public enum E_CH { NoChange, CH1, CH2}
        public enum E_scopeType {Rigol_1102E, Rigol_2072 }
        public enum E_coupling { NoChange, AC, DC, GND}
        public enum E_TrigMode { NoChange, Edge }
        public enum E_TrigSource { NoChange, CH1, CH2, EXT }

        public double[] SdivAvail;
        public double[] VdivAvail;

        // trigger parameters
        public double Sdiv;
        public double TrigLvl;
        public E_TrigSource TrigSrc;
        public E_TrigMode TrigMode;

        public abstract bool Init(ComConnectV1 comCon);

        public static Scope GetSubObj(String strScopeType)
        {
            E_scopeType escopeType;
            // Name parsing is case-sensitive, and an unknown name gives null.
            if (!Enum.TryParse(strScopeType, out escopeType)) return null;
            return GetSubObj(escopeType);
        }

        public static Scope GetSubObj(E_scopeType scopeType)
        {
            switch (scopeType)
            {
                case E_scopeType.Rigol_1102E: return new Rigol_DS1102E();
                case E_scopeType.Rigol_2072: return new Rigol_DS2072();
            }
            return null;
        }

        public string chTostr(E_CH ch)
        {
            // NoChange maps to an empty string.
            String str = "";
            if (ch == E_CH.CH1) str = "CHAN1";
            if (ch == E_CH.CH2) str = "CHAN2";
            return str;
        }

        public E_CH strToch(String ch)
        {
            E_CH chnum = E_CH.NoChange;
            // The input is trimmed and upper-cased, so " chan2 " gives CH2. Anything else gives
            // NoChange.
            ch = ch.Trim().ToUpper();
            if (ch == "CH1" || ch == "CHAN1") chnum = E_CH.CH1;
            if (ch == "CH2" || ch == "CHAN2") chnum = E_CH.CH2;
            return chnum;
        }

        public int chToInt(E_CH ch)
        {
            if (ch == E_CH.CH1) return 1;
            if (ch == E_CH.CH2) return 2;
            // NoChange gives 0, which callers that index arrays with chToInt(ch) - 1 must avoid.
            return 0;
        }

        public E_CH intToch(int ch)
        {
            if (ch == 1) return E_CH.CH1;
            if (ch == 2) return E_CH.CH2;
            return E_CH.NoChange;
        }

        public bool CompApprox(double v1, double v2)
        {
            return CompApprox(v1, v2, 1.0);
        }

        public bool CompApprox(double v1, double v2, double percent)
        {
            // The tolerance is relative to v1: v1 of 1.0 and v2 of 1.009 differ by 0.9 % and pass.
            // With v1 zero and v2 nonzero the ratio is infinite and the check fails.
            double diff = Math.Abs(v1 - v2);
            if (diff == 0.0) return true;
            double perc = 100.0 * diff / Math.Abs(v1);
            if (perc <= percent) return true;
            return false;
        }

        public bool Init()
        {
            return Init(ComCon);
        }

        public abstract Scope.E_coupling Coupling_get(Scope.E_CH ch);
        public abstract Scope.E_coupling Coupling_set(Scope.E_CH ch, Scope.E_coupling coup);

        public abstract Scope.E_TrigMode TrigMode_get();
        public abstract Scope.E_TrigSource TrigSource_get();

        public double[] Vdiv;
        public double[] Offset;
        public E_coupling[] Coupling;

        public abstract double Vdiv_get(Scope.E_CH ch);
        public abstract double Vdiv_set(Scope.E_CH ch, double vdiv);
        public abstract double Offset_get(Scope.E_CH ch);
        public abstract double Offset_set(Scope.E_CH ch, double offset);

        public abstract double TrigLevel_get();
        public abstract double TrigLevel_set(double triglvl);
        public abstract double TrigLevel_set50(Scope.E_CH ch);

        public abstract double Sdiv_get();
        public abstract double Sdiv_set(double sdiv);

        public void Full_Read(uconChart chart)
        {
            Coupling_get(Scope.E_CH.CH1);
            Sdiv_get();
            Vdiv_get(Scope.E_CH.CH1);
            Offset_get(Scope.E_CH.CH1);
            TrigLevel_get();
            Wav(Scope.E_CH.CH1);
            Measure_get();
            if (chart != null) ScopeCaptureSeries(chart);
        }

        public void Full_Write(Scope.E_CH ch, Scope.E_coupling coup, double sdiv, double vdiv, double offs, double triglvl, uconChart chart)
        {
            // The flag is cleared first so that it reflects only the changes this call makes.
            change_flag = false;
            Coupling_set(ch, coup);
            Sdiv_set(sdiv);
            Vdiv_set(ch, vdiv);
            Offset_set(ch, offs);
            TrigLevel_set(triglvl);
            // The 400 ms wait happens only when a setter actually sent a new value.
            if (change_flag) Task.Delay(400).Wait();
            Full_Read(chart);
        }

        public int wavDataOffset;


        public byte[] datab;
        public double[] data;
        public double chartmax;
        public double chartmin;
        public abstract void Wav(Scope.E_CH ch);

        public E_CH Meas_ch;
        public bool Meas_total;
        public double Meas_Vpp;
        public double Meas_Freq;
        public double Sdelta;

        public abstract void Measure_get();

        private Series ScopeCaptureSeries(uconChart chart)
        {
            Series series = Util.TemplateScope("Scope", Color.Green);

            // Each rejected capture returns null before ClearChart runs, so the previous plot
            // stays on the chart.
            if (Sdelta <= 0.0) return null;
            if (data.Max() > 100.0) return null;
            if (data.Min() < -100.0) return null;
            if (chartmax > 100.0) return null;
            if (chartmin < -100.0) return null;
            if (chartmax <= chartmin) return null;
            // Point x is placed at x * Sdelta, and the axis spans from 0 to the sample count times
            // Sdelta.
            for (int x = 0; x < data.Count(); x++)
            {
                series.Points.AddXY(x * Sdelta, data[x]);
            }
            chart.ClearChart();
            chart.AddSeries(series);
            chart.AxisRange(0, data.Count() * Sdelta, chartmin, chartmax);

            return series;
        }

        public bool change_flag = false;

    }
}
