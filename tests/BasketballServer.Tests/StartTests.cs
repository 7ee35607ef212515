/*
 * Runs the real server form in-process. Each test resets Globals to the sample, picks a free
 * loopback port and writes it to the settings file before FormMain is created. One test connects a
 * .NET Remoting TCP client and checks that its commands change the server's scene and that closing
 * the form removes clients and the channel. Another lets the trial timer close the form, and the
 * last starts a second process while the single-instance lock file is held.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Windows.Forms;
using BasketballRemote;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // start the server; the trial shuts it down
    public class StartTests : IDisposable
    {
        public StartTests()
        {
            OnSample.Reset();
            // Binding to port 0 lets the system choose a free port, which is released at once and
            // then written to settings for FormMain.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Globals.Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Deleting the file before writing leaves one that holds only the current Globals.
            File.Delete(Utils.SystemDataFolder() + Globals.SettingsFile);
            Globals.WritePreferences();
        }

        public void Dispose()
        {
            File.Delete(Utils.SystemDataFolder() + Globals.SettingsFile);
        }

        [Fact]
        public void A_client_connects_over_tcp_and_puts_the_score_bug_on_air()
        {
            StringWriter onAir = new StringWriter();
            TextWriter stdout = Console.Out;
            // Console output is captured because the assertions at the end read the scene's
            // ONLINE/OFFLINE and tag messages from it.
            Console.SetOut(onAir);
            using (FormMain form = new FormMain())
            {
                form.Show();
                // Activator.GetObject returns a proxy for the object at the form's URI, so each
                // call goes over TCP to the server running in this process.
                IBasketballRemote client = (IBasketballRemote)Activator.GetObject(typeof(IBasketballRemote),
                    "tcp://localhost:" + Globals.Port + "/" + FormMain.ObjectUri);

                string strErr = string.Empty;
                Assert.True(client.Open(OnSample.INTF_VERSION, "control surface", ref strErr), strErr);
                client.BugOn();
                client.vscore = 7;

                // The server's own session, Globals.Xpr, is used to inspect the scene that the
                // remote calls changed.
                var scene = Globals.Xpr.Engine.GetScene("Score Bar", "test", true);
                Assert.True(scene.IsOnline);
                Assert.Equal("7", scene.GetTagText("^SCORE TEAM 1"));
                Assert.True(client.IsOpened("control surface"));

                // Closing the form is expected to remove every client and unregister the
                // "BasketballServer" channel.
                form.Close();
                Assert.Empty(Globals.LstClientIDs);
                Assert.Null(ChannelServices.GetChannel("BasketballServer"));
            }
            Console.SetOut(stdout);
            Assert.Contains("'Score Bar' ^SCORE TEAM 1=7", onAir.ToString());
            Assert.Contains("OFFLINE 'Score Bar'", onAir.ToString());
        }

        [Fact]
        public void With_the_trial_flag_set_the_server_closes_itself()
        {
            Globals.EnableTrialShutdown = true;
            // TrialDuration is saved and restored in finally because Globals is static and later
            // tests would otherwise inherit the short trial.
            int nSaved = Globals.TrialDuration;
            Globals.TrialDuration = 1;
            try
            {
                FormMain form = new FormMain();
                form.Show();
                // Pumps the message loop for up to 50 × 100 ms = 5 s so the form's timer can fire
                // and dispose it.
                for (int i = 0; i < 50 && !form.IsDisposed; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.True(form.IsDisposed);
                Assert.Null(ChannelServices.GetChannel("BasketballServer"));
            }
            finally
            {
                Globals.EnableTrialShutdown = false;
                Globals.TrialDuration = nSaved;
            }
        }

        [Fact]
        public void A_second_instance_does_not_start()
        {
            string strLogFile = Utilities.BaseCommonAppPath() + "/logs/" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
            ErrorLog.Log("second instance test");
            long nLogLength = new FileInfo(strLogFile).Length;
            // Locks the first byte of instance.lock in the common app path, so the second process
            // finds the instance lock taken.
            using (FileStream running = new FileStream(Utilities.BaseCommonAppPath() + "/instance.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                running.Lock(0, 1);
                // Starts the server assembly under mono as a separate process; MONO_IOMAP=all lets
                // Mono map Windows-style path separators and letter case.
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(XPr).Assembly.Location + "\"");
                psi.UseShellExecute = false;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process second = Process.Start(psi))
                {
                    // Waits up to 30 s; a process still running is killed so it does not outlive
                    // the test, and the assertion then fails.
                    bool bExited = second.WaitForExit(30000);
                    if (!bExited)
                        second.Kill();
                    Assert.True(bExited);
                }
            }
            // Searches only the log text written after the marker line.
            Assert.Contains("Another instance is already running", File.ReadAllText(strLogFile).Substring((int)nLogLength));
        }
    }
}
