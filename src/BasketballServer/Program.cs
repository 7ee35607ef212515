using System;
using System.Windows.Forms;

namespace BasketballServer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any form is created, or WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);

            // Singleton test
            MineRia.SingleApplication.Run(new FormMain());
        }
    }
}
