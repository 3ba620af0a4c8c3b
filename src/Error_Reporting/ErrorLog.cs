/*
 * Appends a timestamped message to "error_logs.log" inside an "Error Log" folder beside the
 * executing assembly, creating the folder and file when absent; any exception is swallowed, so the
 * caller never sees a failure.
 */
using System;
using System.IO;
using System.Reflection;

namespace Error_Reporting
{
    public static class ErrorLog
    {
        public static void CreateLog(string message)
        {
            FileStream fileStream = null;
            StreamWriter streamWriter = null;
            try
            {
                // CodeBase is a URI, so Uri.LocalPath turns it into a file path before its
                // directory is taken.
                string projectdirectory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                projectdirectory += "\\Error Log\\";

                if (!Directory.Exists(projectdirectory))
                    Directory.CreateDirectory(projectdirectory);

                projectdirectory += "error_logs.log";

                if (!File.Exists(projectdirectory))
                {
                    // File.Create returns an open stream, closed at once so AppendText can open
                    // the file.
                    fileStream = File.Create(projectdirectory);
                    fileStream.Close();
                }

                streamWriter = File.AppendText(projectdirectory);
                // Each entry is the local time, the message, then a blank line.
                streamWriter.Write(DateTime.Now + "\n" + message + "\n\n");
            }
            catch
            { }
            finally
            {
                // Runs even after an exception, releasing whichever handles were opened.
                if (fileStream != null) fileStream.Close();
                if (streamWriter != null) streamWriter.Close();
            }
        }
    }
}
