using System;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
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
