/*
 * Starts the WinForms application with visual styles and GDI+ text rendering off by default,
 * running frmMain as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace crm_cid
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
