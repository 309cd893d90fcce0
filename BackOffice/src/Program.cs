/*
 * Starts the Windows Forms application on its main form frmRMSUpdater and reports failures in
 * message boxes.
 */
using System;
using System.Windows.Forms;
using BackOffice.Logs;
using System.Windows;

namespace BackOffice
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Registered before the form is created so exceptions no code catches, including
                // those on other threads, are shown with their full text; the handler only
                // reports, and the runtime still ends the process.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                System.Windows.Forms.Application.Run(new frmRMSUpdater());
            }
            catch (Exception er)
            {
                // Only the message is shown here, without the stack trace that the domain handler
                // includes.
                System.Windows.Forms.MessageBox.Show(er.Message);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            System.Windows.Forms.MessageBox.Show("Unhandled Exception by RMS SERVER     " + e.ExceptionObject.ToString());
        }
    }
}
