using System;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>The program's start.</summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form { Text = "Weighing" });
        }
    }
}
