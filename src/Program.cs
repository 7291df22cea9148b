/*
 * Starts the Windows Forms application on an STA thread and runs frmMain as its main window.
 */
using System;
using System.Windows.Forms;

namespace LinkClient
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
