/*
 * Drives a voltmeter over a text port. Init opens the port, resets the unit, and checks its
 * identity reply and its error queue. It then sets up DC volt readings. GetVoltMeter routes a
 * channel only when it differs from the last one used, then takes one reading. LastChannel is the
 * state the two methods share, so Init must run before any reading.
 */
using SelleLin;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;

namespace SelleLin
{
    public class Keithley_2700 : DMM
    {

        public override bool Init(ComConnectV1 comCon)
        {
            this.ComCon = comCon;
            if (this.ComCon == null) return false;
            // An earlier port is closed and given 100 ms before a new one is taken from the
            // connection.
            if (Com != null)
            {
                Com.Close();
                Task.Delay(100).Wait();
            }
            Com = ComCon.GetComSubClass();
            if (Com.Open(19200) != 0) return false;
            Com.Write("\r\n*rst\r\n");
            Com.ClearRx();
            Com.Write("*idn?\r\n");
            String str = Com.ReadLn('\r', 2000);

            // These failure message boxes show even when SuppressErrors is set.
            if (!str.StartsWith("KEITHLEY INSTRUMENTS INC.")) { MessageBox.Show("Keithley not found\r\nidn string error:" + str); return false; }
            Com.Write("syst:cle\r\n");
            Com.ClearRx();
            Com.Write("syst:err?\r\n");
            str = Com.ReadLn('\r', 2000);
            if (!str.StartsWith("0,")) { MessageBox.Show("Keithley control error\r\nqueue not cleared"); return false; }
            Com.ClearRx();
            Com.Write("format:elem read\r\n");
            Com.Write("function 'volt:dc'\r\n");
            Com.Write("volt:dc:nplc 5\r\n");
            // -1 matches no channel, so the first GetVoltMeter after Init always resends the
            // setup.
            LastChannel = -1;
            return true;
        }

        int LastChannel = 0;
        public override double GetVoltMeter(int ch)
        {
            Com.ClearRx();
            string str;
            double d;
            if (LastChannel != ch)
            {
                Com.Write("format:elem read\r\n");
                Com.Write("function 'volt:dc'\r\n");
                Com.Write("volt:dc:nplc 5\r\n");
                Debug.WriteLine("DMM init -ch change");
                // For ch 7 the route command becomes (@107). A ch of 0 or below skips routing and
                // only reapplies the setup.
                if (ch > 0)
                {
                    Com.Write("rout:close (@1" + ch.ToString("00") + ")\r\n"); //slot 1 and two channel digits: @101, @110
                    Task.Delay(300).Wait();
                    Debug.WriteLine("DMM 300mS delay");
                    Com.ClearRx();
                    Com.Write("syst:err?\r\n");
                    str = Com.ReadLn('\r', 1000);
                    if (!str.StartsWith("0,"))
                    {
                        if(!SuppressErrors) MessageBox.Show("error: channel not available", "error", MessageBoxButtons.OKCancel);
                        // LastChannel is left unchanged here, so the next call for this channel
                        // retries the routing.
                        return 0.0;
                    }
                }
            }
            Debug.WriteLine("DMM read start");
            Com.Write("read?\r\n");

            str = Com.ReadLn('\r', 2000).Trim();
            
            d = 0.0;
            // A reply that fails to parse leaves d at 0.0. NaN and readings beyond ±100 are also
            // reported as 0.0, so 0.0 can mean either a true zero or a failed read.
            double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            if (Double.IsNaN(d)) d = 0.0;
            if (d > 100.0) d = 0.0;
            if (d < -100.0) d = 0.0;
            LastChannel = ch;
            Debug.WriteLine("DMM exit");
            return d;
        }
    }
}
