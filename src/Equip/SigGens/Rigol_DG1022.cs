/*
 * Drives a signal generator over a text link, keeping the base class's read values (Freq, Vpp,
 * Offset) and desired values (Wr_*) in step. Each getter sends a query, waits 100 ms, parses with
 * the invariant culture and caches the result. Each setter returns early when the cache already
 * matches; otherwise it sets Change_Flag, writes, waits and confirms by reading back. Sync fills
 * the desired values from the instrument on its first call, then Full_Write applies all three and
 * Full_Read refreshes the caches.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Globalization;

namespace SelleLin
{
    public class Rigol_DG1022 : SigGen
    {
        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = comCon.GetComSubClass();

            if (Com.Open() != 0) return false;
            Com.WriteLn("*IDN?");
            Task.Delay(100).Wait();
            string s = Com.ReadLn();
            if (!s.Trim().StartsWith("RIGOL TECHNOLOGIES,DG1022")) return false;

            Com.WriteLn("OUTP?");
            Task.Delay(100).Wait();
            string outputState = Com.ReadLn();
            return true;
        }

        public override double Freq_get()
        {
            string cmd = "FREQ?";
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Freq = rtn;
            return rtn;
        }

        public override double Freq_set(double freq)
        {
            if (Freq == freq) return freq;
            Change_Flag = true;

            // Rounding happens before sending and comparing, so 1000.04 is sent as "1000.0", and
            // the read-back value is compared with 1000.0, not with the caller's value.
            freq = Math.Round(freq, 1);
            string cmd = "FREQ " + freq.ToString("#######0.0", CultureInfo.InvariantCulture); //the one decimal it is rounded to
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = Freq_get();//read back to confirm
            // The match must be exact; on a mismatch the command is resent once with delays on
            // both sides, and the message appears only if the second read-back also differs.
            if (freq != rtn)
            {
                Task.Delay(100).Wait();
                Com.WriteLn(cmd);//reset cmd
                Task.Delay(100).Wait();
                rtn = Freq_get();//read back to confirm
            }

            if (freq != rtn) MessageBox.Show("freq set error: set:"+freq.ToString() + " confirm:"+ rtn.ToString());
            return rtn;
        }

        public override double Vpp_get()
        {
            string cmd = "VOLT?";
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Vpp = rtn;
            return rtn;
        }

        public override double Vpp_set(double vpp)
        {
            if (Vpp == vpp) return vpp;
            Change_Flag = true;

            // Two decimals are sent, and the 0.01 V tolerance absorbs that rounding: 1.234 is sent
            // as "1.23", and the 0.004 difference passes.
            string cmd = "VOLT " + vpp.ToString("#0.00", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            double rtn = Vpp_get();//read back to confirm
            if (Math.Abs(vpp - rtn) > .01) MessageBox.Show("Vpp set error");
            return rtn;
        }

        public override double Offset_get()
        {
            string cmd = "VOLT:OFFS?";
            Com.WriteLn(cmd);
            Task.Delay(100).Wait();

            string s = Com.ReadLn().Trim();
            double rtn = 0;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            this.Offset = rtn;
            return rtn;
        }

        public override double Offset_set(double offset)
        {
            if (Offset == offset) return offset;
            Change_Flag = true;

            // Three decimals are sent here, checked with the same 0.01 V tolerance as Vpp.
            string cmd = "VOLT:OFFS " + offset.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.WriteLn(cmd);

            Task.Delay(100).Wait();

            double rtn = Offset_get();//read back to confirm
            if (Math.Abs(offset - rtn) > .01) MessageBox.Show("Offs set error");
            return rtn;
        }

        public override int Sync() //Returns: -1:Fail, 0: Read back from tx
        {
            // On the first call the desired values are copied from a fresh read, so the following
            // Full_Write finds every cache equal and each setter returns without writing.
            if (!Val_Init)
            {
                Full_Read();//update mem model.  then default Wr_ from reads
                this.Wr_Freq = this.Freq;
                this.Wr_Vpp = this.Vpp;
                this.Wr_Offset = this.Offset;
                Val_Init = true;
            }
            
            Full_Write(this.Wr_Freq, this.Wr_Vpp, this.Wr_Offset);

            // Exact comparisons after the refresh: 0 when every read value equals its desired
            // value, otherwise 1. For example, Wr_Freq 1000.04 against a read-back of 1000.0 gives
            // 1.
            if (Wr_Freq == Freq && Wr_Vpp == Vpp && Wr_Offset == Offset)
                return 0;
            else
                return 1; //good Sync, changed 
        }

        public override void Full_Read()
        {
            Freq_get();
            Vpp_get();
            Offset_get();
        }

        public override void Full_Write(double freq, double vpp, double offs)
        {
            // Change_Flag is cleared first, so afterwards it shows whether any of the three
            // setters wrote; only in that case is the extra 100 ms given before the final read.
            Change_Flag = false;
            Freq_set(freq);
            Vpp_set(vpp);
            Offset_set(offs);
            
            if (Change_Flag) Task.Delay(100).Wait();
            Full_Read();

        }

        private bool Change_Flag = false;
    }
}
