/*
 * Drives the customer tab's sequences from their buttons against bench sensors: the terminal, the
 * Grace static and dynamic setups, and ZalveLin. The tests then check the terminal text, the
 * ticked check boxes and the sensor's resulting baud rate. Each sequence reports through a static
 * Tdata, so the tests poll that instead of holding the sequence object. Run picks the port, clicks
 * the button and pumps until Tdata holds a new thread that has finished, answering message boxes
 * on the way. OpenTerminal and Type drive the terminal through the protected OnKeyPress.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelleLin;
using Xunit;

namespace CyriVel.Tests
{
    public class CustomerTests
    {
        [Fact]
        public void TerminalShowsTheReplyToATypedLineAndSendsAPasteRowWithItsLineEnd()
        {
            using (BenchWindow b = new BenchWindow("microDMS t9|dms=0"))
            {
                TextBox txt = OpenTerminal(b, "microDMS t9");

                // The command is typed without a line end, so it should be held and not answered
                // yet.
                Type(txt, "/idn?");
                b.Get<TextBox>("txtPaste4").Text = "";
                // An empty paste box is refused with a message and sends nothing.
                Assert.Equal(new[] { "nothing to send" }, BenchWindow.MessageBoxes(() => b.Click("btnPaste4")));
                // The predicate is never true, so this only waits the full 1000 ms for any stray
                // reply.
                BenchWindow.Pump(() => false, 1000);
                Assert.DoesNotContain("idn Welralor", txt.Text);             // no line end sent either
                // Only the carriage return completes the typed line, and the reply shows up after
                // it.
                Type(txt, "\r");
                Assert.True(BenchWindow.Pump(() => txt.Text.Contains("idn Welralor")));

                // The paste row sends its own line end, so the reply comes with no typed "\r".
                b.Get<TextBox>("txtPaste3").Text = "/getConfig";
                b.Click("btnPaste3");
                Assert.True(BenchWindow.Pump(() => txt.Text.Contains("getConfig avg")));

                // A second click on the terminal button closes it, and its state goes to Off.
                b.Click("btnTerminal");
                Assert.True(BenchWindow.Pump(() => clsTerminal.Tdata.Tstate == TagX.E_procState.Off));
            }
        }

        [Fact]
        public void TerminalStopsOnceWhenItsPortIsLost()
        {
            using (BenchWindow b = new BenchWindow("microDMS t8|dms=0"))
            {
                TextBox txt = OpenTerminal(b, "microDMS t8");

                // Stops the bench device on the first port, so the next typed line goes to a lost
                // port.
                DeviceSim.Bench.Stop(b.Ports[0]);                      // the sensor unplugged
                Type(txt, "/idn?\r");
                Assert.True(BenchWindow.Pump(() => clsTerminal.Tdata.Tstate == TagX.E_procState.Off));
                // "Com Closed" must appear exactly once: losing the port stops the terminal a
                // single time.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(txt.Text, "Com Closed"));
            }
        }

        /// <summary>
        /// the terminal opened on the stand-in's port from its button; its text box
        /// </summary>
        private static TextBox OpenTerminal(BenchWindow b, string port)
        {
            ComboSync1 com = b.Get<ComboSync1>("cmbTerminal");
            // Ports are listed as "USB: " plus the device name, the same form the other helpers
            // search for.
            com.SelectedIndex = com.FindStringExact("USB: " + port);
            TextBox txt = b.Get<TextBox>("txtTerminal");
            b.Click("btnTerminal");
            // "--open--" in the text box marks the terminal as ready before any keys are typed.
            Assert.True(BenchWindow.Pump(() => txt.Text.Contains("--open--")));
            return txt;
        }

        private static void Type(TextBox txt, string keys)
        {
            MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            // Each char is its own key press, so a "\r" inside keys acts as Enter.
            foreach (char c in keys) keyPress.Invoke(txt, new object[] { new KeyPressEventArgs(c) });
        }

        [Fact]
        public void GraceStaticAndDynamicTickTheirBoxesOnA2615Sensor()
        {
            using (BenchWindow b = new BenchWindow("Welralor old1|dms=0,fw=2.615"))
            {
                // Both Grace runs on a 2.615 sensor tick these boxes; static adds AVG4096 and 9600
                // bps, and dynamic adds AVG128 and 19200.
                string[] common = { "chkFW2_615", "chkTSOff", "chkBinaryOFF", "chk39C", "chkRSforce", "chkGain100" };
                Run(b, "btnGraceStatic", () => clsGrace.Tdata, "Welralor old1");
                Assert.All(common.Concat(new[] { "chkAVG4096", "chkBPS9600" }), c => Assert.True(b.Get<CheckBox>(c).Checked, c));
                Assert.False(b.Get<CheckBox>("chkAVG128").Checked);

                Run(b, "btnGraceDynamic", () => clsGrace.Tdata, "Welralor old1");
                Assert.All(common.Concat(new[] { "chkAVG128", "chkBPS19200" }), c => Assert.True(b.Get<CheckBox>(c).Checked, c));
                // The dynamic run clears the static run's 9600 box, so boxes from the previous
                // sequence do not stay ticked.
                Assert.False(b.Get<CheckBox>("chkBPS9600").Checked);
                DeviceSim.DmsSensor s = (DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0]);
                // The rate is read from the bench device itself, which shows the sensor was
                // switched and not only the box.
                Assert.Equal(19200, s.Bps);
            }
        }

        [Fact]
        public void On2665GraceAsksForADowngradeAndZalveLinUpdatesAllNine()
        {
            using (BenchWindow b = new BenchWindow("Welralor old2|dms=0,fw=2.665"))
            {
                // A 2.665 sensor makes Grace stop with a downgrade request, while ZalveLin
                // completes and ticks all nine of its boxes.
                Assert.Equal(new[] { "Downgrade firmware to 2.615" }, Run(b, "btnGraceStatic", () => clsGrace.Tdata, "Welralor old2"));
                Assert.Equal(new[] { "Update OK" }, Run(b, "btnZalveLin", () => clsZalveLin.Tdata, "Welralor old2"));
                Assert.All(new[] { "chkPgFW2_665", "chkPg6250", "chkPgTemp40C", "chkPgAvg4096", "chkPgBinOff", "chkPgRSforce",
                    "chkPgTSoff", "chkPgGain100", "chkPgSetPeak" }, c => Assert.True(b.Get<CheckBox>(c).Checked, c));
                DeviceSim.DmsSensor s = (DeviceSim.DmsSensor)DeviceSim.Bench.Device(b.Ports[0]);
                Assert.Equal(62500, s.Bps);
            }
        }

        [Fact]
        public void EachSequenceAsksForAPortFirst()
        {
            using (BenchWindow b = new BenchWindow())
            {
                // With no port chosen, each sequence ends after a single message asking for one.
                Assert.Equal(new[] { "Select Com Port" }, Run(b, "btnGraceStatic", () => clsGrace.Tdata, null));
                Assert.Equal(new[] { "Select Com Port" }, Run(b, "btnZalveLin", () => clsZalveLin.Tdata, null));
                Assert.Equal(new[] { "Select Com Port" }, Run(b, "btnTerminal", () => clsTerminal.Tdata, null));
            }
        }

        /// <summary>
        /// a sequence run from its button on the port (or none); the message boxes it showed, answered
        /// </summary>
        private static string[] Run(BenchWindow b, string button, Func<ThreadData> tdata, string port)
        {
            ComboBox com = button == "btnTerminal" ? (ComboBox)b.Get<ComboSync1>("cmbTerminal") : b.Get<ComboSync1>("cmbCustomerCom");
            // Index -1 clears the selection when no port is given.
            com.SelectedIndex = port == null ? -1 : com.FindStringExact("USB: " + port);
            // The thread is captured before the click, so the wait ends only when Tdata holds a
            // different thread that is no longer alive; a thread left over from an earlier run
            // doesn't count.
            System.Threading.Thread before = tdata().T;
            b.Click(button);
            // PumpAnsweringOK answers each box with OK and returns the texts in order, for up to
            // 30 s; blank texts are dropped.
            return BenchWindow.PumpAnsweringOK(() => tdata().T != before && !tdata().T.IsAlive, 30000)
                .Where(t => t != "").ToArray();
        }
    }
}
