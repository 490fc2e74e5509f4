/*
 * Configures a serial-connected sensor through a fixed command sequence, ticking one CheckBox per
 * step and reporting an overall result. funcAsync clears the nine indicators and opens the port
 * chosen in cmbCustomerCom. It looks for the sensor at 19200 and then 62500 baud, and requires
 * firmware 2.665. It sets a custom speed of 62500 through the serial delay prompt, reopens the
 * port at 62500, and sends RS232 force, gain 100, averaging 4096, temperature 40, timestamp off,
 * binary off and peak set. "Update OK" is reported only when all nine indicators end up checked.
 */
using System.Threading.Tasks;
using SelleLin;
using System.Windows.Forms;

namespace CyriVel
{
    public class clsZalveLin
    {
        /// <summary>
        /// funcAsync is handed to this static ThreadData; the combo and checkboxes must be assigned
        /// before it runs.
        /// </summary>
        public static ThreadData Tdata = new ThreadData(funcAsync);
        public static ComboBox cmbCustomerCom;
        public static CheckBox chkPgTemp40C;
        public static CheckBox chkPgAvg4096;
        public static CheckBox chkPgBinOff;
        public static CheckBox chkPg6250;
        public static CheckBox chkPgRSforce;
        public static CheckBox chkPgTSoff;
        public static CheckBox chkPgGain100;
        public static CheckBox chkPgFW2_665;
        public static CheckBox chkPgSetPeak;

