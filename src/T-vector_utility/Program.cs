using System;
using System.Windows.Forms;

namespace T_vector_utility
{
    static class Program
    {
        //the main entry point of the utility
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks on the message loop until Form1 is closed
            Application.Run(new Form1());
        }
    }
}
