/*
 * Button that records clicks for later polling and switches its colour and text between on and off
 * settings. Each click increments a counter and selects an attached tab page. While a timed
 * display is running, a click also keeps the button shown for another 500 ms. xVisibleTime and
 * xFlashTime use one-shot timers that are discarded on their tick, so the next call creates a
 * fresh timer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SelleLin
{
    public class ButtonSync1 : Button
    {
        public int xClickCnt
        {
            get { return _xClickCnt; }
            set
            {
                if (_xClickCnt == value) return;
                _xClickCnt = value;
                // Any pending click shows xColorOn, and clearing the count restores xColorOff.
                if (_xClickCnt == 0) BackColor = xColorOff;
                else BackColor = xColorOn;
            }
        }
        public bool xClicked
        {
            // Reading consumes the pending state. It returns true if clicks were counted or the
            // flag was set, then resets both, so a second read returns false until the next click.
            get
            {
                if (xClickCnt > 0 || _xClicked)
                {
                    xClickCnt = 0;
                    _xClicked = false;
                    return true;
                }
                else return false;
            }
            set
            {
                if (_xClicked == value) return;
                _xClicked = value;
            }
        }
        public bool xOn
        {
            get { return _xOn; }
            set
            {
                if (_xOn == value) return;
                _xOn = value;
                if (_xOn)
                {
                    BackColor = xColorOn;
                    Text = xTextOn;
                }
                else
                {
                    BackColor = xColorOff;
                    Text = xTextOff;
                }
            }
        }

        public Color xColorOff { get; set; }
        public Color xColorOn { get; set; }
        public String xTextOn { get; set; }
        public String xTextOff { get; set; }

        public TabPage tabPage { get; set; }

        public string tabPageStr { get; set; }

        bool _xOn = false;
        public TagX.E_procState TagState = TagX.E_procState.Off;

        private int _xClickCnt;
        private bool _xClicked;
        Timer tmrVis;
        Timer tmrFlash;

        public ButtonSync1()
        {
            xClickCnt = 0;
            xColorOff = this.BackColor;
            xColorOn = this.BackColor;
            Click += ButtonSync1_Click;
            OnResize(EventArgs.Empty);
        }

        private void ButtonSync1_Click(object sender, EventArgs e)
        {
            xClickCnt++;
            Debug.WriteLine("buttonsync clickcnt=" + xClickCnt);
            // A page hidden by removing it from its TabControl has no Parent, so only shown pages
            // get selected. The Parent is cast to TabControl.
            if(tabPage!=null && tabPage.Parent!=null) //not a hidden page
            {
                TabControl tc = (TabControl)tabPage.Parent;
                tc.SelectTab(tabPage);
            }
            // tmrVis is non-null only while a timed display runs, so a click at that time extends
            // the display.
            if(tmrVis!=null)
            {
                BackColor = xColorOn;
                xVisibleTime(500);
            }
        }

        public void xVisibleTime(int mSecVisible)
        {
            Visible = true;
            if (tmrVis == null)
            {
                tmrVis = new System.Windows.Forms.Timer();
                tmrVis.Tick += TmrVis_Tick;
            }
            tmrVis.Interval = mSecVisible;
            tmrVis.Enabled = true;
        }
        private void TmrVis_Tick(object sender, EventArgs e)
        {
            tmrVis.Enabled = false;
            Visible = false;
            tmrVis = null;
        }

        string strFlashHold = "";
        /// <summary>
        /// The current text is saved only when no flash is running. A second call before the tick
        /// keeps the first flash text and only resets the interval. Example: with Text "Run",
        /// xFlashTime(1000,"OK") followed by xFlashTime(1000,"Err") shows "OK" and later restores
        /// "Run".
        /// </summary>
        public void xFlashTime(int mSecFlash, String str)
        {
            if (tmrFlash == null)
            {
                strFlashHold = Text;
                Text = str;
                tmrFlash = new System.Windows.Forms.Timer();
                tmrFlash.Tick += TmrFlash_Tick;
            }
            tmrFlash.Interval = mSecFlash;
            tmrFlash.Enabled = true;
        }
        private void TmrFlash_Tick(object sender, EventArgs e)
        {
            tmrFlash.Enabled = false;
            Text = strFlashHold;
            tmrFlash = null;
        }

        #region AutoSizeText
        bool _xAutoSizeText = false;
        String _xAutoSizeTextStr = "";
        public bool xAutoSizeText { get { return _xAutoSizeText; } set { if (_xAutoSizeText == value) return; _xAutoSizeText = value; OnResize(EventArgs.Empty); } }

        public String xAutoSizeTextStr { get { return _xAutoSizeTextStr; } set { if (_xAutoSizeTextStr == value) return; _xAutoSizeTextStr = value; OnResize(EventArgs.Empty); } }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The font is fitted only when xAutoSizeText is on and the control is not AutoSize,
            // and Util.FontAutoSize is given xAutoSizeTextStr.
            if (!xAutoSizeText) return;
            if (AutoSize) return;
            Util.FontAutoSize(this, xAutoSizeTextStr);
        }
        #endregion AutoSizeText
    }
}
