using System;
using System.Windows.Forms;
using Error_Reporting;
using System.Reflection;
using System.Runtime.InteropServices;


namespace LorvoTix
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            bool OneInstance     = true;
            bool OkToCloseHandle = false;

            IntPtr hEvent = IntPtr.Zero;

            try
            {
                // The assembly's code base path serves as the event name, so copies launched from
                // the same path share one named event.
                string CE_EventName = Assembly.GetExecutingAssembly().GetName().CodeBase;

                hEvent = Native.CreateEvent(IntPtr.Zero, false, false, CE_EventName);

                // The last Win32 error is read at once, before any other call can overwrite the
                // already-exists code set by CreateEvent.
                int lastError = Marshal.GetLastWin32Error();
                if (lastError == Native.ERROR_ALREADY_EXISTS)
                {
                    //another instance of our app is already running.
                    OneInstance = false;
                }

                if (OneInstance)
                {
                    // Register event-handler first thing, to capture all exceptions.
                    AppDomain currentDomain = AppDomain.CurrentDomain;
                    currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

                    try
                    {
                        // Set before Run so the finally block closes the event handle, releasing
                        // the name for the next launch; a second instance never closes its handle.
                        OkToCloseHandle = true;

                        //Tell the .Net environment what Form to start. Call Application.Run only ONCE in a program!
                        Application.Run(new LorvoTix_View());
                    }
                    catch (MissingMethodException e)
                    {
                        // A MissingMethodException from the form is taken to mean the mail account
                        // was changed outside the app, so the user is told and Run ends.
                        MessageBox.Show("The Email Account is modified outside LorvoTix.LorvoTix has to quit.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is logged here, not the message.
                ErrorLog.CreateLog("Program could not launch" + e.StackTrace);
                MessageBox.Show("Unexpected error, try launching again");
            }
            finally
            {
                //1 instance already -OR- Application.Run() returned.
                if (OkToCloseHandle) Native.CloseHandle(hEvent);
            }
        }      

        /// <summary>
        /// Called when an unhandled exception occurs. Application states are
        /// still intact when this function is called!
        /// </summary>
        /// <param name="sender">
        /// The source of the unhandled exception.
        /// </param>
        /// <param name="evt">Valid object is stored in evt.ExceptionObject</param>
        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs evt)
        {
            // ExceptionObject may not be an Exception, in which case nothing is logged.
            Exception e = evt.ExceptionObject as Exception;
            if (e != null)
            {
                string message = e.Message;
                ErrorLog.CreateLog(message);
            }
        }

    }
}
