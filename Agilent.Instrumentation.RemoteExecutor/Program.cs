using System;
using System.Windows.Forms;

namespace Agilent.Instrumentation.RemoteExecutor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Application.Run returns when the form disposes itself at the end of its Load
            // handler.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CommandCheck());
        }
    }
}
