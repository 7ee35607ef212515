/*
 * Scans every scene of the configured XPression project for the selected league, lists its tagged
 * objects, and checks that each logo-tagged material names an image file that exists under the
 * league's Logos or Sponsors folders. The league combo is filled from the subfolders of
 * Globals.LeaguesFolder. Start runs bgWorkerVerify, whose DoWork opens a local engine, loads and
 * activates Globals.ProjectFile, walks scenes and objects, then releases the engine. All output
 * reaches the UI only through ReportProgress: code 0 carries a log line, 1 re-enables the
 * Start/Stop button, and 2 and 3 mark completion or cancellation. A stop sets m_bStop and calls
 * CancelAsync, both polled between steps, and the finished log can be saved to a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using XPression;

using SolvaNex;
using MineRia;

namespace BasketballServer
{
    public partial class FormVerify : Form
    {
        /// <summary>
        /// True while no verification pass runs. The worker thread writes it directly rather than
        /// through ReportProgress, so FormClosing can still see it change while the UI thread
        /// sleeps and cannot process progress messages.
        /// </summary>
        private bool m_bIsStopped = true;
        /// <summary>
        /// Selected league name, used as a folder name under Globals.LeaguesFolder, in every logo
        /// path and as the log file prefix; when it is empty, Start is disabled.
        /// </summary>
        private string m_strLeague = string.Empty;
        /// <summary>
        /// Set by a stop request alongside CancelAsync; the worker tests it together with
        /// CancellationPending at each checkpoint.
        /// </summary>
        private bool m_bStop;

        public FormVerify()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds each subfolder of Globals.LeaguesFolder in upper case, so m_strLeague and every
        /// path built from it use that casing. With no subfolders the combo stays empty and Start
        /// stays disabled.
        /// </summary>
        private void FormVerify_Load(object sender, EventArgs e)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Globals.LeaguesFolder);
            if (dirInfo.Exists)
            {
                DirectoryInfo[] leagueDrs = dirInfo.GetDirectories();
                foreach (DirectoryInfo dirLeague in leagueDrs)
                {
                    comboBoxLeague.Items.Add(dirLeague.Name.ToUpper());
                }
            }

            this.BtnStartStop.Enabled = false;
            this.BtnSaveLog.Enabled = false;

            if (comboBoxLeague.Items.Count > 0)
            {
                comboBoxLeague.SelectedIndex = 0;
                // Called directly so that m_strLeague is filled and Start is re-enabled after
                // being disabled above.
                comboBoxLeague_SelectedIndexChanged(null, null);
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void bgWorkerVerify_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgSender = sender as BackgroundWorker;

            // Already cleared by the Start click; it stays false until FINISH_UP, so FormClosing
            // keeps waiting for the whole pass.
            m_bIsStopped = false;
            bgSender.ReportProgress(0, "Verifying Tags & Graphics for League '" + m_strLeague + "'");
            // Code 1 re-enables the button, which the click disabled and relabelled Stop, so a
            // stop can only be requested once the worker is running.
            bgSender.ReportProgress(1);

            XPr xpr = null;

            string strMsg = string.Empty;
            try
            {
                xpr = new XPr();
                bgSender.ReportProgress(0, "Loading XPF Project '" + Globals.ProjectFile + "'");
                // On failure xpr is nulled, so FINISH_UP skips engine shutdown; strMsg holds the
                // reason returned by OpenLocal.
                if (!xpr.OpenLocal(ref strMsg))
                {
                    bgSender.ReportProgress(0, "Error: Unable to connect to XPression engine - " + strMsg);
                    xpr = null;
                }
            }
            catch (Exception ex)
            {
                bgSender.ReportProgress(0, "Error: Unable to start up XPression engine - " + ex.Message);
                xpr = null;
            }
            // Every early exit jumps to FINISH_UP, so each outcome reports code 2 or 3 and
            // releases an opened engine.
            if (xpr == null || bgSender.CancellationPending || this.m_bStop) goto FINISH_UP;

            try
            {
                xpr.league = m_strLeague;

                // The project path is checked only after the engine is open, so a missing or empty
                // path still goes through engine cleanup.
                if (Globals.ProjectFile.Length < 1)
                {
                    bgSender.ReportProgress(0, "Error: XPF file not specified.");
                    goto FINISH_UP;
                }
                if (!File.Exists(Globals.ProjectFile))
                {
                    bgSender.ReportProgress(0, "Error: XPF file '" + Globals.ProjectFile + "' not found");
                    goto FINISH_UP;
                }
                if (bgSender.CancellationPending || this.m_bStop) goto FINISH_UP;

                // Reuses the project if the engine already has it loaded; otherwise adds it and
                // looks it up again.
                xpProject proj = xpr.Engine.GetProject(Globals.ProjectFile);
                if (proj == null)
                {
                    bgSender.ReportProgress(0, "Loading XPF Project");
                    if (!xpr.Engine.Engine.AddProject(Globals.ProjectFile, true))
                    {
                        bgSender.ReportProgress(0, "Error: Loading of XPF file '" + Globals.ProjectFile + "' failed");
                        goto FINISH_UP;
                    }
                    proj = xpr.Engine.GetProject(Globals.ProjectFile);
                }
                if (bgSender.CancellationPending || this.m_bStop) goto FINISH_UP;

                // Activation is skipped when the active project already has the same file name.
                if (xpr.Engine.Engine.ActiveProject.FileName != proj.FileName)
                {
                    bgSender.ReportProgress(0, "Activating XPF Project");
                    if (!xpr.Engine.Engine.SetActiveProject(proj))
                    {
                        bgSender.ReportProgress(0, "Error: Failed to activate XPF '" + Globals.ProjectFile + "'");
                        goto FINISH_UP;
                    }
                }

                // One list per logo kind of the filename portions already checked, compared
                // case-insensitively. They live across all scenes, so a portion used by many
                // objects is checked and reported only once per run.
                List<string> logoLeagueNameColl = new List<string>();
                List<string> sponsorLeagueNameColl = new List<string>();
                List<string> logoTeamNameColl = new List<string>();

                bgSender.ReportProgress(0, " ");

                bgSender.ReportProgress(0, "Project has " + xpr.Engine.Engine.SceneCount.ToString() + " Scenes");
                for (int i = 0; i < xpr.Engine.Engine.SceneCount; i++)
                {
                    if (bgSender.CancellationPending || this.m_bStop) break;

                    xpScene xs = null;
                    if (!xpr.Engine.Engine.GetScene(i, out xs))
                    {
                        bgSender.ReportProgress(0, "Warning: Failed to get Scene[" + i.ToString() + "]");
                        continue;
                    }

                    // InitActiveObjectsList fills invalidNameObjList with the names it rejects and
                    // returns the count of valid tagged objects, which GetActiveTagObject then
                    // indexes from 0.
                    RallaTixScene objScene = new RallaTixScene(xs);
                    List<string> invalidNameObjList = new List<string>();
                    int iTagsCount = objScene.InitActiveObjectsList(invalidNameObjList);

                    bgSender.ReportProgress(0, " ");
                    bgSender.ReportProgress(0, "Scene['" + xs.Name + "'] has " + iTagsCount.ToString() + " valid tagged object(s):");

                    for (int j = 0; j < iTagsCount; j++)
                    {
                        if (bgSender.CancellationPending || this.m_bStop) break;

                        xpBaseObject xo = objScene.GetActiveTagObject(j);
                        string strObjName = xo.Name;
                        bgSender.ReportProgress(0, "    " + (j + 1).ToString() + " -> " + strObjName);

                        // Only objects whose name starts with "^LOGO " (any case) get file checks;
                        // all other tagged objects are only listed.
                        if (strObjName.StartsWith("^LOGO ", StringComparison.CurrentCultureIgnoreCase))
                        {
                            xpMaterial xm = null;
                            // Only the object's first material, index 0, is checked.
                            if (xo.GetMaterial(0, out xm))
                            {
                                if (!xm.ShaderExistsByName("Texture2D") &&
                                    !xm.ShaderExistsByName("Texture"))
                                {
                                    bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] doesn't have a 'Texture2D' nor 'Texture' sharder");
                                    continue;
                                }
                                // A material whose name has no leading '^' passes silently, with
                                // no file check.
                                if (!xm.Name.StartsWith("^"))
                                {
                                    continue;
                                }

                                // Utils.GetActiveMatFileTag gives the portion that is matched
                                // against files as "portion.*"; an empty result is reported as an
                                // invalid name.
                                string strMidPortion = Utils.GetActiveMatFileTag(xm.Name);

                                if (string.IsNullOrEmpty(strMidPortion))
                                {
                                    bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - Name is invalid. Logo filename portion is missing");
                                    continue;
                                }

                                string strLogosFolder;

                                // The subtype comes from the object name, not the material name. A
                                // "^LOGO " object with any other subtype passes without file
                                // checks.
                                if (strObjName.StartsWith("^LOGO LEAGUE", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    if (logoLeagueNameColl.FindIndex(s => string.Compare(s, strMidPortion, true) == 0) >= 0)
                                    {
                                        continue; // Already checked
                                    }

                                    // League logos sit in <LeaguesFolder><league>\Logos\<league>.
                                    // The parts are joined by plain concatenation, so
                                    // LeaguesFolder must end with a path separator.
                                    strLogosFolder = Globals.LeaguesFolder + m_strLeague + "\\Logos\\" + m_strLeague;
                                    DirectoryInfo leaguesLogoFolder = new DirectoryInfo(strLogosFolder);
                                    if (leaguesLogoFolder.Exists)
                                    {
                                        // Any extension matches, but only in the top level. A
                                        // portion "home" is satisfied by home.png or home.tga.
                                        FileInfo[] arrFiles = leaguesLogoFolder.GetFiles(strMidPortion + ".*", SearchOption.TopDirectoryOnly);

                                        if (arrFiles.Length == 0)
                                        {
                                            bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - Logo file '" + strMidPortion + ".*' not found");
                                        }
                                    }
                                    else
                                    {
                                        bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - League logos folder '" + strLogosFolder + "' not found");
                                    }

                                    // Do this here so we don't keep checking the same thing over
                                    logoLeagueNameColl.Add(strMidPortion);

                                } // if (strObjName.StartsWith("^LOGO LEAGUE"
                                else if (strObjName.StartsWith("^LOGO TEAM", StringComparison.CurrentCultureIgnoreCase) ||
                                        strObjName.StartsWith("^LOGO PLAYER", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Team and player logos share one dedup list, so a portion
                                    // checked for a team object is not checked again for a player
                                    // object.
                                    if (logoTeamNameColl.FindIndex(s => string.Compare(s, strMidPortion, true) == 0) >= 0)
                                    {
                                        continue; // Already checked
                                    }

                                    strLogosFolder = Globals.LeaguesFolder + m_strLeague + "\\Logos\\";
                                    DirectoryInfo logosFolder = new DirectoryInfo(strLogosFolder);
                                    if (logosFolder.Exists)
                                    {
                                        // Check League Logo folders (excluding the 'league' subfolder)
                                        DirectoryInfo[] teamFolders = logosFolder.GetDirectories();
                                        foreach (DirectoryInfo item in teamFolders)
                                        {
                                            // Every team subfolder of Logos must hold the file,
                                            // except the league's own logo folder and one named
                                            // "Network". For example, with subfolders <league>,
                                            // Network, TeamA and TeamB, and the file only in
                                            // TeamA, one error is logged, for TeamB.
                                            if (string.Compare(item.Name, m_strLeague, true) == 0 || string.Compare(item.Name, "Network", true) == 0) continue;

                                            FileInfo[] arrFiles = item.GetFiles(strMidPortion + ".*", SearchOption.TopDirectoryOnly);

                                            if (arrFiles.Length == 0)
                                            {
                                                bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - for Team '" + item.Name + "', Logo file '" + strMidPortion + ".*' is not found");
                                            }
                                        } // foreach (DirectoryInfo
                                    }
                                    else
                                    {
                                        // The portion is still added to the list below, so a
                                        // missing folder is reported once per portion, not once
                                        // per object.
                                        bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - League Team logos folder '" + strLogosFolder + "' not found");
                                    }

                                    // Do this here so we don't keep checking the same thing over
                                    logoTeamNameColl.Add(strMidPortion);

                                } // else if (strObjName.StartsWith("^LOGO TEAM"
                                else if (strObjName.StartsWith("^LOGO SPONSOR", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    if (sponsorLeagueNameColl.FindIndex(s => string.Compare(s, strMidPortion, true) == 0) >= 0)
                                    {
                                        continue; // Already checked
                                    }

                                    // Every subfolder of Sponsors must hold the file, with no
                                    // exclusions. A Sponsors folder that exists but has no
                                    // subfolders yields no error.
                                    strLogosFolder = Globals.LeaguesFolder + m_strLeague + "\\Sponsors\\";
                                    DirectoryInfo sponsorsFolder = new DirectoryInfo(strLogosFolder);
                                    if (sponsorsFolder.Exists)
                                    {
                                        DirectoryInfo[] sponsorFolders = sponsorsFolder.GetDirectories();
                                        foreach (DirectoryInfo item in sponsorFolders)
                                        {
                                            FileInfo[] arrFiles = item.GetFiles(strMidPortion + ".*", SearchOption.TopDirectoryOnly);

                                            if (arrFiles.Length == 0)
                                            {
                                                bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - for Sponsor '" + item.Name + "', Logo file '" + strMidPortion + ".*' is not found");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bgSender.ReportProgress(0, "        Error: Material[" + xm.Name + "] - League Sponsor logos folder '" + strLogosFolder + "' not found");
                                    }

                                    // Do this here so we don't keep checking the same thing over
                                    sponsorLeagueNameColl.Add(strMidPortion);

                                } // else if (strObjName.StartsWith("^LOGO SPONSOR"

                            } // if (xo.GetMaterial(0, out xm))
                            else
                            {
                                bgSender.ReportProgress(0, "        Error: Unable to access the tag object's material");
                                continue;
                            }
                        }
                    } // for (int j = 0; j < iTagsCount; j++)

                    // Invalid names are listed after the valid ones, even when the valid-object
                    // loop was cut short by a stop request.
                    if (invalidNameObjList.Count > 0)
                    {
                        bgSender.ReportProgress(0, "Scene['" + xs.Name + "'] has " + invalidNameObjList.Count.ToString() + " invalid tagged object(s):");
                        for (int j = 0; j < invalidNameObjList.Count; j++)
                        {
                            bgSender.ReportProgress(0, "    " + (j + 1).ToString() + " -> " + invalidNameObjList[j]);
                        }
                    }
                    // A stop that broke the inner loop also ends the scene loop here. With zero
                    // tags, the check at the top of the next iteration catches it instead.
                    if (iTagsCount != 0)
                    {
                        if (bgSender.CancellationPending || this.m_bStop) break;
                    }
                } // for (int i = 0; i < xpr.Engine.Engine.SceneCount
            }
            catch (Exception ex)
            {
                // An exception from the engine or the file system ends the scan but still falls
                // through to FINISH_UP.
                bgSender.ReportProgress(0, "Error: Verification failed - " + ex.Message);
            }

        // Code 3 if a stop was requested at any point, else 2. No completion handler is wired, so
        // these codes are what re-enable the form's controls.
        FINISH_UP:
            if (bgSender.CancellationPending || this.m_bStop)
            {
                bgSender.ReportProgress(3);
            }
            else
            {
                bgSender.ReportProgress(2);
            }

            // The flag is set and the final status is reported before the engine is released.
            // Shutdown pauses 0.5 s after freeing scenes, 1 s after closing, then 0.2 s more.
            m_bIsStopped = true;
            if (xpr != null)
            {
                xpr.Engine.FreeAllScenes();
                Thread.Sleep(500);
                xpr.CloseLocal();
                Thread.Sleep(1000);
                xpr = null;
            }
            Thread.Sleep(200);
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call and uses ProgressPercentage as a
        /// message code rather than a percentage.
        /// </summary>
        private void bgWorkerVerify_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int nVisibleItems = 0;
            Size szView;

            switch (e.ProgressPercentage)
            {
                case 0:
                    string strMsg = e.UserState as string;
                    this.LbxMsgs.Items.Add(strMsg);
                    szView = this.LbxMsgs.ClientSize;
                    nVisibleItems = szView.Height / this.LbxMsgs.ItemHeight;
                    // Scrolls so the newest line is visible. If 29 rows fit and there are 40
                    // items, TopIndex becomes 40 - 29 + 1 = 12.
                    this.LbxMsgs.TopIndex = Math.Max(this.LbxMsgs.Items.Count - nVisibleItems + 1, 0);
                    break;
                case 1:
                    this.BtnStartStop.Enabled = true;
                    break;
                case 2:
                case 3:
                    this.LbxMsgs.Items.Add(" ");
                    if (e.ProgressPercentage == 3)
                    {
                        this.LbxMsgs.Items.Add("Verification cancelled by user.");
                    }
                    else
                    {
                        this.LbxMsgs.Items.Add("Verification complete.");
                    }

                    szView = this.LbxMsgs.ClientSize;
                    nVisibleItems = szView.Height / this.LbxMsgs.ItemHeight;
                    this.LbxMsgs.TopIndex = Math.Max(this.LbxMsgs.Items.Count - nVisibleItems + 1, 0);

                    // Restores the idle state: the button shows Start again, and saving the log
                    // and changing league are allowed.
                    this.BtnStartStop.Text = "Start Verification";
                    this.BtnStartStop.Enabled = true;
                    this.BtnSaveLog.Enabled = true;
                    comboBoxLeague.Enabled = true;

                    break;
            }
        }

        /// <summary>
        /// The button's text acts as the run state: "Start…" begins a pass and "Stop…" requests a
        /// stop. Either way it stays disabled until the worker sends code 1, 2 or 3.
        /// </summary>
        private void BtnStartStop_Click(object sender, EventArgs e)
        {
            this.BtnStartStop.Enabled = false;

            if (this.BtnStartStop.Text.StartsWith("Start"))
            {
                // If a previous pass is still shutting down, nothing starts and the button stays
                // disabled until that pass reports 2 or 3.
                if (!this.bgWorkerVerify.IsBusy)
                {
                    this.BtnStartStop.Text = "Stop Verification";

                    // Clearing the log and locking the league keeps the saved log tied to the one
                    // league the worker reads from m_strLeague.
                    this.LbxMsgs.Items.Clear();
                    comboBoxLeague.Enabled = false;

                    this.m_bStop = this.m_bIsStopped = false;
                    this.bgWorkerVerify.RunWorkerAsync();
                }
            }
            else
            {
                // The label flips at once, but the worker stops only at its next checkpoint and
                // then reports code 3.
                this.BtnStartStop.Text = "Start Verification";

                this.m_bStop = true;
                this.bgWorkerVerify.CancelAsync();
            }
        }

        private void FormVerify_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While a pass runs and no stop has been sent yet, this requests one, then blocks the
            // UI thread for up to 30 × 2 s = 60 s until the worker sets m_bIsStopped. The form
            // closes either way.
            if (this.BtnStartStop.Text.StartsWith("Stop") && (!m_bStop))
            {
                this.BtnStartStop_Click(null, null);
                for (int i = 0; i < 30; i++)
                {
                    if (m_bIsStopped) break;

                    Thread.Sleep(2000);
                }
            }
        }

        private void comboBoxLeague_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the combo has items, the league is its current text; an empty combo clears the
            // league and disables Start.
            if (comboBoxLeague.Items.Count > 0)
            {
                m_strLeague = comboBoxLeague.Text;
            }
            else
            {
                m_strLeague = string.Empty;
            }
            BtnStartStop.Enabled = !string.IsNullOrEmpty(m_strLeague);
        }

        private void BtnSaveLog_Click(object sender, EventArgs e)
        {
            // The log folder under the common application path is created if needed, so the dialog
            // can open in it.
            string strInitDir = Utilities.BaseCommonAppPath() + "\\logs";
            if (!Directory.Exists(strInitDir))
            {
                Directory.CreateDirectory(strInitDir);
            }

            this.saveFileDlg.InitialDirectory = strInitDir;
            // Suggests the league name followed by a timestamp down to the second, with no
            // characters that are invalid in file names.
            this.saveFileDlg.FileName = m_strLeague + "_" + DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss") + ".log";

            if (this.saveFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Overwrites the chosen file, writing every log line in list order, one per line.
                using (StreamWriter sw = new StreamWriter(saveFileDlg.FileName, false))
                {
                    for (int i = 0; i < this.LbxMsgs.Items.Count; i++)
                    {
                        sw.WriteLine(this.LbxMsgs.Items[i]);
                    }
                }
            }
        }
    }
}
