/*
 * Drives a two-channel oscilloscope over a text command link. Init opens the link from a
 * ComConnectV1 and checks the identity reply. Each *_get method sends one query, parses the reply
 * with the invariant culture and caches it in the base-class fields. Each *_set method returns at
 * once when the cache already holds the requested value; otherwise it sets change_flag, writes the
 * command, waits 100 ms and confirms through the matching *_get. Wav converts one channel's trace
 * using that channel's cached Vdiv and Offset, so those caches should be current before it is
 * called.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Globalization;

namespace SelleLin
{
    public class Rigol_DS2072: Scope
    {
        #region PUBLIC:
        //public replacement for Constructor
        public Rigol_DS2072()
        {
            this.Sdiv = 1E-3;
            this.TrigLvl = 0;
            this.TrigSrc = E_TrigSource.CH1;
            this.TrigMode = E_TrigMode.Edge;

            // The first 12 received bytes are skipped before sample data starts; with a 1410-byte
            // buffer this leaves 1398 samples, and Wav relies on data being exactly datab.Length
            // minus this offset long.
            this.wavDataOffset = 12;
            this.datab = new byte[1410];
            this.data = new double[this.datab.Length - this.wavDataOffset];

            // Per-channel arrays are indexed by chToInt(ch) - 1, so index 0 is CH1 and index 1 is
            // CH2. The GND start values mean the first Coupling_set to GND returns without
            // contacting the scope.
            this.Vdiv = new double[] { 1, 1 };
            this.Offset = new double[2] ;
            this.Coupling = new E_coupling[] { E_coupling.GND, E_coupling.GND };
            this.Meas_total = true;

            this.Sdelta = 0;
            this.chartmax = 0;
            this.chartmin = 0;

            this.change_flag = false;

            // Allowed steps in seconds and volts per division; the set methods in this class do
            // not check requested values against these lists.
            this.SdivAvail = new double[]{2E-9, 5E-9, 10E-9, 20E-9, 50E-9,
                                   100E-9, 200E-9, 500E-9, 1E-6, 2E-6, 5E-6, 10E-6,
                                   20E-6, 50E-6, 100E-6, 200E-6, 500E-6, 1E-3,
                                   2E-3, 5E-3, 10E-3, 20E-3, 50E-3, 100E-3};

            this.VdivAvail = new double[]{ 2E-3, 5E-3, 10E-3, 20E-3, 50E-3, 
                                 100E-3, 200E-3, 500E-3, 1, 2, 5, 10};
        }

        //data taking routine
        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            // Any earlier link is closed and given 100 ms before a new one is taken, so re-running
            // Init replaces the link instead of opening a second one beside it.
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = comCon.GetComSubClass();

            // A non-zero Open result counts as failure; after that the standard *IDN?
            // identification reply must start with the expected maker and model text.
            if (Com.Open() != 0) return false;
            Com.WriteLn("*IDN?");

            string rslt = Com.ReadLn();
            if (!rslt.Trim().StartsWith("RIGOL TECHNOLOGIES,DS2072")) return false;

            return true;
        }

        public override E_coupling Coupling_get(E_CH ch)
        {
            string cmd = ":" + chTostr(ch) + ":COUP?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            // Any reply other than DC, AC or GND yields NoChange, and that value is still cached,
            // so a later Coupling_set with a real coupling is not skipped.
            E_coupling c = E_coupling.NoChange;
            if (s == "DC") c = E_coupling.DC;
            if (s == "AC") c = E_coupling.AC;
            if (s == "GND")c = E_coupling.GND;

            Coupling[chToInt(ch) - 1] = c;
            return c;                
        }

        public override E_coupling Coupling_set(E_CH ch, E_coupling coup)
        {
            // The decision uses only the cached value; the scope is not queried before deciding to
            // skip.
            if (Coupling[chToInt(ch) - 1] == coup) return coup;

            change_flag = true;
            // The enum member name is sent as the argument, so E_coupling names must match the
            // scope's keywords.
            string cmd = ":" + chTostr(ch) + ":COUP " + coup.ToString();
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            E_coupling rtn = Coupling_get(ch);//read back to confirm
            if (rtn != coup) MessageBox.Show("coupling set error");
            return rtn;
        }

        public override E_TrigMode TrigMode_get()
        {
            string cmd = ":TRIG:MODE?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            // Only EDGE is recognised; every other mode returns NoChange, and unlike the other
            // getters nothing is cached.
            E_TrigMode tm = E_TrigMode.NoChange;
            if (s == "EDGE") tm = E_TrigMode.Edge;
            return tm;
        }

        public override E_TrigSource TrigSource_get()
        {
            string cmd = ":TRIG:EDGE:SOUR?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            E_TrigSource tm = E_TrigSource.NoChange;
            if (s == "CH1") tm = E_TrigSource.CH1;
            if (s == "CH2") tm = E_TrigSource.CH2;
            if (s == "EXT") tm = E_TrigSource.EXT;
            return tm;
        }

        public override double Vdiv_get(E_CH ch)
        {
            string cmd = ":" + chTostr(ch) + ":SCAL?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            // A reply that does not parse gives 0, and that 0 is cached, so a later Vdiv_set
            // compares against 0.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Vdiv[chToInt(ch) - 1] = rtn;
            return rtn;

        }

        public override double Vdiv_set(E_CH ch, double vdiv)
        {
            if (Vdiv[chToInt(ch) - 1] == vdiv) return vdiv;

            change_flag = true;
            // Three decimals are sent, so 2E-3 V goes out as "0.002". On a mismatch a message is
            // shown, but the read-back value is still returned and cached.
            string cmd = ":" + chTostr(ch) + ":SCAL " + vdiv.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = Vdiv_get(ch);//read back to confirm
            if (!CompApprox(vdiv, rtn)) MessageBox.Show("Vdiv set error");
            return rtn;
        }

        public override double Offset_get(E_CH ch)
        {
            string cmd = ":" + chTostr(ch) + ":OFFS?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            double rtn=0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Offset[chToInt(ch) - 1] = rtn;
            return rtn;

        }

        public override double Offset_set(E_CH ch, double offset)
        {
            if (Offset[chToInt(ch) - 1] == offset) return offset;

            change_flag = true;
            string cmd = ":" + chTostr(ch) + ":OFFS " + offset.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = Offset_get(ch);
            if (!CompApprox(offset, rtn)) MessageBox.Show("offset set error");
            return rtn;

        }

        public override double TrigLevel_get()
        {
            string cmd = ":TRIG:EDGE:LEV?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.TrigLvl = rtn;
            return rtn;
        }

        public override double TrigLevel_set(double triglvl)
        {
            if (TrigLvl == triglvl) return triglvl;

            change_flag = true;
            string cmd = ":TRIG:EDGE:LEV " + triglvl.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = TrigLevel_get();
            if (!CompApprox(triglvl, rtn)) MessageBox.Show("trigger level set error");
            return rtn;
        }

        public override double TrigLevel_set50(E_CH ch)
        {
            change_flag = true;
            // The scope chooses the new level, so it is only read back and cached, with nothing to
            // compare it against.
            string cmd = ":TRIG%50";
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            return TrigLevel_get();
        }

        public override double Sdiv_get()
        {
            string cmd = ":TIM:SCAL?";
            Com.WriteLn(cmd);

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Sdiv = rtn;
            return rtn;
        }

        public override double Sdiv_set(double sdiv)
        {
            if (Sdiv == sdiv) return sdiv;

            change_flag = true;
            // Nine decimals keep the smallest step intact: 2E-9 s is sent as "0.000000002".
            string cmd = ":TIM:SCAL " + sdiv.ToString("0.000000000", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = Sdiv_get();//read back to confirm
            if (!CompApprox(sdiv, rtn)) MessageBox.Show("sdiv set error");
            return rtn;
        }

        public override void Wav(E_CH ch)
        {
            Task.Delay(100).Wait();

            // The status reply is read and discarded; reading it keeps it from being taken as the
            // start of the waveform bytes read after :WAV:DATA?.
            Com.WriteLn(":RUN");
            Com.WriteLn(":WAV:MODE NORMal");
            Com.WriteLn(":WAV:RESet");
            Com.WriteLn(":WAV:BEGin");
            Com.WriteLn(":WAV:STATus?");
            string s = Com.ReadLn();
            Com.WriteLn(":WAV:SOUR " + chTostr(ch));
            Com.WriteLn(":WAV:DATA?");

            // Clearing first means a short read leaves zeros instead of part of the previous
            // trace.
            Array.Clear(datab, 0, datab.Length);
            Com.Read(ref datab, 1000);
            int c = chToInt(ch) - 1; //the channel's scale and offset

            for (int i = this.wavDataOffset; i < datab.Count(); i++)
            {
                byte raw = datab[i];

                // Each sample becomes counts around 125, scaled by Vdiv/25 per count and shifted
                // by the offset. Worked example: raw 150 with Vdiv 1 V and Offset 0.5 gives 25
                // counts, 1.0 V and 0.5 plotted.
                int counts = raw - 125;
                double volts = counts * (Vdiv[c] / 25);
                double plotVolts = volts - Offset[c];
                data[i - this.wavDataOffset] = plotVolts;
            }

            // Sample spacing is Sdiv/100, so 1 ms/div gives 10 µs. The chart spans ±4 divisions
            // shifted by the offset: Vdiv 1 and Offset 0.5 give 3.5 to -4.5.
            Sdelta = Sdiv / 100;
            chartmax = (Vdiv[c] * 4) - Offset[c];
            chartmin = (Vdiv[c] * -4) - Offset[c];
        }

        public override void Measure_get()
        {
            string cmd = ":MEAS:SOUR?";
            Com.WriteLn(cmd);
            string s = Com.ReadLn().Trim();
            // Meas_ch is changed only for a CH1 or CH2 reply; the previous value is kept
            // otherwise. Vpp and frequency fall back to 0 when their replies do not parse.
            if (s == "CH1") this.Meas_ch = E_CH.CH1;
            if (s == "CH2") this.Meas_ch = E_CH.CH2;


            cmd = ":MEAS:VPP?";
            Com.WriteLn(cmd);
            s = Com.ReadLn().Trim();
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Meas_Vpp)) this.Meas_Vpp = 0;

            cmd = ":MEAS:FREQ?";
            Com.WriteLn(cmd);
            s = Com.ReadLn().Trim();
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Meas_Freq)) this.Meas_Freq = 0;
        }

        #endregion PUBLIC:
    }
}
