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
    /// lists under that description, so the window's own first scan finds it as "USB: description";
    /// "description|spec|paired" (or unpaired) is a Bluetooth module instead, found as " BT: description" when paired.
    /// </summary>
    public sealed class BenchWindow : IDisposable
    {
        public readonly Form_Main W;
        public readonly int[] Ports;

        public BenchWindow(params string[] sensors)
        {
            // The combo list is static and outlives a window, so entries left by an earlier test
            // would otherwise be found by Port.
            ComUtilV1.g_cmbBox.Clear();
            // Two fields (description, spec) make a USB device; three fields make a Bluetooth
            // module, with "paired" or "unpaired" as the third.
            string[][] f = sensors.Select(s => s.Split('|')).ToArray();
            // Every entry gets a device, so Ports lines up index for index with sensors.
            Ports = f.Select(s => DeviceSim.Bench.Start(s[1])).ToArray();
            // Set before Form_Main is built, because its first scan on show reads these lists.
            Environment.SetEnvironmentVariable("FTDI_DEVICES", string.Join(";", Enumerable.Range(0, f.Length)
                .Where(i => f[i].Length == 2).Select(i => f[i][0] + "=127.0.0.1:" + Ports[i])));
            Environment.SetEnvironmentVariable("BT_DEVICES", string.Join(";", Enumerable.Range(0, f.Length)
                .Where(i => f[i].Length == 3).Select(i => f[i][0] + "=00:80:25:00:00:0" + i + "=127.0.0.1:" + Ports[i] + "=" + f[i][2])));
            // Distance is static on the bench, so it is reset to keep one test's stage position
            // from reaching the next.
            DeviceSim.Bench.Distance = DeviceSim.Bench.DefaultDistance;
            W = new Form_Main();
            bool shown = false;
            W.Shown += (o, e) => shown = true;
            W.Show();
            // Shown is raised only through the message loop, so the UI is pumped rather than
            // waited on.
            Assert.True(Pump(() => shown && !Scanning()));   // the first show's scan is done
            // Unpaired modules are left out of this check because the first scan does not list
            // them.
            Assert.True(f.Where(s => s.Length == 2 || s[2] == "paired").All(s => Port(s[0]) >= 0));
        }

        private static bool Scanning()
        {
            // Reads a private static field; if the name does not match, GetField returns null and
            // this throws.
            Thread scan = (Thread)typeof(ComUtilV1).GetField("comScanT", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return scan != null && scan.IsAlive;
        }

        /// <summary>
        /// the index of a stand-in in the port combos (the scans' "USB: " or " BT: " name), -1 when not listed
        /// </summary>
        public int Port(string description)
        {
            ComboSync1 cmb = Get<ComboSync1>("cmbDMS1");
            // FindStringExact gives -1 for a miss, so the larger of the two is the listed index,
            // or -1 when neither name is listed.
            return Math.Max(cmb.FindStringExact("USB: " + description), cmb.FindStringExact(" BT: " + description));
        }

        /// <summary>
        /// the first control of that name (on that tab)
        /// </summary>
        public T Get<T>(string name, string tab = null) where T : Control
        {
            // The tab is found anywhere in the window, then only its descendants are searched;
            // First throws when no control has that name.
            Control within = tab == null ? (Control)W : W.Controls.Find(tab, true).First();
            return (T)within.Controls.Find(name, true).First();
        }

        /// <summary>
        /// the channel's port (null: none) and enable box, as a user sets them
        /// </summary>
        public void Channel(int ch, string description, bool enabled = true)
        {
            ComboSync1 cmb = Get<ComboSync1>("cmbDMS" + ch);
            // -1 clears the selection, and an unlisted description also gives -1.
            cmb.SelectedIndex = description == null ? -1 : Port(description);
            Get<CheckBox>("chkDMS" + ch).Checked = enabled;
        }

        /// <summary>
        /// a click as a user makes it: on the button's tab
        /// </summary>
        public void Click(string button, string tab = null)
        {
            Button btn = Get<Button>(button, tab);
            Control page = btn;
            while (!(page is TabPage)) page = page.Parent;
            ((TabControl)page.Parent).SelectTab((TabPage)page);
            // A control on a tab that is not selected cannot be selected, so this waits for the
            // tab switch before clicking.
            Assert.True(Pump(() => btn.CanSelect, 5000));
            btn.PerformClick();
        }

        /// <summary>
        /// Run clicked, and the main loop running
        /// </summary>
        public void Run()
        {
            Click("btnRun");
            Assert.True(State(clsMainLoop.E_MLstate.run));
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
                // The timeout is checked only after done, so a condition that is already true
                // returns at once.
                if (sw.ElapsedMilliseconds > timeoutMs) return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// the text of the message box the code shows (on another thread), then answered with its button, or closed
        /// </summary>
        public static string CloseMessageBox(string button = null)
        {
            Form box = null;
            // The box belongs to another thread, so it is found by polling Application.OpenForms.
            Assert.True(Pump(() => (box = MessageBoxShown()) != null, 15000));
            return Answer(box, button);
        }

        /// <summary>
        /// run the UI until done, answering each message box the code shows (on any thread) with OK; their texts
        /// </summary>
        public static string[] PumpAnsweringOK(Func<bool> done, int timeoutMs = 60000)
        {
            string[] texts = MessageBoxes(() => Pump(done, timeoutMs), "OK");
            // Pump's result is not kept; done is asserted again so that a failure shows the
            // answered texts.
            Assert.True(done(), string.Join(" | ", texts));
            return texts;
        }

        /// <summary>
        /// run code that shows message boxes on this thread; their texts, each closed (or answered with a button)
        /// </summary>
        public static string[] MessageBoxes(Action code, string button = null)
        {
            System.Collections.Concurrent.ConcurrentQueue<string> texts = new System.Collections.Concurrent.ConcurrentQueue<string>();
            bool done = false;
            Thread closer = new Thread(() =>
            {
                while (!done)
                {
                    Form box = MessageBoxShown();
                    // A box without a handle cannot be invoked, so it is left for the next poll.
                    if (box != null && box.IsHandleCreated) texts.Enqueue(Answer(box, button));
                    Thread.Sleep(20);
                }
            });
            closer.Start();
            code();
            done = true;
            // Joining before ToArray means no answer is added after the texts are taken.
            closer.Join();
            return texts.ToArray();
        }

        private static Form MessageBoxShown()
        {
            // OpenForms is copied first, because the closer thread reads it while boxes open and
            // close.
            return Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
        }

        private static string Answer(Form box, string button)
        {
            // The text is read before the box closes; if the private field name does not match,
            // this throws.
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            // Close and PerformClick must run on the box's own thread; First throws if no button
            // has that text.
            box.Invoke(new MethodInvoker(() =>
            {
                if (button == null) box.Close();
                else box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            }));
            return text;
        }

        public void Dispose()
        {
            // The result of State is ignored, so shutdown goes on even if off is not reached.
            if (W.mainLoop.IsMLrunning())
            {
                Click("btnStop");
                State(clsMainLoop.E_MLstate.off);
            }
            AppState.Shutdown = true;                  // the window's loop ends as when the program closes
            // Both the main loop thread and any scan thread must end.
            bool ended = Pump(() => !W.mainLoop.mainT.IsAlive && !Scanning(), 5000);
            // Reset so the next window in the same process runs normally.
            AppState.Shutdown = false;
            W.Close();
            W.Dispose();
            foreach (int port in Ports) DeviceSim.Bench.Stop(port);
            // Asserted last, so the window and the devices are released even when a thread did not
            // end within 5 s.
            Assert.True(ended);
        }
    }
}
