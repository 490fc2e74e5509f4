/*
 * Runs a fixed configuration sequence on a sensor attached to a serial port, recording each step's
 * success by setting a CheckBox through ExVal. funcAsync clears every indicator, opens the port
 * chosen in cmbCustomerCom, and looks for the sensor at 9600, 19200 and then 250000 baud. It stops
 * unless the sensor reports firmware 2.615. It then asks for timestamp off, binary off, target
 * temperature 39, RS232 force "n" and gain 100, and finally sets averaging and baud according to
 * the start button's text. Each step is a SendExpect of a command and an expected reply, and every
 * return path ends with Tdata.ResetThread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SelleLin;
using System.Windows.Forms;

namespace CyriVel
{
    public class clsGrace
    {
        /// <summary>
        /// funcAsync is handed to this static ThreadData; all the controls below must be assigned
        /// before it runs.
        /// </summary>
        public static ThreadData Tdata = new ThreadData(funcAsync);
        public static ComboBox cmbCustomerCom;

        public static CheckBox chkFW2_615;
        public static CheckBox chk39C;
        public static CheckBox chkAVG128;
        public static CheckBox chkAVG4096;
        public static CheckBox chkBinaryOFF;
        public static CheckBox chkBPS19200;
        public static CheckBox chkBPS9600;
        public static CheckBox chkRSforce;
        public static CheckBox chkTSOff;
        public static CheckBox chkGain100;
        
        public static void bind()
        {

        }       
        static void funcAsync()
        {
            
            // Indicators are cleared first, so results left from an earlier run never remain on
            // screen.
            chk39C.ExVal(false);
            chkAVG128.ExVal(false);
            chkAVG4096.ExVal(false);
            chkBinaryOFF.ExVal(false);
            chkBPS19200.ExVal(false);
            chkBPS9600.ExVal(false);
            chkFW2_615.ExVal(false);
            chkGain100.ExVal(false);
            chkRSforce.ExVal(false);
            chkTSOff.ExVal(false);

            // Tstate is Start while the port is checked and becomes On only once a connection
            // object is obtained.
            Tdata.Tstate = SelleLin.TagX.E_procState.Start;

            if (!cmbCustomerCom.ExCmbSelected("Select Com Port"))
            {
                Tdata.ResetThread("");     
                return;
            }

            ComConnectV1 Cc = cmbCustomerCom.ExSelComCon();
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            ComV1 com = Cc.GetComSubClass();

            //************************  open at rs232 speed 9600 ****************************
            if (com.Open(9600) != 0)
            {
                // The port is closed even when opening failed, before the failure message is
                // passed to ResetThread.
                com.Close();
                Tdata.ResetThread("Port open failed\nCheck if Terminal or another application is using port");
                return;
            }
            //***********************************  wake up sensor  *************************************
            while (true)  // possible sensor in service mode (extended delay at p7)
            {
                // Three bytes of 127 are sent, then after 100 ms "//1" must be answered with "1:"
                // within 1500 ms. The loop body runs once: each baud attempt breaks on success,
                // and the end returns.
                com.Write(new byte[] { 127, 127, 127 });
                Task.Delay(100).Wait();
                if (com.SendExpect("//1", "1:",1500).OK) break;

                com.Close();
                com.Open(19200);
                com.Write(new byte[] { 127, 127, 127 });
                Task.Delay(100).Wait();
                if (com.SendExpect("//1", "1:",1500).OK) break;

                com.Close();
                com.Open(250000);
                com.Write(new byte[] { 127, 127, 127 });
                Task.Delay(100).Wait();
                if (com.SendExpect("//1", "1:",1500).OK) break;

                Tdata.ResetThread("Sensor not found\nCheck connection and power");
                com.Close();
                return;
            }
            // Leftover wake-up replies are discarded before the version query.
            com.ClearRx();

           //********************** check firmware is 2.615
            bool versionReply = com.SendExpect("/1v", "version:", 2000).OK;
            // After "version:" arrives, the empty command only waits up to 1000 ms for "2.615:" in
            // the output that follows.
            if (versionReply)
            {
                chkFW2_615.ExVal(com.SendExpect("", "2.615:", 1000).OK);
            }

            // Without a version reply the indicator stays false from the reset above, so the run
            // also ends here.
            if (!chkFW2_615.ExVal() )
            {
                com.Close();
                Tdata.ResetThread("Downgrade firmware to 2.615");
                return;
            } 

            //----------------------- update TS all variations ---------------------
            
            com.ClearRx();
            // Up to three attempts, stopping at the first one that sees "timestamp off".
            chkTSOff.ExVal(com.SendExpect("/1y","timestamp off",1000).OK);
            if (!chkTSOff.ExVal()) chkTSOff.ExVal(com.SendExpect("/1y", "timestamp off",1000).OK);
            if (!chkTSOff.ExVal()) chkTSOff.ExVal(com.SendExpect("/1y", "timestamp off",1000).OK);
            
            //------------------- update binary mode all variations ------------------
            com.ClearRx();
            chkBinaryOFF.ExVal(com.SendExpect("/1x","binary mode off",1000).OK);
            if (!chkBinaryOFF.ExVal()) chkBinaryOFF.ExVal(com.SendExpect("/1x", "binary mode off",1000).OK);
            if (!chkBinaryOFF.ExVal()) chkBinaryOFF.ExVal(com.SendExpect("/1x", "binary mode off",1000).OK);
            
            //----------------------- update 36 > 39C ---------------------------
            com.ClearRx();
            // A two-step exchange: the command must first produce the prompt, then the value "39"
            // is sent and its echo ":39:" confirms it.
            if (com.SendExpect("/1n", "Enter target temperature:", 1000).OK)
            {
                chk39C.ExVal(com.SendExpect("39\n", ":39:", 1000).OK);
            }

            //------------------ update p3 > reflect -------------------------
            com.ClearRx();
            if (com.SendExpect("/1r", "RS232 force:", 1000).OK)
            {
                // The single character "n" answers the RS232 force prompt; "n:" confirms it.
                chkRSforce.ExVal(com.SendExpect("n", "n:", 1000).OK);
            }

            //-------------------- update 160 > 100 -------------------- 
            com.ClearRx();
            if (com.SendExpect("/1m", "Enter gain setting 0-100:", 1000).OK)
            {
                // The gain is confirmed only when ":100:" comes back within 1000 ms.
                chkGain100.ExVal(com.SendExpect("100\n", ":100:", 1000).OK);
            }

            
            //----------------------- update averaging and baud -----------------------
            
            if (Tdata.btnStartReq!=null && Tdata.btnStartReq.TagX().TextOff.ToLower().Contains("dynamic"))
            {
                // Used when the start button's TextOff contains "dynamic" in any case: averaging
                // 128 and 19.2 Kbps. Otherwise averaging 4096 and 9.6 Kbps are requested.
                chkAVG128.ExVal(com.SendExpect("/j", "average=128:", 1000).OK);
                chkBPS19200.ExVal(com.SendExpect("/b", "RS-232 speed=19.2Kbps:", 1000).OK);
            }
            else
            {
                chkAVG4096.ExVal(com.SendExpect("/d", "average=4096:", 1000).OK);
                chkBPS9600.ExVal(com.SendExpect("/a", "RS-232 speed=9.6Kbps:", 1000).OK);
            }
            
            // Ends with an empty message; the outcome of each step is left only in the indicators.
            com.Close();
            Tdata.ResetThread("");
        }
    }
}
