/*
 * Writes one tab-separated line per message to a file named for the current day, in a logs folder
 * under the program's common application data path. Each line holds a timestamp to the
 * millisecond, the type name and the text. A static lock keeps writers in this process from
 * interleaving, and any I/O exception is swallowed.
 */
using System;
using System.IO;

namespace MineRia
{
    public enum ErrorLogType
    {
        Log,
        Warning,
        Error,
        Failure,
        XPressError
    }

    public class ErrorLog
    {
        /// <summary>
        /// Shared by all callers in the process; it does not guard against other processes.
        /// </summary>
        private static readonly object m_lock = new object();

        // ---------------------------------------------------------------------
        public static void Log(string strMsg)
        {
            Log(ErrorLogType.Log, strMsg);
        }
        // ---------------------------------------------------------------------
        // one line per call: date, time, type and message, in logs\yyyy-MM-dd.log
        public static void Log(ErrorLogType type, string strMsg)
        {
            // Read once, so the line's timestamp and the file's day always agree, even across
            // midnight.
            DateTime now = DateTime.Now;
            string folder = Utilities.BaseCommonAppPath() + @"\logs";
            string line = now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + type.ToString() + "\t" + strMsg;
            try
            {
                lock (m_lock)
                {
                    // Created on each call, so the folder being deleted while the program runs
                    // does no harm.
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(folder + @"\" + now.ToString("yyyy-MM-dd") + ".log", line + Environment.NewLine);
                }
            }
            catch
            {
                // logging must never break the caller
            }
        }
    }
}
