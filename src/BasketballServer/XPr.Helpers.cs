/*
 * Fills named tags in broadcast graphics scenes with game data and takes those scenes on and off
 * air. The tag writers take a scene wrapper and push text, logos, videos and visibility into tags
 * named with a leading caret. Visitor data goes to the "TEAM 1" tags and home data to the "TEAM 2"
 * tags, using the shared team, score, period and league-path fields of the class. Logo, sponsor
 * and headshot paths are built by joining m_leaguePath with fixed subfolders, so m_leaguePath must
 * end with a backslash. The online and offline helpers pick an in or out animation from the scene
 * director or an animation controller, and getScene keeps engine scenes cached in m_dctScenes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Design;
using System.IO;

using SolvaNex;
using BasketballRemote;

namespace BasketballServer
{
    /// <summary>
    /// This is the main Xpression class that connect and use the Xpression Engine.
    /// </summary>
    public partial class XPr : System.MarshalByRefObject, IBasketballRemote
    {
        #region Functions

        #region Helper Functions

        /// <summary>
        /// Turns a list of two-item ArrayLists into key/value pairs, for example
        /// [["Name","Smith"],["Num","12"]] gives Name→Smith and Num→12. Entries that are not
        /// ArrayLists or do not hold exactly two items are skipped. A repeated or null key throws
        /// from Dictionary.Add, and a non-string item throws on the cast.
        /// </summary>
        private Dictionary<string, string> arrayListToDictionary(ArrayList alsData)
        {
            Dictionary<string, string> dct = new Dictionary<string, string>();

            for (int nNdx = 0; nNdx < alsData.Count; nNdx++)
            {
                ArrayList als = alsData[nNdx] as ArrayList;

                if (als != null && als.Count == 2)
                {
                    dct.Add((string)als[0], (string)als[1]);
                }
            }

            return dct;
        }

        /// <summary>
        /// Blocks the calling thread for a span given in frames, at 33.333 ms per frame. For
        /// example, 15 frames gives 499.995, which the int cast truncates to 499 ms. Zero or
        /// negative frame counts return at once.
        /// </summary>
        private void sleepDuration(int nFrames)
        {
            int nMils = (int)(nFrames * 33.333);
            if (nMils > 0)
            {
                Thread.Sleep(nMils);
            }
        }

        /// <summary>
        /// Points the league logo and video tags at the league folder under Logos. The network tags
        /// are only touched when m_networkPath is set. Any exception is logged with the scene name
        /// and turned into a false return, so callers can go on with the scene.
        /// </summary>
        private bool updateLeagueNetworkThemes(RallaTixScene objScene)
        {
            try
            {
                // The tags get a folder, not a file, for example <leaguePath>Logos\ABC\ when
                // m_league is ABC.
                string strLogo = m_leaguePath + @"Logos\" + m_league + @"\";
                objScene.SetTagLogo("^LOGO LEAGUE", strLogo);
                objScene.SetTagVideo("^VIDEO LEAGUE", strLogo);

                if (!String.IsNullOrEmpty(m_networkPath))
                {
                    objScene.SetTagLogo("^LOGO NETWORK", m_networkPath);
                    objScene.SetTagVideo("^VIDEO NETWORK", m_networkPath);
                }
                return true;
            }
            catch(Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "updateLeagueNetworkThemes failed scene '" + objScene.Scene.Name + "'. Reason: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Writes the text into strBaseTag and shows the matching "^SHOW" group only when the text
        /// is non-empty. Substring(1) drops the leading caret, so "^TITLE" pairs with "^SHOW
        /// TITLE". The base tag must therefore start with one character before the name.
        /// </summary>
        private void setTitle(RallaTixScene objScene, string strBaseTag, string strTitle)
        {
            objScene.SetTagText(strBaseTag, strTitle);
            string strShowTag = "^SHOW " + strBaseTag.Substring(1);
            objScene.SetTagVisible(strShowTag, !String.IsNullOrEmpty(strTitle));
        }
        private void setTitle(RallaTixScene objScene, string strTitle)
        {
            this.setTitle(objScene, "^TITLE", strTitle);
        }
        private void setSubTitle(RallaTixScene objScene, string strSubTitle)
        {
            this.setTitle(objScene, "^SUBTITLE", strSubTitle);
        }
        private void setQualifier(RallaTixScene objScene, string strQualifier)
        {
            this.setTitle(objScene, "^QUALIFIER", strQualifier);
        }

        /// <summary>
        /// Writes names first, then scores, both from the class's visitor and home fields.
        /// </summary>
        private void setTeamNamesAndScores(RallaTixScene objScene)
        {
            this.setTeamNames(objScene);
            this.setTeamScores(objScene);
        }

        /// <summary>
        /// An empty code hides the single team logo tag. Otherwise the tag is shown whatever
        /// SetTagLogo returns, unlike setTeamLogos, where visibility follows that result.
        /// </summary>
        private void setTeamLogo(RallaTixScene objScene, string strTeamCode)
        {
            if (String.IsNullOrEmpty(strTeamCode))
            {
                objScene.SetTagVisible("^LOGO TEAM", false);
                return;
            }
            string strLogo = m_leaguePath + @"Logos\" + strTeamCode + @"\";
            objScene.SetTagLogo("^LOGO TEAM", strLogo);
            objScene.SetTagVisible("^LOGO TEAM", true);
        }
        private void setTeamLogos(RallaTixScene objScene, string strVisitorCode, string strHomeCode)
        {
            this.setTeamLogos(objScene, strVisitorCode, strHomeCode, String.Empty);
        }
        /// <summary>
        /// Sets the visitor (team 1) and home (team 2) logo and video tags, each only when the
        /// scene has an object of that exact name. Each tag's visibility follows the boolean
        /// returned by its SetTagLogo or SetTagVideo call, so a failed load hides just that tag.
        /// </summary>
        private void setTeamLogos(RallaTixScene objScene, string strVisitorCode, string strHomeCode, string strTagPrefix)
        {
            string strVLogo = m_leaguePath + @"Logos\" + strVisitorCode + @"\";
            string strHLogo = m_leaguePath + @"Logos\" + strHomeCode + @"\";

            // The prefix gets a trailing space so it joins the tag name, for example "STATS" gives
            // "^STATS LOGO TEAM 1". An empty prefix gives plain "^LOGO TEAM 1".
            if (!String.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" ")) { strTagPrefix += " "; }

            bool bSetLogo = false;

            string strTag = "^" + strTagPrefix + "LOGO TEAM 1";
            if (objScene.Scene.ObjectExistsByName(strTag))
            {
                bSetLogo = objScene.SetTagLogo(strTag, strVLogo);
                objScene.SetTagVisible(strTag, bSetLogo);
            }

            strTag = "^" + strTagPrefix + "LOGO TEAM 2";
            if (objScene.Scene.ObjectExistsByName(strTag))
            {
                bSetLogo = objScene.SetTagLogo(strTag, strHLogo);
                objScene.SetTagVisible(strTag, bSetLogo);
            }

            strTag = "^" + strTagPrefix + "VIDEO TEAM 1";
            if (objScene.Scene.ObjectExistsByName(strTag))
            {
                bSetLogo = objScene.SetTagVideo(strTag, strVLogo);
                objScene.SetTagVisible(strTag, bSetLogo);
            }

            strTag = "^" + strTagPrefix + "VIDEO TEAM 2";
            if (objScene.Scene.ObjectExistsByName(strTag))
            {
                bSetLogo = objScene.SetTagVideo(strTag, strHLogo);
                objScene.SetTagVisible(strTag, bSetLogo);
            }
        }

        /// <summary>
        /// Uses the class's visitor and home codes as the logo folder names.
        /// </summary>
        private void setTeamLogos(RallaTixScene objScene)
        {
            this.setTeamLogos(objScene, m_vteam, m_hteam, string.Empty);
        }

        /// <summary>
        /// Writes all five name forms for each side from the class fields, with the visitor as team
        /// 1 and the home team as team 2.
        /// </summary>
        private void setTeamNames(RallaTixScene objScene)
        {
            objScene.SetTagText("^TEAM 1", m_vteamFull);
            objScene.SetTagText("^CITY TEAM 1", m_vteamCity);
            objScene.SetTagText("^CODE TEAM 1", m_vteam);
            objScene.SetTagText("^NAME TEAM 1", m_vteamName);
            objScene.SetTagText("^NICKNAME TEAM 1", m_vteamNickname);

            objScene.SetTagText("^TEAM 2", m_hteamFull);
            objScene.SetTagText("^CITY TEAM 2", m_hteamCity);
            objScene.SetTagText("^CODE TEAM 2", m_hteam);
            objScene.SetTagText("^NAME TEAM 2", m_hteamName);
            objScene.SetTagText("^NICKNAME TEAM 2", m_hteamNickname);
        }
        private void setTeamNames(RallaTixScene objScene, TeamTransInfo oVisitorInfo, TeamTransInfo oHomeInfo)
        {
            this.setTeamNames(objScene, oVisitorInfo, oHomeInfo, String.Empty);
        }
        /// <summary>
        /// Same layout as the field-based overload, but the text comes from the two TeamTransInfo
        /// objects, which must not be null. Tag names may carry a prefix, normalised to end in a
        /// space.
        /// </summary>
        private void setTeamNames(RallaTixScene objScene, TeamTransInfo oVisitorInfo, TeamTransInfo oHomeInfo, string strTagPrefix)
        {
            if (!String.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" ")) { strTagPrefix += " "; }

            objScene.SetTagText("^" + strTagPrefix + "TEAM 1", oVisitorInfo.Longname);
            objScene.SetTagText("^" + strTagPrefix + "CITY TEAM 1", oVisitorInfo.City);
            objScene.SetTagText("^" + strTagPrefix + "CODE TEAM 1", oVisitorInfo.Code);
            objScene.SetTagText("^" + strTagPrefix + "NAME TEAM 1", oVisitorInfo.Name);
            objScene.SetTagText("^" + strTagPrefix + "NICKNAME TEAM 1", oVisitorInfo.Nickname);

            objScene.SetTagText("^" + strTagPrefix + "TEAM 2", oHomeInfo.Longname);
            objScene.SetTagText("^" + strTagPrefix + "CITY TEAM 2", oHomeInfo.City);
            objScene.SetTagText("^" + strTagPrefix + "CODE TEAM 2", oHomeInfo.Code);
            objScene.SetTagText("^" + strTagPrefix + "NAME TEAM 2", oHomeInfo.Name);
            objScene.SetTagText("^" + strTagPrefix + "NICKNAME TEAM 2", oHomeInfo.Nickname);
        }

        private void setTeamScores(RallaTixScene objScene, string strVScore, string strHScore)
        {
            this.setTeamScores(objScene, strVScore, strHScore, string.Empty);
        }
        /// <summary>
        /// Both score groups are hidden only when both scores are empty. If either side has a
        /// value, both groups show, and an empty side shows blank text. Each score is also copied
        /// into its "A" and "B" tags, so all three text tags of a side hold the same value.
        /// </summary>
        private void setTeamScores(RallaTixScene objScene, string strVScore, string strHScore, string strTagPrefix)
        {
            if (!String.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" ")) { strTagPrefix += " "; }

            if (String.IsNullOrEmpty(strVScore) && String.IsNullOrEmpty(strHScore))
            {
                objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 1", false);
                objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 2", false);
            }
            else
            {
                objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 1", true);
                objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 2", true);
            }

            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1", strVScore);
            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2", strHScore);
            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1 A", strVScore);
            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1 B", strVScore);
            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2 A", strHScore);
            objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2 B", strHScore);
        }

        /// <summary>
        /// Passes the numeric score fields as strings with no tag prefix.
        /// </summary>
        private void setTeamScores(RallaTixScene objScene)
        {
            this.setTeamScores(objScene, m_vscore.ToString(), m_hscore.ToString(), string.Empty);
        }

        /// <summary>
        /// TryGetValue leaves the out value null for a missing key, and a stored value may be null
        /// too. Both cases come back as an empty string, so the callers can write the result into
        /// tags without null checks.
        /// </summary>
        private string getDctValue(Dictionary<string, string> dctValues, string strKey)
        {
            string str = string.Empty;
            dctValues.TryGetValue(strKey, out str);

            return str == null ? string.Empty : str;
        }

        /// <summary>
        /// Builds the team from its XML, or uses a default TeamTransInfo when the XML is empty. It
        /// then writes the numbered tags, for example nNdx 2 fills "^LOGO TEAM 2" and "^TEAM 2".
        /// Index 1 also fills the unnumbered "^LOGO TEAM" and "^TEAM" set, so a single-team scene
        /// can use either naming.
        /// </summary>
        private void setTeamTags(RallaTixScene objScene, string strTeamXML, int nNdx = 1)
        {
            TeamTransInfo objTeam = null;

            if (!String.IsNullOrEmpty(strTeamXML))
            {
                objTeam = TeamTransInfo.ObjectFromXMLString(strTeamXML);
            }
            else
            {
                objTeam = new TeamTransInfo();
            }

            string strPath = m_leaguePath + @"Logos\" + objTeam.Code + @"\";

            if (nNdx == 1)
            {
                objScene.SetTagLogo("^LOGO TEAM", strPath);
                objScene.SetTagText("^TEAM", objTeam.Longname);
                objScene.SetTagText("^NAME TEAM", objTeam.Name);
                objScene.SetTagText("^CODE TEAM", objTeam.Code);
                objScene.SetTagText("^CITY TEAM", objTeam.City);
                objScene.SetTagText("^NICKNAME TEAM", objTeam.Nickname);
            }

            string strPrefix = " " + nNdx.ToString();
            objScene.SetTagLogo("^LOGO TEAM" + strPrefix, strPath);
            objScene.SetTagText("^TEAM" + strPrefix, objTeam.Longname);
            objScene.SetTagText("^NAME TEAM" + strPrefix, objTeam.Name);
            objScene.SetTagText("^CODE TEAM" + strPrefix, objTeam.Code);
            objScene.SetTagText("^CITY TEAM" + strPrefix, objTeam.City);
            objScene.SetTagText("^NICKNAME TEAM" + strPrefix, objTeam.Nickname);
        }
        /// <summary>
        /// List position 0 maps to tag index 1, position 1 to index 2, and so on. Every item must
        /// be a string or null, or the cast throws.
        /// </summary>
        private void setTeamTags(RallaTixScene objScene, ArrayList alsTeamXMLs)
        {
            for (int nNdx = 0; nNdx < alsTeamXMLs.Count; nNdx++)
            {
                this.setTeamTags(objScene, (string)alsTeamXMLs[nNdx], nNdx + 1);
            }
        }

        /// <summary>
        /// Writes one player's fields from the dictionary into tags numbered by nNdx. Index 1 also
        /// fills an unnumbered set, which adds "^NAME PLAYER", "^POSITIONLONG PLAYER", "^LOGO TEAM"
        /// and the plain team tags. Missing keys give empty text through getDctValue.
        /// </summary>
        private void setPlayerTags(RallaTixScene objScene, Dictionary<string, string> dctPlayer, int nNdx = 1)
        {
            string strTeamCode = this.getDctValue(dctPlayer, "TeamCode");
            string strAge = this.getDctValue(dctPlayer, "Age");
            // The label is only added when there is an age, so a missing age leaves the tag blank
            // rather than showing "Age: ".
            if (strAge.Length > 0) { strAge = "Age: " + strAge; }

            string strPath = m_leaguePath + @"Logos\" + strTeamCode + @"\";

            if (nNdx == 1)
            {
                objScene.SetTagLogo("^LOGO PLAYER", strPath);
                objScene.SetTagLogo("^LOGO TEAM", strPath);

                objScene.SetTagText("^TEAMCODE PLAYER", strTeamCode);

                // The team code is checked against the home code first, then the visitor code. A
                // code matching neither leaves the team-name tags as they were.
                if (strTeamCode == m_hteam)
                {
                    objScene.SetTagText("^TEAM PLAYER", m_hteamFull);
                    objScene.SetTagText("^TEAMNAME PLAYER", m_hteamName);
                    objScene.SetTagText("^TEAMCITY PLAYER", m_hteamCity);
                    objScene.SetTagText("^TEAMNICKNAME PLAYER", m_hteamNickname);
                    objScene.SetTagText("^TEAM", m_hteamFull);
                    objScene.SetTagText("^NAME TEAM", m_hteamName);
                    objScene.SetTagText("^CITY TEAM", m_hteamCity);
                    objScene.SetTagText("^NICKNAME TEAM", m_hteamNickname);
                }
                else if (strTeamCode == m_vteam)
                {
                    objScene.SetTagText("^TEAM PLAYER", m_vteamFull);
                    objScene.SetTagText("^TEAMNAME PLAYER", m_vteamName);
                    objScene.SetTagText("^TEAMCITY PLAYER", m_vteamCity);
                    objScene.SetTagText("^TEAMNICKNAME PLAYER", m_vteamNickname);
                    objScene.SetTagText("^TEAM", m_vteamFull);
                    objScene.SetTagText("^NAME TEAM", m_vteamName);
                    objScene.SetTagText("^CITY TEAM", m_vteamCity);
                    objScene.SetTagText("^NICKNAME TEAM", m_vteamNickname);
                }

                objScene.SetTagText("^PLAYER", this.getDctValue(dctPlayer, "Name"));
                objScene.SetTagText("^NAME PLAYER", this.getDctValue(dctPlayer, "Name"));
                objScene.SetTagText("^LASTNAME PLAYER", this.getDctValue(dctPlayer, "Lastname"));
                objScene.SetTagText("^FIRSTNAME PLAYER", this.getDctValue(dctPlayer, "Firstname"));
                objScene.SetTagText("^NUM PLAYER", this.getDctValue(dctPlayer, "Num"));
                objScene.SetTagText("^POSITION PLAYER", this.getDctValue(dctPlayer, "Pos"));
                objScene.SetTagText("^POSITIONLONG PLAYER", this.getDctValue(dctPlayer, "PosLong"));
                objScene.SetTagText("^AGE PLAYER", strAge);
                objScene.SetTagText("^HOMETOWN PLAYER", this.getDctValue(dctPlayer, "Hometown"));
                objScene.SetTagText("^WEIGHT PLAYER", this.getDctValue(dctPlayer, "Weight"));
                objScene.SetTagText("^HEIGHT PLAYER", this.getDctValue(dctPlayer, "Height"));
                objScene.SetTagText("^EXPERIENCE PLAYER", this.getDctValue(dctPlayer, "Experience"));
                objScene.SetTagText("^INFO PLAYER", this.getDctValue(dctPlayer, "Info1"));
                objScene.SetTagText("^INFO 1 PLAYER", this.getDctValue(dctPlayer, "Info1"));
                objScene.SetTagText("^INFO 2 PLAYER", this.getDctValue(dctPlayer, "Info2"));
                objScene.SetTagText("^INFO 3 PLAYER", this.getDctValue(dctPlayer, "Info3"));
                objScene.SetTagText("^INFO 4 PLAYER", this.getDctValue(dctPlayer, "Info4"));
                objScene.SetTagText("^INFO 5 PLAYER", this.getDctValue(dctPlayer, "Info5"));
                objScene.SetTagText("^BIOINFO PLAYER", this.getDctValue(dctPlayer, "BioInfo1"));
                objScene.SetTagText("^BIOINFO 1 PLAYER", this.getDctValue(dctPlayer, "BioInfo1"));
                objScene.SetTagText("^BIOINFO 2 PLAYER", this.getDctValue(dctPlayer, "BioInfo2"));
                objScene.SetTagText("^BIOINFO 3 PLAYER", this.getDctValue(dctPlayer, "BioInfo3"));
                objScene.SetTagText("^BIOINFO 4 PLAYER", this.getDctValue(dctPlayer, "BioInfo4"));
                objScene.SetTagText("^BIOINFO 5 PLAYER", this.getDctValue(dctPlayer, "BioInfo5"));
            }

            // Numbered tags use a space and the index, for example nNdx 3 gives "^PLAYER 3".
            string strPrefix = " " + nNdx.ToString();
            objScene.SetTagLogo("^LOGO PLAYER" + strPrefix, strPath);

            objScene.SetTagText("^TEAMCODE PLAYER" + strPrefix, strTeamCode);            
            
            if (strTeamCode == m_hteam)
            {
                objScene.SetTagText("^TEAM PLAYER" + strPrefix, m_hteamFull);
                objScene.SetTagText("^TEAMNAME PLAYER" + strPrefix, m_hteamName);
                objScene.SetTagText("^TEAMCITY PLAYER" + strPrefix, m_hteamCity);
                objScene.SetTagText("^TEAMNICKNAME PLAYER" + strPrefix, m_hteamNickname);
            }
            else if (strTeamCode == m_vteam)
            {
                objScene.SetTagText("^TEAM PLAYER" + strPrefix, m_vteamFull);
                objScene.SetTagText("^TEAMNAME PLAYER" + strPrefix, m_vteamName);
                objScene.SetTagText("^TEAMCITY PLAYER" + strPrefix, m_vteamCity);
                objScene.SetTagText("^TEAMNICKNAME PLAYER" + strPrefix, m_vteamNickname);
            }

            objScene.SetTagText("^PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Name"));
            objScene.SetTagText("^LASTNAME PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Lastname"));
            objScene.SetTagText("^FIRSTNAME PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Firstname"));
            objScene.SetTagText("^NUM PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Num"));
            objScene.SetTagText("^POSITION PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Pos"));
            objScene.SetTagText("^AGE PLAYER" + strPrefix, strAge);
            objScene.SetTagText("^HOMETOWN PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Hometown"));
            objScene.SetTagText("^WEIGHT PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Weight"));
            objScene.SetTagText("^HEIGHT PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Height"));
            objScene.SetTagText("^EXPERIENCE PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Experience"));
            objScene.SetTagText("^INFO PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info1"));
            objScene.SetTagText("^INFO 1 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info1"));
            objScene.SetTagText("^INFO 2 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info2"));
            objScene.SetTagText("^INFO 3 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info3"));
            objScene.SetTagText("^INFO 4 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info4"));
            objScene.SetTagText("^INFO 5 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "Info5"));
            objScene.SetTagText("^BIOINFO PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo1"));
            objScene.SetTagText("^BIOINFO 1 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo1"));
            objScene.SetTagText("^BIOINFO 2 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo2"));
            objScene.SetTagText("^BIOINFO 3 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo3"));
            objScene.SetTagText("^BIOINFO 4 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo4"));
            objScene.SetTagText("^BIOINFO 5 PLAYER" + strPrefix, this.getDctValue(dctPlayer, "BioInfo5"));
        }

        /// <summary>
        /// Builds a long period label (strPeriod) and a short one (strQtr) from m_period,
        /// m_regPeriods and m_ot. These fill the "^QUARTER" and "^QTR" tags and the optional
        /// description tags. When either description tag exists, strSrcDesc must not be null,
        /// because it is trimmed.
        /// </summary>
        private void setPeriodTags(RallaTixScene objScene, string strSrcDesc)
        {
            string strPeriod = string.Empty;
            string strQtr = string.Empty;

            // In overtime, the overtime number is m_period minus m_regPeriods. With 4 regular
            // periods, period 5 gives "OT" and "OVERTIME". Period 6 gives "OT2" and the ThIt text
            // of 2 followed by " OVERTIME".
            if (m_ot)
            {
                strQtr = "OT";
                if (m_period > (m_regPeriods + 1))
                {
                    strPeriod = MineRia.Utilities.ThIt(m_period - m_regPeriods) + " ";
                    strQtr += (m_period - m_regPeriods).ToString();
                }
                strPeriod += "OVERTIME";
            }
            else
            {
                // In regulation, a two-period game is labelled in halves and any other count in
                // quarters.
                strQtr = MineRia.Utilities.ThIt(m_period);
                strPeriod = strQtr + " " + ((m_regPeriods == 2) ? "HALF" : "QUARTER");
            }

            bool bTrimUpper = true;
            
            // Each description tag is written only if the scene has it, and the long and short
            // labels go to different tags.
            bool bHasQrtDesc = objScene.Scene.ObjectExistsByName("^QTR DESCRIPTION");
            bool bHasQuarterDesc = objScene.Scene.ObjectExistsByName("^QUARTER DESCRIPTION");

            if (bHasQrtDesc || bHasQuarterDesc)
            {
                string strDesc = strSrcDesc.Trim();
                // A blank description falls back to the computed period labels alone.
                if (String.IsNullOrEmpty(strDesc))
                {
                    if (bHasQuarterDesc) { objScene.SetTagText("^QUARTER DESCRIPTION", strPeriod); }
                    if (bHasQrtDesc) { objScene.SetTagText("^QTR DESCRIPTION", strQtr); }
                }
                else
                {
                    // The first "<Current>" token, matched case-insensitively, is replaced by the
                    // period label. For example "End of <Current>" becomes "End of " followed by
                    // strPeriod in "^QUARTER DESCRIPTION", and by strQtr in "^QTR DESCRIPTION".
                    int nNdx = strDesc.IndexOf("<Current>", StringComparison.CurrentCultureIgnoreCase);

                    if (nNdx >= 0)
                    { 
                        string strStart = String.Empty;
                        string strEnd = String.Empty;

                        // "<Current>" is 9 characters, so a description of just the token skips
                        // the split, leaving only the label. Otherwise the text before the token
                        // and the text after its 9 characters are kept.
                        if (strDesc.Length > 9)
                        { 
                            if(nNdx > 0)
                            { strStart = strDesc.Substring(0, nNdx); }
                            strEnd = strDesc.Substring(nNdx + 9);
                        }

                        string strDescModified = String.Empty;

                        if (bHasQuarterDesc)
                        {
                            if (!String.IsNullOrEmpty(strStart))
                            {
                                strDescModified = strStart;
                            }
                            strDescModified += strPeriod;
                            if (!String.IsNullOrEmpty(strEnd))
                            {
                                strDescModified += strEnd;
                            }
                            objScene.SetTagText("^QUARTER DESCRIPTION", strDescModified);
                        }

                        if (bHasQrtDesc)
                        {
                            strDescModified = String.Empty;
                            if (!String.IsNullOrEmpty(strStart))
                            {
                                strDescModified = strStart;
                            }
                            strDescModified += strQtr;
                            if (!String.IsNullOrEmpty(strEnd))
                            {
                                strDescModified += strEnd;
                            }
                            objScene.SetTagText("^QTR DESCRIPTION", strDescModified);
                        }
                    }
                    else
                    {
                        // Without the token, the original untrimmed description is written
                        // unchanged to both tags.
                        if (bHasQuarterDesc) { objScene.SetTagText("^QUARTER DESCRIPTION", strSrcDesc); }
                        if (bHasQrtDesc) { objScene.SetTagText("^QTR DESCRIPTION", strSrcDesc); }
                    }
                }
            }

            if (!bTrimUpper)
            {
                strPeriod = string.Empty;
                strQtr = string.Empty;
            }

            if(objScene.Scene.ObjectExistsByName("^QUARTER")) { objScene.SetTagText("^QUARTER", strPeriod); }
            if (objScene.Scene.ObjectExistsByName("^QTR")) { objScene.SetTagText("^QTR", strQtr); }
        }

        /// <summary>
        /// Loads a sponsor logo from the folder &lt;leaguePath&gt;Sponsors\&lt;sponsor&gt;\ into
        /// the given tag. The tag is shown and true is returned only when the sponsor is non-empty
        /// and SetTagLogo succeeds; otherwise it is hidden and false is returned. strSponsor must
        /// not be null.
        /// </summary>
        private bool setSponsorLogo(RallaTixScene objScene, string strTag, string strSponsor)
        {
            string strPath = strSponsor.Length > 0 ? m_leaguePath + @"Sponsors\" + strSponsor + @"\" : string.Empty;
            if (strSponsor.Length > 0 && objScene.SetTagLogo(strTag, strPath))
            {
                objScene.SetTagVisible(strTag, true);
                return true;
            }
            objScene.SetTagVisible(strTag, false);
            return false;
        }
        /// <summary>
        /// After placing the sponsor logo, flips the two network groups so that exactly one shows,
        /// "WITH SPONSOR" on success and "NO SPONSOR" on failure. This only happens when the scene
        /// has at least one of them.
        /// </summary>
        private bool setSponsorLogo(RallaTixScene objScene, string strSponsor)
        {
            bool bRes = this.setSponsorLogoDetectWidth(objScene, strSponsor); 

            if (objScene.Scene.ObjectExistsByName("^SHOW NETWORK WITH SPONSOR") ||
                objScene.Scene.ObjectExistsByName("^SHOW NETWORK NO SPONSOR"))
            {
                objScene.SetTagVisible("^SHOW NETWORK WITH SPONSOR", bRes);
                objScene.SetTagVisible("^SHOW NETWORK NO SPONSOR", !bRes);
            }

            return bRes;
        }
        /// <summary>
        /// Places the sponsor logo in "^LOGO SPONSOR". Scenes with "^SHOW SPONSOR WIDE" or "^SHOW
        /// SPONSOR SQUARE" get a layout chosen by the loaded logo's shape; other scenes use the
        /// single "^SHOW SPONSOR" group. strSponsor must not be null, because its length is read
        /// before the empty check.
        /// </summary>
        private bool setSponsorLogoDetectWidth(RallaTixScene objScene, string strSponsor)
        {
            string strPath = strSponsor.Length > 0 ? m_leaguePath + @"Sponsors\" + strSponsor + @"\" : string.Empty;
            string strTag = "^LOGO SPONSOR";
            if (objScene.Scene.ObjectExistsByName("^SHOW SPONSOR WIDE") || objScene.Scene.ObjectExistsByName("^SHOW SPONSOR SQUARE"))
            {
                if (!String.IsNullOrEmpty(strSponsor) && objScene.SetTagLogo(strTag, strPath))
                {
                    objScene.SetTagVisible(strTag, true);
                    // LastTagLogoWidthType is read right after SetTagLogo, so it describes this
                    // logo; any other logo set in between would change the choice.
                    bool bIsWide = objScene.LastTagLogoWidthType == RallaTixScene.LogoWidthType.Wide;
                    objScene.SetTagVisible("^SHOW SPONSOR WIDE", bIsWide);
                    objScene.SetTagVisible("^SHOW SPONSOR SQUARE", !bIsWide);
                    return true;
                }
                // On failure in the wide/square layout, both groups are hidden, and execution
                // continues to hide the logo and "^SHOW SPONSOR" before returning false.
                objScene.SetTagVisible("^SHOW SPONSOR WIDE", false);
                objScene.SetTagVisible("^SHOW SPONSOR SQUARE", false);
            }
            else if(!String.IsNullOrEmpty(strSponsor) && objScene.SetTagLogo(strTag, strPath))
            {
                objScene.SetTagVisible(strTag, true);
                objScene.SetTagVisible("^SHOW SPONSOR", true);
                return true;
            }

            objScene.SetTagVisible(strTag, false);
            objScene.SetTagVisible("^SHOW SPONSOR", false);
            return false;
        }

        /// <summary>
        /// Sets the headshot image from a file in the team's headshot folder. An index above zero
        /// targets a numbered tag, for example 2 gives "^HEADSHOT PLAYER 2"; zero or less targets
        /// the plain tag. The tag shows only when a file name is given and SetTagLogo succeeds.
        /// </summary>
        private void setPlayerHeadshot(RallaTixScene objScene, string strTeamCode, string strHeadshot, int nPlayerNdx)
        {
            string strPath = strHeadshot.Length > 0 ? m_leaguePath + @"\Headshots\" + strTeamCode + @"\" + strHeadshot : string.Empty;
            string strTag = "^HEADSHOT PLAYER";
            if (nPlayerNdx > 0)
            {
                strTag += " " + nPlayerNdx.ToString();
            }
            if (strHeadshot.Length > 0 && objScene.SetTagLogo(strTag, strPath))
            {
                objScene.SetTagVisible(strTag, true);
                return;
            }
            objScene.SetTagVisible(strTag, false);
        }

        /// <summary>
        /// Returns the full path of a logo file for the league. It first tries the exact name in
        /// Logos\&lt;league&gt;\, then falls back to findTeamLogoPath, which treats the name as a
        /// base name with any extension. A blank or whitespace name returns empty.
        /// </summary>
        private string findLeagueLogoPath(string strLogoFile)
        {
            if (strLogoFile.Trim().Length <= 0)
            {
                return string.Empty;
            }
            string strFile = m_leaguePath + @"Logos\" + m_league + @"\" + strLogoFile;
            if (System.IO.File.Exists(strFile))
            {
                return strFile;
            }
            return this.findTeamLogoPath(m_league, strLogoFile);
        }

        private string findTeamLogoPath(string strTeam)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the first file in Logos\&lt;team&gt;\ whose name is the logo type plus any
        /// extension, for example "primary" matches "primary.png". GetFiles does not specify an
        /// order, so which file wins among several matches is not fixed. An empty team, a missing
        /// folder or no match gives an empty string.
        /// </summary>
        private string findTeamLogoPath(string strTeam, string strLogoType)
        {
            if (strTeam.Length > 0)
            {
                string pathString = m_leaguePath + @"Logos\" + strTeam + @"\";
                DirectoryInfo directoryInfo = new DirectoryInfo(pathString);
                if (directoryInfo.Exists)
                {
                    FileInfo[] files = directoryInfo.GetFiles(strLogoType + ".*", SearchOption.TopDirectoryOnly);
                    if (files.Length > 0)
                    {
                        return files[0].FullName;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Searches the Sponsors folder itself, not a per-sponsor subfolder, for the name with any
        /// extension. It returns the first match, or empty when the folder or file is missing.
        /// </summary>
        private string findSponsorLogoPath(string strFile)
        {
            string pathString = m_leaguePath + @"Sponsors\";
            DirectoryInfo directoryInfo = new DirectoryInfo(pathString);
            if (directoryInfo.Exists)
            {
                FileInfo[] files = directoryInfo.GetFiles(strFile + ".*", SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                {
                    return files[0].FullName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Searches Headshots\, or Headshots\&lt;subfolder&gt;\ when a subfolder is given, for the
        /// name with any extension. It returns the first match, or empty.
        /// </summary>
        private string findHeadshotPath(string strFile, string strSubFolder)
        {
            string pathString = m_leaguePath + @"Headshots\";
            if (strSubFolder.Length > 0)
            {
                pathString = pathString + strSubFolder + @"\";
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(pathString);
            if (directoryInfo.Exists)
            {
                FileInfo[] files = directoryInfo.GetFiles(strFile + ".*", SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                {
                    return files[0].FullName;
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Does nothing when the engine cannot supply the scene.
        /// </summary>
        private void setSceneOnline(string strSceneName, string strActionName)
        {
            RallaTixScene objScene = m_xpEngine.GetScene(strSceneName, strActionName);
            if (objScene != null)
            {
                this.setSceneOnline(objScene, strActionName);
            }
        }
        /// <summary>
        /// Same as the full overload, with the flags that report which animation ran thrown away.
        /// </summary>
        private void setSceneOnline(RallaTixScene objScene, string strActionName)
        {
            bool bPlayedSceneDir = false;
            bool bPlayedOnAnim = false;
            this.setSceneOnline(objScene, strActionName, out bPlayedSceneDir, out bPlayedOnAnim);
        }
        private void setSceneOnline(RallaTixScene objScene, string strActionName, out bool bPlayedSceneDir, out bool bPlayedOnAnim)
        {
            RallaTixAnimController objAnim = null;
            bPlayedOnAnim = bPlayedSceneDir = false;

            bool bAnimate = MineRia.Globals.AnimateOn;

            XPression.xpSceneDirectorClip objClip = objScene.GetTrackAnimClip("^ON");
            if (objClip == null)
            {
                objClip = objScene.GetTrackAnimClip("@ON");
                if (objClip == null)
                {
                    objAnim = objScene.GetRallaTixAnimController("^ON");
                }
            }

            // A scene that is not yet online is moved to the start of its in animation before
            // SetOnline, so the first frame on air is the animation's first frame. An already
            // online scene skips this step.
            if (!objScene.IsOnline)
            {
                if (objClip != null)
                {
                    objScene.SceneDirector.Position = objClip.Position;
                }
                else if (objAnim != null)
                {
                    objAnim.Position = 0;
                }

                objScene.SetOnline();
            }

            if (objClip != null)
            {
                // The clip covers Position to Position+Duration, for example position 100 and
                // duration 30 play frames 100 to 130. With animation off, the director jumps
                // straight to frame 130.
                int nStart = objClip.Position;
                int nEnd = nStart + objClip.Duration;

                if (bAnimate)
                {
                    objScene.Play(nStart, nEnd, true);
                }
                else
                {
                    objScene.SceneDirector.Position = nEnd;
                }
                
                bPlayedSceneDir = true;
            }
            else if (objAnim != null)
            {
                if (bAnimate)
                {
                    objAnim.PlayForced(true, true);
                }
                else
                {
                    // With animation off, the controller is parked at its last frame, so the scene
                    // appears in its finished state.
                    objAnim.Position = objAnim.Duration;
                }
                bPlayedOnAnim = true;
            }
        }

        /// <summary>
        /// Brings the scene on air and runs the "^On" controller over the given frame range. The
        /// controller is rewound first only when the scene was offline.
        /// </summary>
        private void setSceneOnline(RallaTixScene objScene, int nStart, int nEnd, string strActionName)
        {
            RallaTixAnimController objAnim = objScene.GetRallaTixAnimController("^On");

            if (!objScene.IsOnline)
            {
                if (objAnim != null)
                {
                    objAnim.Position = 0;
                }

                objScene.SetOnline();
            }

            if (objAnim != null)
            {
                objAnim.PlayForced(true, nStart, nEnd, true);
            }
        }

        /// <summary>
        /// The engine lookup returning null counts as success, since there is nothing to take off
        /// air.
        /// </summary>
        private bool setSceneOffline(string strSceneName, string strActionName)
        {
            RallaTixScene objScene = m_xpEngine.GetScene(strSceneName, strActionName, true);
            return objScene == null ? true : this.setSceneOffline(objScene, strActionName);
        }

        /// <summary>
        /// Takes a scene off air, returning true when it is null, already offline or removed
        /// without error. Exceptions are logged with strActionName and give false.
        /// </summary>
        private bool setSceneOffline(RallaTixScene objScene, string strActionName)
        {
            if (objScene == null)
            {
                return true;
            }
            if (!objScene.IsOnline)
            {
                return true;
            }

            bool bAnimate = MineRia.Globals.AnimateOff;

            try
            {
                bool bReverse = true;
                RallaTixAnimController objAnim = null;
                XPression.xpSceneDirectorClip objClip = null;

                // A dedicated out clip is preferred, "^OFF" before "@OFF".
                string[] arrClipNames = { "^OFF", "@OFF" };
                for (int nNameNdx = 0; nNameNdx < arrClipNames.Length; nNameNdx++)
                {
                    objClip = objScene.GetTrackAnimClip(arrClipNames[nNameNdx]);
                    if (objClip != null)
                    {
                        break;
                    }
                }

                // Without an out clip, the in clip ("^ON", then "@ON") is used, with bReverse
                // cleared so that it runs backwards.
                if (objClip == null)
                {
                    arrClipNames = new string[] { "^ON", "@ON" };

                    if (objClip == null)
                    {
                        for (int nNameNdx = 0; nNameNdx < arrClipNames.Length; nNameNdx++)
                        {
                            objClip = objScene.GetTrackAnimClip(arrClipNames[nNameNdx]);
                            if (objClip != null)
                            {
                                break;
                            }
                        }
                    }

                    if (objClip != null)
                    { 
                        bReverse = false; 
                    }
                }

                // Animation controllers are only tried when no director clip was found, "^OFF"
                // first and then "^ON" with bReverse cleared.
                if (objClip == null)
                {
                    objAnim = objScene.GetRallaTixAnimController("^OFF");
                    if (objAnim == null)
                    {
                        objAnim = objScene.GetRallaTixAnimController("^ON");
                        if (objAnim != null)
                        {
                            bReverse = false;
                        }
                    }
                }

                if (bAnimate)
                {
                    if (objClip != null)
                    {
                        // An out clip plays from start to end. An in clip plays from end to start,
                        // for example position 100 and duration 30 give Play(130, 100).
                        int nStart = objClip.Position;
                        int nEnd = objClip.Position;

                        if (bReverse)
                        {
                            nEnd += objClip.Duration;
                        }
                        else
                        {
                            nStart += objClip.Duration;
                        }
                        objScene.Play(nStart, nEnd, true);
                    }
                    else if (objAnim != null)
                    {
                        objAnim.Play(bReverse, true);
                    }

                    // SetOffline runs after the Play call, and with no clip or controller the
                    // scene goes offline at once.
                    objScene.SetOffline();
                }
                else
                {
                    // With animation off, the scene leaves through the m_xpTransFadeMain
                    // transition. The thread then waits that transition's Duration in frames, so
                    // the call returns only after the fade.
                    objScene.SetOffline(m_xpTransFadeMain);
                    this.sleepDuration(m_xpTransFadeMain.Duration);
                }

                return true;
            }
            catch (Exception e)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strActionName + " failed. Reason: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Drops a scene from the m_dctScenes cache, so the next getScene loads it again from the
        /// engine. A missing name or any exception gives false.
        /// </summary>
        private bool deleteScene(string strSceneName)
        {
            bool bDel = false;

            try
            {
                bDel = m_dctScenes.Remove(strSceneName);
            }
            catch { }

            return bDel;
        }

        /// <summary>
        /// Returns the engine scene for a name, loading it once and caching it in m_dctScenes
        /// wrapped in a SceneObj. A lookup that fails or finds nothing is logged with strActionName
        /// and returns null. Failures are not cached, so a later call tries the engine again.
        /// </summary>
        private XPression.xpScene getScene(string strSceneName, string strActionName)
        {
            SceneObj objSObj = null;

            if (!m_dctScenes.TryGetValue(strSceneName, out objSObj))
            {
                //get Scene
                XPression.xpScene objNScene = null;

                string strErrMsg = string.Empty;
                try
                {
                    m_xpEngine.Engine.GetSceneByName(strSceneName, out objNScene, true);
                    if (objNScene == null)
                    {
                        strErrMsg = "Scene not found";
                    }
                }
                catch (Exception e)
                {
                    strErrMsg = e.Message;
                }

                if (strErrMsg.Length > 0)
                {
                    objSObj = null;

                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strActionName + " failed to get Scene '" + strSceneName + "'. Reason: " + strErrMsg);
                }
                else
                {
                    objSObj = new SceneObj(objNScene);
                    // Only successful lookups reach here, so the cache never holds a null scene.
                    m_dctScenes.Add(strSceneName, objSObj);
                }
            }
            if (objSObj != null)
            {
                return objSObj.Scene;
            }
            return null;
        }

        #endregion

        #endregion 

    }   // end class XPR
}
