using System;
using System.IO;
using System.Windows.Forms;

namespace MineRia
{
    public class SingleApplication
    {
        // ---------------------------------------------------------------------
        // Runs the form as the main window unless another instance holds the
        // instance lock (a file lock, which is seen across processes).
        public static void Run(Form form)
        {
            Directory.CreateDirectory(Utilities.BaseCommonAppPath());
            // FileShare.ReadWrite lets a second instance open the file, so the byte-range Lock,
            // not the open, is what fails.
            using (FileStream lockFile = new FileStream(Utilities.BaseCommonAppPath() + @"\instance.lock",
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    // The lock lasts until the stream is disposed after Application.Run returns; a
                    // second instance logs a warning and exits without showing its form.
                    lockFile.Lock(0, 1);
                }
                catch (IOException)
                {
                    ErrorLog.Log(ErrorLogType.Warning, "Another instance is already running. This one exits.");
                    return;
                }
                Application.Run(form);
            }
        }
    }
}
