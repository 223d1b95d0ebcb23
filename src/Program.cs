using System;
using System.Windows.Forms;

namespace MyNote
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks running the message loop until Form1 closes, then Main returns.
            Application.Run(new Form1());
        }
    }
}
