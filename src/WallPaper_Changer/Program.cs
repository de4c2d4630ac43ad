/*
 * Starts the Windows Forms message loop on an STA thread, showing Form1 until that form closes.
 */
namespace WallPaper_Changer
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
