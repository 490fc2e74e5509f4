/*
 * Tracks one background job per owner. The owner holds its worker thread, its delegate, its
 * current state and at most one pending request. ProcBtnCmd turns a button click into a request
 * and starts the thread for a Start. The worker polls LoopReqCheck to pick up a Stop and ends with
 * ResetThread. Only one request can be pending at a time.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using SelleLin;

namespace CyriVel
{

    public class ThreadData
    {
        public Thread T;
        public Action FuncAsync;
        public SelleLin.TagX.E_procState Tstate;
        /// <summary>
        /// A null value means no request is pending; any value is consumed once by LoopReqCheck or
        /// cleared by ResetThread.
        /// </summary>
        public SelleLin.TagX.E_procState? TstateReq;
        public Button btnStartReq;
        public Button btnStopReq;

        public ThreadData(Action funcAsync)
        {
            T = null;
            FuncAsync = funcAsync;
            Tstate = SelleLin.TagX.E_procState.Off;
            TstateReq = null;
            btnStartReq = null;
            btnStopReq = null;
        }

        /// <summary>
        /// Consumes any pending request, then reports whether the worker should keep looping. An
        /// Off or Stop request moves Tstate to Stop, while any other request value is discarded
        /// without effect. The method also returns false once AppState.Shutdown is set.
        /// </summary>
        public bool LoopReqCheck()
        {
            if (TstateReq.HasValue)
            {
                if (TstateReq == SelleLin.TagX.E_procState.Off || TstateReq == SelleLin.TagX.E_procState.Stop)
                    Tstate = SelleLin.TagX.E_procState.Stop;
                TstateReq = null;
            }

            if (Tstate == SelleLin.TagX.E_procState.Stop || Tstate == SelleLin.TagX.E_procState.Off)
                return false;
            if (AppState.Shutdown)
                return false;
            return true;
        }

        public void ResetThread(string strMessage)
        {
            if (!string.IsNullOrEmpty(strMessage))
                MessageBox.Show(strMessage);
            TstateReq = null;
            Tstate = SelleLin.TagX.E_procState.Off;
        }

        /// <summary>
        /// Mirrors Tstate onto the button's TagX state and text, then handles at most one click.
        /// From Off a click requests Start and launches FuncAsync on a new background thread. From
        /// Start, On or Stop a click requests Stop. It returns false only when a request is already
        /// pending; the click count has been zeroed by then, so that click is dropped.
        /// </summary>
        public bool ProcBtnCmd(Button btn)
        {
            if (Tstate != btn.TagX().TagState)
            {
                btn.TagX().TagState = Tstate;
                btn.TagX().TextUpdate();
            }

            if (btn.TagX().ClickCnt == 0)
                return true;

            btn.TagX().ClickCnt = 0;
            SelleLin.TagX.E_procState? req;
            switch (Tstate)
            {
                case SelleLin.TagX.E_procState.Off:
                    req = SelleLin.TagX.E_procState.Start;
                    btnStartReq = btn;
                    break;
                case SelleLin.TagX.E_procState.Start:
                case SelleLin.TagX.E_procState.On:
                case SelleLin.TagX.E_procState.Stop:
                    req = SelleLin.TagX.E_procState.Stop;
                    btnStopReq = btn;
                    break;
                default:
                    MessageBox.Show("TagXprocBtn switch state error");
                    req = null;
                    break;
            }

            if (!req.HasValue)
                return true;
            if (TstateReq.HasValue)
                return false;

            TstateReq = req; //stored before the worker starts: a job that ends at once clears it (ResetThread)
            if (req == SelleLin.TagX.E_procState.Start)
            {
                if (T != null && T.IsAlive)
                    MessageBox.Show("Warning: Thread creation call on alive thread (v1)");

                T = new Thread(() => FuncAsync());
                // Background threads do not keep the process alive on exit.
                T.IsBackground = true;
                T.Start();
            }

            return true;
        }
    }

}
