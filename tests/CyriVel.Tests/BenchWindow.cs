using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    /// <summary>
    /// The main window on stand-in sensors: each "description|spec" starts a DeviceSim device that the FTDI stand-in
    /// lists under that description, so the window's own first scan finds it as "USB: description".
    /// </summary>
    public sealed class BenchWindow : IDisposable
    {
        public readonly Form_Main W;
        public readonly int[] Ports;

        public BenchWindow(params string[] sensors)
        {
            ComUtilV1.g_cmbBox.Clear();
            Ports = sensors.Select(s => DeviceSim.Bench.Start(s.Split('|')[1])).ToArray();
            Environment.SetEnvironmentVariable("FTDI_DEVICES",
                string.Join(";", sensors.Select((s, i) => s.Split('|')[0] + "=127.0.0.1:" + Ports[i])));
            DeviceSim.Bench.Distance = DeviceSim.Bench.DefaultDistance;
            W = new Form_Main();
            W.Show();
            Assert.True(Pump(() => sensors.All(s => Get<ComboSync1>("cmbDMS1").FindStringExact("USB: " + s.Split('|')[0]) >= 0)));
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)W.Controls.Find(name, true).First();
        }

        /// <summary>
        /// the channel's port (null: none) and enable box, as a user sets them
        /// </summary>
        public void Channel(int ch, string description, bool enabled = true)
        {
            ComboSync1 cmb = Get<ComboSync1>("cmbDMS" + ch);
            cmb.SelectedIndex = description == null ? -1 : cmb.FindStringExact("USB: " + description);
            Get<CheckBox>("chkDMS" + ch).Checked = enabled;
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        public bool State(clsMainLoop.E_MLstate state, int timeoutMs = 30000)
        {
            return Pump(() => W.mainLoop.MLstate == state, timeoutMs);
        }

        /// <summary>
        /// run the UI until done (the window's timer and the main loop's calls into the UI need it)
        /// </summary>
        public static bool Pump(Func<bool> done, int timeoutMs = 30000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > timeoutMs) return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// the text of the message box the code shows, which is then closed
        /// </summary>
        public static string CloseMessageBox()
        {
            Form box = null;
            Assert.True(Pump(() => (box = Application.OpenForms.Cast<Form>().ToArray()
                .FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null, 15000));
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Invoke(new MethodInvoker(box.Close));
            return text;
        }

        public void Dispose()
        {
            if (W.mainLoop.IsMLrunning())
            {
                Click("btnStop");
                State(clsMainLoop.E_MLstate.off);
            }
            W.Close();
            W.Dispose();
            foreach (int port in Ports) DeviceSim.Bench.Stop(port);
        }
    }
}