        static void funcAsync()
        {
            // Every indicator starts false, so the final all-checked test reflects this run only.
            chkPg6250.ExVal(false);
            chkPgAvg4096.ExVal(false);
            chkPgBinOff.ExVal(false);
            chkPgFW2_665.ExVal(false);
            chkPgGain100.ExVal(false);
            chkPgRSforce.ExVal(false);
            chkPgSetPeak.ExVal(false);
            chkPgTemp40C.ExVal(false);
            chkPgTSoff.ExVal(false);
            

            Tdata.Tstate = SelleLin.TagX.E_procState.Start;

            if (!cmbCustomerCom.ExCmbSelected("Select Com Port")) 
            {
                Tdata.ResetThread("");     
                return;
            }
            

            ComConnectV1 Cc = cmbCustomerCom.ExSelComCon();
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            ComV1 com = Cc.GetComSubClass();

            
            //************************  open at rs232 speed 19200 ****************************
            if (com.Open(19200) != 0)
            {
                // The port is closed even when opening failed, and the message is passed to
                // ResetThread.
                com.Close();
                Tdata.ResetThread("Port open failed\nCheck if Terminal or another application is using port");
                return;
            }
            //***********************************  wake up sensor  *************************************
            while (true)  // possible sensor in service mode (extended delay at p7)
            {
                // First attempt at 19200: three bytes of 127, a 100 ms pause, then "//1" must be
                // answered with "1:" within 1500 ms.
                com.Write(new byte[] { 127, 127, 127 });
                Task.Delay(100).Wait();
                if (com.SendExpect("//1", "1:",1500).OK) break;

                // Second attempt at 62500 clears the receive buffer and sends an empty line
                // instead of the 127 bytes. The loop body runs once and returns if neither attempt
                // succeeds.
                com.Open(62500);
                com.ClearRx();
                com.WriteLn("");
                if (com.SendExpect("//1", "1:", 1500).OK) break;

                com.Close();
                Tdata.ResetThread("Sensor not found\nCheck connection and power");
                return;
            }
            // Wake-up replies are dropped before the version query.
            com.ClearRx();
            
            //********************** check firmware is 2.665
            bool versionReply = com.SendExpect("/1v", "version:", 1000).OK;
            if (versionReply)
            {
                // After "version:" the empty command only waits for "2.665:" in further output;
                // without a version reply the indicator stays false.
                chkPgFW2_665.ExVal(com.SendExpect("","2.665:",1000).OK);
            }
            if (!chkPgFW2_665.ExVal() )
            {
                com.Close();
                Tdata.ResetThread("Downgrade firmware to 2.665");
                return;
            } 
            
            ////-------------------- update b262 > 62500 rs232 -------------------
            bool custReq = false;
            
            // "/1c" must bring up the delay prompt, and the answer "31" must be confirmed with
            // "custom RS-232 speed:62500:" before "/c" selects that speed.
            bool delayPrompt = com.SendExpect("/1c", "Enter serial delay number:", 1000).OK;
            if (delayPrompt) custReq = com.SendExpect("31\n", "custom RS-232 speed:62500:", 1000).OK;
            if(delayPrompt && custReq)
            {
                chkPg6250.ExVal(com.SendExpect("/c", "RS-232 speed=62500:", 1000).OK);
            }
            else chkPg6250.ExVal(false);

            //------------------ disable RS force > reflect -------------------------
            com.Open(62500);
            // The port has just been reopened at 62500, whichever speed found the sensor, so every
            // later command uses that speed; clearing drops bytes left from the switch.
            com.ClearRx();

            if (com.SendExpect("/1r", "RS232 force:", 1000).OK)
            {
                // The single character "n" answers the RS232 force prompt.
                chkPgRSforce.ExVal(com.SendExpect("n", "n:", 1000).OK);
            }
            
            //------------------ set gain 100 -------------------------
            com.ClearRx();

            if (com.SendExpect("/1m", "Enter gain setting 0-100:", 1000).OK)
            {
                chkPgGain100.ExVal(com.SendExpect("100\n", ":100:", 1000).OK);
            }


            //----------------------- update 512 > 4096 > noise -----------------------
            com.ClearRx();
            // A single attempt with no prompt; only "average=4096:" counts as success.
            chkPgAvg4096.ExVal(com.SendExpect("/d", "average=4096:", 1000).OK);

            //------------------------  update 36 > 40C ---------------------------
            com.ClearRx();
            if (com.SendExpect("/1n", "Enter target temperature:", 1000).OK)
            {
                // Same two-step pattern as the gain: the prompt, then "40" with its echo ":40:".
                chkPgTemp40C.ExVal(com.SendExpect("40\n", ":40:", 1000).OK);
            }
            

            //------------------------- update ts off -----------------------------
            com.ClearRx();
            // Up to three attempts each for timestamp off and, below, binary off, stopping at the
            // first success.
            chkPgTSoff.ExVal(com.SendExpect("/1y","timestamp off",1000).OK);
            if (!chkPgTSoff.ExVal()) chkPgTSoff.ExVal(com.SendExpect("/1y", "timestamp off",1000).OK);
            if (!chkPgTSoff.ExVal()) chkPgTSoff.ExVal(com.SendExpect("/1y", "timestamp off",1000).OK);

            //------------------------- binary mode off -----------------------------
            com.ClearRx();
            chkPgBinOff.ExVal(com.SendExpect("/1x","binary mode off",1000).OK);
            if (!chkPgBinOff.ExVal()) chkPgBinOff.ExVal(com.SendExpect("/1x", "binary mode off",1000).OK);
            if (!chkPgBinOff.ExVal()) chkPgBinOff.ExVal(com.SendExpect("/1x", "binary mode off",1000).OK);

            //---------------------- update peak threshold -------------------------------
            com.ClearRx();
            // "/1p" must answer "reflect:" before "s" is sent, and "peak set:" confirms it.
            bool pThresh = com.SendExpect("/1p", "reflect:", 1000).OK;
            if (pThresh)
            {
                chkPgSetPeak.ExVal(com.SendExpect("s", "peak set:", 1000).OK); 
            }
           
            com.Close();

            // The firmware indicator is always checked here, since the run ends earlier otherwise;
            // any of the other eight left unchecked gives "Update Failed".
            if (chkPg6250.Checked && chkPgAvg4096.Checked && chkPgBinOff.Checked
                && chkPgFW2_665.Checked && chkPgGain100.Checked && chkPgRSforce.Checked
                && chkPgSetPeak.Checked && chkPgTemp40C.Checked && chkPgTSoff.Checked)
            {
                Tdata.ResetThread("Update OK");
            }
            else Tdata.ResetThread("Update Failed");
        }
        public static void bind()
        {
           
        }
    }
}
