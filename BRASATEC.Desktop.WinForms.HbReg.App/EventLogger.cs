/*
 * Appends timestamped, formatted messages to one per-user log file and echoes each to the trace
 * output. A shared lock serializes writers, and the file gets a header line on first use. Logging
 * failures are never raised to callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
    public static class EventLogger
    {
        #region Fields

        /// <summary>
        /// The product version text is removed from the per-user app-data path, so every version of
        /// the app writes to the same HBReg.log.
        /// </summary>
        static readonly string strLogFile = Path.Combine(System.Windows.Forms.Application.UserAppDataPath.Replace(System.Windows.Forms.Application.ProductVersion, string.Empty), "HBReg.log");
        static object logFileLock = new object();

        #endregion

        public static void WriteEntry(string str, params object[] parameters)
        {
            try
            {
                lock (logFileLock)
                {
                    DateTime dt = DateTime.Now;
                    // The header is written only when the file is missing. Each entry then starts
                    // with its own line break, so the header needs no trailing newline.
                    if (!File.Exists(strLogFile))
                        File.WriteAllText(strLogFile, string.Format("HB-Reg Log File Created {0} {1}\r\n==================================================", dt.ToShortDateString(), dt.ToShortTimeString()));

                    // An exception from a format string that does not match its parameters is
                    // swallowed by the outer catch, like an I/O failure.
                    File.AppendAllText(strLogFile, string.Format("\r\n{0} {1}: ", dt.ToShortDateString(), dt.ToShortTimeString()) + string.Format(str, parameters));
                    Trace.WriteLine(string.Format("\r\n{0} {1}: ", dt.ToShortDateString(), dt.ToShortTimeString()) + string.Format(str, parameters));
                }
            }
            catch { }
        }
    }
}
