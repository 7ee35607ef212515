/*
 * Drives team, player and coach lower-third and slab graphics on the RallaTix engine. Each ...On
 * method picks a scene name from its arguments, fetches that scene from m_xpEngine on the shared
 * "others" framebuffer and layer, prepares it, fills its tags and brings it online. Each ...Off
 * method takes a fixed list of scene names offline. Preparation is the same everywhere: a scene
 * that is not yet online gets its active objects and animation clips initialised unless it uses
 * local objects, and has league/network themes reapplied when m_leagueOrNetworkChanged is later
 * than its LastUpdated stamp. Tag values arrive as ArrayLists, which arrayListToDictionary turns
 * into dictionaries that getDctValue reads. XPr derives from MarshalByRefObject and implements
 * IBasketballRemote, so these public methods can be called across .NET remoting, and failures
 * during scene work are logged as XPressError rather than thrown back.
 */
namespace BasketballServer
{
    using BasketballRemote;
    using MineRia;
    using SolvaNex;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class XPr : MarshalByRefObject, IBasketballRemote
    {
        /// <summary>
        /// Shows a team info lower third with up to three info lines. Whether strTeamXML is given
        /// picks the scene family: without it a generic shell is used, with it an L3 Team scene.
        /// Within each family, the highest non-empty info key picks the line count.
        /// </summary>
        public void TeamInfoOn(string strTitle, string strSubTitle, string strTeamXML, ArrayList alsInfo, string strSponsor)
        {
            string sceneName = string.Empty;
            // The info dictionary is read twice: once here to choose the scene, and again in the
            // tag loop below. It is built outside the try block, so an exception from the
            // conversion reaches the caller.
            Dictionary<string, string> dictionary = arrayListToDictionary(alsInfo);
            // Records which family was chosen, so the tag loop writes to the tag names that
            // family's scenes use.
            bool isGenericShell = false;
            if (string.IsNullOrEmpty(strTeamXML))
            {
                isGenericShell = true;
                // Info3 is checked before Info2, so a non-empty Info3 selects the three-line scene
                // even when Info2 is empty. For example, Info1 "A" and Info3 "C" give "Generic
                // Shell 3 Line" with a blank middle line.
                if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info3")))
                {
                    sceneName = "Generic Shell 3 Line";
                }
                else if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info2")))
                {
                    sceneName = "Generic Shell 2 Line";
                }
                else
                {
                    sceneName = "Generic Shell";
                }
            }
            else if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info3")))
            {
                // The team family uses the same Info3-then-Info2 precedence as the generic shell.
                sceneName = "L3 Team 3 Line";
            }
            else if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info2")))
            {
                sceneName = "L3 Team 2 Line";
            }
            else
            {
                sceneName = "L3 Team 1 Line";
            }
            // GetScene runs outside the try block, so an exception it raises reaches the caller. A
            // null result means no scene is available, and the method then does nothing.
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "TeamInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    // Preparation runs only when the scene is not already on air, so updating a
                    // live graphic keeps its current objects and theme.
                    if (!xpScene.IsOnline)
                    {
                        // Scenes flagged UseLocalXpObjects skip rebuilding the active object list
                        // and the track animation clips.
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        // Themes are reapplied only when the league/network change marker is later
                        // than this scene's last update. Stamping LastUpdated with DateTime.Now
                        // afterwards stops later calls from repeating the work until the marker
                        // moves again.
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    // Tags are written before the scene is taken online, so it appears with the
                    // new text and logos already set. setTitle and setQualifier both receive
                    // strTitle.
                    this.setTeamTags(xpScene, strTeamXML, 1);
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    // All three info slots are written on every call, even in a one-line scene.
                    // Text left from an earlier call is therefore replaced by whatever getDctValue
                    // returns for keys that are absent.
                    for (int i = 1; i <= 3; i++)
                    {
                        string tagID = i.ToString();
                        string strInfo = this.getDctValue(dictionary, "Info" + tagID);
                        if (isGenericShell)
                        {
                            // Generic shells take numbered tags "^INFO 1" to "^INFO 3", and the
                            // first line is also copied to the bare "^INFO" tag.
                            xpScene.SetTagText("^INFO " + tagID, strInfo);
                            if (i == 1)
                            {
                                xpScene.SetTagText("^INFO", strInfo);
                            }
                        }
                        else
                        {
                            // Team scenes use "^INFO n TEAM" tags instead; for example, Info2 goes
                            // to "^INFO 2 TEAM".
                            xpScene.SetTagText("^INFO " + tagID + " TEAM", strInfo);
                        }
                    }
                    // Only a scene that was offline is taken online. A scene already on air simply
                    // shows the updated tags.
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "TeamInfoOn");
                    }
                }
                catch (Exception exception)
                {
                    // The log line carries the chosen scene name and the exception message. The
                    // exception is not rethrown, so the remote caller sees a normal return.
                    ErrorLog.Log(ErrorLogType.XPressError, "TeamInfoOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Shows a team lower third carrying one free-text quick note. The scene name is fixed, so
        /// unlike TeamInfoOn there is no choice of line count.
        /// </summary>
        public void TeamQuickNoteOn(string strTitle, string strSubTitle, string strTeamXML, string strQuickNote, string strSponsor)
        {
            string sceneName = "L3 TEAM QUICKNOTE";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "TeamQuickNoteOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    // Preparation is the same as in TeamInfoOn: objects, clips and themes are
                    // refreshed only for a scene that is not yet online.
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    this.setTeamTags(xpScene, strTeamXML, 1);
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setTitle(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    this.setQualifier(xpScene, strTitle);
                    // The note text does not go through the dictionary helpers; it is written
                    // straight to "^INFO".
                    xpScene.SetTagText("^INFO", strQuickNote);
                    // A live scene is updated in place; only an offline one is taken online.
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "TeamQuickNoteOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "TeamQuickNoteOn failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Asks setSceneOffline to take down a fixed list of team lower-third scene names. The list
        /// includes each generic-shell and L3 Team line-count variant TeamInfoOn can pick, so the
        /// caller does not need to know which one is live.
        /// </summary>
        public void TeamOff()
        {
            this.setSceneOffline("Generic Shell", "TeamOff");
            this.setSceneOffline("Generic Shell 2 Line", "TeamOff");
            this.setSceneOffline("Generic Shell 3 Line", "TeamOff");
            this.setSceneOffline("L3 Team Stat", "TeamOff");
            this.setSceneOffline("L3 Team QuickNote", "TeamOff");
            this.setSceneOffline("L3 Team 1 Line", "TeamOff");
            this.setSceneOffline("L3 Team 2 Line", "TeamOff");
            this.setSceneOffline("L3 Team 3 Line", "TeamOff");
            this.setSceneOffline("L3 Team QuickNote", "TeamOff");
        }

        /// <summary>
        /// Fills and shows the "Team Slab Stats" scene, with the layout chosen by strStyle. "NxM
        /// Stats" styles fill N category tags with M value tags each, and "N Info" styles only
        /// switch on the matching info rows.
        /// </summary>
        public void TeamSlabStatsOn(string strTitle, string strSubTitle, string strStyle, string strTeamXML, ArrayList alsStats, string strSponsor)
        {
            string sceneName = "Team Slab Stats";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "TeamSlabStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    else
                    {
                        // When the scene is already live, its director is rewound to position 0
                        // and the thread pauses 100 ms before new tags are written. The slab and
                        // full-screen methods do this, while the lower-third methods update a live
                        // scene in place.
                        xpScene.SceneDirector.Position = 0.0;
                        System.Threading.Thread.Sleep(100);
                    }
                    this.setTeamTags(xpScene, strTeamXML, 1);
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setTitle(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    this.setQualifier(xpScene, strTitle);
                    // After the style match, exactly one show flag is true, and isStats marks the
                    // six stats styles.
                    bool show3x1 = false;
                    bool show3x2 = false;
                    bool show4x1 = false;
                    bool show4x2 = false;
                    bool show5x1 = false;
                    bool show5x2 = false;
                    bool show3Info = false;
                    bool show4Info = false;
                    bool show5Info = false;
                    bool isStats = false;
                    // Style strings are matched exactly and case-sensitively. Any other value,
                    // including null, falls through to the "3 Info" layout.
                    if (strStyle == "3x1 Stats")
                    {
                        show3x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "3x2 Stats")
                    {
                        show3x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "4x1 Stats")
                    {
                        show4x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "4x2 Stats")
                    {
                        show4x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "5x1 Stats")
                    {
                        show5x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "5x2 Stats")
                    {
                        show5x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "3 Info")
                    {
                        show3Info = true;
                    }
                    else if (strStyle == "4 Info")
                    {
                        show4Info = true;
                    }
                    else if (strStyle == "5 Info")
                    {
                        show5Info = true;
                    }
                    else
                    {
                        show3Info = true;
                    }
                    // The single-value layouts (3x1, 4x1, 5x1) write one "^STAT n" tag per row.
                    // The two-value layouts write "^STAT n_1" and "^STAT n_2".
                    bool is1TagStatsSlabTeam = isStats && (show3x1 || show4x1 || show5x1);
                    xpScene.SetTagVisible("^SHOW 3x1 STATS", show3x1);
                    xpScene.SetTagVisible("^SHOW 3x2 STATS", show3x2);
                    xpScene.SetTagVisible("^SHOW 4x1 STATS", show4x1);
                    xpScene.SetTagVisible("^SHOW 4x2 STATS", show4x2);
                    xpScene.SetTagVisible("^SHOW 5x1 STATS", show5x1);
                    xpScene.SetTagVisible("^SHOW 5x2 STATS", show5x2);
                    // Info visibility is cumulative through the "+" tags. "5 Info" shows "^SHOW 3+
                    // INFO", "^SHOW 4+ INFO" and "^SHOW 5 INFO" while "^SHOW 3 INFO" and "^SHOW 4
                    // INFO" stay hidden. A stats style hides all five info tags.
                    xpScene.SetTagVisible("^SHOW 3 INFO", show3Info);
                    xpScene.SetTagVisible("^SHOW 3+ INFO", show3Info || show4Info || show5Info);
                    xpScene.SetTagVisible("^SHOW 4 INFO", show4Info);
                    xpScene.SetTagVisible("^SHOW 4+ INFO", show4Info || show5Info);
                    xpScene.SetTagVisible("^SHOW 5 INFO", show5Info);
                    // The stats dictionary is built only for stats styles. For info styles,
                    // alsStats is not read and only visibility changes.
                    if (isStats)
                    {
                        Dictionary<string, string> dictionary = arrayListToDictionary(alsStats);
                        // Title1 feeds both "^QTR" and "^QTR 1". Title2 is written only for the
                        // two-value layouts, which have a second column heading.
                        string strValue = this.getDctValue(dictionary, "Title1");
                        xpScene.SetTagText("^QTR", strValue);
                        xpScene.SetTagText("^QTR 1", strValue);
                        if (!is1TagStatsSlabTeam)
                        {
                            strValue = this.getDctValue(dictionary, "Title2");
                            xpScene.SetTagText("^QTR 2", strValue);
                        }
                        // Rows 1 to 3 are always filled for any stats style. Each row takes its
                        // category from StatsN and its values from StatsN_Value1 and, for
                        // two-value layouts, StatsN_Value2.
                        strValue = this.getDctValue(dictionary, "Stats1");
                        xpScene.SetTagText("^CAT 1", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 1", this.getDctValue(dictionary, "Stats1_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 1_1", this.getDctValue(dictionary, "Stats1_Value1"));
                            xpScene.SetTagText("^STAT 1_2", this.getDctValue(dictionary, "Stats1_Value2"));
                        }
                        strValue = this.getDctValue(dictionary, "Stats2");
                        xpScene.SetTagText("^CAT 2", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 2", this.getDctValue(dictionary, "Stats2_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 2_1", this.getDctValue(dictionary, "Stats2_Value1"));
                            xpScene.SetTagText("^STAT 2_2", this.getDctValue(dictionary, "Stats2_Value2"));
                        }
                        strValue = this.getDctValue(dictionary, "Stats3");
                        xpScene.SetTagText("^CAT 3", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 3", this.getDctValue(dictionary, "Stats3_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 3_1", this.getDctValue(dictionary, "Stats3_Value1"));
                            xpScene.SetTagText("^STAT 3_2", this.getDctValue(dictionary, "Stats3_Value2"));
                        }
                        // Row 4 is filled for the 4x and 5x styles, and row 5 only for 5x. For
                        // example, "4x2 Stats" writes "^QTR 2", "^CAT 1" to "^CAT 4" and "^STAT
                        // 1_1" to "^STAT 4_2", leaving the row 5 tags untouched.
                        if ((show4x1 || show4x2) || (show5x1 || show5x2))
                        {
                            strValue = this.getDctValue(dictionary, "Stats4");
                            xpScene.SetTagText("^CAT 4", strValue);
                            if (is1TagStatsSlabTeam)
                            {
                                xpScene.SetTagText("^STAT 4", this.getDctValue(dictionary, "Stats4_Value1"));
                            }
                            else
                            {
                                xpScene.SetTagText("^STAT 4_1", this.getDctValue(dictionary, "Stats4_Value1"));
                                xpScene.SetTagText("^STAT 4_2", this.getDctValue(dictionary, "Stats4_Value2"));
                            }
                        }
                        if (show5x1 || show5x2)
                        {
                            strValue = this.getDctValue(dictionary, "Stats5");
                            xpScene.SetTagText("^CAT 5", strValue);
                            if (is1TagStatsSlabTeam)
                            {
                                xpScene.SetTagText("^STAT 5", this.getDctValue(dictionary, "Stats5_Value1"));
                            }
                            else
                            {
                                xpScene.SetTagText("^STAT 5_1", this.getDctValue(dictionary, "Stats5_Value1"));
                                xpScene.SetTagText("^STAT 5_2", this.getDctValue(dictionary, "Stats5_Value2"));
                            }
                        }
                    }
                    // setSceneOnline is called whether or not the scene was already live, unlike
                    // the lower-third methods.
                    this.setSceneOnline(xpScene, "TeamSlabStatsOn");
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "TeamSlabStatsOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Shows a team slab with three to five info rows. A non-empty strSponsor selects "Team
        /// Slab Sponsor"; an empty or null one selects "Team Slab No Sponsor".
        /// </summary>
        public void TeamSlabInfoOn(string strTitle, string strSubTitle, string strStyle, string strTeamXML, ArrayList alsInfo, string strSponsor)
        {
            string sceneName = string.IsNullOrEmpty(strSponsor) ? "Team Slab No Sponsor" : "Team Slab Sponsor";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "TeamSlabInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    else
                    {
                        // Uses the same rewind to position 0 and 100 ms pause as TeamSlabStatsOn
                        // when the scene is already live.
                        xpScene.SceneDirector.Position = 0.0;
                        System.Threading.Thread.Sleep(100);
                    }
                    this.setTeamTags(xpScene, strTeamXML, 1);
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setTitle(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    this.setQualifier(xpScene, strTitle);
                    bool show3Info = false;
                    bool show4Info = false;
                    bool show5Info = false;
                    // Matches styles the same way as the stats slab but only knows info styles.
                    // Anything else, stats style names included, gives the three-row layout.
                    if (strStyle == "3 Info")
                    {
                        show3Info = true;
                    }
                    else if (strStyle == "4 Info")
                    {
                        show4Info = true;
                    }
                    else if (strStyle == "5 Info")
                    {
                        show5Info = true;
                    }
                    else
                    {
                        show3Info = true;
                    }
                    // Visibility uses the same cumulative "+" tags. For example, "4 Info" shows
                    // "^SHOW 3+ INFO", "^SHOW 4 INFO" and "^SHOW 4+ INFO" and hides the other two.
                    xpScene.SetTagVisible("^SHOW 3 INFO", show3Info);
                    xpScene.SetTagVisible("^SHOW 3+ INFO", show3Info || show4Info || show5Info);
                    xpScene.SetTagVisible("^SHOW 4 INFO", show4Info);
                    xpScene.SetTagVisible("^SHOW 4+ INFO", show4Info || show5Info);
                    xpScene.SetTagVisible("^SHOW 5 INFO", show5Info);
                    Dictionary<string, string> dictionary = arrayListToDictionary(alsInfo);
                    // All five "^INFO n TEAM" tags are written regardless of style, so rows hidden
                    // by the style still receive the Info4 and Info5 values.
                    for (int i = 1; i <= 5; i++)
                    {
                        string tagID = i.ToString();
                        xpScene.SetTagText("^INFO " + tagID + " TEAM", this.getDctValue(dictionary, "Info" + tagID));
                    }
                    // The scene is taken online unconditionally, as in the other slab methods.
                    this.setSceneOnline(xpScene, "TeamInfoOn");
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "TeamSlabInfoOn failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Takes down all three slab scenes, which covers the stats slab and both sponsor variants
        /// TeamSlabInfoOn can choose.
        /// </summary>
        public void TeamSlabOff()
        {
            this.setSceneOffline("Team Slab Stats", "TeamSlabOff");
            this.setSceneOffline("Team Slab No Sponsor", "TeamSlabOff");
            this.setSceneOffline("Team Slab Sponsor", "TeamSlabOff");
        }

        /// <summary>
        /// Drives the "Team Bio Stat Base" scene with the same style matching, rewind-and-pause
        /// step and stats tag layout as TeamSlabStatsOn.
        /// </summary>
        public void TeamFSStatsOn(string strTitle, string strSubtitle, string strStyle, string strTeamXML, ArrayList alsStats, string strSponsor)
        {
            string sceneName = "Team Bio Stat Base";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "TeamFSStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    else
                    {
                        xpScene.SceneDirector.Position = 0.0;
                        System.Threading.Thread.Sleep(100);
                    }
                    this.setTeamTags(xpScene, strTeamXML, 1);
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubtitle);
                    bool show3x1 = false;
                    bool show3x2 = false;
                    bool show4x1 = false;
                    bool show4x2 = false;
                    bool show5x1 = false;
                    bool show5x2 = false;
                    bool show3Info = false;
                    bool show4Info = false;
                    bool show5Info = false;
                    bool isStats = false;
                    // Same exact, case-sensitive style matching as TeamSlabStatsOn, with "3 Info"
                    // as the fallback for unknown or null styles.
                    if (strStyle == "3x1 Stats")
                    {
                        show3x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "3x2 Stats")
                    {
                        show3x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "4x1 Stats")
                    {
                        show4x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "4x2 Stats")
                    {
                        show4x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "5x1 Stats")
                    {
                        show5x1 = true;
                        isStats = true;
                    }
                    else if (strStyle == "5x2 Stats")
                    {
                        show5x2 = true;
                        isStats = true;
                    }
                    else if (strStyle == "3 Info")
                    {
                        show3Info = true;
                    }
                    else if (strStyle == "4 Info")
                    {
                        show4Info = true;
                    }
                    else if (strStyle == "5 Info")
                    {
                        show5Info = true;
                    }
                    else
                    {
                        show3Info = true;
                    }
                    bool is1TagStatsSlabTeam = isStats && (show3x1 || show4x1 || show5x1);
                    xpScene.SetTagVisible("^SHOW 3x1 STATS", show3x1);
                    xpScene.SetTagVisible("^SHOW 3x2 STATS", show3x2);
                    xpScene.SetTagVisible("^SHOW 4x1 STATS", show4x1);
                    xpScene.SetTagVisible("^SHOW 4x2 STATS", show4x2);
                    xpScene.SetTagVisible("^SHOW 5x1 STATS", show5x1);
                    xpScene.SetTagVisible("^SHOW 5x2 STATS", show5x2);
                    // Here only the exact-count info tags are toggled. This method does not touch
                    // the cumulative "+" tags.
                    xpScene.SetTagVisible("^SHOW 3 INFO", show3Info);
                    xpScene.SetTagVisible("^SHOW 4 INFO", show4Info);
                    xpScene.SetTagVisible("^SHOW 5 INFO", show5Info);
                    // Info styles again change only visibility; alsStats is converted and read
                    // only for stats styles.
                    if (isStats)
                    {
                        Dictionary<string, string> dictionary = arrayListToDictionary(alsStats);
                        string strValue = this.getDctValue(dictionary, "Title1");
                        xpScene.SetTagText("^QTR", strValue);
                        xpScene.SetTagText("^QTR 1", strValue);
                        if (!is1TagStatsSlabTeam)
                        {
                            strValue = this.getDctValue(dictionary, "Title2");
                            xpScene.SetTagText("^QTR 2", strValue);
                        }
                        strValue = this.getDctValue(dictionary, "Stats1");
                        xpScene.SetTagText("^CAT 1", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 1", this.getDctValue(dictionary, "Stats1_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 1_1", this.getDctValue(dictionary, "Stats1_Value1"));
                            xpScene.SetTagText("^STAT 1_2", this.getDctValue(dictionary, "Stats1_Value2"));
                        }
                        strValue = this.getDctValue(dictionary, "Stats2");
                        xpScene.SetTagText("^CAT 2", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 2", this.getDctValue(dictionary, "Stats2_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 2_1", this.getDctValue(dictionary, "Stats2_Value1"));
                            xpScene.SetTagText("^STAT 2_2", this.getDctValue(dictionary, "Stats2_Value2"));
                        }
                        strValue = this.getDctValue(dictionary, "Stats3");
                        xpScene.SetTagText("^CAT 3", strValue);
                        if (is1TagStatsSlabTeam)
                        {
                            xpScene.SetTagText("^STAT 3", this.getDctValue(dictionary, "Stats3_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 3_1", this.getDctValue(dictionary, "Stats3_Value1"));
                            xpScene.SetTagText("^STAT 3_2", this.getDctValue(dictionary, "Stats3_Value2"));
                        }
                        // For example, "5x1 Stats" sets is1TagStatsSlabTeam, skips "^QTR 2", and
                        // writes "^CAT 1" to "^CAT 5" with single "^STAT 1" to "^STAT 5" tags,
                        // each taken from StatsN_Value1.
                        if ((show4x1 || show4x2) || (show5x1 || show5x2))
                        {
                            strValue = this.getDctValue(dictionary, "Stats4");
                            xpScene.SetTagText("^CAT 4", strValue);
                            if (is1TagStatsSlabTeam)
                            {
                                xpScene.SetTagText("^STAT 4", this.getDctValue(dictionary, "Stats4_Value1"));
                            }
                            else
                            {
                                xpScene.SetTagText("^STAT 4_1", this.getDctValue(dictionary, "Stats4_Value1"));
                                xpScene.SetTagText("^STAT 4_2", this.getDctValue(dictionary, "Stats4_Value2"));
                            }
                        }
                        if (show5x1 || show5x2)
                        {
                            strValue = this.getDctValue(dictionary, "Stats5");
                            xpScene.SetTagText("^CAT 5", strValue);
                            if (is1TagStatsSlabTeam)
                            {
                                xpScene.SetTagText("^STAT 5", this.getDctValue(dictionary, "Stats5_Value1"));
                            }
                            else
                            {
                                xpScene.SetTagText("^STAT 5_1", this.getDctValue(dictionary, "Stats5_Value1"));
                                xpScene.SetTagText("^STAT 5_2", this.getDctValue(dictionary, "Stats5_Value2"));
                            }
                        }
                    }
                    // Taken online whether or not the scene was already live.
                    this.setSceneOnline(xpScene, "TeamFSStatsOn");
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "TeamFSStatsOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Takes down the single scene TeamFSStatsOn uses.
        /// </summary>
        public void TeamFSOff()
        {
            this.setSceneOffline("Team Bio Stat Base", "TeamFSOff");
        }

        /// <summary>
        /// Shows a player lower third with up to five category/value pairs. The stat layout tag
        /// that becomes visible is chosen from the last filled row.
        /// </summary>
        public void PlayerStatsOn(string strTitle, string strSubTitle, ArrayList alsPlayer, ArrayList alsStats, string strSponsor)
        {
            // A non-empty subtitle selects the "Foot" variant. strSubTitle.Length is read before
            // the try block, so a null subtitle throws to the caller instead of being logged.
            string sceneName = strSubTitle.Length > 0 ? "L3 Player Stat Foot" : "L3 Player Stat";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "PlayerStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    // Player tags come from alsPlayer through setPlayerTags. The subtitle goes
                    // straight to "^INFO" rather than through setSubTitle.
                    this.setSponsorLogo(xpScene, strSponsor);
                    Dictionary<string, string> dictionary = arrayListToDictionary(alsPlayer);
                    this.setPlayerTags(xpScene, dictionary, 1);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    xpScene.SetTagText("^INFO", strSubTitle);
                    // lastEntry tracks the highest row whose category or value is non-empty, not
                    // how many rows are filled, so gaps are allowed. For example, rows 1 and 3
                    // filled with row 2 empty gives lastEntry 3.
                    int lastEntry = 0;
                    Dictionary<string, string> dctStats = arrayListToDictionary(alsStats);
                    string strCat = this.getDctValue(dctStats, "Stats1");
                    string strStat = this.getDctValue(dctStats, "Stats1_Value1");
                    // Every row's tags are written even when empty, which replaces text left from
                    // a previous call.
                    xpScene.SetTagText("^CAT 1", strCat);
                    xpScene.SetTagText("^STAT 1", strStat);
                    if (!string.IsNullOrEmpty(strCat) || !string.IsNullOrEmpty(strStat))
                    {
                        lastEntry = 1;
                    }
                    strCat = this.getDctValue(dctStats, "Stats2");
                    strStat = this.getDctValue(dctStats, "Stats2_Value1");
                    xpScene.SetTagText("^CAT 2", strCat);
                    xpScene.SetTagText("^STAT 2", strStat);
                    if (!string.IsNullOrEmpty(strCat) || !string.IsNullOrEmpty(strStat))
                    {
                        lastEntry = 2;
                    }
                    strCat = this.getDctValue(dctStats, "Stats3");
                    strStat = this.getDctValue(dctStats, "Stats3_Value1");
                    xpScene.SetTagText("^CAT 3", strCat);
                    xpScene.SetTagText("^STAT 3", strStat);
                    if (!string.IsNullOrEmpty(strCat) || !string.IsNullOrEmpty(strStat))
                    {
                        lastEntry = 3;
                    }
                    strCat = this.getDctValue(dctStats, "Stats4");
                    strStat = this.getDctValue(dctStats, "Stats4_Value1");
                    xpScene.SetTagText("^CAT 4", strCat);
                    xpScene.SetTagText("^STAT 4", strStat);
                    if (!string.IsNullOrEmpty(strCat) || !string.IsNullOrEmpty(strStat))
                    {
                        lastEntry = 4;
                    }
                    strCat = this.getDctValue(dctStats, "Stats5");
                    strStat = this.getDctValue(dctStats, "Stats5_Value1");
                    xpScene.SetTagText("^CAT 5", strCat);
                    xpScene.SetTagText("^STAT 5", strStat);
                    if (!string.IsNullOrEmpty(strCat) || !string.IsNullOrEmpty(strStat))
                    {
                        lastEntry = 5;
                    }
                    // The layouts start at two rows, so zero or one filled row is shown with the
                    // two-row layout.
                    if (lastEntry < 2)
                    {
                        lastEntry = 2;
                    }
                    // Exactly one of "^SHOW 2 STATS" to "^SHOW 5 STATS" becomes visible. With
                    // lastEntry 4, only "^SHOW 4 STATS" is shown and the 2, 3 and 5 tags are
                    // hidden.
                    for (int i = 2; i < 6; i++)
                    {
                        xpScene.SetTagVisible("^SHOW " + i.ToString() + " STATS", lastEntry == i);
                    }
                    // A live scene keeps running with the new values; only an offline one is taken
                    // online.
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "PlayerStatsOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "PlayerStatsOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Shows a player lower third whose scene is sized by the info lines present in alsPlayer.
        /// The same dictionary then feeds setPlayerTags.
        /// </summary>
        public void PlayerInfoOn(string strTitle, string strSubTitle, ArrayList alsPlayer, string strSponsor)
        {
            string sceneName = string.Empty;
            // The dictionary is built before the try block, so an exception while converting
            // alsPlayer reaches the caller.
            Dictionary<string, string> dictionary = arrayListToDictionary(alsPlayer);
            // Scene names run one above the highest filled info key: Info3 gives "4 Line", Info2
            // gives "3 Line", and otherwise "2 Line" is used. For example, Info1 and Info2 filled
            // selects "L3 Player 3 Line".
            if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info3")))
            {
                sceneName = "L3 Player 4 Line";
            }
            else if (!string.IsNullOrEmpty(this.getDctValue(dictionary, "Info2")))
            {
                sceneName = "L3 Player 3 Line";
            }
            else
            {
                sceneName = "L3 Player 2 Line";
            }
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "PlayerInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    // Tags are refreshed in place when the scene is live; only an offline scene is
                    // taken online below.
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setPlayerTags(xpScene, dictionary, 1);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "PlayerInfoOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "PlayerInfoOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Shows a player bio lower third. The scene name is built in two steps, from the Hometown
        /// value and then the bMensBio flag.
        /// </summary>
        public void PlayerBioOn(bool bMensBio, string strTitle, string strSubTitle, ArrayList alsPlayer, string strSponsor)
        {
            string sceneName = "L3 Player Bio one line";
            // Built before the try block, like the Hometown lookup that follows, so failures in
            // either reach the caller.
            Dictionary<string, string> dictionary = arrayListToDictionary(alsPlayer);
            // A non-empty Hometown switches to the two-line scene.
            if (this.getDctValue(dictionary, "Hometown").Length > 0)
            {
                sceneName = "L3 Player Bio 2 lines";
            }
            // Women's bios append " Women" to either base name. For example, bMensBio false with a
            // hometown gives "L3 Player Bio 2 lines Women". PlayerOff lists all four resulting
            // names.
            if (!bMensBio)
            {
                sceneName = sceneName + " Women";
            }
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "PlayerBioOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    this.setSponsorLogo(xpScene, strSponsor);
                    this.setPlayerTags(xpScene, dictionary, 1);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "PlayerBioOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "PlayerBioOn [" + sceneName + "] failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Shows the fixed "L3 Coach" scene. The coach dictionary is passed to the same
        /// setPlayerTags helper the player methods use.
        /// </summary>
        public void CoachInfoOn(string strTitle, string strSubTitle, ArrayList alsCoach, string strSponsor)
        {
            RallaTixScene xpScene = this.m_xpEngine.GetScene("L3 Coach", "CoachInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    // Sponsor, player-style tags, title, qualifier and subtitle are set before the
                    // scene is taken online, as in the player methods.
                    this.setSponsorLogo(xpScene, strSponsor);
                    Dictionary<string, string> dictionary = arrayListToDictionary(alsCoach);
                    this.setPlayerTags(xpScene, dictionary, 1);
                    this.setTitle(xpScene, strTitle);
                    this.setQualifier(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "CoachInfoOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "CoachInfoOn failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Player counterpart of TeamQuickNoteOn: player tags come from alsPlayer, title and
        /// subtitle go through the helpers, and the note text is written straight to "^INFO".
        /// </summary>
        public void PlayerQuickNoteOn(string strTitle, string strSubTitle, ArrayList alsPlayer, string strQuickNote, string strSponsor)
        {
            string sceneName = "L3 PLAYER QUICKNOTE";
            RallaTixScene xpScene = this.m_xpEngine.GetScene(sceneName, "PlayerQuickNoteOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene != null)
            {
                try
                {
                    if (!xpScene.IsOnline)
                    {
                        if (!xpScene.UseLocalXpObjects)
                        {
                            xpScene.InitActiveObjectsList();
                            xpScene.InitActiveTrackAnimClips();
                        }
                        if (this.m_leagueOrNetworkChanged > xpScene.LastUpdated)
                        {
                            this.updateLeagueNetworkThemes(xpScene);
                            xpScene.LastUpdated = DateTime.Now;
                        }
                    }
                    this.setSponsorLogo(xpScene, strSponsor);
                    Dictionary<string, string> dictionary = arrayListToDictionary(alsPlayer);
                    this.setPlayerTags(xpScene, dictionary, 1);
                    this.setTitle(xpScene, strTitle);
                    this.setSubTitle(xpScene, strSubTitle);
                    this.setQualifier(xpScene, strTitle);
                    // The quick note bypasses the dictionary and fills the single "^INFO" tag.
                    xpScene.SetTagText("^INFO", strQuickNote);
                    if (!xpScene.IsOnline)
                    {
                        this.setSceneOnline(xpScene, "PlayerQuickNoteOn");
                    }
                }
                catch (Exception exception)
                {
                    ErrorLog.Log(ErrorLogType.XPressError, "PlayerQuickNoteOn failed. Reason: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Takes down a fixed list of player and coach scene names. The list includes each variant
        /// PlayerInfoOn, PlayerStatsOn and PlayerBioOn can choose, plus "L3 Coach", so the caller
        /// does not need to know which one is live.
        /// </summary>
        public void PlayerOff()
        {
            this.setSceneOffline("L3 Coach", "PlayerOff");
            this.setSceneOffline("L3 Player 1 Line", "PlayerOff");
            this.setSceneOffline("L3 Player 2 Line", "PlayerOff");
            this.setSceneOffline("L3 Player 3 Line", "PlayerOff");
            this.setSceneOffline("L3 Player 4 Line", "PlayerOff");
            this.setSceneOffline("L3 Player Stat", "PlayerOff");
            this.setSceneOffline("L3 Player Stat Foot", "PlayerOff");
            this.setSceneOffline("L3 Player Bio one line", "PlayerOff");
            this.setSceneOffline("L3 Player Bio 2 lines", "PlayerOff");
            this.setSceneOffline("L3 Player Bio one line Women", "PlayerOff");
            this.setSceneOffline("L3 Player Bio 2 lines Women", "PlayerOff");
            this.setSceneOffline("L3 Player QuickNote", "PlayerOff");
        }
    }
}
