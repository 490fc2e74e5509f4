/*
 * Drives a stepping stage whose commands are acknowledged with "*". Init requires two setup
 * commands to be acknowledged. Moves send an absolute target and then poll Wait until the status
 * query answers with "F". ReadDist reads the encoder and converts the count to millimetres.
 */
using System;
using System.Windows.Forms;
using System.IO; //File manipulation, Directory.getFiles(path, options)
using System.Threading.Tasks;
using System.Diagnostics; //stop watch timr ect


namespace SelleLin
{
    public class Stage_NEAT : Stage
    {
        public override string StageType()
        {
            return "NEAT";
        }

        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = comCon.GetComSubClass();

            Com.Open(9600);
            // Each setup command has 1000 ms to be acknowledged; a failure shows a message and
            // Init returns false.
            if (!Com.SendExpect("MED\r", "*", 1000).OK)
            {
                MessageBox.Show("Stage not responding (I1)"); return false;
            }
            if (!Com.SendExpect("MFD\r", "*", 1000).OK)
            {
                MessageBox.Show("stage not responding (I2)"); return false;
            }

            return true;
        }

        public override bool Wait(int maxWait_ms)
        {
            // Polling has no pause between queries, so the 50 ms expect timeout alone paces the
            // loop until "F" arrives or maxWait passes.
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                if (Com.SendExpect("RS\r", "F", 50).OK) return true;
                if (sw.ElapsedMilliseconds > maxWait_ms) return false;
            }
        }

        public override bool HomeX()
        {
            double mi = ReadDist().ToDbl(clsUOM.E_UOM.mI);
            // The timeout scales with the current distance from home: 500 mils gives 500 × 7 +
            // 2500 = 6000 ms.
            int maxWait = (int)mi * 7 + 2500;//tested 2017.10.09

            if (!Com.SendExpect("MH+\r", "*", 1000).OK)
            {
                MessageBox.Show("stage not responding (H1)");
                return false;
            }
            if (!Wait(maxWait))
            {
                MessageBox.Show("stage not responding (H2)");
                return false;
            }
            return true;
        }

        public override bool GotoDist(double dist, clsUOM.E_UOM uom)
        {
            double mi = clsUOM.UOMconvert(dist, uom, clsUOM.E_UOM.mI);

            // The distance is computed before clamping, so the timeout uses the requested target.
            // A request for 2500 mils from 0 allows 18500 ms even though the move is clamped to
            // 2000.
            double mNeeded = Math.Abs(ReadMils() - mi);
            int maxWait;

            if (mi > 2000)
            {
                mi = 2000;
                DialogResult dlgrslt = MessageBox.Show("Max range of stage exceeded (2 Inch max)", "Range Error", MessageBoxButtons.OKCancel);
                if (dlgrslt == DialogResult.Cancel) return false;
            }
            if (mi < 0) mi = 0;

            maxWait = (int)mNeeded * 7 + 1000; //tested 2017.10.09

            // Target steps are mils times -100: 1000 mils sends "MA -100000".
            int steps = (int)(mi * -100);

            if (!Com.SendExpect("MA " + steps.ToString("#######0") + "\r", "*", maxWait).OK)
            {
                MessageBox.Show("stage not responding (M1)");
                return false;
            }
            else
            {
                Stopwatch sw = Stopwatch.StartNew();
                if (!Wait(maxWait))
                {
                    MessageBox.Show("stage not responding (M2)");
                    return false;
                }//this times out and returns false often
            }
            return true;
        }

        public override clsUOM.DistUOM ReadDist()
        {
            // Stale input is cleared first, and an empty reply gets one more read. The text after
            // the first "E" is parsed, or the whole reply if there is none. An encoder value of
            // -10000 gives 1 mm.
            Com.ClearRx();//add this or continual garbage accumulates 
            Com.Write("RE\r");
            string rx = Com.ReadLn('*', 1000).Trim();
            if (rx == "") rx = Com.ReadLn('*', 1000).Trim();

            string strE = rx.Substring(rx.IndexOf("E") + 1);
            double dblEncoder;
            if (!double.TryParse(strE, out dblEncoder)) dblEncoder = double.NaN; //no reading: position unknown

            double mm = dblEncoder / -10000;

            return new clsUOM.DistUOM(mm, clsUOM.E_UOM.mm);
        }
    }
}
