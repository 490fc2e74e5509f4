using System;
using System.ComponentModel;
using System.Windows.Forms;

using SelleLin;

namespace CyriVel
{
    public partial class Form_Main : Form
    {
        public clsErrorLog ErrLog;
        public UIstate UI;
        public clsMainLoop mainLoop;

        public Form_Main()
        {
            InitializeComponent();
            tabMain.Config();

            ErrLog = new clsErrorLog(this);
            UI = new UIstate(this);
            mainLoop = new clsMainLoop(UI, ErrLog);

            //status strip follows the state objects
            tslDMSstate.Text = mainLoop.MLstate.ToString();
            tslCycleSec.Text = mainLoop.CycleSecStr;
            tslCycleCnt.Text = mainLoop.CycleCntStr;
            tslErrCnt.Text = ErrLog.CntStr;
            UI.PropertyChanged += UI_PropertyChanged;
            mainLoop.PropertyChanged += MainLoop_PropertyChanged;
            ErrLog.PropertyChanged += ErrLog_PropertyChanged;

            tmrUI.Enabled = true;
        }

        #region status strip
        private void UI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DMSstateStr") tslDMSstate.Text = UI.DMSstateStr;
        }

        private void MainLoop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CycleSecStr") tslCycleSec.Text = mainLoop.CycleSecStr;
            if (e.PropertyName == "CycleCntStr") tslCycleCnt.Text = mainLoop.CycleCntStr;
        }

        private void ErrLog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CntStr") tslErrCnt.Text = ErrLog.CntStr;
            if (e.PropertyName == "BackColor") tslErrCnt.BackColor = ErrLog.BackColor;
        }

        private void tslErrCnt_Click(object sender, EventArgs e)
        {
            MessageBox.Show(ErrLog.StrAll);
            ErrLog.Clr();
        }
        #endregion

        /// <summary>
        /// UI tick: process buttons, move main loop data to the displays, redraw on state change
        /// </summary>
        private void tmrUI_Tick(object sender, EventArgs e)
        {
            mainLoop.UItick_dataProcess(UI.Ch);
            UI.stateChange(mainLoop.dmsA, "");
        }
    }
}
