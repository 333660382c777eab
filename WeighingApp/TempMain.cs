using System;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Temporary start until Program.cs's dependencies are on main.</summary>
    static class TempMain
    {
        [STAThread]
        static void Main()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Application.Run(new Form { Text = "Weighing" });
        }
    }
}
