/*
 * Drives a stage whose position is never read from the device: AirX_mI records the last position
 * commanded in mils, and ReadDist returns it. Homing and moves go through SendExpect waiting for
 * "!", with a timeout scaled by the distance to travel. Wait always succeeds because each move has
 * already waited for its acknowledgement.
 */
using System;
using System.Windows.Forms;
using System.IO; //File manipulation, Directory.getFiles(path, options)
using System.Threading.Tasks;
using System.Diagnostics; //stop watch timr ect


namespace SelleLin
{
    public class Stage_AIR : Stage
    {
        public override string StageType()
        {
            return "AIR";
        }

        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = comCon.GetComSubClass();

            // Opens at 9600 baud; Init reports success without checking for a reply.
            Com.Open(9600);
            return true;
        }

        public override bool Wait(int maxWait_ms)
        {
            return true;
        }

        private int ReadPFB(int avg)
        {
            // Each query yields an echo line and then the value line, so two lines are read per
            // sample. The average uses integer division, so readings 10 and 11 give 10. An
            // unparsable value aborts with 0.
            Com.ClearRx();//clear rx buff so any extraenous bytes are dumped and lost
            int rslt = 0;
            int val = 0;

            if (avg == 0) avg = 1;//prevent divide by zero
            for (int i = 0; i < avg; i++)
            {
                Com.Write("PFB\r");
                string echo = Com.ReadLn('\r', 1000).Trim();
                string rx = Com.ReadLn('\r', 1000).Trim();

                bool parseRslt = int.TryParse(rx, out val);
                if (!parseRslt)
                {
                    MessageBox.Show("Air feedback error (A1)");
                    return 0;
                }
                else
                {
                    rslt += val;
                }
            }

            val = rslt / avg;
            return val;
        }

        public override bool HomeX()
        {
            bool rtn = false;            
            double mils = this.ReadMils();
            if (double.IsNaN(mils)) mils = 3000;

            // The timeout allows 7 ms per mil plus 2 s: 3000 mils gives 23000 ms. The NaN fallback
            // uses the full 3000-mil travel.
            int maxWait = (int)mils * 7 + 2000;

            // The replies to STOP and PFBOFF are read to consume them; their content is not
            // checked.
            Com.Write("STOP\r");
            string rx = Com.ReadLn('\r', 1000).Trim();

            Com.Write("PFBOFF 0\r");
            rx = Com.ReadLn('\r', 1000).Trim();

            rtn = Com.SendExpect("MA 0 3 1\r", "!", maxWait).OK;
            if (!rtn) MessageBox.Show("stage did not respond (H1)");

            // The recorded position is reset only when the home move is acknowledged.
            if (rtn) this.AirX_mI = 0;

            return rtn;
        }

        public override bool GotoDist(double dist, clsUOM.E_UOM uom)
        {
            double mi = clsUOM.UOMconvert(dist, uom, clsUOM.E_UOM.mI);
            // Targets are clamped to 0–3000 mils. Below 0 only shows a message; above 3000 lets
            // the operator cancel.
            if (mi < 0)
            {
                mi = 0;
                MessageBox.Show("Range < 0 not allowed");
            }

            if (mi > 3000) 
            { 
                mi = 3000;
                DialogResult dlgrslt = MessageBox.Show("Max range of stage exceeded (3 Inch max)", "Range Error", MessageBoxButtons.OKCancel);
                if (dlgrslt == DialogResult.Cancel) return false;
            }

            // Worked example: moving from 1000 to 3000 mils gives a timeout of 2000 × 7 + 2000 =
            // 16000 ms.
            double mils2go = Math.Abs(this.ReadDist().ToDbl(clsUOM.E_UOM.mI) - mi);
            int maxWait = (int)mils2go * 7 + 2000;

            // The command position is mils times -1270, truncated to an integer: 1000 mils sends
            // "MA -1270000 3 1".
            int cmd = (int)(mi * -1270);
            bool rtn = Com.SendExpect("MA " + cmd.ToString("#######0") + " 3 1\r", "!", maxWait).OK;
            if (!rtn) MessageBox.Show("stage did not respond");

            if (rtn) this.AirX_mI = mi;

            return rtn;
        }

        public override clsUOM.DistUOM ReadDist()
        {
            return new clsUOM.DistUOM(AirX_mI, clsUOM.E_UOM.mI);
        }

        private double AirX_mI = 0;
    }
}
