using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

using BasketballRemote;
using SolvaNex;
using MineRia;

using XPression;

namespace BasketballServer
{
	public partial class XPr : MarshalByRefObject, IBasketballRemote
	{
		#region Misc

		#region --Game Summary--

		/// <summary>
		/// Maintains a list of 'Scene Numbers' ('GAME SUMMARY 1', 'GAME SUMMARY 2') that actually exist) and then returns:
		/// - IF:"nSceneNum == 0", the # of scenes
		/// - ELSE: The appropriate scene number.
		/// - THIS IS NEEDED because scenes are not numbered sequentially 1..10
		/// </summary>
		/// <param name="nSceneNum"></param>
		/// <returns></returns>
		public int GameSummarySceneCount(int nSceneNum)
		{
			// ALWAYS recalculate the list of avail Game Summary scenes for the current engine scene
			if (nSceneNum < 1 || m_lstGameSummaryLines == null)
			{
                // The list is rebuilt only for a count request (nSceneNum < 1) or on first use.
                // Lookups by number reuse the cached list, so call with 0 after the engine scene
                // changes.
                if (m_lstGameSummaryLines == null)
                    m_lstGameSummaryLines = new List<int>();
                else
                    m_lstGameSummaryLines.Clear();

				// Numbering may have gaps. If only GAME SUMMARY 1, 2 and 5 exist, the list is [1,
				// 2, 5].
				for (int n=1; n <= m_nMaxGameSummaryLines; n++)
				{
					string strSceneName = "GAME SUMMARY " + n.ToString();
					if (m_xpEngine.Engine.SceneExistsByName(strSceneName))
						m_lstGameSummaryLines.Add(n);
				}

				// Just going for the count
				if (nSceneNum < 1)
					return m_lstGameSummaryLines.Count;
			}

			// Finally, just return the scene count
			if (m_lstGameSummaryLines.Count > 0)
			{
				// Numbers past the end clamp to the last scene. With [1, 2, 5], 3 gives 5 and 7
				// gives 5. An empty list gives 0.
				if (nSceneNum <= m_lstGameSummaryLines.Count)
					return m_lstGameSummaryLines[nSceneNum-1];
				else
					return m_lstGameSummaryLines[m_lstGameSummaryLines.Count-1];
			}

			// There COULD be NO scenes
			return 0;
		}

		#endregion

		#region --Other Games--

