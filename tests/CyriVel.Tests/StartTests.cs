/*
 * Checks start-up of the main window and ThreadData's start and stop handshake with a button. The
 * assembly attribute turns off parallel test runs for the whole test project. Tests share static
 * state such as clsFirmwareUpdate.Tdata, AppState.FactoryMode and process environment variables,
 * so they must not run at the same time.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyriVel;
using SelleLin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyriVel.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithItsTabsStatusStripAndMainLoopOff()
        {
            using (BenchWindow b = new BenchWindow())
            {
                Form_Main form = b.W;
                TabSync1 tabs = (TabSync1)form.Controls.Find("tabMain", true).Single();
                Assert.Equal(new[] { "DMS", "Channels", "CMS", "Admin Cal", "Factory Cal", "Firmware", "Terminal", "Customer" },
                    tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                // The main-loop thread is already running at start, even though its state reads
                // off.
                Assert.True(form.mainLoop.mainT.IsAlive);
                Assert.Equal(clsMainLoop.E_MLstate.off, form.mainLoop.MLstate);

                StatusStrip status = (StatusStrip)form.Controls.Find("statusMain", true).Single();
                Assert.Equal("off", status.Items["tslDMSstate"].Text);
                // One entry added to ErrLog sets the strip's error count to 1 and turns its
                // background yellow.
                form.ErrLog.Add("port lost");
                Assert.Equal("Error: 1", status.Items["tslErrCnt"].Text);
                Assert.Equal(BackColors.Yellow, status.Items["tslErrCnt"].BackColor);
            }
        }

        [Fact]
        public void ButtonClickStartsTheWorkerAndASecondClickStopsIt()
        {
            ThreadData td = null;
            ManualResetEventSlim gate = new ManualResetEventSlim();
            ManualResetEventSlim ended = new ManualResetEventSlim();
            // The worker blocks on gate before reporting On, so the test can click again while the
            // start request is still pending. It then loops until LoopReqCheck returns false,
            // resets itself and signals ended.
            td = new ThreadData(() =>
            {
                gate.Wait();
                td.Tstate = TagX.E_procState.On;
                while (td.LoopReqCheck()) Thread.Sleep(5);
                td.ResetThread("");
                ended.Set();
            });
            using (Form form = new Form())
            {
                Button btn = new Button { Text = "Start" };
                form.Controls.Add(btn);
                btn.TagX();
                form.Show();

                Assert.True(td.ProcBtnCmd(btn));
                Assert.Null(td.T);                       // no click: nothing starts

                btn.PerformClick();
                Assert.True(td.ProcBtnCmd(btn));
                Assert.True(td.T.IsAlive);
                Assert.Same(btn, td.btnStartReq);
                btn.PerformClick();
                Assert.False(td.ProcBtnCmd(btn));        // the start request is still pending: refused

                gate.Set();
                // Once the worker reports On and the pending request is cleared, the next
                // ProcBtnCmd call updates the caption.
                Assert.True(SpinWait.SpinUntil(() => td.Tstate == TagX.E_procState.On && td.TstateReq == null, 5000));
                td.ProcBtnCmd(btn);
                Assert.Equal("Stop", btn.Text);          // caption follows the running worker

                // A click while the worker runs is taken as a stop request. After the thread
                // joins, one more ProcBtnCmd call shows state Off and restores the Start caption.
                btn.PerformClick();
                Assert.True(td.ProcBtnCmd(btn));
                Assert.True(ended.Wait(5000));           // LoopReqCheck ended the loop
                Assert.True(td.T.Join(5000));
                td.ProcBtnCmd(btn);
                Assert.Equal(TagX.E_procState.Off, td.Tstate);
                Assert.Equal("Start", btn.Text);
            }
        }
    }
}
