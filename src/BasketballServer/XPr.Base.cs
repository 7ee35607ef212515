/*
 * Runs the remotely called graphics server for a basketball broadcast. Open checks the interface
 * version, an expiry lockout and a single-client rule, then creates the engine wrapper on first
 * use and loads or adds the configured project. The On and Off methods fetch named scenes from the
 * engine on a configured framebuffer and layer, fill their tags from game state held in fields
 * such as scores, clock, timeouts, sponsor and message flags, and take them online or offline. The
 * score bar, its timeout scene and the big score scene are cached in fields, while the title,
 * locator, names, guest and stats scenes are looked up on every call. Close releases the engine
 * once the last client leaves, so Open must come before any scene call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using MineRia;
using SolvaNex;
using BasketballRemote;
using XPression;

namespace BasketballServer
{
    //
    // base class
    public partial class XPr : MarshalByRefObject, IBasketballRemote
    {
        //*****************************************************************
        // constants
        //
        private const int INTF_VERSION = 208;

        /// <summary>
        /// Tag and animation controller names used in the score bar scene. The TEAM 1 timeout and
        /// bonus pair goes with the V-suffixed state, and TEAM 2 with the H-suffixed state.
        /// </summary>
        private const string XPR_SPONSOR = "^SPONSOR";
        private const string XPR_MSG = "^MSG";
        private const string XPR_TIMEOUTV = "^TIMEOUT TEAM 1";
        private const string XPR_TIMEOUTH = "^TIMEOUT TEAM 2";
        private const string XPR_BONUSV = "^BONUS TEAM 1";
        private const string XPR_BONUSH = "^BONUS TEAM 2";
        /// <summary>
        /// Serves both as an animation controller name and as a tag whose visibility showHideClock
        /// sets, so a scene may carry either or both.
        /// </summary>
        private const string XPR_SHOWCLOCK = "^SHOW CLOCK";
        private const string XPR_SHOTCLOCK = "^SHOTCLOCK";

        //*****************************************************************
        // globals
        //
        bool m_bClosing;

        // bug
        bool m_bBugOn;
        /// <summary>
        /// Cleared by both BugOn and BugOff and read through the bugHiddenOnGPI property.
        /// </summary>
        bool m_bBugHiddenOnGPI;
        /// <summary>
        /// Desired state of the message and sponsor panels inside the score bar. BugOn plays their
        /// controllers toward these values, and BugOff clears both so the next bug starts without
        /// them.
        /// </summary>
        bool m_bBugMsgOn;
        bool m_bBugSponsorOn;

        // big score
        bool m_bBigScoreOn;

        // titles
        bool m_bTitleShowScores;
        /// <summary>
        /// Set through titleShowRecords together with titleShowScores. TitleOn reads both to decide
        /// whether the record tags are visible and whether real scores or blanks are written.
        /// </summary>
        bool m_bTitleShowRecords;
        
        // locators
        bool m_bNamesOn;

        /// <summary>
        /// Set by GuestOn only after the tags were written without an exception, and cleared by
        /// GuestOff.
        /// </summary>
        bool m_bGuestOn;

        // other score scenes
        bool m_bOtherBoardOn;
        RallaTixScene m_objOtherBoardScene;

        bool m_bGenBoardOn;
        RallaTixScene m_objGenBoardScene;
        GenBoardInfo m_objGenBoardPrvInfo;

        bool m_bSponsorsOn;
        RallaTixScene m_objSponsorsScene;
        SponsorsInfo m_objSponsorsPrvInfo;

        public List<int> m_lstGameSummaryLines;

        // keep track of these
        int m_vscore;
        int m_hscore;
        bool m_ot;

        // main scoring scenes are preloaded
        private List<string> m_lstMainScenes;

        /// <summary>
        /// Scenes cached after their first successful lookup in BugOn or BigScoreOn. Later calls
        /// reuse them, so their active object and track clip lists are initialised only once.
        /// </summary>
        RallaTixScene m_sceneBug;
        RallaTixScene m_sceneTimeout;
        RallaTixScene m_sceneBigScore;
        /// <summary>
        /// Created together with the engine wrapper the first time Open builds it.
        /// </summary>
        Dictionary<string, SceneObj> m_dctScenes;

        // xpression
        private RallaTixEngine m_xpEngine;

        //XPRESSIONS
        private bool m_bLaunchedGUI;
        /// <summary>
        /// True when our project was added beside one that was already open. IsProjectActive then
        /// compares against the engine's active project instead of its single project file name.
        /// </summary>
        private bool m_bAddProject; // shortcut to not keep checking m_astrProjects.Count > 1  

        private xpProject m_xpProject;
        private xpMaterial m_xpMatTVLogo;
        private xpMaterial m_xpMatPosNo;
        private xpMaterial m_xpMatPosYes;
        /// <summary>
        /// Fade transitions created with the engine. m_xpTransFade is passed to SetOffline when the
        /// score bar and the big score displace each other.
        /// </summary>
        private xpTransition m_xpTransFade;
        private xpTransition m_xpTransFadeMain;
        private bool m_bXPrVersionTested;

        //*****************************************************************
        // base implementation
        //
        public override object InitializeLifetimeService()
        {
            // Returning null gives this remoted object an unlimited lifetime lease, so the
            // remoting runtime does not disconnect it for inactivity while clients still hold
            // references.
            return null;
        }

        //*****************************************************************
        // IBasketballRemote implementation
        //
        public bool OpenLocal(ref string strErrMsg)
        {
            // Registers the server process itself as a client under a fixed ID. It passes the
            // current interface version, so the version check passes, but the lockout and
            // single-client rules still apply as for any remote client.
            return Open(INTF_VERSION, "<Server>", ref strErrMsg);
        }

        public bool CloseLocal()
        {
            // Removes that fixed ID. If no other client remains, Close tears the engine down.
            return Close("<Server>");
        }

        #region Open
        /// <summary>
        /// Reached by callers that pass no interface version, and by the versioned overload on a
        /// mismatch. It always fails: it fills strErrMsg and logs an error without touching the
        /// engine or the client list.
        /// </summary>
        public bool Open(string strClientID, ref string strErrMsg)
        {
            strErrMsg = "The versions of BasketballBug Client and Server are mismatched. Please check the installation instructions.";
            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Connection attempt rejected. The BasketballBug Server and Client versions are mismatched");
            return false;            
        }

        /// <summary>
        /// Runs the checks in order: interface version, expiry lockout, then the single-client
        /// rule. Each failure returns false with strErrMsg set and an error logged. The client ID
        /// is recorded only after the engine and project steps succeed.
        /// </summary>
        public bool Open(int nIntfVersion, string strClientID, ref string strErrMsg)
        {
            // Example: a client built against interface version 207 gets 207 != 208 here and is
            // rejected through the unversioned overload.
            if (nIntfVersion != INTF_VERSION)
                return Open(strClientID, ref strErrMsg);

            // The lockout applies only when it is enabled, and compares the local current time
            // against the configured date.
            if (MineRia.Globals.EnableLockout && DateTime.Now > MineRia.Globals.LockoutDate)
            {
                strErrMsg = "The license of the BasketballBug Server has expired.";
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Connection attempt rejected. The license expired on " + MineRia.Globals.LockoutDate.ToShortDateString());
                return false;
            }

            // With multiple clients disallowed, an ID already in the list may reconnect, while any
            // other ID is rejected as long as the list is non-empty. With multiple clients
            // allowed, this check is skipped entirely.
            if (!MineRia.Globals.AllowMultiClients && MineRia.Globals.LstClientIDs.Count > 0 && !IsOpened(strClientID))
            {
                strErrMsg = "The BasketballBug Server is already used by another client.";
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Connection attempt by '" + strClientID + "' rejected. Already connected: " + MineRia.Globals.LstClientIDs[0]);
                return false;
            }

            try
            {
                // The engine wrapper, scene dictionary, main scene list and both fades are built
                // once and reused across reconnects until Close drops the engine. A later Open
                // then builds fresh ones.
                if (m_xpEngine == null)
                {
                    m_xpEngine = new RallaTixEngine();
                    m_dctScenes = new Dictionary<string, SceneObj>();
                    m_lstMainScenes = new List<string>();
                    m_xpTransFade = new xpTransition();
                    m_xpTransFade.Duration = 10;
                    m_xpTransFadeMain = new xpTransition();
                    m_xpTransFadeMain.Duration = 10;
                }

                // Loading is skipped when it is disabled or when the configured project is already
                // active. IsProjectActive dereferences m_xpEngine, which is why the engine block
                // above has to run first.
                if (MineRia.Globals.LoadProject && !IsProjectActive)
                {
                    // A non-null result reuses a project the engine already knows by this file
                    // name. A null result leads to loading or adding the file and then looking it
                    // up again.
                    m_xpProject = m_xpEngine.GetProject(MineRia.Globals.ProjectFile);
                    if (m_xpProject == null)
                    {
                        // keep a project that is open already, add ours beside it
                        m_bAddProject = m_xpEngine.Engine.ProjectCount > 0;
                        // AddProject keeps the projects that are already open, and LoadProject is
                        // used when none are open. A false result from either rejects the
                        // connection before the client is recorded, while the engine object stays
                        // assigned for the next attempt.
                        bool bLoaded = m_bAddProject ? m_xpEngine.Engine.AddProject(MineRia.Globals.ProjectFile, true)
                            : m_xpEngine.Engine.LoadProject(MineRia.Globals.ProjectFile);
                        if (!bLoaded)
                        {
                            strErrMsg = "Unable to load the XPression project '" + MineRia.Globals.ProjectFile + "'.";
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Connection attempt rejected. " + strErrMsg);
                            return false;
                        }
                        m_xpProject = m_xpEngine.GetProject(MineRia.Globals.ProjectFile);
                    }
                    // Runs both when the project was found and when it was freshly loaded, so the
                    // configured project ends up active in either case.
                    m_xpEngine.Engine.SetActiveProject(m_xpProject);
                }

                // The engine GUI is shown at most once per engine lifetime. Close resets
                // m_bLaunchedGUI, so the GUI can appear again after a full teardown and a new
                // Open.
                if (MineRia.Globals.ShowUIOnConnect && !m_bLaunchedGUI)
                {
                    m_xpEngine.Engine.ShowGUI(true);
                    m_bLaunchedGUI = true;
                }
            }
            catch (Exception e)
            {
                // Any exception from creating the engine, loading the project or showing the GUI
                // becomes a rejection whose message carries the exception text.
                strErrMsg = "Unable to start the XPression engine. Reason: " + e.Message;
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Connection attempt rejected. " + strErrMsg);
                return false;
            }

            // Duplicate IDs are not added, so a reconnect by the same client leaves a single entry
            // and one Close removes it.
            if (!IsOpened(strClientID))
                MineRia.Globals.LstClientIDs.Add(strClientID);
            MineRia.ErrorLog.Log("Client '" + strClientID + "' connected");
            return true;
        }

        public bool Close(string strClientID)
        {
            // List.Remove returns false for an unknown ID. Closing a client that never opened, or
            // closing it twice, therefore returns false and changes nothing.
            if (!MineRia.Globals.LstClientIDs.Remove(strClientID))
                return false;
            MineRia.ErrorLog.Log("Client '" + strClientID + "' disconnected");

            // the last client is gone: take its scenes off air and release the engine
            if (MineRia.Globals.LstClientIDs.Count == 0 && m_xpEngine != null)
            {
                // Teardown runs only when the last client leaves and an engine exists. m_bClosing
                // is held true across ClearAll and FreeAllScenes, then lowered after the engine,
                // the project and the GUI flag are reset.
                m_bClosing = true;
                ClearAll();
                m_xpEngine.FreeAllScenes();
                m_xpEngine = null;
                m_xpProject = null;
                m_bLaunchedGUI = false;
                m_bClosing = false;
            }
            return true;
        }
        #endregion Open

        #region IsOpened
        public bool IsOpened(string strClientID)
        {
            // Uses List.IndexOf, which compares strings ordinally and case-sensitively, so "Desk1"
            // and "desk1" count as different clients.
            return MineRia.Globals.LstClientIDs.IndexOf(strClientID) >= 0;
        }
        #endregion IsOpened

        //*****************************************************************
        // properties
        //
        public RallaTixEngine Engine
        {
            // Null until Open creates the engine, and null again after the last client closes.
            get { return m_xpEngine; }
        }

        public bool IsTrialVersion
        {
            get { return MineRia.Globals.EnableTrialShutdown; }
        }

        public int TrialVersionDuration
        {
            get { return MineRia.Globals.TrialDuration; }
        }

        /// <summary>
        /// Backs the link that isBugOnLinkedToOthers checks. When it is true, the bug and the big
        /// score replace each other even on different framebuffers or layers.
        /// </summary>
        public bool LinkBugOnAndBigScore
        {
            get { return m_bLinkBugOnAndBigScore; }
            set { m_bLinkBugOnAndBigScore = value; }
        }

        /// <summary>
        /// These four properties pass the configured numbers straight through. The score bar and
        /// its timeout scene use the Scorebar pair, and the other scenes opened here use the Others
        /// pair.
        /// </summary>
        public int FramebufferScorebar
        {
            get { return MineRia.Globals.FramebufferScorebar; }
        }

        public int FramebufferOthers
        {
            get { return MineRia.Globals.FramebufferOthers; }
        }

        public int LayerScorebar
        {
            get { return MineRia.Globals.LayerScorebar; }
        }

        public int LayerOthers
        {
            get { return MineRia.Globals.LayerOthers; }
        }

        /// <summary>
        /// Compares file names case-insensitively. In add mode it compares our project's file name
        /// with the engine's active project; otherwise it compares the engine's single project file
        /// name with the configured path. For example, SHOW.PROJ and show.proj count as equal.
        /// m_xpEngine must be non-null.
        /// </summary>
        public bool IsProjectActive
        {
            get
            {
                if (m_bAddProject)
                {
                    if (m_xpProject != null && m_xpEngine.Engine.ActiveProject != null)
                    {
                        string active = m_xpEngine.Engine.ActiveProject.FileName;
                        if (active != null && string.Compare(m_xpProject.FileName, active, true) == 0)
                            return true;
                    }
                }
                else
                {
                    if (m_xpEngine.Engine.ProjectFileName != null &&
                        string.Compare(m_xpEngine.Engine.ProjectFileName, MineRia.Globals.ProjectFile, true) == 0)
                        return true;
                }

                return false;
            }
        }

        public bool bugHiddenOnGPI
        {
            get { return m_bBugHiddenOnGPI; }
        }

        /// <summary>
        /// Example: score bar on framebuffer 1, layer 3 and others on framebuffer 1, layer 3 gives
        /// true even with the link flag off. Moving others to layer 4 makes the result depend on
        /// the flag alone.
        /// </summary>
        private bool isBugOnLinkedToOthers()
        {
            // are bug on and big score linked? or the two by themselves are the same scene?
            return m_bLinkBugOnAndBigScore ||
                (MineRia.Globals.FramebufferScorebar == MineRia.Globals.FramebufferOthers &&
                MineRia.Globals.LayerScorebar == MineRia.Globals.LayerOthers);
        }

        /// <summary>
        /// Remote entry point for GPI pin changes. It passes board, pin and state straight to the
        /// engine handler below.
        /// </summary>
        public void SetGPIState(int BoardID, int PinID, bool PinState)
        {
            Engine_OnGPI(BoardID, PinID, PinState);
        }

        public void Engine_OnGPI(int BoardID, int PinID, bool PinState)
        {
            // doesn't do anything at this time
        }

        /// <summary>
        /// Online scenes call Play with bShow and bWait. Offline scenes set the position directly:
        /// Duration to show, 0 to hide. Offline showing also needs a non-empty m_clock, so an empty
        /// clock leaves the controller at 0 even when bShow is true. The visibility tag follows
        /// bShow alone in every case.
        /// </summary>
        private void showHideClock(RallaTixScene objScene, bool bShow, bool bWait)
        {
            if (objScene == null)
                return;

            RallaTixAnimController animController = objScene.GetRallaTixAnimController(XPR_SHOWCLOCK);
            if (animController != null)
            {
                if (objScene.IsOnline)
                {
                    animController.Play(bShow, bWait);
                }
                else
                {
                    animController.Position = bShow && !String.IsNullOrEmpty(m_clock) ? animController.Duration : 0;
                }
            }
            objScene.SetTagVisible(XPR_SHOWCLOCK, bShow);
        }

        /// <summary>
        /// Same pattern for the shot clock, driven only by whether m_shotclock has text. A missing
        /// scene or controller leaves everything unchanged, and no tag visibility is touched.
        /// </summary>
        private void showHideShotClock(bool bWait)
        {
            if (m_sceneBug == null)
                return;

            RallaTixAnimController animController = m_sceneBug.GetRallaTixAnimController(XPR_SHOTCLOCK);
            if (animController == null)
                return;

            if (m_sceneBug.IsOnline)
            {
                animController.Play(!string.IsNullOrEmpty(m_shotclock), bWait);
            }
            else
            {
                animController.Position = !string.IsNullOrEmpty(m_shotclock) ? animController.Duration : 0;
            }
        }

        /// <summary>
        /// Loads the score bar on first use and, when the project defines it, the timeout scene. If
        /// the score bar is offline, it fills the bar from current state and takes it online. If it
        /// is already online, only the message and sponsor panels move to their flag states.
        /// Refresh, MsgOn, MsgOff and the sponsor toggles all go through this method.
        /// </summary>
        public void BugOn()
        {
            // preload all the required scenes
            if (m_sceneBug == null)
            {
                // A null result leaves m_sceneBug null, so the next call retries the lookup.
                // Returning here also skips the timeout scene and every flag change.
                m_sceneBug = m_xpEngine.GetScene("Score Bar", "Bug On",
                    MineRia.Globals.FramebufferScorebar, MineRia.Globals.LayerScorebar);
                if (m_sceneBug == null)
                    return;

                // Runs only when the scene is first fetched, so the cached scene keeps these lists
                // for later calls.
                m_sceneBug.InitActiveObjectsList();
                m_sceneBug.InitActiveTrackAnimClips();
            }

            if (m_sceneTimeout == null)
            {
                const string strSceneTimeout = "^TIMEOUT";
                // The timeout scene is optional. It is fetched on the same framebuffer one layer
                // number below the score bar, so a score bar layer of 5 puts it on layer 4. If the
                // scene is missing, m_sceneTimeout stays null and each BugOn checks again.
                if (m_xpEngine.Engine.SceneExistsByName(strSceneTimeout))
                {
                    m_sceneTimeout = m_xpEngine.GetScene(strSceneTimeout, "Bug On",
                        MineRia.Globals.FramebufferScorebar, MineRia.Globals.LayerScorebar - 1);
                    if (m_sceneTimeout != null)
                    {
                        m_sceneTimeout.InitActiveObjectsList();
                        m_sceneTimeout.InitActiveTrackAnimClips();
                    }
                }
            }

            // update league and network
            if (!m_sceneBug.IsOnline && m_leagueOrNetworkChanged > m_sceneBug.LastUpdated)
            {
                // Themes are applied only while the scene is offline and only when the league or
                // network changed after the scene's last stamp. The stamp is then set to now, so
                // the same change is not applied twice.
                updateLeagueNetworkThemes(m_sceneBug);
                m_sceneBug.LastUpdated = System.DateTime.Now;
            }

            // does bugon replace bigscore (when they're both in the same layer)
            if (m_bBigScoreOn && isBugOnLinkedToOthers())
            {
                // When linked, turning the bug on clears the big score flag even if its scene was
                // never loaded. A failure to fade that scene off is logged as a warning and does
                // not stop the bug.
                m_bBigScoreOn = false;

                if (m_sceneBigScore != null)
                {
                    try {
                        m_sceneBigScore.SetOffline(m_xpTransFade);
                    }
                    catch (Exception e) {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Warning, 
                            "BugOn - Failed to set 'Score Summary' offline on BugOn. Reason: " + e.Message);
                    }
                }
            }

            try
            {
                // Flags are set before any engine call, so if a later step throws, the bug still
                // counts as on and both Refresh and BugOff will act on it.
                m_bBugOn = true;
                m_bBugHiddenOnGPI = false;

                m_sceneBug.SetTagVisible("^SHOW SCENE", true);

                // Looked up once and used by both branches below. Either controller may be null
                // when the scene lacks that animation, and every use checks for null.
                RallaTixAnimController msgAnimController = m_sceneBug.GetRallaTixAnimController(XPR_MSG);
                RallaTixAnimController sponsorAnimController = m_sceneBug.GetRallaTixAnimController(XPR_SPONSOR);

                // Offline path: all tags are written from current state, and every panel
                // controller is set to 0 before the scene goes online. Panels then start from
                // their beginning instead of a leftover position.
                if (m_sceneBug.IsOnline == false)
                {
                    // reset positions
                    setTeamNamesAndScores(m_sceneBug);
                    setTeamLogos(m_sceneBug);
                    setSponsorLogo(m_sceneBug, m_strBugSponsor);
                    setPeriodTags(m_sceneBug, "<Current>");

                    // Clock visibility comes from configuration. The clock and shot clock texts
                    // are written next to it, and the shot clock panel moves to its end only when
                    // its text is non-empty.
                    showHideClock(m_sceneBug, MineRia.Globals.ShowClockBug, false);
                    m_sceneBug.SetTagText("^CLOCK", m_clock);
                    showHideShotClock(false);
                    m_sceneBug.SetTagText(XPR_SHOTCLOCK, m_shotclock);
                    m_sceneBug.SetTagText("^GENERIC MSG", m_strBugTitle);

                    // The message strip is visible only when the bug title has text. An empty or
                    // null title hides it.
                    if (!String.IsNullOrEmpty(m_strBugTitle))
                        m_sceneBug.SetTagVisible("^SHOW MSG", true);
                    else
                        m_sceneBug.SetTagVisible("^SHOW MSG", false);

                    int i;
                    string s;
                    // Tag n for a team is visible when n-1 is less than that team's count. With
                    // m_vtimeouts = 3, the TEAM 1 tags 1 to 3 show and tags 4 and 5 hide. Any
                    // count of 5 or more shows all five, and 0 or below hides all.
                    for (i = 0; i < 5; i++)
                    {
                        s = (i + 1).ToString();
                        m_sceneBug.SetTagVisible("^TIMEOUT " + s + " TEAM 1", (i < m_vtimeouts));
                        m_sceneBug.SetTagVisible("^TIMEOUT " + s + " TEAM 2", (i < m_htimeouts));
                    }

                    // The timeout and bonus controllers for both teams are reset to 0 each time
                    // the bug comes on from offline.
                    RallaTixAnimController animController = m_sceneBug.GetRallaTixAnimController(XPR_TIMEOUTV);
                    if (animController != null)
                        animController.Position = 0;

                    animController = m_sceneBug.GetRallaTixAnimController(XPR_TIMEOUTH);
                    if (animController != null)
                        animController.Position = 0;

                    RallaTixAnimController bonusVController = m_sceneBug.GetRallaTixAnimController(XPR_BONUSV);
                    if (bonusVController != null)
                        bonusVController.Position = 0;

                    RallaTixAnimController bonusHController = m_sceneBug.GetRallaTixAnimController(XPR_BONUSH);
                    if (bonusHController != null)
                        bonusHController.Position = 0;

                    if (sponsorAnimController != null)
                        sponsorAnimController.Position = 0;

                    // turn it on
                    setSceneOnline(m_sceneBug, "BugOn");

                    // Panels are driven only after the scene is online: the sponsor and message
                    // panels by their flags, the bonus panels by whether the bonus text has
                    // content. With animation on, each plays over its Duration without waiting.
                    // With it off, each jumps straight to its end position.
                    if (sponsorAnimController != null && m_bBugSponsorOn)
                    {
                        if (MineRia.Globals.AnimateOn)
                            sponsorAnimController.Play(true, sponsorAnimController.Duration, false);
                        else
                            sponsorAnimController.Position = sponsorAnimController.Duration;
                    }

                    if (msgAnimController != null && m_bBugMsgOn)
                    {
                        if (MineRia.Globals.AnimateOn)
                            msgAnimController.Play(true, msgAnimController.Duration, false);
                        else
                            msgAnimController.Position = msgAnimController.Duration;
                    }

                    // animate bonus?
                    if (bonusVController != null && !String.IsNullOrEmpty(m_strBugBonusV))
                    {
                        if (MineRia.Globals.AnimateOn)
                            bonusVController.Play(true, bonusVController.Duration, false);
                        else
                            bonusVController.Position = bonusVController.Duration;
                    }

                    if (bonusHController != null && !String.IsNullOrEmpty(m_strBugBonusH))
                    {
                        if (MineRia.Globals.AnimateOn)
                            bonusHController.Play(true, bonusHController.Duration, false);
                        else
                            bonusHController.Position = bonusHController.Duration;
                    }
                }
                else
                {
                    // simply animate off any msg or sponsor
                    if (msgAnimController != null)
                        msgAnimController.Play(m_bBugMsgOn, false);

                    // This online branch is how MsgOn, MsgOff and the sponsor toggles reach the
                    // screen. Only these two controllers are played with their flag values, and no
                    // tags are rewritten here.
                    if (sponsorAnimController != null)
                        sponsorAnimController.Play(m_bBugSponsorOn, false);
                }
            }
            catch (Exception e) {
                // Any engine failure during the fill or the animations is logged. The flags set
                // above stay set.
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "BugOn failed. Reason: " + e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless the bug is flagged on. All four flags are cleared first, so even
        /// when the scene is missing or already offline, the message and sponsor states start
        /// cleared at the next BugOn.
        /// </summary>
        public void BugOff()
        {
            if (!m_bBugOn)
                return;

            m_bBugOn = false;
            m_bBugMsgOn = false;
            m_bBugSponsorOn = false;
            m_bBugHiddenOnGPI = false;

            try
            {
                if (m_sceneBug == null || m_sceneBug.IsOnline == false)
                    return;

                // add some specific controllers for animate off
                RallaTixAnimController animVController = m_sceneBug.GetRallaTixAnimController(XPR_BONUSV);
                RallaTixAnimController animHController = m_sceneBug.GetRallaTixAnimController(XPR_BONUSH);
                RallaTixAnimController animTimeoutVController = m_sceneBug.GetRallaTixAnimController(XPR_TIMEOUTV);
                RallaTixAnimController animTimeoutHController = m_sceneBug.GetRallaTixAnimController(XPR_TIMEOUTH);
                RallaTixAnimController animSponsorController = m_sceneBug.GetRallaTixAnimController(XPR_SPONSOR);
                RallaTixAnimController animMsgController = m_sceneBug.GetRallaTixAnimController(XPR_MSG);
                // Holds the longest off-animation actually started. BugOff waits this long before
                // taking the scene down.
                int duration = 0;

                // must calc sleep time after starting all the animators....

                if (animVController != null)
                {
                    // With off-animation disabled, every panel snaps to 0 and duration stays 0, so
                    // the scene goes offline without any wait.
                    if (MineRia.Globals.AnimateOff)
                    {
                        // The first controller's Duration is taken as it is because duration
                        // starts at 0; each later one replaces it only if longer. A controller
                        // counts only when Play reports it started. Example: bonus 20, message 30,
                        // sponsor 15 gives a wait of 30.
                        if (animVController.Play(false, false))
                            duration = animVController.Duration;
                    }
                    else
                    {
                        animVController.Position = 0;
                    }
                }

                if (animHController != null)
                {
                    if (MineRia.Globals.AnimateOff)
                    {
                        if (animHController.Play(false, false) && animHController.Duration > duration)
                            duration = animHController.Duration;
                    }
                    else
                    {
                        animHController.Position = 0;
                    }
                }

                if (animTimeoutVController != null)
                {
                    if (MineRia.Globals.AnimateOff)
                    {
                        if (animTimeoutVController.Play(false, false) && animTimeoutVController.Duration > duration)
                            duration = animTimeoutVController.Duration;
                    }
                    else
                    {
                        animTimeoutVController.Position = 0;
                    }
                }

                if (animTimeoutHController != null)
                {
                    if (MineRia.Globals.AnimateOff)
                    {
                        if (animTimeoutHController.Play(false, false) && animTimeoutHController.Duration > duration)
                            duration = animTimeoutHController.Duration;
                    }
                    else
                    {
                        animTimeoutHController.Position = 0;
                    }
                }

                if (animMsgController != null)
                {
                    if (MineRia.Globals.AnimateOff)
                    {
                        if (animMsgController.Play(false, false) && animMsgController.Duration > duration)
                            duration = animMsgController.Duration;
                    }
                    else
                    {
                        animMsgController.Position = 0;
                    }
                }

                if (animSponsorController != null)
                {
                    if (MineRia.Globals.AnimateOff)
                    {
                        if (animSponsorController.Play(false, false) && animSponsorController.Duration > duration)
                            duration = animSponsorController.Duration;
                    }
                    else
                    {
                        animSponsorController.Position = 0;
                    }
                }

                // wait for duration
                if (duration > 0)
                    sleepDuration(duration);

                // hide scene
                setSceneOffline(m_sceneBug, "BugOff");

                // end any timeouts
                if (m_sceneTimeout != null)
                    m_sceneTimeout.SetOffline();
            }
            catch (Exception e) {
                // sleepDuration blocks this call for the longest animation. Only then are the
                // score bar and the timeout scene taken offline. Errors from the animations, the
                // wait or going offline are logged, and the flags stay cleared.
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "BugOff failed. Reason: " + e.Message);
            }
        }

        //*****************************************
        // useful for forcing secondary updating like scorebug next/prev
        public void Refresh()
        {
            // Acts only while the bug is flagged on. It re-enters BugOn, which rewrites everything
            // when the scene is offline and only replays the message and sponsor panels when it is
            // online.
            if (!m_bBugOn)
                return;

            BugOn();
        }

        public void MsgOn(string strMsg)
        {
            // Requires the score bar to be loaded and online. Otherwise the call is ignored and
            // the flag is not set, unlike the sponsor toggles.
            if (m_sceneBug == null || m_sceneBug.IsOnline == false)
                return;

            try
            {
                m_bBugMsgOn = true;
                // The text is written before Refresh, so the panel plays in with the new content.
                m_sceneBug.SetTagText(XPR_MSG, strMsg);
                Refresh();
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "MsgOn failed. Reason: " + e.Message);
            }
        }

        public void MsgOff()
        {
            // Clearing the flag and refreshing makes BugOn play the message controller with false.
            // The old text stays in the tag.
            if (m_sceneBug == null || m_sceneBug.IsOnline == false)
                return;

            try
            {
                m_bBugMsgOn = false;
                Refresh();
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "MsgOff failed. Reason: " + e.Message);
            }
        }

        public void BugSponsorOn()
        {
            // The flag is stored even when the bug is offline, so the next BugOn that builds the
            // scene plays the sponsor panel in. BugOff clears the flag again.
            m_bBugSponsorOn = true;

            try
            {
                if (m_sceneBug != null && m_sceneBug.IsOnline)
                    Refresh();
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "BugSponsorOn failed. Reason: " + e.Message);
            }
        }

        public void BugSponsorOff()
        {
            // Like BugSponsorOn, the flag is stored regardless of the scene state, and the refresh
            // happens only when the score bar is online.
            m_bBugSponsorOn = false;

            try
            {
                if (m_sceneBug != null && m_sceneBug.IsOnline)
                    Refresh();
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "BugSponsorOff failed. Reason: " + e.Message);
            }
        }

        /// <summary>
        /// Mirrors BugOn for the full-score scene on the Others framebuffer and layer. It loads and
        /// caches the scene, refreshes themes while offline, takes the bug down when linked, then
        /// fills the scene and takes it online. If it is already online, nothing is rewritten, so a
        /// new title reaches the screen only after BigScoreOff.
        /// </summary>
        public void BigScoreOn(string strTitle)
        {
            // preload all the required scenes
            if (m_sceneBigScore == null)
            {
                m_sceneBigScore = m_xpEngine.GetScene("Score Summary", "BigScoreOn",
                    MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
                // A failed lookup leaves the field null, so the next call tries again, and no
                // flags change.
                if (m_sceneBigScore == null)
                    return;

                m_sceneBigScore.InitActiveObjectsList();
                m_sceneBigScore.InitActiveTrackAnimClips();
            }

            // update league and network
            if (!m_sceneBigScore.IsOnline && m_leagueOrNetworkChanged > m_sceneBigScore.LastUpdated)
            {
                updateLeagueNetworkThemes(m_sceneBigScore);
                m_sceneBigScore.LastUpdated = System.DateTime.Now;
            }

            // does bigscore replace bugon (when they're both in the same layer)
            if (m_bBugOn && isBugOnLinkedToOthers())
            {
                // In the linked case, only the bug flag is cleared before the fade. The message
                // and sponsor flags are kept, unlike in BugOff, so a later BugOn restores those
                // panels. The timeout scene is not touched here.
                m_bBugOn = false;

                if (m_sceneBug != null)
                {
                    try {
                        m_sceneBug.SetOffline(m_xpTransFade);
                    } catch (Exception e) {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Warning, 
                            "BigScoreOn - Failed to set 'Score Bar' offline on BigScoreOn. Reason: " + e.Message);
                    }
                }
            }

            try
            {
                // Set before the fill, so BigScoreOff will still act if the fill throws.
                m_bBigScoreOn = true;

                if (m_sceneBigScore.IsOnline == false)
                {
                    m_sceneBigScore.SetTagText("^GENERIC MSG", strTitle);

                    if (!String.IsNullOrEmpty(strTitle))
                        m_sceneBigScore.SetTagVisible("^SHOW MSG", true);
                    else
                        m_sceneBigScore.SetTagVisible("^SHOW MSG", false);

                    m_sceneBigScore.SetTagText("^LOCATION", m_strLocation);

                    setTeamNamesAndScores(m_sceneBigScore);
                    setTeamLogos(m_sceneBigScore);
                    setSponsorLogo(m_sceneBigScore, m_strBigScoreSponsor);
                    setPeriodTags(m_sceneBigScore, m_periodDesc);

                    // The clock group here follows its own configuration flag, separate from the
                    // score bar's.
                    showHideClock(m_sceneBigScore, MineRia.Globals.ShowClockBigScore, false);
                    m_sceneBigScore.SetTagText("^CLOCK", m_clock);

                    setSceneOnline(m_sceneBigScore, "BigScoreOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "BigScoreOn failed. Reason: " + e.Message);
            }
        }

        public void BigScoreOff()
        {
            // Skips when the big score is not flagged on. Unlike BugOff, no panel controllers are
            // played or waited for before setSceneOffline.
            if (!m_bBigScoreOn)
                return;

            m_bBigScoreOn = false;
            setSceneOffline(m_sceneBigScore, "BigScoreOff");
        }

        public bool titleShowScores {
            get
            {
                return m_bTitleShowScores;
            }
            set
            {
                m_bTitleShowScores = value;
            }
        }

        public bool titleShowRecords {
            get
            {
                return m_bTitleShowRecords;
            }
            set
            {
                m_bTitleShowRecords = value;
            }
        }

        /// <summary>
        /// Fetches the full-page title scene on every call instead of caching it. When the scene is
        /// offline, this writes the title, qualifier, locations, team names, ranks and records, the
        /// optional scores, logos and sponsor, then takes it online. An online scene is left as it
        /// is.
        /// </summary>
        public void TitleOn(string strTitle, string strQualifier, string strLocation, string strLocation2,
            string strVRank, string strVRecord, string strHRank, string strHRecord, string strSponsor)
        {
            // preload all the required scenes
            RallaTixScene sceneTitle = m_xpEngine.GetScene("Locator Full Page Title", "TitleOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneTitle == null)
                return;

            try
            {
                if (sceneTitle.IsOnline == false)
                {
                    // The active lists are initialised only for scenes that do not use local
                    // objects. Themes are applied when the league or network changed after the
                    // scene's stamp.
                    if (!sceneTitle.UseLocalXpObjects)
                    {
                        sceneTitle.InitActiveObjectsList();
                        sceneTitle.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneTitle.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneTitle);
                        sceneTitle.LastUpdated = System.DateTime.Now;
                    }

                    // reset positions
                    setTitle(sceneTitle, strTitle);
                    setQualifier(sceneTitle, strQualifier);
                    sceneTitle.SetTagText("^GENERIC MSG", strTitle);
                    sceneTitle.SetTagText("^LOCATION", strLocation);
                    sceneTitle.SetTagText("^LOCATION2", strLocation2);

                    // Names only, because the score tags are chosen below from titleShowScores.
                    setTeamNames(sceneTitle);

                    sceneTitle.SetTagText("^RANK TEAM 1", strVRank);
                    sceneTitle.SetTagText("^RANK TEAM 2", strHRank);
                    sceneTitle.SetTagText("^RECORD TEAM 1", strVRecord);
                    sceneTitle.SetTagText("^RECORD TEAM 2", strHRecord);
                    sceneTitle.SetTagVisible("^SHOW RECORD TEAM 1", titleShowRecords);
                    sceneTitle.SetTagVisible("^SHOW RECORD TEAM 2", titleShowRecords);

                    // With scores off, both score tags get empty strings instead of being hidden.
                    // A 54-50 game then shows blank score fields.
                    if (titleShowScores)
                        setTeamScores(sceneTitle);
                    else
                        setTeamScores(sceneTitle, String.Empty, String.Empty);

                    setTeamLogos(sceneTitle);
                    setSponsorLogo(sceneTitle, strSponsor);

                    // turn it on
                    setSceneOnline(sceneTitle, "TitleOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "TitleOn failed. Reason: " + e.Message);
            }
        }

        public void TitleOff()
        {
            // Takes the title scene offline by name. No flag tracks whether it is up.
            setSceneOffline("Locator Full Page Title", "TitleOff");
        }

        /// <summary>
        /// Same flow as TitleOn, except it always shows the current names and scores and writes no
        /// rank or record tags.
        /// </summary>
        public void LocatorOn(string strTitle, string strQualifier, string strLocation, string strLocation2, string strSponsor)
        {
            // preload all the required scenes
            RallaTixScene sceneLocator = m_xpEngine.GetScene("Locator", "LocatorOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneLocator == null)
                return;

            try
            {
                if (sceneLocator.IsOnline == false)
                {
                    if (!sceneLocator.UseLocalXpObjects)
                    {
                        sceneLocator.InitActiveObjectsList();
                        sceneLocator.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneLocator.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneLocator);
                        sceneLocator.LastUpdated = System.DateTime.Now;
                    }

                    // reset positions
                    setTitle(sceneLocator, strTitle);
                    setQualifier(sceneLocator, strQualifier);
                    sceneLocator.SetTagText("^GENERIC MSG", strTitle);
                    sceneLocator.SetTagText("^LOCATION", strLocation);
                    sceneLocator.SetTagText("^LOCATION2", strLocation2);

                    setTeamNamesAndScores(sceneLocator);
                    setTeamLogos(sceneLocator);
                    setSponsorLogo(sceneLocator, strSponsor);

                    // turn it on
                    setSceneOnline(sceneLocator, "LocatorOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "LocatorOn failed. Reason: " + e.Message);
            }
        }

        public void LocatorOff()
        {
            setSceneOffline("Locator", "LocatorOff");
        }

        /// <summary>
        /// Same flow as LocatorOn, against the coming-up scene.
        /// </summary>
        public void ComingUpOn(string strTitle, string strQualifier, string strLocation, string strLocation2, string strSponsor)
        {
            // preload all the required scenes
            RallaTixScene sceneComingUp = m_xpEngine.GetScene("Locator Coming Up", "ComingUpOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneComingUp == null)
                return;

            try
            {
                if (sceneComingUp.IsOnline == false)
                {
                    if (!sceneComingUp.UseLocalXpObjects)
                    {
                        sceneComingUp.InitActiveObjectsList();
                        sceneComingUp.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneComingUp.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneComingUp);
                        sceneComingUp.LastUpdated = System.DateTime.Now;
                    }

                    // reset positions
                    setTitle(sceneComingUp, strTitle);
                    setQualifier(sceneComingUp, strQualifier);
                    sceneComingUp.SetTagText("^GENERIC MSG", strTitle);
                    sceneComingUp.SetTagText("^LOCATION", strLocation);
                    sceneComingUp.SetTagText("^LOCATION2", strLocation2);

                    setTeamNamesAndScores(sceneComingUp);
                    setTeamLogos(sceneComingUp);
                    setSponsorLogo(sceneComingUp, strSponsor);

                    // turn it on
                    setSceneOnline(sceneComingUp, "ComingUpOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "ComingUpOn failed. Reason: " + e.Message);
            }
        }

        public void ComingUpOff()
        {
            setSceneOffline("Locator Coming Up", "ComingUpOff");
        }

        /// <summary>
        /// Picks a talent layout from which names are filled. For the center and right layouts, the
        /// single filled name is moved into slot 1.
        /// </summary>
        public void NamesOn(string strTitle, string strName1, string strName2, string strName3)
        {
            bool bName1 = String.IsNullOrEmpty(strName1);
            bool bName2 = String.IsNullOrEmpty(strName2);
            bool bName3 = String.IsNullOrEmpty(strName3);
            string strScene = String.Empty;

            // Handled cases: all three names; names 1 and 2; only name 1; only name 2 (moved to
            // slot 1); only name 3 (moved to slot 1). Any other mix, such as names 1 and 3, names
            // 2 and 3, or none, leaves strScene empty, and the method returns without showing
            // anything.
            if (!bName1 && !bName2 && !bName3)
                strScene = "TALENT 3 NAME";
            else if (!bName1 && !bName2)
                strScene = "TALENT 2 NAME";
            else if (!bName1 && bName2 && bName3)
                strScene = "TALENT LEFT";
            else if (bName1 && !bName2 && bName3)
            {
                strScene = "TALENT CENTER";
                // After the move, ^NAME and ^NAME 1 both carry the name, and the vacated slot is
                // written as empty.
                strName1 = strName2;
                strName2 = String.Empty;
            }
            else if (bName1 && bName2 && !bName3)
            {
                strScene = "TALENT RIGHT";
                strName1 = strName3;
                strName3 = String.Empty;
            }

            if (String.IsNullOrEmpty(strScene))
                return;

            // preload all the required scenes
            RallaTixScene sceneNames = m_xpEngine.GetScene(strScene, "NamesOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneNames == null)
                return;

            // Unlike the title scenes, the name tags are written even when the scene is already
            // online. Only initialisation, theme refresh and going online are limited to the
            // offline case.
            try
            {
                if (sceneNames.IsOnline == false)
                {
                    if (!sceneNames.UseLocalXpObjects)
                    {
                        sceneNames.InitActiveObjectsList();
                        sceneNames.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneNames.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneNames);
                        sceneNames.LastUpdated = System.DateTime.Now;
                    }
                }

                // reset positions
                setTitle(sceneNames, strTitle);

                sceneNames.SetTagText("^NAME", strName1);
                sceneNames.SetTagText("^NAME 1", strName1);
                sceneNames.SetTagText("^NAME 2", strName2);
                sceneNames.SetTagText("^NAME 3", strName3);

                if (sceneNames.IsOnline == false)
                {
                    // turn it on
                    setSceneOnline(sceneNames, "NamesOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }

                // Set only when no exception occurred. An empty layout choice or a missing scene
                // returns earlier without setting it.
                m_bNamesOn = true;
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "NamesOn [" + strScene + "] failed. Reason: " + e.Message);
            }
        }

        /// <summary>
        /// Takes every talent layout offline, not only the one NamesOn picked, because that choice
        /// is not stored.
        /// </summary>
        public void NamesOff()
        {
            m_bNamesOn = false;
            setSceneOffline("TALENT LEFT", "NamesOff");
            setSceneOffline("TALENT RIGHT", "NamesOff");
            setSceneOffline("TALENT CENTER", "NamesOff");
            setSceneOffline("TALENT 2 NAME", "NamesOff");
            setSceneOffline("TALENT 3 NAME", "NamesOff");
        }

        public void GuestOn(string strName, string strTitle, string strInfo1, string strInfo2, string strInfo3)
        {
            string strScene = String.Empty;

            if (!String.IsNullOrEmpty(strInfo3))
                strScene = "Guest 3 Lines";
            else if (!String.IsNullOrEmpty(strInfo2))
                strScene = "Guest 2 Lines";
            else
                strScene = "Guest";

            // preload all the required scenes
            RallaTixScene sceneGuest = m_xpEngine.GetScene(strScene, "GuestOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneGuest == null)
                return;

            try
            {
                // As in NamesOn, tags below are rewritten even for an online scene, and only an
                // offline one is initialised, refreshed and taken online.
                if (sceneGuest.IsOnline == false)
                {
                    if (!sceneGuest.UseLocalXpObjects)
                    {
                        sceneGuest.InitActiveObjectsList();
                        sceneGuest.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneGuest.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneGuest);
                        sceneGuest.LastUpdated = System.DateTime.Now;
                    }
                }

                // reset positions
                sceneGuest.SetTagText("^NAME", strName);
                setTitle(sceneGuest, strTitle);
                setQualifier(sceneGuest, strTitle);

                // ^INFO and ^INFO 1 both receive the first line, so layouts using either tag name
                // show it.
                sceneGuest.SetTagText("^INFO", strInfo1);
                sceneGuest.SetTagText("^INFO 1", strInfo1);
                sceneGuest.SetTagText("^INFO 2", strInfo2);
                sceneGuest.SetTagText("^INFO 3", strInfo3);

                if (sceneGuest.IsOnline == false)
                {
                    // turn it on
                    setSceneOnline(sceneGuest, "GuestOn");
                }
                else
                {
                    // no way to update scenes that are already online
                }

                // Set only after the tags were written without an exception. A missing scene
                // returns before this.
                m_bGuestOn = true;
            }
            catch (Exception e) {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "GuestOn [" + strScene + "] failed. Reason: " + e.Message);
            }
        }

        /// <summary>
        /// All three guest layouts are taken offline, because GuestOn does not store which one it
        /// used.
        /// </summary>
        public void GuestOff()
        {
            m_bGuestOn = false;
            setSceneOffline("Guest", "GuestOff");
            setSceneOffline("Guest 2 Lines", "GuestOff");
            setSceneOffline("Guest 3 Lines", "GuestOff");
        }

        /// <summary>
        /// Fills the L3 Team Stat scene: team tags from the XML string via setTeamTags with slot 1,
        /// sponsor, title and subtitle, then five category and value pairs from the stats list.
        /// </summary>
        public void TeamStatsOn(string strTitle, string strSubTitle, string strTeamXML, ArrayList alsStats, string strSponsor)
        {
            string strScene = "L3 Team Stat";

            // preload all the required scenes
            RallaTixScene sceneTeamStats = m_xpEngine.GetScene(strScene, "TeamStatsOn",
                MineRia.Globals.FramebufferOthers, MineRia.Globals.LayerOthers);
            if (sceneTeamStats == null)
                return;

            try
            {
                if (sceneTeamStats.IsOnline == false)
                {
                    if (!sceneTeamStats.UseLocalXpObjects)
                    {
                        sceneTeamStats.InitActiveObjectsList();
                        sceneTeamStats.InitActiveTrackAnimClips();
                    }

                    // update league and network
                    if (m_leagueOrNetworkChanged > sceneTeamStats.LastUpdated)
                    {
                        updateLeagueNetworkThemes(sceneTeamStats);
                        sceneTeamStats.LastUpdated = System.DateTime.Now;
                    }
                }

                // reset positions
                setTeamTags(sceneTeamStats, strTeamXML, 1);
                setSponsorLogo(sceneTeamStats, strSponsor);
                setTitle(sceneTeamStats, strTitle);
                setQualifier(sceneTeamStats, strTitle);
                sceneTeamStats.SetTagText("^INFO", strSubTitle);

                // The list becomes a dictionary read by key. Slot n takes the key Stats n as its
                // category and Stats n_Value1 as its value, so slot 2 reads Stats2 and
                // Stats2_Value1. Entries for slots beyond five are never read.
                Dictionary<string, string> dctStats = arrayListToDictionary(alsStats);
                for (int iStat = 1; iStat <= 5; iStat++)
                {
                    string strStat = iStat.ToString();
                    sceneTeamStats.SetTagText("^CAT " + strStat, getDctValue(dctStats, "Stats" + strStat));
                    sceneTeamStats.SetTagText("^STAT " + strStat, getDctValue(dctStats, "Stats" + strStat + "_Value1"));
                }

                // The tags above are rewritten even when the scene is online. Only an offline
                // scene is taken online.
                if (sceneTeamStats.IsOnline == false)
                {
                    // turn it on
                    setSceneOnline(sceneTeamStats, "TeamStatsOn");
                }
            }
            catch (Exception e) {
                // The log entry names the scene, so failures in this stats scene are easy to tell
                // apart from other lookups.
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "TeamStatsOn [" + strScene + "] failed. Reason: " + e.Message);
            }
        }
    }
}
