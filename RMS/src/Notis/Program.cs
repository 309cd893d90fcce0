using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace RMS.Notis
{
    static class Program
    {
        /// <summary>
        /// Form1.closeapplication starts a new copy with the old process id as its only argument:
        /// the new copy waits for the old one to end before it shows Form1.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                try { Process.GetProcessById(Convert.ToInt32(args[0])).WaitForExit(); }
                catch (ArgumentException) { }
            }
            RMS.Global.Variables.RMS_HOME = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');   // LogWriter's logs go under it
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
