/*
 * Drives a two-channel oscilloscope through text commands on a ComV1 port. The constructor seeds
 * cached settings. Each _get method queries the instrument and refreshes the matching cached
 * field. Each _set method skips the write when the cache already holds the value; otherwise it
 * sends the value, waits 100 ms, reads it back through the _get method and shows a warning when
 * the read-back differs. Wav pulls one raw byte capture and turns it into volts using the cached
 * Vdiv and Offset, so those must be read first, as Full_Read in the base class does.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using static SelleLin.Scope;

namespace SelleLin
{
    public class Rigol_DS1102E : Scope
    {
        public Rigol_DS1102E()
        {
            Sdiv = 0.001;
            TrigLvl = 0.0;
            TrigSrc = Scope.E_TrigSource.CH1;
            TrigMode = Scope.E_TrigMode.Edge;

            // The first 10 received bytes are skipped as a header, so the 600-byte buffer yields
            // 590 samples.
            wavDataOffset = 10;
            datab = new byte[(600)];

            data = new double[datab.Length - wavDataOffset];

            Vdiv = new double[] { 1.0, 1.0 };
            Offset = new double[] { 0.0, 0.0 };
            // Per-channel arrays are indexed by chToInt(ch) - 1, so CH1 uses 0 and CH2 uses 1.
            // NoChange would give index -1, so callers must pass CH1 or CH2.
            Coupling = new E_coupling[] { E_coupling.GND, E_coupling.GND };

            Meas_total = true;

            Sdelta = 0.0;
            chartmax = 0.0;
            chartmin = 0.0;

            change_flag = false;

            SdivAvail = new double[] { 0.000000002, 0.000000005, 0.00000001, 0.00000002, 0.00000005, 0.0000001, 0.0000002, 0.0000005, 0.000001,
            0.000002, 0.000005, 0.00001, 0.00002, 0.00005, 0.0001, 0.0002, 0.0005, 0.001, 
            0.002, 0.005, 0.01, 0.02, 0.05, 0.1 };

            VdivAvail = new double[] { 0.002, 0.005, 
                0.01, 0.02, 0.05, 
                0.1, 0.2, 0.5, 
                1.0, 2.0, 5.0, 
                10.0 };
        }

        public override bool Init(ComConnectV1 comCon)
        {
            ComCon = comCon;
            if (Com != null)
            {
                Com.Close();
                Task.Delay(100).Wait();
            }
            Com = comCon.GetComSubClass();
            if (Com.Open() != 0) return false;
            Com.WriteLn("*IDN?");
            string ans = Com.ReadLn();
            // Only an identity reply that starts with this text after trimming counts as success.
            if (ans.Trim().StartsWith("Rigol Technologies,DS1102E")) return true;
            else return false;
        }






        public override Scope.E_coupling Coupling_get(Scope.E_CH ch)
        {
            string str = ":" + chTostr(ch) + ":COUP?";
            Com.WriteLn(str);
            string ans = Com.ReadLn().Trim();
            // An answer other than DC, AC or GND yields NoChange, and that is stored in the cache
            // too.
            Scope.E_coupling coup = E_coupling.NoChange;
            if (ans == "DC") coup = E_coupling.DC;
            if (ans == "AC") coup = E_coupling.AC;
            if (ans == "GND") coup = E_coupling.GND;
            Coupling[chToInt(ch) - 1] = coup;
            return coup;
        }

        public override E_coupling Coupling_set(Scope.E_CH ch, E_coupling coup)
        {
            // The comparison uses the cached value, which holds whatever the last Coupling_get
            // read. coup.ToString() supplies the command word AC, DC or GND.
            if (Coupling[chToInt(ch) - 1] == coup) return coup;

            change_flag = true;
            string str = ":" + chTostr(ch) + ":COUP " + coup.ToString();
            Com.WriteLn(str); Task.Delay(100).Wait();
            Scope.E_coupling ret = Coupling_get(ch);
            if (ret != coup) MessageBox.Show("coupling set error");
            return ret;
        }

        public override E_TrigMode TrigMode_get()
        {
            string str = ":TRIG:MODE?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            // Only EDGE is recognised, and unlike the other getters this one does not update the
            // TrigMode field.
            Scope.E_TrigMode trigmode = E_TrigMode.NoChange;
            if (ans == "EDGE") trigmode = E_TrigMode.Edge;
            return trigmode;
        }

        public override E_TrigSource TrigSource_get()
        {
            string str = ":TRIG:EDGE:SOUR?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            // The result is returned but not stored in TrigSrc.
            Scope.E_TrigSource trigsrc = E_TrigSource.NoChange;
            if (ans == "CH1") trigsrc = E_TrigSource.CH1;
            if (ans == "CH2") trigsrc = E_TrigSource.CH2;
            if (ans == "EXT") trigsrc = E_TrigSource.EXT;
            return trigsrc;
        }




        public override double Vdiv_get(Scope.E_CH ch)
        {
            string str = ":" + chTostr(ch) + ":SCAL?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            double ret;
            // An unparseable reply is stored and returned as 0.0.
            if (!Double.TryParse(ans, NumberStyles.Float, CultureInfo.InvariantCulture, out ret)) ret = 0.0;
            Vdiv[chToInt(ch) - 1] = ret;
            return ret;
        }

        public override double Vdiv_set(Scope.E_CH ch, double vdiv)
        {
            if (Vdiv[chToInt(ch) - 1] == vdiv) return vdiv;
            change_flag = true;
            // The value is sent with three decimals, so 10.0 goes out as 10.000 and 0.002 as
            // 0.002.
            string str = ":" + chTostr(ch) + ":SCAL " + vdiv.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(str); Task.Delay(100).Wait();
            double ret = Vdiv_get(ch);
            // CompApprox allows 1 % relative to the requested value, so asking for 0.5 and reading
            // back 0.504 passes.
            if (!CompApprox(vdiv, ret)) MessageBox.Show("Vdiv set error");
            return ret;
        }

        public override double Offset_get(Scope.E_CH ch)
        {
            string str = ":" + chTostr(ch) + ":OFFS?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            double ret;
            if (!Double.TryParse(ans, NumberStyles.Float, CultureInfo.InvariantCulture, out ret)) ret = 0.0;
            Offset[chToInt(ch) - 1] = ret;
            return ret;
        }

        public override double Offset_set(Scope.E_CH ch, double offset)
        {
            // Exact equality with the cached offset skips the write and the read-back.
            if (Offset[chToInt(ch) - 1] == offset) return offset;
            change_flag = true;
            string str = ":" + chTostr(ch) + ":OFFS " + offset.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(str); Task.Delay(100).Wait();
            double ret = Offset_get(ch);
            if (!CompApprox(offset, ret)) MessageBox.Show("offset set error");
            return ret;
        }

        public override double TrigLevel_get()
        {
            string str = ":TRIG:EDGE:LEV?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            double ret;
            if (!Double.TryParse(ans, NumberStyles.Float, CultureInfo.InvariantCulture, out ret)) ret = 0.0;
            TrigLvl = ret;
            return ret;
        }


        public override double TrigLevel_set(double triglvl)
        {
            // The cached TrigLvl is updated only by TrigLevel_get, including the read-back below.
            if (TrigLvl == triglvl) return triglvl;
            change_flag = true;
            string str = ":TRIG:EDGE:LEV " + triglvl.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(str); Task.Delay(100).Wait();
            double ret = TrigLevel_get();
            if (!CompApprox(triglvl, ret)) MessageBox.Show("trigger level set error");
            return ret;
        }

        public override double TrigLevel_set50(Scope.E_CH ch)
        {
            change_flag = true;
            // The ch argument is not used. The change flag is set unconditionally, and the
            // resulting level is read back.
            string str = ":TRIG%50";
            Com.WriteLn(str); Task.Delay(100).Wait();
            return TrigLevel_get();
        }

        public override double Sdiv_get()
        {
            string str = ":TIM:SCAL?";
            Com.WriteLn(str);

            string ans = Com.ReadLn().Trim();
            double ret;
            if (!Double.TryParse(ans, NumberStyles.Float, CultureInfo.InvariantCulture, out ret)) ret = 0.0;
            Sdiv = ret;
            return ret;
        }


        public override double Sdiv_set(double sdiv)
        {
            if (Sdiv == sdiv) return sdiv;
            change_flag = true;
            // Nine decimals keep the smallest SdivAvail entry, 0.000000002, from rounding to zero
            // as a three-decimal format would.
            string str = ":TIM:SCAL " + sdiv.ToString("0.000000000", CultureInfo.InvariantCulture);
            Com.WriteLn(str); Task.Delay(100).Wait();
            double ret = Sdiv_get();
            if (!CompApprox(sdiv, ret)) MessageBox.Show("sdiv set error\r\nset:" + sdiv.ToString() + ":" + ret.ToString() + "\r\n");
            return ret;
        }

        public override void Wav(E_CH ch)
        {
            Task.Delay(100).Wait();
            Com.WriteLn(":RUN");
            Com.WriteLn(":WAV:MODE NORMal");
            // The point-mode reply is read and discarded so that it is not taken as part of the
            // waveform data that follows.
            Com.WriteLn(":WAV:POIN:MODE?");
            String ret = Com.ReadLn();
            Com.WriteLn(":WAV:DATA? " + chTostr(ch));

            // Clearing the buffer first means any bytes not received before the 1000 ms read limit
            // remain 0.
            Array.Clear(datab, 0, datab.Length);
            Com.Read(ref datab, 1000);
            int c = chToInt(ch) - 1; //the channel's scale and offset
            
            for (int i = wavDataOffset; i < datab.Count(); i++)
            {
                byte raw = datab[i];
                // Each byte maps linearly. With Vdiv 1.0, raw 100 gives 25 counts and 1.0 V, and
                // raw 150 gives -25 counts and -1.0 V. The channel offset is then subtracted.
                int counts = 125 - raw;
                double volts = (counts * (Vdiv[c] / 25.0));
                double plotVolts = volts - Offset[c];
                data[i - wavDataOffset] = plotVolts;               
            }
            // Sdelta is the x step per sample. Sdiv 0.001 gives 0.00002, so 590 samples span
            // 0.0118.
            Sdelta = Sdiv / 50.0;
            // Chart limits are four divisions either side of zero, shifted like the samples. Vdiv
            // 0.5 and Offset 0.2 give 1.8 and -2.2.
            chartmax = Vdiv[c] * 4.0 - Offset[c];
            chartmin = Vdiv[c] * -4.0 - Offset[c];
        }

        public override void Measure_get()
        {
            //measure
            string str = ":MEAS:SOUR?";
            Com.WriteLn(str);
            string ret = Com.ReadLn().Trim();
            // A source reply other than CH1 or CH2 leaves Meas_ch unchanged.
            if (ret == "CH1") Meas_ch = Scope.E_CH.CH1;
            if (ret == "CH2") Meas_ch = Scope.E_CH.CH2;

            str = ":MEAS:VPP?";
            Com.WriteLn(str);
            ret = Com.ReadLn().Trim();
            // A failed parse stores 0.0 in the measurement field.
            if (!Double.TryParse(ret, NumberStyles.Float, CultureInfo.InvariantCulture, out Meas_Vpp)) Meas_Vpp = 0.0;

            str = ":MEAS:FREQ?";
            Com.WriteLn(str);
            ret = Com.ReadLn().Trim();
            if (!Double.TryParse(ret, NumberStyles.Float, CultureInfo.InvariantCulture, out Meas_Freq)) Meas_Freq = 0.0;

        }
    }
}