		/// <summary>
		/// OtherGameScoresOn called to show LIST of other game scores
		/// 
		/// <param name="strTitle"> Should be "TODAY'S SCORES"</param>
		/// <param name="strSubTitle"> Left empty if unknown</param>
		/// <param name="alsOtherGameScores"> Max of 4 games shown in 4 scenes each presenting 2 scores</param>
		/// <param name="strSponsor"> Sponsor logo</param>
		/// </summary>
        public void OtherGameScoresOn(string strTitle, string strSubTitle, ArrayList alsOtherGameScores, string strSponsor)
        {
            // Game count maps to a layout as follows: 0, 1 or 2 games use the 2-game layout, 3 or
            // 4 use their own, and 5 or more are cut to 4. Slots with no data are hidden further
            // down through bSceneOn.
            int numgames = 4;
            if (alsOtherGameScores.Count <= 2)
                numgames = 2;
            else if (alsOtherGameScores.Count < 5)
                numgames = alsOtherGameScores.Count;

            RallaTixScene scene = null;
            string strSceneBase = "TODAYS GAMES";
            if (numgames == 3)
                scene = m_xpEngine.GetScene(strSceneBase + " 3", "OtherGameScoresOn", Globals.FramebufferOthers, Globals.LayerOthers);
            else if (numgames > 3)
                scene = m_xpEngine.GetScene(strSceneBase + " 4", "OtherGameScoresOn", Globals.FramebufferOthers, Globals.LayerOthers);
            // A missing "TODAYS GAMES 3" or "4" scene falls back to the base scene. The base scene
            // is also used for 2 games. A null base scene aborts with nothing shown.
            if (scene == null)
            {
                scene = m_xpEngine.GetScene(strSceneBase, "OtherGameScoresOn", Globals.FramebufferOthers, Globals.LayerOthers);
                if (scene == null)
                    return;
            }

            try
            {
                // An offline scene has its active objects and track clips rebuilt unless it uses
                // local objects. Themes are reapplied only when league or network changed after
                // the scene's LastUpdated stamp.
                if (!scene.IsOnline)
                {
                    if (!scene.UseLocalXpObjects)
                    {
                        scene.InitActiveObjectsList();
                        scene.InitActiveTrackAnimClips();
                    }
                    // Since not online, always update any themes if league or network changed...
                    if (m_leagueOrNetworkChanged > scene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(scene);
                        scene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    // An on-air scene is rewound to position 0, with a 100 ms pause before its
                    // tags are rewritten.
                    scene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }

                // All common elements
                setTitle(scene, strTitle);
                setQualifier(scene, strTitle);
                setSubTitle(scene, strSubTitle);
                setSponsorLogo(scene, strSponsor);

                // Exactly one "^SHOW GAMES n" tag is visible for each layout. This still applies
                // when the base scene was used as a fallback for 3 or 4 games.
                switch (numgames)
                {
                    case 2: scene.SetTagVisible("^SHOW GAMES 2", true); scene.SetTagVisible("^SHOW GAMES 3", false); scene.SetTagVisible("^SHOW GAMES 4", false); break;
                    case 3: scene.SetTagVisible("^SHOW GAMES 2", false); scene.SetTagVisible("^SHOW GAMES 3", true); scene.SetTagVisible("^SHOW GAMES 4", false); break;
                    case 4: scene.SetTagVisible("^SHOW GAMES 2", false); scene.SetTagVisible("^SHOW GAMES 3", false); scene.SetTagVisible("^SHOW GAMES 4", true); break;
                }

                // Individual games
                for (int n = 0; n < numgames; n++)
                {
                    string strIdx = (n + 1).ToString();

                    TeamTransInfo t1 = new TeamTransInfo();
                    TeamTransInfo t2 = new TeamTransInfo();
                    string strScore1 = string.Empty;
                    string strScore2 = string.Empty;
                    string strPeriod = string.Empty;
                    string strStatus = string.Empty;

                    bool bSceneOn = false;
                    // An index beyond the list, or an entry that is not a non-empty ArrayList,
                    // hides the game while still writing blank names, logos and scores into its
                    // tags.
                    if (n < alsOtherGameScores.Count)
                    {
                        // Each game is an ArrayList laid out as [0] team 1 XML, [1] score 1, [2]
                        // team 2 XML, [3] score 2, [4] period, [5] status. Missing trailing items
                        // keep the blank defaults set above.
                        ArrayList als = alsOtherGameScores[n] as ArrayList;
                        if (als != null && als.Count > 0)
                        {
                            bSceneOn = true;
                            if (als.Count > 0)
                                t1 = TeamTransInfo.ObjectFromXMLString((string)als[0]);
                            if (als.Count > 1)
                                strScore1 = als[1] as string;
                            if (als.Count > 2)
                                t2 = TeamTransInfo.ObjectFromXMLString((string)als[2]);
                            if (als.Count > 3)
                                strScore2 = als[3] as string;
                            if (als.Count > 4)
                                strPeriod = als[4] as string;
                            if (als.Count > 5)
                                strStatus = als[5] as string;
                        }
                    }

                    scene.SetTagVisible("^SHOW GAME " + strIdx, bSceneOn);

                    string strPrefix = "GAME " + strIdx + " ";
                    setTeamLogos(scene, t1.Code, t2.Code, strPrefix);
                    setTeamNames(scene, t1, t2, strPrefix);
                    setTeamScores(scene, strScore1, strScore2, strPrefix);

                    // TAIL..
                    string strTail = "^" + strPrefix + "FINAL";
                    // A status starting with FINAL (case-insensitive) goes to the FINAL tail tag.
                    // It is then cleared so the period tag hides. Otherwise the period is prefixed
                    // with a single space: "3RD" and "5:12" give "3RD 5:12", and "3RD " and "5:12"
                    // give "3RD 5:12" as well.
                    if (strStatus.StartsWith("FINAL", StringComparison.CurrentCultureIgnoreCase))
                    {
                        scene.SetTagText(strTail, strStatus);
                        scene.SetTagVisible(strTail, true);
                        strStatus = string.Empty;
                    }
                    else
                    {
                        scene.SetTagVisible(strTail, false);
                        if (strPeriod.Length > 0)
                        {
                            if (strPeriod.EndsWith(" "))
                                strStatus = strPeriod + strStatus;
                            else
                                strStatus = strPeriod + " " + strStatus;
                        }
                    }
                    scene.SetTagText("^" + strPrefix + "PERIOD", strStatus);
                    scene.SetTagVisible("^" + strPrefix + "SHOW PERIOD", !string.IsNullOrEmpty(strStatus));

                    // ARROWS
                    int V=0;
                    int H=0;
                    // A failed parse leaves 0, so an empty or non-numeric score counts as 0. The
                    // arrow marks the higher score. A tie, or two unparseable scores, shows no
                    // arrow. For example, "98" against "" arrows team 1.
                    int.TryParse(strScore1, out V);
                    int.TryParse(strScore2, out H);
                    bool bTeam1Arrow=false, bTeam2Arrow=false;
                    if (V > H) bTeam1Arrow = true; else if (V < H) bTeam2Arrow = true;
                    scene.SetTagVisible("^" + strPrefix + "ARROW TEAM 1", bTeam1Arrow);
                    scene.SetTagVisible("^" + strPrefix + "ARROW TEAM 2", bTeam2Arrow);
                }
                // The scene goes online only after every tag is written. An exception before this
                // point leaves it offline with a partial update and a log entry.
                setSceneOnline(scene, "OtherGameScoresOn");
            }
            catch (Exception e)
            {
                MineRia.ErrorLog.Log(ErrorLogType.Error, "OtherGameScoresOn failed. Reason: " + e.Message);
            }

        }   // OtherGameScoresOn()

        /// <summary>
        /// OtherGameScoresOff() - set the scores offline...
        /// </summary>
        public void OtherGameScoresOff()
        {
            // All three variants are taken offline because OtherGameScoresOn may have used any of
            // them.
            setSceneOffline("TODAYS GAMES", "OtherGameScoresOff");
            setSceneOffline("TODAYS GAMES 3", "OtherGameScoresOff");
            setSceneOffline("TODAYS GAMES 4", "OtherGameScoresOff");
        }

        #endregion

        #region --Generic Board XML--

        /// <summary>
        /// Clears all Xpr Scenes
        /// </summary>
        public void ClearAll()
        {
            // The on flags and cached scene references are cleared first. Property setters test
            // these flags, so they stop pushing tag updates into scenes being cleared.
            m_bBugOn = false;
            m_bBugMsgOn = false;
            m_bBugSponsorOn = false;
            m_bBigScoreOn = false;
            m_bNamesOn = false;
            m_bGuestOn = false;
            m_bOtherBoardOn = false;

            m_sceneBug = null;
            m_sceneTimeout = null;
            m_sceneBigScore = null;

            m_objOtherBoardScene = null;

            m_bGenBoardOn = false;
            m_objGenBoardScene = null;
            m_objGenBoardPrvInfo = null;



            // CLEAR ALL scenes...
            try
            {
                // First every engine scene is taken offline by name. Then every cached scene that
                // is still online is taken offline with the fade transition. A failure on one
                // cached scene is logged and the loop continues.
                for (int i = 0; i < m_xpEngine.Engine.SceneCount; i++)
                    setSceneOffline(m_xpEngine.Engine.GetSceneName(i), "ClearAll");
                foreach(var s in m_dctScenes)
                {
                    var so = s.Value;
                    string strName = s.Key;
                    try
                    {
                        if (so.Scene.IsOnline)
                            so.Scene.SetOffline(m_xpTransFade);
                    }
                    catch(Exception e)
                    {
                        MineRia.ErrorLog.Log(ErrorLogType.Error, "ClearAll scenes - unable to clear Scene '" + strName + "'. Reason: " + e.Message);
                    }
                }
                // Emptying the cache makes later scene requests start from fresh scene objects. If
                // the outer loop throws, this clear is skipped.
                m_dctScenes.Clear();
            }
            catch(Exception e)
            {
                MineRia.ErrorLog.Log(ErrorLogType.Error, "ClearAll scenes failed. Reason: " + e.Message);
            }
        } // ClearAll()

        /// <summary>
        /// Generic check to hide the lower third
        /// </summary>
        public void HideLower3rd()
        {
            return;
        }

        #endregion

        #endregion

        #region Properties

        #region ---Main Board---

        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteam
        {
            get
            {
                return m_vteam;
            }
            set
            {
                m_vteam = value;
            }
        }
        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteamFull
        {
            get
            {
                return m_vteamFull;
            }
            set
            {
                this.m_vteamFull = value;
            }
        }
        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteamCity
        {
            get
            {
                return m_vteamCity;
            }
            set
            {
                this.m_vteamCity = value;
            }
        }
        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteamLocation
        {
            get
            {
                return m_vteamLoc;
            }
            set
            {
                this.m_vteamLoc = value;
            }
        }
        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteamName
        {
            get
            {
                return m_vteamName;
            }
            set
            {
                this.m_vteamName = value;
            }
        }
        /// <summary>
        /// The visiting team (full team name, ex: Washington Wizards)
        /// </summary>
        public string vteamNickname
        {
            get
            {
                return m_vteamNickname;
            }
            set
            {
                this.m_vteamNickname = value;
            }
        }

        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteam
        {
            get
            {
                return m_hteam;
            }
            set
            {
                m_hteam = value;
            }
        }
        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteamFull
        {
            get
            {
                return m_hteamFull;
            }
            set
            {
                this.m_hteamFull = value;
            }
        }
        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteamCity
        {
            get
            {
                return m_hteamCity;
            }
            set
            {
                this.m_hteamCity = value;
            }
        }
        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteamLocation
        {
            get
            {
                return m_hteamLoc;
            }
            set
            {
                this.m_hteamLoc = value;
            }
        }
        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteamName
        {
            get
            {
                return m_hteamName;
            }
            set
            {
                this.m_hteamName = value;
            }
        }
        /// <summary>
        /// The home team (full team name, ex: Pheonix Suns)
        /// </summary>
        public string hteamNickname
        {
            get
            {
                return m_hteamNickname;
            }
            set
            {
                this.m_hteamNickname = value;
            }
        }

        /// <summary>
        /// The visiting-team's current score
        /// </summary>
        public int vscore
        {
            get
            {
                return m_vscore;
            }
            set
            {
                // The value is stored even while closing. Scene updates are skipped only during
                // close.
                m_vscore = value;

                // Set the score tags in any open boards
                if (!m_bClosing)
                {
                    try
                    {
                        string strScore = m_vscore.ToString();
                        if (m_sceneBug != null)
                        {
                            // The B tag gets the new score before the update animation is played,
                            // and the A tag only after PlayForced is called. The plain "^SCORE
                            // TEAM 1" tag is written first so it holds the new score either way.
                            RallaTixAnimController anim = m_sceneBug.GetRallaTixAnimController("^UPDATE SCORE TEAM 1");
                            if (m_bBugOn && m_sceneBug.IsOnline)
                            {
                                // Coded Animations in AB XPression Scene permit updating classic scoreboard
                                // with MAX of 5 different score updates (should be more than suficient)
                                m_sceneBug.SetTagText("^SCORE TEAM 1", strScore);
                                if (anim != null)
                                {
                                    m_sceneBug.SetTagText("^SCORE TEAM 1 B", strScore);
                                    anim.PlayForced(true, true);
                                    m_sceneBug.SetTagText("^SCORE TEAM 1 A", strScore);
                                }
                            }
                            else
                            {
                                // When the bug is off air, A and B are both set with no animation,
                                // so the scene comes up with the new score. The plain "^SCORE TEAM
                                // 1" tag is not written on this path.
                                if (anim != null)
                                {
                                    m_sceneBug.SetTagText("^SCORE TEAM 1 A", strScore);
                                    m_sceneBug.SetTagText("^SCORE TEAM 1 B", strScore);
                                }
                            }
                        }
                        if (m_sceneBigScore != null)
                        {
                            // This repeats the bug's sequence for the big score scene. A missing
                            // update controller means only the plain score tag changes while on
                            // air, and nothing changes while off air.
                            RallaTixAnimController anim = m_sceneBigScore.GetRallaTixAnimController("^UPDATE SCORE TEAM 1");
                            if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            {
                                // Coded Animations in AB XPression Scene permit updating classic scoreboard
                                // with MAX of 5 different score updates (should be more than suficient)
                                m_sceneBigScore.SetTagText("^SCORE TEAM 1", strScore);
                                if (anim != null)
                                {
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 1 B", strScore);
                                    anim.PlayForced(true, true);
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 1 A", strScore);
                                }
                            }
                            else
                            {
                                if (anim != null)
                                {
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 1 A", strScore);
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 1 B", strScore);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting VScore - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The home team's current score
        /// </summary>
        public int hscore
        {
            get
            {
                return m_hscore;
            }
            set
            {
                m_hscore = value;

                // Set the score tags in any open boards
                if (!m_bClosing)
                {
                    try
                    {
                        string strScore = m_hscore.ToString();
                        if (m_sceneBug != null)
                        {
                            // This is the home-team mirror of the vscore update, using the TEAM 2
                            // tags and animation.
                            RallaTixAnimController anim = m_sceneBug.GetRallaTixAnimController("^UPDATE SCORE TEAM 2");
                            if (m_bBugOn && m_sceneBug.IsOnline)
                            {
                                m_sceneBug.SetTagText("^SCORE TEAM 2", strScore);
                                if (anim != null)
                                {
                                    m_sceneBug.SetTagText("^SCORE TEAM 2 B", strScore);
                                    anim.PlayForced(true, true);
                                    m_sceneBug.SetTagText("^SCORE TEAM 2 A", strScore);
                                }
                            }
                            else
                            {
                                if (anim != null)
                                {
                                    m_sceneBug.SetTagText("^SCORE TEAM 2 A", strScore);
                                    m_sceneBug.SetTagText("^SCORE TEAM 2 B", strScore);
                                }
                            }
                        }
                        if (m_sceneBigScore != null)
                        {
                            RallaTixAnimController anim = m_sceneBigScore.GetRallaTixAnimController("^UPDATE SCORE TEAM 2");
                            if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            {
                                m_sceneBigScore.SetTagText("^SCORE TEAM 2", strScore);
                                if (anim != null)
                                {
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 2 B", strScore);
                                    anim.PlayForced(true, true);
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 2 A", strScore);
                                }
                            }
                            else
                            {
                                if (anim != null)
                                {
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 2 A", strScore);
                                    m_sceneBigScore.SetTagText("^SCORE TEAM 2 B", strScore);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting HScore - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The clock shown... string since could include TIMEOUT, MEDIA TIMEOUT, etc...
        /// </summary>
        public string clock
        {
            get
            {
                return m_clock;
            }
            set
            {
                // An unchanged clock returns early, so repeated ticks with the same text do not
                // rewrite the tags.
                if (m_clock == value)
                    return;

                m_clock = value;

                // Set the score tags in any open boards
                if (!m_bClosing)
                {
                    try
                    {
                        // m_sceneBug is dereferenced only once m_bBugOn is true, so the rule is
                        // that the flag is never true while the scene is null. If it is, the
                        // exception is caught and logged below. ClearAll resets both together.
                        if (m_bBugOn && m_sceneBug.IsOnline)
                            m_sceneBug.SetTagText("^CLOCK", m_clock);
                        if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            m_sceneBigScore.SetTagText("^CLOCK", m_clock); 
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting Clock - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The Shot Clock, or an empty or null string...
        /// </summary>
        public string shotclock
        {
            get
            {
                return m_shotclock;
            }
            set
            {
                string strOld = m_shotclock;
                m_shotclock = value;

                // Set the score tags in any open boards
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBugOn && m_sceneBug.IsOnline)
                        {
                            /// SHOW/HIDE tag...
                            bool bHadShotClock = (!string.IsNullOrEmpty(strOld));
                            // The order matters here. For a clock that is disappearing,
                            // showHideShotClock(true) runs before the text is blanked. For a clock
                            // that is appearing, showHideShotClock(false) runs after the new text
                            // is written. An unchanged presence state does neither.
                            bool bHasShotClock = (!string.IsNullOrEmpty(m_shotclock));
                            if (bHadShotClock && !bHasShotClock)
                                showHideShotClock(true);

                            m_sceneBug.SetTagText(XPR_SHOTCLOCK, m_shotclock);

                            if (!bHadShotClock)
                            {
                                if (bHasShotClock)
                                    showHideShotClock(false);
                            }
                        }
                        // The big score scene only gets the shot clock text. It has no show/hide
                        // toggle.
                        if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            m_sceneBigScore.SetTagText(XPR_SHOTCLOCK, m_shotclock);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting shotclock - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }



        /// <summary>
        /// The number of regulation periods (Quarters or Halfs)
        /// </summary>
        public int regulationPeriods
        {
            get
            {
                return m_regPeriods;
            }
            set
            {
                m_regPeriods = value;
            }
        }

        /// <summary>
        /// Current period/quarter... Must be defined only after:
        /// - Set the number of regulation quarters or halfs
        /// - Period is the absolute value
        /// </summary>
        public int period
        {
            get
            {
                return m_period;
            }
            set
            {
                // Check for overtime first...
                m_period = value;
                // Overtime is worked out against m_regPeriods at the moment the period is set, so
                // regulationPeriods must be set first. For example, with 4 regulation periods,
                // period 5 sets m_ot true. Changing regulationPeriods later does not recompute
                // m_ot until period is set again.
                m_ot = (m_period > m_regPeriods);

                // Set the score tags in any open boards
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBugOn && m_sceneBug.IsOnline)
                        {
                            // The bug always receives the literal "<Current>", while the big score
                            // receives periodDesc.
                            setPeriodTags(m_sceneBug, "<Current>");
                        }
                        if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            setPeriodTags(m_sceneBigScore, m_periodDesc);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting BallOn - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Period/Quarter description as it should appear in bug when clock stops (ex: "Halftime", "1st Quarter", "2nd Et")
        /// </summary>
        public string periodDesc
        {
            get
            {
                return m_periodDesc;
            }
            set
            {
                m_periodDesc = value;
            }
        }


        /// <summary>
        /// The title for the upper region of the board (replaces 'Event Title')
        /// </summary>
        public string bugTitle
        {
            get
            {
                return m_strBugTitle;
            }
            set
            {
                m_strBugTitle = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBugOn && m_sceneBug.IsOnline)
                            m_sceneBug.SetTagText("^GENERIC MSG", m_strBugTitle);
                        // BIG SCORE HAS NO TITLE...
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting EventTitle - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }


        /// <summary>
        /// The sponsor for the bug...
        /// </summary>
        public string bugSponsor
        {
            get
            {
                return m_strBugSponsor;
            }
            set
            {
                m_strBugSponsor = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBugOn && m_sceneBug.IsOnline)
                            setSponsorLogo(m_sceneBug, m_strBugSponsor);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting BugSponsor - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The sponsor for Big Score Scene...
        /// </summary>
        public string bigScoreSponsor
        {
            get
            {
                return m_strBigScoreSponsor;
            }
            set
            {
                m_strBigScoreSponsor = value;

                // Set the tag in the Big Score Scene...
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            setSponsorLogo(m_sceneBigScore, m_strBigScoreSponsor);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting BigScoreSponsor - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Location - usually city & state, or just the city...
        /// </summary>
        public string location
        {
            get
            {
                return m_strLocation;
            }
            set
            {
                m_strLocation = value;
            }
        }

        /// <summary>
        /// Visiting Team Timeouts, 0...5. If <0 then <0 is taken as 0
        /// </summary>
        public int vtimeouts
        {
            get
            {
                return m_vtimeouts;
            }
            set
            {
                int old = m_vtimeouts;
                // Negative counts clamp to 0, so -2 becomes 0. There is no upper clamp, but the
                // bug shows at most 5 timeout slots. The old value is passed on so the change
                // direction can be judged.
                m_vtimeouts = (value >= 0) ? value : 0;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        bugTimeoutsChanged(true, old, m_vtimeouts);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting VTimeouts - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Home Team Timeouts, 0...5. If <0 then <0 is taken as 0
        /// </summary>
        public int htimeouts
        {
            get
            {
                return m_htimeouts;
            }
            set
            {
                int old = m_htimeouts;
                // Same clamping as vtimeouts, using the home-team (TEAM 2) tags.
                m_htimeouts = (value >= 0) ? value : 0;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        bugTimeoutsChanged(false, old, m_htimeouts);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting HTimeouts - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }



        /// <summary>
        /// Visiting-Team bonus string desc.
        /// </summary>
        public string vbonus
        {
            get
            {
                return m_strBugBonusV;
            }
            set
            {
                // The previous text is kept so that bugBonusChanged can play the off animation for
                // an existing bonus before the new one goes on.
                string prev = m_strBugBonusV;
                m_strBugBonusV = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        bugBonusChanged(prev, m_strBugBonusV, true);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting BonusV - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Home Team bonus string desc.
        /// </summary>
        public string hbonus
        {
            get
            {
                return m_strBugBonusH;
            }
            set
            {
                string prev = m_strBugBonusH;
                m_strBugBonusH = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        bugBonusChanged(prev, m_strBugBonusH, false);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting BonusH - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Halftime message/pill in Big Score (like 'HALFTIME').
        /// </summary>
        public string pillMsg
        {
            get
            {
                return m_pillMsg;
            }
            set
            {
                m_pillMsg = value;
            }
        }
        #endregion

        #region ---League & Network---

        /// <summary>
        ///  League name: All league names have to have their own: Folder, Logo, Theme specification file, and theme library
        /// Library in Xprssion scene determines service. If none specified, then the NBA themes are used. In either case
        /// the league folders and files must exist.
        /// </summary>
        public string league
        {
            get
            {
                return m_league;
            }
            set
            {
                // The name compare ignores case, and setting the same name does nothing. In
                // particular the change stamp is not bumped, so scenes are not re-themed.
                if (string.Compare(m_league, value, true) == 0)
                    return;

                m_league = value;
                // OtherGameScoresOn compares this stamp with each scene's LastUpdated to decide
                // whether themes need reapplying.
                m_leagueOrNetworkChanged = DateTime.Now;

                // Aee if Folder exists for league. If not, then create directory...
                m_leaguePath = Globals.LeaguesFolder + m_league + @"\";
                if (!Directory.Exists(m_leaguePath))
                {
                    try
                    {
                        if (!Directory.Exists(Globals.LeaguesFolder))
                            Directory.CreateDirectory(Globals.LeaguesFolder);

                        ErrorLog.Log("Creating folder for League '" + m_league + "'");
                        Directory.CreateDirectory(m_leaguePath);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Unable to create folder for the league '" + m_league + "'. Reason: " + e.Message);
                    }
                }

                // Aee if Network folder exists. If not, then create it...
                string leaguelogosPath = m_leaguePath + @"\Logos\";
                // The network logo folder under the league is recomputed and created here even
                // when no network is set. Folder creation failures are only logged and never
                // rethrown, so the setter always completes.
                m_networkPath = leaguelogosPath + @"Network\";
                if (!Directory.Exists(m_networkPath))
                {
                    try
                    {
                        if (!Directory.Exists(leaguelogosPath))
                            Directory.CreateDirectory(leaguelogosPath);

                        ErrorLog.Log("Creating folder for Network '" + m_network + "'");
                        Directory.CreateDirectory(m_networkPath);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Unable to create folder for the Network '" + m_network + "'. Reason: " + e.Message);
                    }
                }
            }
        }
        
        /// <summary>
        /// The League's Logo file, to load in Listen scene. Must contain FULL path... Can be empty string...
        /// </summary>
        public string leagueLogo
        {
            get
            {
                return m_strLeagueLogoFile;
            }
            set
            {
                m_strLeagueLogoFile = value;
                
                // Ensure image file exists... Non-Throwing...
                if (m_strLeagueLogoFile.Length > 0)
                {
                    // A missing logo file is logged but the value is still stored.
                    string strPath = this.findLeagueLogoPath(m_strLeagueLogoFile);
                    if (strPath.Length < 1)
                        ErrorLog.Log(ErrorLogType.Error, "Unable to locate the logo file '" + m_strLeagueLogoFile + "' for '" + m_league + "'.");
                }
            }
        }

        /// <summary>
        /// Network override, and the parent folder for network logo...
        /// </summary>
        public string network
        {
            get
            {
                return m_network;
            }
            set
            {
                if (string.Compare(m_network, value, true) == 0)
                    return;

                m_network = value;
                m_leagueOrNetworkChanged = DateTime.Now;

                // An empty or null network clears the network path and skips all folder work.
                if (string.IsNullOrEmpty(m_network))
                {
                    m_networkPath = string.Empty;
                    return;
                }

                // Create if doesn't exist...
                m_networkPath = Globals.LeaguesFolder + m_league + @"\Logos\Network\";
                if (!Directory.Exists(m_networkPath))
                {
                    try
                    {
                        // Create can create all parents as well, or fail along the way
                        if (!Directory.Exists(m_networkPath))
                        {
                            ErrorLog.Log("Creating folder for Network '" + m_network + "'");
                            Directory.CreateDirectory(m_networkPath);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Unable to create folder for the Network '" + m_network + "'. Reason: " + e.Message);
                    }
                }
            }
        }
        #endregion

        #region ---Global Settings---

        public bool animateOff
        {
            get
            {
                return Globals.AnimateOff;
            }
            set
            {
                Globals.AnimateOff = value;
            }
        }
        public bool animateOn
        {
            get
            {
                return Globals.AnimateOn;
            }
            set
            {
                Globals.AnimateOn = value;
            }
        }
        public bool showLogos
        {
            get
            {
                return Globals.ShowLogos;
            }
            set
            {
                Globals.ShowLogos = value;
            }
        }
        public bool showClockBug
        {
            get
            {
                return Globals.ShowClockBug;
            }
            set
            {
                Globals.ShowClockBug = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        // The visibility change is pushed immediately only to an on-air bug.
                        // Otherwise it is kept in the global setting.
                        if (m_bBugOn && m_sceneBug.IsOnline)
                            m_sceneBug.SetTagVisible(XPR_SHOWCLOCK, Globals.ShowClockBug);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting ShowClockBug - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }
        public bool showClockBigScore
        {
            get
            {
                return Globals.ShowClockBigScore;
            }
            set
            {
                Globals.ShowClockBigScore = value;

                // Set the tag in the bug...
                if (!m_bClosing)
                {
                    try
                    {
                        if (m_bBigScoreOn && m_sceneBigScore.IsOnline)
                            m_sceneBigScore.SetTagVisible(XPR_SHOWCLOCK, Globals.ShowClockBigScore);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Error, "Setting ShowClockBigScore - Unable to show the update. Reason: " + e.Message);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// bugTimeoutsChanged: Called when the # of time-outs for either team changes on the main board
        /// - Update the Clocks in any other boards
        /// </summary>
        /// <param name="bVisitor"></param>
        /// <param name="nCurTimeout"></param>
        /// <param name="nNewTimeout"></param>
        void bugTimeoutsChanged(bool bVisitor, int nCurTimeout, int nNewTimeout)
        {
            // This is a no-op without a bug scene or when the count is unchanged. The setters
            // clamp negatives to 0 before calling, so a -1 to 0 change arrives as 0 to 0 when
            // already at 0.
            if (m_sceneBug == null)
                return;

            if (nCurTimeout == nNewTimeout)
                return;

            // Get the anim controllers for the scene, preferring the SceneDirector clips over RallaTixAnimController
            // RallaTixAnimController methods, although work, should be avoided...
            RallaTixAnimController animTimeoutBugOther = null;	// RallaTixAnimController for event to turn on timeout in other boards
            xpSceneDirectorClip sceneTimeoutBugOther = null;// RallaTixAnimController for event to turn on timeout in other boards
            string strSuffix = " TEAM " + (bVisitor ? "1" : "2");

            // First show hide the 'Word-Equivalents of # of Timeouts'...
            if (m_bBugOn && m_sceneBug.IsOnline)
            {
                int nDurationType1 = 0;
                RallaTixAnimController anim1 = null;
                // anim1 and nDurationType1 track the longest controller animation started so far.
                // The single WaitFor further down then blocks until the longest one has finished,
                // not just the first one started.
                RallaTixAnimController animTeamTimeout = m_sceneBug.GetRallaTixAnimController(bVisitor ? XPR_TIMEOUTV : XPR_TIMEOUTH);
                if (animTeamTimeout != null)
                {
                    animTeamTimeout.PlayForced(true, false);
                    nDurationType1 = animTeamTimeout.Duration;
                    anim1 = animTeamTimeout;
                }

                // 2013-1-22: If a (-ve) was made, then FIRST update the bug off...
                if (nNewTimeout < nCurTimeout)
                {
                    // Get clocks so we can check Onlining for overlay controlling scenes #1,2,3,4...
                    if (m_sceneTimeout != null)
                    {
                        // Only a decrease involves the overlay timeout scene. A director clip
                        // named "^ON" is preferred, with a controller of the same name as the
                        // fallback. The show tags are set so that only the changing team's timeout
                        // is visible.
                        sceneTimeoutBugOther = m_sceneTimeout.GetTrackAnimClip("^ON");
                        if (sceneTimeoutBugOther == null)
                            animTimeoutBugOther = m_sceneTimeout.GetRallaTixAnimController("^ON");
                        m_sceneTimeout.SetTagVisible("^SHOW TIMEOUT TEAM 1", bVisitor);
                        m_sceneTimeout.SetTagVisible("^SHOW TIMEOUT TEAM 2", !bVisitor);
                    }

                    // Since team or its timeout is displayed already, then FIRST update timeout AND turn off timeout display
                    // However, do either only if a timeout is specified (should only be (-ve) if timeout is displayed)...
                    string strTag = "^TIMEOUT " + (nNewTimeout + 1).ToString() + strSuffix;
                    // The tag index is the new count plus one, which is the slot being given up. A
                    // drop from 3 to 2 plays "^TIMEOUT 3 TEAM n". A drop of more than one, such as
                    // 3 to 1, animates only "^TIMEOUT 2 TEAM n". The loop below still hides every
                    // slot above the new count.
                    RallaTixAnimController anim2 = m_sceneBug.GetRallaTixAnimController(strTag);
                    if (anim2 != null)
                    {
                        anim2.PlayForced(true, false);
                        if (anim2.Duration > nDurationType1)
                        {
                            nDurationType1 = anim2.Duration;
                            anim1 = anim2;
                        }
                    }

                    // Start all the bug timeouts ON on other Scenes now, only if scenes OFFLINE
                    if (sceneTimeoutBugOther != null || animTimeoutBugOther != null)
                    {
                        if (!m_sceneTimeout.IsOnline)
                            m_sceneTimeout.SetOnline();
                        if (sceneTimeoutBugOther != null)
                        {
                            bool bIsBackwards = false;
                            // Longest animation takes precedence...
                            if (sceneTimeoutBugOther.Duration > nDurationType1)
                            {
                                // When the director clip on the timeout scene outlasts every
                                // controller animation, anim1 is cleared so nothing is waited on.
                                // The clip is then played as a range with the backwards flag set
                                // to true.
                                anim1 = null;
                                bIsBackwards = true;
                            }
                            m_sceneTimeout.Play(sceneTimeoutBugOther.Position, sceneTimeoutBugOther.Position + sceneTimeoutBugOther.Duration, bIsBackwards);
                        }
                        else if (animTimeoutBugOther != null)
                        {
                            // Longest animation takes precedence...
                            if (animTimeoutBugOther.Duration > nDurationType1)
                            {
                                nDurationType1 = animTimeoutBugOther.Duration;
                                anim1 = animTimeoutBugOther;
                            }
                            animTimeoutBugOther.PlayForced(true, false);
                        }
                    }
                }
                // This waits only when a controller animation was actually started and has a
                // positive duration. The team timeout animation plays its second pass only after
                // this wait, so it follows the bug's timeout update.
                if (anim1 != null && nDurationType1 > 0)
                    anim1.WaitFor(true);

                // 2013-3-25: ALWAYS only play team timeout AFTER bug updated team timeouts
                if (animTeamTimeout != null)
                    animTeamTimeout.Play(false, true);
            }

            // Then, whether visible or not, always show hide appropriate timeout in bug
            for (int n = 0; n < 5; n++)
            {
                // This runs whether or not the bug is on air, so the slots are already correct the
                // next time it is shown. Slot n is visible only while n < the new count. For
                // example, 2 timeouts shows TIMEOUT 1 and 2 and hides 3 to 5. Any count above 5
                // shows all five slots.
                string strNum = (n + 1).ToString();
                m_sceneBug.SetTagVisible("^TIMEOUT " + strNum + strSuffix, (n < nNewTimeout));
            }

            // So here both Timeout Display and Clock & Timeout display are already off
            // For case of (-ve) timeout, Timeout Display was already turned on
            // Now disable all animations in Clock Replay scenes 1,2,3,4 and disable anim control, whether played or not!
            if (m_sceneTimeout != null)
            {
                // If any animation existed, end by reversing it!
                if (sceneTimeoutBugOther != null)
                    m_sceneTimeout.Play(sceneTimeoutBugOther.Position + sceneTimeoutBugOther.Duration, sceneTimeoutBugOther.Position, true);
                else if (animTimeoutBugOther != null)
                    animTimeoutBugOther.PlayForced(false, true);
                // The timeout scene is always reversed (if it has a clip or controller) and taken
                // offline here. This also happens on an increase, where it was never brought
                // online in this call.
                m_sceneTimeout.SetOffline();
            }
        }

        /// <summary>
        /// bugBonusChanged() called when 'Valid' Bonus State of either team changes
        /// </summary>
        /// <param name="strCurBonus"></param>
        /// <param name="strNewBonus"></param>
        /// <param name="bVisitor"></param>
        void bugBonusChanged(string strCurBonus, string strNewBonus, bool bVisitor)
        {
            // Bonus changes reach the scene only while the bug is on air. Otherwise only the field
            // in the setter is updated.
            if (m_sceneBug == null || !m_sceneBug.IsOnline || !m_bBugOn)
                return;

            // The compare is case-sensitive, so "BONUS" replacing "Bonus" counts as a change and
            // replays the off and on animations.
            string strSuffix = " TEAM " + (bVisitor ? "1" : "2");
            string strTeamBonusTag = bVisitor ? XPR_BONUSV : XPR_BONUSH;

            /// Only something to do if current and new bonus are different, otherwise no change...
            if (string.Compare(strNewBonus, strCurBonus) != 0)
            {
                // Does animation exist (preferred)?
                xpSceneDirectorClip anim = m_sceneBug.GetTrackAnimClip(strTeamBonusTag);
                // The director clip is preferred. The controller is looked up only when no clip
                // exists, so at most one of anim and animAlt is non-null.
                RallaTixAnimController animAlt = null;
                if (anim == null)
                    animAlt = m_sceneBug.GetRallaTixAnimController(strTeamBonusTag);

                // For existing bonus do animation off
                if (!string.IsNullOrEmpty(strCurBonus))
                {
                    if (anim != null)
                    {
                        // Disable animations that do same thing: '+' dspecific scene Active/Inactive Controls, plus the exact same thing in alternative
                        // event
                        List<string> lstAnims = new List<string>();
                        // Before the off animation, this enables the generic tracks and this
                        // team's bonus and OFF tracks. The ON tracks and all of the opposing
                        // team's tracks are disabled, so the ranged Play below drives only this
                        // team's off transition.
                        lstAnims.AddRange(new string[] { "@BONUS", "@BONUS OFF" });
                        if (bVisitor)
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 1", "@BONUS TEAM 1 OFF" });
                        else
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 2", "@BONUS TEAM 2 OFF" });
                        m_sceneBug.EnableAnimTrack(true, lstAnims);
                        // Disable controls for opposing bonuses and their exact anims
                        lstAnims.Clear();
                        lstAnims.Add("@BONUS ON");
                        if (bVisitor)
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 1 ON", "@BONUS TEAM 2", "@BONUS TEAM 2 ON", "@BONUS TEAM 2 OFF" });	// AND NO LONGER enabling opposing team '+' off...
                        else
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 2 ON", "@BONUS TEAM 1", "@BONUS TEAM 1 ON", "@BONUS TEAM 1 OFF" });
                        m_sceneBug.EnableAnimTrack(false, lstAnims);	// Disable scene anim control off, determining specific scene's state for potential scene reuse

                        // Now play found Animation clip to transition off the # of timeouts
                        int nAnimEnd = anim.Position + anim.Duration;

                        // The off transition plays from the end of the bonus clip back to its
                        // start. If a "^BONUS TEAM n OFF" event lies inside the clip, playback
                        // starts from that event instead. For example, with a clip at 100, length
                        // 50 and the event at 130, it plays 130 back to 100.
                        string strEvent = "^BONUS" + strSuffix + " OFF";
                        xpSceneDirectorClip xsdc = m_sceneBug.GetTrackEvent(strEvent);
                        if (xsdc != null && xsdc.Position < nAnimEnd && xsdc.Position >= anim.Position)
                            nAnimEnd = xsdc.Position;

                        m_sceneBug.Play(nAnimEnd, anim.Position, true);
                    }
                    else if (animAlt != null)
                    {
                        animAlt.PlayForced(false, true);
                    }
                }

                // For new bonus add in the RESERVED tag
                m_sceneBug.SetTagText(strTeamBonusTag, strNewBonus);

                // And then animation ON if string exists
                bool bNewBonusTag = !string.IsNullOrEmpty(strNewBonus);
                // Visibility follows the new text, so setting an empty bonus hides the team's
                // bonus and skips the on animation.
                m_sceneBug.SetTagVisible("^SHOW BONUS" + strSuffix, bNewBonusTag);
                if (bNewBonusTag)
                {
                    if (anim != null)
                    {
                        // Prerequisit disablements
                        List<string> lstAnims = new List<string>();
                        // This mirrors the off case. The generic tracks and this team's bonus and
                        // ON tracks are enabled, while the OFF tracks and the opposing team's
                        // tracks are disabled before the clip plays forward.
                        lstAnims.AddRange(new string[] { "@BONUS", "@BONUS ON" });
                        if (bVisitor)
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 1", "@BONUS TEAM 1 ON" });
                        else
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 2", "@BONUS TEAM 2 ON" });
                        m_sceneBug.EnableAnimTrack(true, lstAnims);
                        // Opposing-team must be disabled, and be sure current-team OFF determines cant-overlap types of situations, e.g.: timeouts--like animations
                        lstAnims.Clear();
                        lstAnims.Add("@BONUS OFF");
                        if (bVisitor)
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 1 OFF", "@BONUS TEAM 2", "@BONUS TEAM 2 ON", "@BONUS TEAM 2 OFF" });
                        else
                            lstAnims.AddRange(new string[] { "@BONUS TEAM 2 OFF", "@BONUS TEAM 1", "@BONUS TEAM 1 ON", "@BONUS TEAM 1 OFF" });
                        m_sceneBug.EnableAnimTrack(false, lstAnims);
                        // Now do the animation
                        m_sceneBug.Play(anim.Position, anim.Position + anim.Duration, true);
                    }
                    else if (animAlt != null)
                    {
                        animAlt.PlayForced(true, true);
                    }
                }
            }
        }
        #endregion
    }
}
