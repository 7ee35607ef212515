/*
 * Drives player and team graphics boards on XPression scenes: single-player slab and full-screen
 * boards, multi-player comparison boards, team full-screen stat tables and free-form other boards.
 * Each On method fetches a named scene through m_xpEngine.GetScene and returns quietly on null. An
 * offline scene is initialised, and its themes are refreshed when m_leagueOrNetworkChanged is
 * newer than its LastUpdated; an online scene is rewound instead. The method then fills text tags
 * from ArrayList data turned into dictionaries, switches layout tags and calls setSceneOnline
 * last. Off methods take fixed lists of scene names offline, and OtherBoardOn and OtherBoardOff
 * share m_bOtherBoardOn and m_objOtherBoardScene.
 */
using BasketballRemote;
using MineRia;
using SolvaNex;
using System;
using System.Collections;
using System.Threading;
using XPression;


namespace BasketballServer
{
    /// <summary>
    /// The XPression Class derived from the IBasketballRemote interface which specifies the messages
    /// that this agent can communicate with. The Control Surface (in this case the LiveXControl or LiveXSmartControl)
    /// can send messages defined in the Interface
    /// </summary>
    public partial class XPr : MarshalByRefObject, IBasketballRemote
    {
        #region --- Slab ---

        /// <summary>
        /// Shows one player's stats or info slab. It picks the scene from the headshot, prepares
        /// it, sets sponsor, player, headshot and title tags, and turns on exactly one of nine
        /// layout tags chosen by strStyle. For stats styles only, it fills the quarter titles and
        /// three to five category rows from alsStats before taking the scene online. Any exception
        /// inside the try is logged and leaves the scene where it was, because setSceneOnline is
        /// the last step.
        /// </summary>
        public void PlayerSlabStatsOn(string strTitle, string strStyle,
            string strHeadshot, ArrayList alsPlayer, ArrayList alsStats, string strSponsor)
        {
            // A non-empty headshot selects the "Slab Player" scene; an empty one falls back to
            // "Slab Left Player Stats", which PlayerSlabInfoOn also uses. For example, "" gives
            // "Slab Left Player Stats".
            string strSceneName = strHeadshot.Length > 0 ? "Slab Player" : "Slab Left Player Stats";

            // The calling method's name is passed with the framebuffer and layer from Globals;
            // every board in this file uses the same Others framebuffer and layer.
            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerSlabStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);

            // With no scene there is nothing to fill, so the call ends here without touching tags
            // and without logging anything itself.
            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // The object list and then the track animation clips are initialised only
                        // for scenes that are offline and not set to use local objects; online
                        // scenes skip this and keep what they already have.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are reapplied only when a league or network change happened after
                    // this scene was last updated. Resetting LastUpdated afterwards means later
                    // calls skip the refresh until the next change moves m_leagueOrNetworkChanged
                    // past it again.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        // Runs before any tag is filled, so player, stat and title text is written
                        // onto the refreshed theme.
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // The sponsor logo is set on every call, whether the scene was just initialised or
                // rewound.
                setSponsorLogo(xpScene, strSponsor);

                // Converts the flat player list into a key/value lookup; every later player field,
                // such as TeamCode, is read from it through getDctValue.
                var dctPlayer = arrayListToDictionary(alsPlayer);

                // Set Player Names, and Headshot
                setPlayerTags(xpScene, dctPlayer, 1);
                // The team code comes from the same player data and is handed to the headshot
                // setter with the headshot name.
                string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                // Single-player boards pass headshot index 0 while the player tags above use 1;
                // the comparison boards pass 1 to n to both.
                setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, 0);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // The same title string feeds both the title and the qualifier tags.
                setQualifier(xpScene, strTitle);

                // Show Appropriate Tags (STATS or INFO)
                bool bIsStat = false;
                // Each flag stands for one layout tag in the scene; the "NxM" names are read as
                // rows by value columns in the code below.
                bool b3x1 = false;
                bool b3x2 = false;
                bool b4x1 = false;
                bool b4x2 = false;
                bool b5x1 = false;
                bool b5x2 = false;

                // Info flags select a layout that shows no stat table; alsStats is not read for
                // them.
                bool b3Info = false;
                bool b4Info = false;
                bool b5Info = false;

                // Exact, case-sensitive matches pick one flag. Anything else, including an empty
                // style, falls through to "3 Info", so exactly one of the nine flags ends up true.
                // For example, "4x2 Stats" sets b4x2 and bIsStat, and "4X2 Stats" gives b3Info.
                if (strStyle == "3x1 Stats")
                {
                    b3x1 = true;
                    bIsStat = true;
                }
                else if (strStyle == "3x2 Stats")
                {
                    b3x2 = true; bIsStat = true;
                }
                else if (strStyle == "4x1 Stats")
                {
                    b4x1 = true; bIsStat = true;
                }
                else if (strStyle == "4x2 Stats")
                {
                    b4x2 = true; bIsStat = true;
                }
                else if (strStyle == "5x1 Stats")
                {
                    b5x1 = true; bIsStat = true;
                }
                else if (strStyle == "5x2 Stats")
                {
                    b5x2 = true; bIsStat = true;
                }
                else if (strStyle == "3 Info")
                {
                    b3Info = true;
                }
                else if (strStyle == "4 Info")
                {
                    b4Info = true;
                }
                else if (strStyle == "5 Info")
                {
                    b5Info = true;
                }
                else
                {
                    b3Info = true;
                }

                // True for the x1 styles, which have one value column per row and use "^STAT n"
                // tags; the x2 styles use "^STAT n_1" and "^STAT n_2".
                bool bIs2CellTable = bIsStat && (b3x1 || b4x1 || b5x1);

                // All nine layout tags are written on every call, the chosen one true and the rest
                // false, so a layout left by an earlier call on the same scene is switched off.
                xpScene.SetTagVisible("^SHOW 3x1 STATS", b3x1);
                xpScene.SetTagVisible("^SHOW 3x2 STATS", b3x2);
                xpScene.SetTagVisible("^SHOW 4x1 STATS", b4x1);
                xpScene.SetTagVisible("^SHOW 4x2 STATS", b4x2);
                xpScene.SetTagVisible("^SHOW 5x1 STATS", b5x1);
                xpScene.SetTagVisible("^SHOW 5x2 STATS", b5x2);

