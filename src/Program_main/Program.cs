using System;
using System.Windows.Forms;

namespace CyriVel
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.  Argument "factory" turns on factory mode.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
                if (arg.ToLower() == "factory") AppState.FactoryMode = true;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
            AppState.Shutdown = true;
        }
    }
}
