using System;
using System.Threading;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // Mono runs HTTP calls and the HttpServer listener on pool threads; the timer ticks that wait on
            // CConfig's lock hold pool threads too, so the pool must not make new threads wait.
            ThreadPool.SetMinThreads(100, 100);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FrmMain main = FrmMain.FormInstance;
            // The FrmMain constructor asks for the login; without it the program ends here.
            if (FrmLogin.FormInstance.DialogResult != DialogResult.OK)
            {
                return;
            }
            Application.Run(main);
        }
    }
}