                xpScene.SetTagVisible("^SHOW 3 INFO", b3Info);
                xpScene.SetTagVisible("^SHOW 4 INFO", b4Info);
                xpScene.SetTagVisible("^SHOW 5 INFO", b5Info);

                // Stat text is written only for stats styles; info styles leave all ^QTR, ^CAT and
                // ^STAT tags as they were.
                if (bIsStat)
                {
                    // The stats list is converted the same way as the player list; keys follow the
                    // pattern Title1, Title2, StatsN, StatsN_Value1 and StatsN_Value2.
                    var qStats = arrayListToDictionary(alsStats);

                    // Quarter Title
                    string strValue = getDctValue(qStats, "Title1");

                    // Title1 is written to both ^QTR and ^QTR 1, so either tag name in the scene
                    // shows the first column heading.
                    xpScene.SetTagText("^QTR", strValue);

                    // One Qtr Set Qtr Title 1 for 3x1, 4x1 and 5x1
                    xpScene.SetTagText("^QTR 1", strValue);

                    // Only two-column layouts have a second heading, filled from Title2.
                    if (!bIs2CellTable)
                    {
                        // Two Qtr Sets Also, Qtr Title 2
                        strValue = getDctValue(qStats, "Title2");
                        xpScene.SetTagText("^QTR 2", strValue);
                    }


                    // Row 1
                    strValue = getDctValue(qStats, "Stats1");
                    // Row N's label comes from key StatsN and goes to ^CAT N; rows 1 to 3 are
                    // filled for every stats style.
                    xpScene.SetTagText("^CAT 1", strValue);

                    // For an x1 style only the first value is used. For example, "3x1 Stats"
                    // writes Stats1_Value1 to ^STAT 1 and never reads Stats1_Value2.
                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 1", getDctValue(qStats, "Stats1_Value1"));
                    }
                    else
                    {
                        // Two-column rows write Value1 and Value2 to the _1 and _2 cells of the
                        // same row.
                        xpScene.SetTagText("^STAT 1_1", getDctValue(qStats, "Stats1_Value1"));
                        xpScene.SetTagText("^STAT 1_2", getDctValue(qStats, "Stats1_Value2"));
                    }

