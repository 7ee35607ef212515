/*
 * Runs FormVerify's verification as a user would, calling its private start/stop click handler by
 * reflection and reading its private worker and message list, so the test depends on those member
 * names. A first click starts a run and a second click stops it. A third click runs to completion.
 * The report is then checked against the verify.xpf project in the test output folder, with one
 * team's logo file deleted beforehand.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // verify a league's graphics tags and logo files, through the form's own handlers
    public class VerifyTests
    {
        /// <summary>
        /// If no field has this name, GetField returns null and the GetValue call throws.
        /// </summary>
        private static object field(FormVerify form, string strName)
        {
            return typeof(FormVerify).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void clickStartStop(FormVerify form)
        {
            // Passes a null sender and empty args, the way a button click would invoke the
            // handler.
            typeof(FormVerify).GetMethod("BtnStartStop_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static string[] waitForReport(FormVerify form)
        {
            BackgroundWorker worker = (BackgroundWorker)field(form, "bgWorkerVerify");
            // Polls at most 300 times at 50 ms, about 15 seconds, pumping messages so the form can
            // handle what the worker raises back to it.
            for (int i = 0; i < 300 && worker.IsBusy; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // One more pump after the worker stops, so messages queued as it finished are
            // processed before the list is read.
            Application.DoEvents();
            return ((ListBox)field(form, "LbxMsgs")).Items.Cast<string>().ToArray();
        }

        [Fact]
        public void Verification_lists_valid_and_invalid_tags_and_missing_logo_files_and_Stop_cancels_it()
        {
            // This class does not derive from OnSample, so shared sample state is reset here
            // explicitly.
            OnSample.Reset();
            Globals.ProjectFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "verify.xpf");
            // Removing VIS's logo should yield exactly one missing-logo error, which the
            // Assert.Single check below relies on.
            File.Delete(Globals.LeaguesFolder + "NBL/Logos/VIS/Logo.png");

            using (FormVerify form = new FormVerify())
            {
                form.Show();
                // Start, then stop at once; the report must end with the cancel message.
                clickStartStop(form);
                clickStartStop(form);
                Assert.Equal("Verification cancelled by user.", waitForReport(form).Last());

                clickStartStop(form);
                string[] report = waitForReport(form);
                Assert.Contains("Verifying Tags & Graphics for League 'NBL'", report);
                Assert.Contains("Project has 2 Scenes", report);
                Assert.Contains("Scene['Score Bar'] has 5 valid tagged object(s):", report);
                Assert.Contains("    2 -> ^LOGO TEAM 1", report);
                Assert.Contains("        Error: Material[^Nologo] doesn't have a 'Texture2D' nor 'Texture' sharder", report);
                Assert.Contains("Scene['Score Bar'] has 1 invalid tagged object(s):", report);
                Assert.Contains("    1 -> ^MSG", report);
                Assert.Contains("        Error: Material[^Logo^Team1] - for Team 'VIS', Logo file 'Logo.*' is not found", report);
                Assert.Single(report, line => line.Contains("Logo file 'Logo.*'"));
                // The other team's logo and the League, Sponsor and Plain materials must produce
                // no report lines.
                Assert.DoesNotContain(report, line => line.Contains("for Team 'HOM'") || line.Contains("^League^") || line.Contains("^Sponsor^") || line.Contains("[Plain]"));
                Assert.Equal("Verification complete.", report.Last());
                Assert.Empty(Globals.LstClientIDs);
            }
        }
    }
}
