/*
 * Drives a controller addressed as unit 1 at 57600 baud, sending commands prefixed with "1" and
 * ended with CR LF. GetStatus queries the state and maps the two-character code to eStatus, and a
 * non-zero error field overrides the mapping; Init, Wait and HomeX all rely on it. Positions are
 * negated both when sent and when read, so callers see positive distances.
 */
using System;
using System.Windows.Forms;
using System.IO; //File manipulation, Directory.getFiles(path, options)
using System.Threading.Tasks;
using System.Diagnostics; //stop watch timr ect
using System.Globalization;


namespace SelleLin
{
    public class Stage_NEWPORT : Stage
    {
        private enum eStatus : int
        {
            unknown=0,
            notRef,
            config,
            moving,
            ready,
            disabled,
            jogging,
            error
        };

        public override string StageType()
        {
            return "NEWPORT";
        }

        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = comCon.GetComSubClass();

            Com.Open(57600);
            eStatus stat = GetStatus();
            // A stage needing a reference is homed with a warning, and one still moving gets up to
            // 9 s. Only the ready state succeeds, after the acceleration command is written.
            if (stat == eStatus.notRef) 
            {
                this.Home(true);
                stat = GetStatus();
            }

            if (stat == eStatus.moving)
            {
                Wait(9000); //can be slow home disregard and reset to 0
                stat = GetStatus();
            }

            if (stat == eStatus.ready)
            {
                Com.Write("1AC25\r\n");//set accell
                return true;
            }

            return false; 
        }

        public override bool Wait(int maxWait_ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            eStatus stat = GetStatus();
            while (true)
            {
                if (stat == eStatus.ready) return true;
                if (sw.ElapsedMilliseconds > maxWait_ms) break;
                Util.Delay(100);
                stat = GetStatus();
            }
            return false;
        }

        public override bool HomeX()
        {
            //viisit home might shoot through home because of accel required
            eStatus stat = GetStatus();
            // A stage needing a reference gets the reference command, a 9 s wait and a return,
            // skipping the two-step approach below.
            if (stat == eStatus.notRef)
            {
                MessageBox.Show("Stage Configuration\r\nHard reset of home position!\r\nMove target or tip");
                Com.Write("1OR\r\n");
                return this.Wait(9000);
            }

            //goto close to home
            if (!this.GotoDist(0.1, clsUOM.E_UOM.mm)) return false;//goto will handle error
            Com.Write("1PA0\r\n");
            return this.Wait(1000);
        }

        public override bool GotoDist(double dist, clsUOM.E_UOM uom)
        {
            double mm = clsUOM.UOMconvert(dist, uom, clsUOM.E_UOM.mm);
            // Only the upper bound is clamped, with a cancel option; negative targets pass
            // through.
            if (mm > 50)
            {
                mm = 50;
                DialogResult dlgrslt = MessageBox.Show("Max range of stage exceeded (50mm max)", "Range Error", MessageBoxButtons.OKCancel);
                if (dlgrslt == DialogResult.Cancel) return false;
            }

            mm *= -1;  //device in "distance"

            // Worked example: 12.5 mm becomes -12.5 and is sent as "1PA-12.5", with up to six
            // decimals kept.
            string s = "1PA" + mm.ToString("###0.######", CultureInfo.InvariantCulture) + "\r\n";
            Com.Write(s);

            return this.Wait(9000);
        }

        public override clsUOM.DistUOM ReadDist()
        {
            Com.Write("1TP\r\n"); //DU[2]SP[4];CR[1].3e335c<CR>
            string s = Com.ReadLn();
            s = s.Trim();
            // A reply shorter than 3 characters gives a default DistUOM. Otherwise the first three
            // characters are dropped and the rest is parsed, and an unparsable reply stays NaN
            // after negation.
            if (s.Length < 3) return new clsUOM.DistUOM();
            string strPos = s.Substring(3); 
            double mm;
            if (!double.TryParse(strPos, NumberStyles.Float, CultureInfo.InvariantCulture, out mm)) mm = double.NaN; //no reading: position unknown
            mm *= -1;

            return new clsUOM.DistUOM(mm, clsUOM.E_UOM.mm);
        }

        private eStatus GetStatus()
        {
            // A closed link reads as unknown, and a reply under 9 characters as error. Characters
            // 3–6 hold the error field and 7–8 the state, so "1TS000033" gives error "0000" and
            // state "33", which maps to ready.
            if (!Com.IsOpen()) return eStatus.unknown;
            Com.Write("1TS\r\n"); //RE[22]CO[4];SD[8];CR[1].3e335c<CR><LF>
            string s = Com.ReadLn();
            s = s.Trim();
            if (s.Length < 9) return eStatus.error;

            string err = s.Substring(3, 4); 
            string state = s.Substring(7, 2);
            
            eStatus stat;
            switch (state)
            {
                case "14": stat = eStatus.config; break;
                case "1E": 
                case "28": stat = eStatus.moving; break;
                case "32":
                case "33": 
                case "34": 
                case "35": stat = eStatus.ready; break;
                case "3C": 
                case "3E": stat = eStatus.disabled; break;
                case "46": 
                case "47": stat = eStatus.jogging; break;
                case "0A":
                case "0B":
                case "0C":
                case "0D":
                case "0E":
                case "0F":
                case "10":
                case "11": stat = eStatus.notRef; break;
                default: stat = eStatus.unknown; break;
            }

            if (err != "0000") stat = eStatus.error;
            return stat;
        }

    }
}
