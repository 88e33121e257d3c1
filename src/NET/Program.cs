using System;
using System.Windows.Forms;
using ObveTro.Classes;

namespace ObveTro.NET
{
    static class Program
    {
        /// <summary>
        /// The trace listener that Form1 adds; it writes every Trace and Debug line into the Log window.
        /// </summary>
        public static LogListener listener;

        public static Form1 MainForm;

        [STAThread]
        static void Main()
        {
            listener = new LogListener();
            MainForm = new Form1();
            Application.Run(MainForm);
        }
    }
}