                    // Row 2
                    strValue = getDctValue(qStats, "Stats2");
                    xpScene.SetTagText("^CAT 2", strValue);

                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 2", getDctValue(qStats, "Stats2_Value1"));
                    }
                    else
                    {
                        xpScene.SetTagText("^STAT 2_1", getDctValue(qStats, "Stats2_Value1"));
                        xpScene.SetTagText("^STAT 2_2", getDctValue(qStats, "Stats2_Value2"));
                    }

                    // Row 3
                    strValue = getDctValue(qStats, "Stats3");
                    xpScene.SetTagText("^CAT 3", strValue);

                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 3", getDctValue(qStats, "Stats3_Value1"));
                    }
                    else
                    {
                        xpScene.SetTagText("^STAT 3_1", getDctValue(qStats, "Stats3_Value1"));
                        xpScene.SetTagText("^STAT 3_2", getDctValue(qStats, "Stats3_Value2"));
                    }

                    // For 4x1, 4x2, 5x1 and 5x2 add Row 4
                    if (b4x1 || b4x2 || b5x1 || b5x2)
                    {
                        // Row 4
                        strValue = getDctValue(qStats, "Stats4");
                        // Row 4 is filled only for the 4- and 5-row styles; on 3-row styles the
                        // ^CAT 4 and ^STAT 4 tags are not touched.
                        xpScene.SetTagText("^CAT 4", strValue);

                        if (bIs2CellTable)
                        {
                            xpScene.SetTagText("^STAT 4", getDctValue(qStats, "Stats4_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 4_1", getDctValue(qStats, "Stats4_Value1"));
                            xpScene.SetTagText("^STAT 4_2", getDctValue(qStats, "Stats4_Value2"));
                        }
                    }

                    // For 5x1 and 5x2 add Row 5
                    if (b5x1 || b5x2)
                    {
                        // Row 5
                        strValue = getDctValue(qStats, "Stats5");
                        // Row 5 is filled only for "5x1 Stats" and "5x2 Stats", so "5x2 Stats"
                        // writes ten value cells in all: two for each of rows 1 to 5.
                        xpScene.SetTagText("^CAT 5", strValue);

                        if (bIs2CellTable)
                        {
                            xpScene.SetTagText("^STAT 5", getDctValue(qStats, "Stats5_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 5_1", getDctValue(qStats, "Stats5_Value1"));
                            xpScene.SetTagText("^STAT 5_2", getDctValue(qStats, "Stats5_Value2"));
                        }
                    }
                }

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerSlabStatsOn");
            }
            catch (Exception ex)
            {
                // The message includes the chosen scene name, since this method can use either of
                // two scenes.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerSlabStatsOn [" + strSceneName + "] failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows a player bio slab: the same preparation and player, headshot and title steps as
        /// PlayerSlabStatsOn, then one of the three info layout tags. Unlike PlayerSlabInfoOn, it
        /// never touches the stats layout tags.
        /// </summary>
        public void PlayerSlabBioOn(bool bMensBio, string strTitle, string strStyle,
            string strHeadshot, ArrayList alsPlayer, string strSponsor)
        {
            // The men's scene name is the base; bMensBio false appends " Women", giving "Slab Bio
            // Women".
            string strSceneName = "Slab Bio";

            if (!bMensBio)
            {
                // PlayerSlabOff takes both the "Slab Bio" and "Slab Bio Women" names offline, so
                // either choice here is brought down.
                strSceneName += " Women";
            }

            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerSlabBioOn", Globals.FramebufferOthers, Globals.LayerOthers);

            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Same offline initialisation as the other boards: objects first, then
                        // animation clips.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Theme refresh follows the same LastUpdated rule as PlayerSlabStatsOn.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Sponsor first, then player tags and headshot from the converted player list.
                setSponsorLogo(xpScene, strSponsor);

                var dctPlayer = arrayListToDictionary(alsPlayer);

                // Set Player Names, and Headshot
                setPlayerTags(xpScene, dctPlayer, 1);
                string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                // The headshot name comes straight from the caller here; the scene choice does not
                // depend on it.
                setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, 0);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // Title and qualifier share one string, as on the other single-player boards.
                setQualifier(xpScene, strTitle);

                // Show Appropriate Tags (Info)
                bool b3Info = false;
                bool b4Info = false;
                bool b5Info = false;

                // Only the three info styles are recognised; any other value, including a stats
                // style name, shows the 3-info layout.
                if (strStyle == "3 Info")
                {
                    b3Info = true;
                }
                else if (strStyle == "4 Info")
                {
                    b4Info = true;
                }
                else if (strStyle == "5 Info")
                {
                    b5Info = true;
                }
                else
                {
                    b3Info = true;
                }

                // All three info tags are written, so a layout left by an earlier call is hidden.
                xpScene.SetTagVisible("^SHOW 3 INFO", b3Info);
                xpScene.SetTagVisible("^SHOW 4 INFO", b4Info);
                xpScene.SetTagVisible("^SHOW 5 INFO", b5Info);

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerSlabBioOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerSlabBioOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows info rows on the "Slab Left Player Stats" scene, the same scene PlayerSlabStatsOn
        /// uses when no headshot is given. That is why it hides all six stats layout tags before
        /// turning on one info tag.
        /// </summary>
        public void PlayerSlabInfoOn(string strTitle, string strStyle, string strHeadshot,
            ArrayList alsPlayer, string strSponsor)
        {
            // The scene name is fixed; strHeadshot is still passed on to the headshot setter, but
            // it does not change which scene is used here.
            string strSceneName = "Slab Left Player Stats";

            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerSlabInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);

            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Offline initialisation of objects and then animation clips, as in the
                        // other On methods.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Theme refresh only when the league or network change is newer than the
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Sponsor, player tags and headshot are set in the same order as on the stats
                // slab.
                setSponsorLogo(xpScene, strSponsor);

                var dctPlayer = arrayListToDictionary(alsPlayer);

                // Set Player Names, and Headshot
                setPlayerTags(xpScene, dctPlayer, 1);
                string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                // Index 0 is used for the single headshot on this board.
                setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, 0);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // The title string feeds both the title and the qualifier tags.
                setQualifier(xpScene, strTitle);

                // Show Appropriate Tags (STATS or INFO)
                bool b3Info = false;
                bool b4Info = false;
                bool b5Info = false;

                // Unknown or empty styles fall back to the 3-info layout, as in the other slab
                // methods.
                if (strStyle == "3 Info")
                {
                    b3Info = true;
                }
                else if (strStyle == "4 Info")
                {
                    b4Info = true;
                }
                else if (strStyle == "5 Info")
                {
                    b5Info = true;
                }
                else
                {
                    b3Info = true;
                }

                // Stats layouts that PlayerSlabStatsOn may have shown on this same scene are
                // switched off; the ^QTR, ^CAT and ^STAT text it wrote is left in the tags but
                // hidden.
                xpScene.SetTagVisible("^SHOW 3x1 STATS", false);
                xpScene.SetTagVisible("^SHOW 3x2 STATS", false);
                xpScene.SetTagVisible("^SHOW 4x1 STATS", false);
                xpScene.SetTagVisible("^SHOW 4x2 STATS", false);
                xpScene.SetTagVisible("^SHOW 5x1 STATS", false);
                xpScene.SetTagVisible("^SHOW 5x2 STATS", false);

                // Exactly one info tag ends up visible.
                xpScene.SetTagVisible("^SHOW 3 INFO", b3Info);
                xpScene.SetTagVisible("^SHOW 4 INFO", b4Info);
                xpScene.SetTagVisible("^SHOW 5 INFO", b5Info);

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerInfoOn");
            }
            catch (Exception ex)
            {
                // The scene name is fixed here, so the message names only the method.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerSlabInfoOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Takes offline all four scene names that the three slab On methods can choose, whichever
        /// one is showing.
        /// </summary>
        public void PlayerSlabOff()
        {
            setSceneOffline("Slab Player", "PlayerSlabOff");
            setSceneOffline("Slab Bio", "PlayerSlabOff");
            setSceneOffline("Slab Bio Women", "PlayerSlabOff");
            setSceneOffline("Slab Left Player Stats", "PlayerSlabOff");
        }

        #endregion --- Slab ---

        #region --- FS ---

        /// <summary>
        /// Full-screen version of PlayerSlabStatsOn. It uses the fixed "Player Bio Stat Base" scene
        /// whatever the headshot, also sets a separate subtitle, and uses the same style flags and
        /// the same row and column filling.
        /// </summary>
        public void PlayerFSStatsOn(string strTitle, string strSubtitle, string strStyle,
            string strHeadshot, ArrayList alsPlayer, ArrayList alsStats, string strSponsor)
        {
            // Unlike the slab version, an empty headshot does not change the scene.
            string strSceneName = "Player Bio Stat Base";

            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerFSStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);

            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Objects and animation clips are initialised only while the scene is
                        // offline and not using local objects.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are reapplied only when a league or network change is newer than this
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Sponsor, then player tags and the index 0 headshot, as on the slab boards.
                setSponsorLogo(xpScene, strSponsor);

                var dctPlayer = arrayListToDictionary(alsPlayer);

                // Set Player Names, and Headshot
                setPlayerTags(xpScene, dctPlayer, 1);
                string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                // The team code read from the player data goes with the headshot name.
                setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, 0);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // Title and qualifier share strTitle.
                setQualifier(xpScene, strTitle);
                // The subtitle is written separately, which the slab boards do not do.
                setSubTitle(xpScene, strSubtitle);

                // Show Appropriate Tags (STATS or INFO)
                bool bIsStat = false;
                bool b3x1 = false;
                bool b3x2 = false;
                bool b4x1 = false;
                bool b4x2 = false;
                bool b5x1 = false;
                bool b5x2 = false;

                bool b3Info = false;
                bool b4Info = false;
                bool b5Info = false;

                // Same mapping as the slab: exact, case-sensitive style names, and any unknown
                // value becomes "3 Info". For example, "5x1 Stats" sets b5x1 and bIsStat.
                if (strStyle == "3x1 Stats")
                {
                    b3x1 = true;
                    bIsStat = true;
                }
                else if (strStyle == "3x2 Stats")
                {
                    b3x2 = true;
                    bIsStat = true;
                }
                else if (strStyle == "4x1 Stats")
                {
                    b4x1 = true;
                    bIsStat = true;
                }
                else if (strStyle == "4x2 Stats")
                {
                    b4x2 = true;
                    bIsStat = true;
                }
                else if (strStyle == "5x1 Stats")
                {
                    b5x1 = true;
                    bIsStat = true;
                }
                else if (strStyle == "5x2 Stats")
                {
                    b5x2 = true;
                    bIsStat = true;
                }
                else if (strStyle == "3 Info")
                {
                    b3Info = true;
                }
                else if (strStyle == "4 Info")
                {
                    b4Info = true;
                }
                else if (strStyle == "5 Info")
                {
                    b5Info = true;
                }
                else
                {
                    b3Info = true;
                }

                // True only for the one-value-column x1 styles.
                bool bIs2CellTable = bIsStat && (b3x1 || b4x1 || b5x1);

                // All nine layout tags are rewritten each call, so only the chosen layout stays
                // visible.
                xpScene.SetTagVisible("^SHOW 3x1 STATS", b3x1);
                xpScene.SetTagVisible("^SHOW 3x2 STATS", b3x2);
                xpScene.SetTagVisible("^SHOW 4x1 STATS", b4x1);
                xpScene.SetTagVisible("^SHOW 4x2 STATS", b4x2);
                xpScene.SetTagVisible("^SHOW 5x1 STATS", b5x1);
                xpScene.SetTagVisible("^SHOW 5x2 STATS", b5x2);

                xpScene.SetTagVisible("^SHOW 3 INFO", b3Info);
                xpScene.SetTagVisible("^SHOW 4 INFO", b4Info);
                xpScene.SetTagVisible("^SHOW 5 INFO", b5Info);

                // Stat text is filled only for stats styles; info styles skip alsStats entirely.
                if (bIsStat)
                {
                    var qStats = arrayListToDictionary(alsStats);

                    // Quarter Title
                    string strValue = getDctValue(qStats, "Title1");

                    // Title1 goes to both ^QTR and ^QTR 1.
                    xpScene.SetTagText("^QTR", strValue);

                    // One Qtr Set Qtr Title 1 for 3x1, 4x1 and 5x1
                    xpScene.SetTagText("^QTR 1", strValue);

                    // A second column heading from Title2 is written only for the x2 styles.
                    if (!bIs2CellTable)
                    {
                        // Two Qtr Sets Also, Qtr Title 2
                        strValue = getDctValue(qStats, "Title2");
                        xpScene.SetTagText("^QTR 2", strValue);
                    }


                    // Row 1
                    strValue = getDctValue(qStats, "Stats1");
                    // Row label from key Stats1 to ^CAT 1; the value keys for this row are
                    // Stats1_Value1 and Stats1_Value2.
                    xpScene.SetTagText("^CAT 1", strValue);

                    // One-column layouts write only the first value to ^STAT 1.
                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 1", getDctValue(qStats, "Stats1_Value1"));
                    }
                    else
                    {
                        // Two-column layouts fill both cells of the row.
                        xpScene.SetTagText("^STAT 1_1", getDctValue(qStats, "Stats1_Value1"));
                        xpScene.SetTagText("^STAT 1_2", getDctValue(qStats, "Stats1_Value2"));
                    }

                    // Row 2
                    strValue = getDctValue(qStats, "Stats2");
                    // Rows 2 and 3 follow the same pattern for every stats style.
                    xpScene.SetTagText("^CAT 2", strValue);

                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 2", getDctValue(qStats, "Stats2_Value1"));
                    }
                    else
                    {
                        xpScene.SetTagText("^STAT 2_1", getDctValue(qStats, "Stats2_Value1"));
                        xpScene.SetTagText("^STAT 2_2", getDctValue(qStats, "Stats2_Value2"));
                    }

                    // Row 3
                    strValue = getDctValue(qStats, "Stats3");
                    xpScene.SetTagText("^CAT 3", strValue);

                    if (bIs2CellTable)
                    {
                        xpScene.SetTagText("^STAT 3", getDctValue(qStats, "Stats3_Value1"));
                    }
                    else
                    {
                        xpScene.SetTagText("^STAT 3_1", getDctValue(qStats, "Stats3_Value1"));
                        xpScene.SetTagText("^STAT 3_2", getDctValue(qStats, "Stats3_Value2"));
                    }

                    // For 4x1, 4x2, 5x1 and 5x2 add Row 4
                    if (b4x1 || b4x2 || b5x1 || b5x2)
                    {
                        // Row 4
                        strValue = getDctValue(qStats, "Stats4");
                        // Row 4 only for the 4- and 5-row styles.
                        xpScene.SetTagText("^CAT 4", strValue);

                        if (bIs2CellTable)
                        {
                            xpScene.SetTagText("^STAT 4", getDctValue(qStats, "Stats4_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 4_1", getDctValue(qStats, "Stats4_Value1"));
                            xpScene.SetTagText("^STAT 4_2", getDctValue(qStats, "Stats4_Value2"));
                        }
                    }

                    // For 5x1 and 5x2 add Row 5
                    if (b5x1 || b5x2)
                    {
                        // Row 5
                        strValue = getDctValue(qStats, "Stats5");
                        // Row 5 only for the 5-row styles.
                        xpScene.SetTagText("^CAT 5", strValue);

                        if (bIs2CellTable)
                        {
                            xpScene.SetTagText("^STAT 5", getDctValue(qStats, "Stats5_Value1"));
                        }
                        else
                        {
                            xpScene.SetTagText("^STAT 5_1", getDctValue(qStats, "Stats5_Value1"));
                            xpScene.SetTagText("^STAT 5_2", getDctValue(qStats, "Stats5_Value2"));
                        }
                    }
                }

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerFSStatsOn");
            }
            catch (Exception ex)
            {
                // The failure is logged with the scene name; the scene is not taken online.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerFSStatsOn [" + strSceneName + "] failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Full-screen bio board: picks the men's or women's note scene, sets player, headshot and
        /// title tags, then shows one of three info layouts.
        /// </summary>
        public void PlayerFSBioOn(bool bMensBio, string strTitle, string strStyle,
            string strHeadshot, ArrayList alsPlayer, string strSponsor)
        {
            // bMensBio false appends " Women", giving "Player Bio Note Base Women".
            string strSceneName = "Player Bio Note Base";
            if (!bMensBio)
            {
                strSceneName += " Women";
            }

            // Fetched on the same Others framebuffer and layer as the other boards.
            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerFSBioOn", Globals.FramebufferOthers, Globals.LayerOthers);

            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Initialisation runs only for offline scenes that are not using local
                        // objects.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are refreshed only when a league or network change is newer than the
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Sponsor, player tags and headshot follow the same steps as the other
                // single-player boards.
                setSponsorLogo(xpScene, strSponsor);

                var dctPlayer = arrayListToDictionary(alsPlayer);

                // Set Player Names, and Headshot
                setPlayerTags(xpScene, dctPlayer, 1);
                string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                // Index 0 headshot, as on the other single-player boards.
                setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, 0);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // No subtitle is set here, unlike PlayerFSStatsOn.
                setQualifier(xpScene, strTitle);

                // Show Appropriate Tags (Info)
                bool b3Info = false;
                bool b4Info = false;
                bool b5Info = false;

                // Any style other than "4 Info" or "5 Info" shows the 3-info layout.
                if (strStyle == "3 Info")
                {
                    b3Info = true;
                }
                else if (strStyle == "4 Info")
                {
                    b4Info = true;
                }
                else if (strStyle == "5 Info")
                {
                    b5Info = true;
                }
                else
                {
                    b3Info = true;
                }

                // All three info tags are written, so exactly one is visible.
                xpScene.SetTagVisible("^SHOW 3 INFO", b3Info);
                xpScene.SetTagVisible("^SHOW 4 INFO", b4Info);
                xpScene.SetTagVisible("^SHOW 5 INFO", b5Info);

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerFSBioOn");
            }
            catch (Exception ex)
            {
                // Logged without a scene name, even though two scene names are possible here.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerFSBioOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Takes offline the stat scene and both bio note scenes, covering every scene name the two
        /// full-screen On methods can choose.
        /// </summary>
        public void PlayerFSOff()
        {
            setSceneOffline("Player Bio Stat Base", "PlayerFSOff");
            setSceneOffline("Player Bio Note Base", "PlayerFSOff");
            setSceneOffline("Player Bio Note Base Women", "PlayerFSOff");
        }

        #endregion --- FS ---

        #region --- Player COMP ---

        /// <summary>
        /// Comparison board for several players. The scene is chosen by player count; each player
        /// gets name tags and a headshot numbered from 1, and one stats layout tag is turned on.
        /// Then a grid of category rows and one value per player is filled.
        /// </summary>
        public void PlayerCompStatsOn(string strTitle, string strSubtitle, int nPlayerCount, int nStatsCount,
                ArrayList alsHeadshots, ArrayList alsPlayers, ArrayList alsStats, string strSponsor)
        {
            // Scene name from the player count: for example, 3 gives "Player COMP 3H".
            // PlayerCompOff covers the counts 2 to 5.
            string strSceneName = "Player COMP " + nPlayerCount.ToString() + "H";

            // Fetched on the same framebuffer and layer as the single-player boards.
            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerCompStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);

            // Without a scene the method ends before reading any of the lists.
            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Offline initialisation, as in the other On methods.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are refreshed only when a league or network change is newer than the
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }


                // The sponsor and title tags are set once for the whole board, before the
                // per-player loop.
                setSponsorLogo(xpScene, strSponsor);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // The title string feeds both the title and the qualifier tags.
                setQualifier(xpScene, strTitle);
                // The subtitle is set separately from the title.
                setSubTitle(xpScene, strSubtitle);

                // Players
                for (int n = 0; n < nPlayerCount; n++)
                {
                    // alsPlayers and alsHeadshots must each hold at least nPlayerCount entries. A
                    // shorter list makes the indexer throw; the exception is caught below and
                    // logged, and the scene is not taken online.
                    var alsPlayer = alsPlayers[n] as ArrayList;

                    // Tags and headshot slots are numbered from 1: player index 0 fills the slot-1
                    // player tags and headshot.
                    int nNum = n + 1;

                    // Each player's own list is converted separately, so TeamCode is read per
                    // player.
                    var dctPlayer = arrayListToDictionary(alsPlayer);

                    // Set Player Names
                    setPlayerTags(xpScene, dctPlayer, nNum);

                    // Set Headshot
                    string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                    // A null or non-string headshot entry becomes an empty string before it is
                    // passed on.
                    string strHeadshot = alsHeadshots[n] as string;
                    if (strHeadshot == null) strHeadshot = string.Empty;
                    // The headshot slot number matches the player tag number for this player.
                    setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, nNum);
                }

                // Show Appropriate Tags
                xpScene.SetTagVisible("^SHOW 3 INFO", false);
                // The info layouts share this scene with PlayerCompInfoOn and are hidden here.
                xpScene.SetTagVisible("^SHOW 4 INFO", false);
                xpScene.SetTagVisible("^SHOW 5 INFO", false);

                // The layout tag name combines the stats count and the player count. For example,
                // nStatsCount 4 with nPlayerCount 3 turns on "^SHOW 4x3 STATS" and turns off the
                // 3x3 and 5x3 tags. A stats count outside 3 to 5 leaves all three off, while the
                // loop below still writes rows.
                xpScene.SetTagVisible("^SHOW 3x" +
                    nPlayerCount.ToString() + " STATS", (nStatsCount == 3));
                xpScene.SetTagVisible("^SHOW 4x" +
                    nPlayerCount.ToString() + " STATS", (nStatsCount == 4));
                xpScene.SetTagVisible("^SHOW 5x" +
                    nPlayerCount.ToString() + " STATS", (nStatsCount == 5));

                // Stats Values
                var dctStat = arrayListToDictionary(alsStats);

                // Row n's label comes from key "Stats n" and goes to ^CAT n; the inner loop then
                // writes one value per player.
                for (int n = 1; n <= nStatsCount; n++)
                {
                    // The same number string is used to build both the dictionary keys and the tag
                    // names for this row.
                    string strNum = n.ToString();
                    string strValue = getDctValue(dctStat, "Stats" + strNum);
                    xpScene.SetTagText("^CAT " + strNum, strValue);

                    // Keys and tags pair up by row and player: for row 2 and player 3, key
                    // "Stats2_Value3" goes to tag "^STAT 2 PLAYER 3".
                    string strKeyPrefix = "Stats" + strNum + "_Value";
                    string strTagsPrefix = "^STAT " + strNum + " PLAYER ";

                    // Player numbers here run from 1 to nPlayerCount, matching the slots filled in
                    // the player loop above.
                    for (int i = 1; i <= nPlayerCount; i++)
                    {
                        string strPlayerNum = i.ToString();
                        string strTagValue = getDctValue(dctStat, strKeyPrefix + strPlayerNum);
                        xpScene.SetTagText(strTagsPrefix + strPlayerNum, strTagValue);
                    }
                }

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerCompStatsOn");
            }
            catch (Exception ex)
            {
                // The message includes the scene name, which depends on the player count.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerCompStatsOn [" + strSceneName + "] failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Info variant of the comparison board on the same "Player COMP nH" scene. Players and
        /// headshots are filled as in PlayerCompStatsOn; the stats layouts for this player count
        /// are hidden, and info lines come from alsInfo instead of a dictionary.
        /// </summary>
        public void PlayerCompInfoOn(string strTitle, string strSubtitle, int nPlayerCount, int nInfoCount,
                ArrayList alsHeadshots, ArrayList alsPlayers, ArrayList alsInfo, string strSponsor)
        {
            // Same scene name rule as PlayerCompStatsOn, so the two methods redraw one scene.
            string strSceneName = "Player COMP " + nPlayerCount.ToString() + "H";

            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "PlayerCompInfoOn", Globals.FramebufferOthers, Globals.LayerOthers);

            // Without a scene nothing is read or logged here.
            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Offline initialisation, as in the other On methods.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are refreshed only when a league or network change is newer than the
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Sponsor, title, qualifier and subtitle are set before the player loop, as on the
                // stats comparison.
                setSponsorLogo(xpScene, strSponsor);

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // The title string feeds both the title and the qualifier tags.
                setQualifier(xpScene, strTitle);
                // The subtitle is set separately from the title.
                setSubTitle(xpScene, strSubtitle);

                // Players
                for (int n = 0; n < nPlayerCount; n++)
                {
                    // As in PlayerCompStatsOn, each list must hold at least nPlayerCount entries,
                    // or the caught exception skips taking the scene online.
                    var alsPlayer = alsPlayers[n] as ArrayList;

                    // Player slots and headshot slots are numbered from 1.
                    int nNum = n + 1;

                    // Each player's list is converted to its own lookup.
                    var dctPlayer = arrayListToDictionary(alsPlayer);

                    // Set Player Names
                    setPlayerTags(xpScene, dctPlayer, nNum);

                    // Set Headshot
                    string strTeamCode = getDctValue(dctPlayer, "TeamCode");
                    // A missing or non-string headshot entry is passed on as an empty string.
                    string strHeadshot = alsHeadshots[n] as string;
                    if (strHeadshot == null) strHeadshot = string.Empty;
                    // The headshot slot number matches the player tag number.
                    setPlayerHeadshot(xpScene, strTeamCode, strHeadshot, nNum);
                }

                // Show Appropriate Tags
                xpScene.SetTagVisible("^SHOW 3 INFO", (nInfoCount == 3));
                // Only an info count of 3, 4 or 5 turns on a layout; any other count leaves all
                // three off.
                xpScene.SetTagVisible("^SHOW 4 INFO", (nInfoCount == 4));
                xpScene.SetTagVisible("^SHOW 5 INFO", (nInfoCount == 5));

                // Only the stats tags for the current player count are hidden; that matches the
                // tag names PlayerCompStatsOn turns on for this scene.
                xpScene.SetTagVisible("^SHOW 3x" + nPlayerCount.ToString() + " STATS", false);
                xpScene.SetTagVisible("^SHOW 4x" + nPlayerCount.ToString() + " STATS", false);
                xpScene.SetTagVisible("^SHOW 5x" + nPlayerCount.ToString() + " STATS", false);

                // Info Values
                for (int n = 0; n < nInfoCount; n++)
                {
                    // Info tags are numbered from 1 while alsInfo is indexed from 0.
                    string strNum = (n + 1).ToString();

                    // Defaults to empty, so when alsInfo has fewer items than nInfoCount, the
                    // extra tags are cleared rather than left holding old text.
                    string strValue = string.Empty;
                    // For example, with nInfoCount 4 and three items in alsInfo, ^INFO 4 is set to
                    // an empty string.
                    if (alsInfo.Count > n)
                    {
                        // A non-string item is also written as an empty string.
                        strValue = alsInfo[n] as string;
                        if (strValue == null) strValue = string.Empty;
                    }

                    // Info
                    if (n == 0)
                        xpScene.SetTagText("^INFO", strValue);

                    // The first item goes to both ^INFO and ^INFO 1; later items go only to their
                    // numbered tag.
                    xpScene.SetTagText("^INFO " + strNum, strValue);
                }

                // Finally Take it Online
                setSceneOnline(xpScene, "PlayerCompInfoOn");
            }
            catch (Exception ex)
            {
                // The message includes the scene name, which depends on the player count.
                ErrorLog.Log(ErrorLogType.Failure,
                    "PlayerCompInfoOn [" + strSceneName + "] failed. Reason: " + ex.Message);
            }
        }
        /// <summary>
        /// Takes offline the comparison scenes for two to five players, used by both comparison On
        /// methods.
        /// </summary>
        public void PlayerCompOff()
        {
            setSceneOffline("Player COMP 2H", "PlayerCompOff");
            setSceneOffline("Player COMP 3H", "PlayerCompOff");
            setSceneOffline("Player COMP 4H", "PlayerCompOff");
            setSceneOffline("Player COMP 5H", "PlayerCompOff");
        }

        #endregion --- Player COMP ---

        #region --- Team FS ---

        /// <summary>
        /// Team full-screen table: nNameCount named rows, each with nStatsCount values under column
        /// titles. It also sets sponsor, team logos and team names from two team XML strings, then
        /// takes the scene online.
        /// </summary>
        public void FSStatsOn(string strTitle, string strSubtitle, int nNameCount, int nStatsCount,
                string strVTeamXML, string strHTeamXML, ArrayList alsStats, string strSponsor)
        {
            // Scene name from the row count: for example, 7 gives "FS 7x2-4 BASE". FSStatsOff
            // covers 5 to 10.
            string strSceneName = "FS " + nNameCount.ToString() + "x2-4" + " BASE";

            // Fetched on the same Others framebuffer and layer as the player boards.
            RallaTixScene xpScene = m_xpEngine.GetScene(strSceneName,
                "FSStatsOn", Globals.FramebufferOthers, Globals.LayerOthers);

            // Without a scene nothing is parsed or logged here.
            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Once Online, the Scene will not be refreshed from Xpression for any changes
                if (xpScene.IsOnline == false)
                {
                    // Init Objects, AnimClips for local objects
                    if (xpScene.UseLocalXpObjects == false)
                    {
                        // Offline initialisation, as in the other On methods.
                        xpScene.InitActiveObjectsList();
                        xpScene.InitActiveTrackAnimClips();
                    }

                    // Themes are refreshed only when a league or network change is newer than the
                    // scene's LastUpdated.
                    if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(xpScene);

                        // Reset Last Updated Time to Now
                        xpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // Just Play From Beginning
                    xpScene.SceneDirector.Position = 0;

                    // Sleep for a wee bit of time
                    Thread.Sleep(100);
                }

                // Set Title and Qualifier
                // We can use Title (same as Qual for the before the game stats) without splitting the Title & Subtitle
                setTitle(xpScene, strTitle);
                // The title string feeds both the title and the qualifier tags, and the subtitle
                // is set separately below.
                setQualifier(xpScene, strTitle);
                // The subtitle is written before any table text.
                setSubTitle(xpScene, strSubtitle);

                // Show Appropriate Tags (STATS or INFO)
                string prefixShow = "^SHOW " + nNameCount.ToString() + "x";

                // The layout tag combines the row count and the column count, for example "^SHOW
                // 7x3 STATS" for 7 names and 3 stats. Only counts 2 to 4 turn one on.
                xpScene.SetTagVisible(prefixShow + "2 STATS", (nStatsCount == 2));
                xpScene.SetTagVisible(prefixShow + "3 STATS", (nStatsCount == 3));
                xpScene.SetTagVisible(prefixShow + "4 STATS", (nStatsCount == 4));

                // Stats
                var dctStat = arrayListToDictionary(alsStats);

                // Stat Group Titles (^CAT #)
                for (int n = 1; n <= nStatsCount; n++)
                {
                    // Here ^CAT n holds the column headings, read from keys Title1 to TitleN; on
                    // the player boards ^CAT holds row labels instead.
                    string strNum = n.ToString();
                    // The heading key uses the column number.
                    string strValue = getDctValue(dctStat, "Title" + strNum);
                    // One heading is written for each stats column.
                    xpScene.SetTagText("^CAT " + strNum, strValue);
                }

                // Each row n takes its name from "Name n" and its cells from "Stats n_Value j".
                // For example, row 2, column 3 reads "Stats2_Value3" into "^STAT 2_3".
                for (int n = 1; n <= nNameCount; n++)
                {
                    // The row number string builds the name key, the stats key prefix and the tag
                    // names.
                    string strNum = n.ToString();

                    // Name
                    string strValue = getDctValue(dctStat, "Name" + strNum);
                    // Row names go to ^NAME n, one per named row.
                    xpScene.SetTagText("^NAME " + strNum, strValue);

                    // Unlike the player boards, "Stats n" here names a row's value prefix, not a
                    // category label.
                    string strKeyPrefix = "Stats" + strNum;

                    for (int j = 1; j <= nStatsCount; j++)
                    {
                        // The column number is appended to both the key and the tag.
                        string strStatNum = j.ToString();
                        // The value key joins the row prefix, "_Value" and the column number.
                        string strTagValue = getDctValue(dctStat, strKeyPrefix + "_Value" + strStatNum);
                        // Each cell tag joins the row and column numbers with an underscore.
                        xpScene.SetTagText("^STAT " + strNum + "_" + strStatNum, strTagValue);
                    }

                }

                // Sponsor Logo
                setSponsorLogo(xpScene, strSponsor);

                // Teams Logo
                TeamTransInfo vTeam = new TeamTransInfo();
                // Both teams start as default TeamTransInfo objects, so an empty or null XML
                // string still gives a team object to read Code from.
                TeamTransInfo hTeam = new TeamTransInfo();
                // The visiting team is parsed only when its XML string is present.
                if (!string.IsNullOrEmpty(strVTeamXML))
                {
                    // A parse failure throws into the catch below, and the scene is not taken
                    // online.
                    vTeam = TeamTransInfo.ObjectFromXMLString(strVTeamXML);
                }
                // The home team is parsed the same way.
                if (!string.IsNullOrEmpty(strHTeamXML))
                {
                    // The home team object replaces its default only when the XML string is
                    // present.
                    hTeam = TeamTransInfo.ObjectFromXMLString(strHTeamXML);
                }
                // Logos take only each team's Code, while the names setter receives the whole
                // objects.
                setTeamLogos(xpScene, vTeam.Code, hTeam.Code);
                // Team names are set after the logos, just before taking the scene online.
                setTeamNames(xpScene, vTeam, hTeam);

                // Finally Take it Online
                setSceneOnline(xpScene, "FSStatsOn");
            }
            catch (Exception ex)
            {
                // The message includes the scene name, which depends on the row count.
                ErrorLog.Log(ErrorLogType.Failure,
                    "FSStatsOn [" + strSceneName + "] failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Takes offline the team full-screen scenes for row counts 5 through 10.
        /// </summary>
        public void FSStatsOff()
        {
            setSceneOffline("FS 5x2-4" + " BASE", "FSStatsOff");
            setSceneOffline("FS 6x2-4" + " BASE", "FSStatsOff");
            setSceneOffline("FS 7x2-4" + " BASE", "FSStatsOff");
            setSceneOffline("FS 8x2-4" + " BASE", "FSStatsOff");
            setSceneOffline("FS 9x2-4" + " BASE", "FSStatsOff");
            setSceneOffline("FS 10x2-4" + " BASE", "FSStatsOff");
        }

        #endregion --- Team FS ---

        #region --- Other ---

        /// <summary>
        /// Get the list of Other boards. All other Boards in the Xpression Scene
        /// Direcotry that are not listed in the Main scene Collection will
        /// be returned as Other Boards
        /// </summary>
        /// <returns></returns>
        public ArrayList GetOtherBoards()
        {
            // Stays null unless the active project is switched below; the restore step at the end
            // runs only when it holds the previous project.
            xpProject objOriginalProject = null;

            try
            {
                // The project is switched only when m_bAddProject is set and the project is not
                // already active; otherwise the scenes are listed from whichever project is
                // active.
                if (m_bAddProject 
                    && !IsProjectActive) // If the Project is Active Already, skip the Switch
                {
                    // Remove if the Project Instance is not obtained yet
                    if (m_xpProject == null)
                    {
                        // Without a project instance the switch cannot happen, so the method logs
                        // and returns null before anything has been changed.
                        ErrorLog.Log(ErrorLogType.Failure,
                            "Unable to get list of Other boards. Reason: Project instance not acquired");
                        // Returns before objOriginalProject is set, so there is nothing to
                        // restore.
                        return null;
                    }

                    // Save Original Project
                    objOriginalProject = m_xpEngine.Engine.ActiveProject;

                    // Set Other Board Project Active
                    m_xpEngine.Engine.SetActiveProject(m_xpProject);
                }
            }
            catch (Exception ex)
            {
                // An exception while reading or switching projects is logged and gives a null
                // result.
                ErrorLog.Log(ErrorLogType.Failure,
                    "Unable to get list of Other boards. Reason: " + ex.Message);
                // The main scene list is not loaded on this path.
                return null;
            }

            // m_lstMainScenes is passed here before it is compared against the engine's scene
            // names below.
            Utils.LoadMainScenes(m_lstMainScenes);

            // Stays null only if the allocation on the next step is never reached.
            ArrayList lstOtherBoards = null;

            try
            {
                // The list is created before the loop, so an exception partway through still
                // returns the names collected so far.
                lstOtherBoards = new ArrayList();

                // Walks every scene name the engine reports, by index from 0 to SceneCount - 1.
                for (int i = 0; i < m_xpEngine.Engine.SceneCount; i++)
                {
                    // Each engine scene name is checked against the whole main scene list.
                    string strSceneName = m_xpEngine.Engine.GetSceneName(i);

                    // Set when the name matches any main scene entry.
                    bool bFoundMain = false;
                    // A linear scan, stopped at the first match.
                    for (int j = 0; j < m_lstMainScenes.Count; j++)
                    {
                        // The comparison ignores case, so "SCOREBUG" and "Scorebug" count as the
                        // same scene.
                        if (String.Compare(m_lstMainScenes[j], strSceneName, true) == 0)
                        {
                            // A match means the scene is a main scene and is not listed as an
                            // other board.
                            bFoundMain = true;
                            break;
                        }
                    }

                    // Only names that match no main scene are returned.
                    if (!bFoundMain)
                    {
                        // Names are added in engine order, and duplicate names from the engine are
                        // added again.
                        lstOtherBoards.Add(strSceneName);
                        // With m_bAddProject set, each other board is also fetched through the
                        // one-argument GetScene while this project is active; the result is not
                        // kept here.
                        if (m_bAddProject)
                        {
                            m_xpEngine.GetScene(strSceneName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure during the scan is logged and the partial list is still returned.
                ErrorLog.Log(ErrorLogType.Failure,
                    "Unable to get list of Other boards. Reason: " + ex.Message);
            }

            // Project Cleanup
            if (objOriginalProject != null)
            {
                // The original project is restored only when this call switched it, and even after
                // a scan failure.
                try
                {
                    // Reset to original active project
                    m_xpEngine.Engine.SetActiveProject(objOriginalProject);
                }
                catch (Exception ex)
                {
                    // A failed restore is logged as a warning and the list is still returned.
                    ErrorLog.Log(ErrorLogType.Warning,
                        "Get Other Boards: Unable to reset the active project back. Reason: " + ex.Message);
                }
            }

            // Null only from the early returns above; otherwise a list that may be empty or
            // partial.
            return lstOtherBoards;
        }

        /// <summary>
        /// Shows an other board by name with no tag filling. An offline scene is rewound and taken
        /// online, then played in every case, and the scene is remembered for OtherBoardOff.
        /// </summary>
        public void OtherBoardOn(string strName)
        {
            // The name comes straight from the caller, typically one returned by GetOtherBoards,
            // and uses the same Others framebuffer and layer.
            RallaTixScene xpScene = m_xpEngine.GetScene(
                strName, "OtherBoardOn", Globals.FramebufferOthers, Globals.LayerOthers);

            // An unknown name ends the call without changing the remembered board.
            if (xpScene == null)
            {
                return;
            }

            try
            {
                // Only an offline scene is rewound to the start and taken online; an online one
                // keeps its position.
                if (xpScene.IsOnline == false)
                {
                    // The rewind happens before SetOnline, so the scene starts from its beginning.
                    xpScene.SceneDirector.Position = 0;
                    // This calls SetOnline on the scene directly, not setSceneOnline.
                    xpScene.SetOnline();
                }
                // Play runs for both offline and already-online scenes, with the same arguments
                // each time.
                xpScene.SceneDirector.Play(false, -1);

                // These two fields are set only after SetOnline and Play succeed. They hold just
                // one scene, so a second OtherBoardOn replaces the scene that OtherBoardOff will
                // bring down.
                m_bOtherBoardOn = true;
                // The remembered scene is what OtherBoardOff takes offline.
                m_objOtherBoardScene = xpScene;
            }
            catch (Exception ex)
            {
                // On failure the remembered board from any earlier call is left as it was.
                ErrorLog.Log(ErrorLogType.Failure,
                    "OtherBoardOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Brings down the board remembered by OtherBoardOn with the m_xpTransFade transition, then
        /// forgets it.
        /// </summary>
        public void OtherBoardOff()
        {
            // Nothing is taken offline unless a board was recorded as on; a second call in a row
            // does nothing.
            if (m_bOtherBoardOn && m_objOtherBoardScene != null)
            {
                // Bring Down
                m_objOtherBoardScene.SetOffline(m_xpTransFade);
            }

            // Both fields are cleared even when no board was on, so the next OtherBoardOn starts
            // from a clean state.
            m_bOtherBoardOn = false;
            // Clearing the scene reference means a later OtherBoardOff cannot bring this scene
            // down again.
            m_objOtherBoardScene = null;
        }

        #endregion --- Other ---
    }
}
