/*
 * Drives the on/off commands of the remote graphics interface for general info boards, sponsor
 * boards, lineups, team comparisons and game summaries. Each "On" method gets a scene from
 * m_xpEngine. If the scene is offline, it prepares it: unless UseLocalXpObjects is set it
 * re-initialises the active objects and track clips, and it reapplies league and network themes
 * when m_leagueOrNetworkChanged is newer than the scene's LastUpdated. It then fills named tags
 * through SetTagText and the set* helpers and brings the scene online. The general board and
 * sponsor board remember their last scene and content in fields, so a repeat of the same content
 * only replays, and their Off methods know what to take down. The other Off methods take scenes
 * offline by name. Exceptions in each method's main body are logged through ErrorLog and not
 * passed to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using SolvaNex;
using MineRia;
using BasketballRemote;

namespace BasketballServer
{
    public partial class XPr : MarshalByRefObject, IBasketballRemote
    {
        #region Public method implementations

        // General / Dynamic Graphics Board
        public void GenBoardOn(ArrayList alsBoardInfo, string strTitle, string strSubtitle, string strQualifier, string strVTeamXML, string strHTeamXML, ArrayList alsVInfo, ArrayList alsHInfo, ArrayList alsInfo, ArrayList alsInfoLong, string strSponsor)
        {
            // Board placement arrives as a flat ArrayList that arrayListToDictionary turns into
            // key/value pairs. Scene, Framebuffer, Layer and LayerOffset are then read from it by
            // key through getDctValue.
            Dictionary<string, string> dct = arrayListToDictionary(alsBoardInfo);
            string strScene = getDctValue(dct, "Scene");
            // A missing scene name is only logged here and execution continues; whether the call
            // stops depends on GetScene returning null below.
            if (string.IsNullOrEmpty(strScene))
                ErrorLog.Log(ErrorLogType.Error, "GenBoardOn failed. Reason: scene not specified");
            // The method name is passed along with the scene name. A null scene ends the call
            // before any field or tag is touched.
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "GenBoardOn");
            if (objXpScene == null)
                return;

            string strFramebuffer = getDctValue(dct, "Framebuffer");
            string strLayer = getDctValue(dct, "Layer");
            string strLayerOffset = getDctValue(dct, "LayerOffset");
            int nFramebuffer = 0;
            int nLayer = 0;
            int nLayerOffset = 0;
            // The third argument of string.Compare makes the match case-insensitive. "Scorebug"
            // and "SCOREBUG" both pick the scorebar framebuffer and "Others" picks the others
            // framebuffer. Any other text, including empty or null, falls back to the scene's own
            // DefaultFramebufferID.
            if (string.Compare(strFramebuffer, "Scorebug", true) == 0)
                nFramebuffer = Globals.FramebufferScorebar;
            else if (string.Compare(strFramebuffer, "Others", true) == 0)
                nFramebuffer = Globals.FramebufferOthers;
            else nFramebuffer = objXpScene.Scene.DefaultFramebufferID;
            // The layer is resolved the same way and falls back to the scene's
            // DefaultFramebufferLayer.
            if (string.Compare(strLayer, "Scorebug", true) == 0)
                nLayer = Globals.LayerScorebar;
            else if (string.Compare(strLayer, "Others", true) == 0)
                nLayer = Globals.LayerOthers;
            else nLayer = objXpScene.Scene.DefaultFramebufferLayer;
            // TryParse leaves nLayerOffset at 0 for empty or non-numeric text, so the offset then
            // changes nothing. For example, Layer "Others" with LayerOffset "2" gives
            // Globals.LayerOthers + 2, and the raw offset is also kept in the snapshot below.
            Int32.TryParse(strLayerOffset, out nLayerOffset);
            nLayer += nLayerOffset;

            // Both team objects start as empty instances, so an empty XML string still leaves a
            // usable object whose Code is read below.
            TeamTransInfo objVTeamInfo = new TeamTransInfo();
            TeamTransInfo objHTeamInfo = new TeamTransInfo();
            if (!string.IsNullOrEmpty(strVTeamXML))
                objVTeamInfo = TeamTransInfo.ObjectFromXMLString(strVTeamXML);
            if (!string.IsNullOrEmpty(strHTeamXML))
                objHTeamInfo = TeamTransInfo.ObjectFromXMLString(strHTeamXML);

            try
            {
                // This snapshot holds everything the board shows. It is stored in
                // m_objGenBoardPrvInfo only after the scene has been played, and the next call
                // compares against it with IsSame.
                GenBoardInfo objGenBoardInfo = new GenBoardInfo();
                objGenBoardInfo.Scene = strScene;
                objGenBoardInfo.Framebuffer = nFramebuffer;
                objGenBoardInfo.Layer = nLayer;
                objGenBoardInfo.LayerOffset = nLayerOffset;
                objGenBoardInfo.Title = strTitle;
                objGenBoardInfo.Subtitle = strSubtitle;
                objGenBoardInfo.Sponsor = strSponsor;
                // The null checks cover ObjectFromXMLString returning null; in that case the team
                // code becomes an empty string.
                objGenBoardInfo.Visitor = (objVTeamInfo != null ? objVTeamInfo.Code : string.Empty);
                objGenBoardInfo.Home = (objHTeamInfo != null ? objHTeamInfo.Code : string.Empty);

                // A null list is skipped and its collection stays empty. Each element is cast with
                // (string), so an element of another type throws, the catch logs it, and nothing
                // is shown.
                if (alsInfo != null)
                {
                    for (int i = 0; i < alsInfo.Count; i++)
                        objGenBoardInfo.Info.Add((string)alsInfo[i]);
                }
                if (alsInfoLong != null)
                {
                    for (int i = 0; i < alsInfoLong.Count; i++)
                        objGenBoardInfo.InfoLong.Add((string)alsInfoLong[i]);
                }
                if (alsVInfo != null)
                {
                    for (int i = 0; i < alsVInfo.Count; i++)
                        objGenBoardInfo.VisitorInfo.Add((string)alsVInfo[i]);
                }
                if (alsHInfo != null)
                {
                    for (int i = 0; i < alsHInfo.Count; i++)
                        objGenBoardInfo.HomeInfo.Add((string)alsHInfo[i]);
                }

                // When the scene is already on air and the new content matches the previous
                // snapshot, the director is played and the method returns. No tag is rewritten and
                // no field is updated.
                bool bSame = false;
                if (objXpScene.IsOnline)
                {
                    bSame = (m_objGenBoardPrvInfo != null ? m_objGenBoardPrvInfo.IsSame(objGenBoardInfo) : false);
                    if (bSame)
                    {
                        objXpScene.SceneDirector.Play(false, -1);
                        return;
                    }
                }

                // Only an offline scene is prepared and placed. A scene that is already online
                // keeps its framebuffer and layer, and only its tags are updated below.
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                        // Only the general board asks for the "@ANIMTEST" controller during
                        // preparation; SponsorsOn skips this step.
                        objXpScene.GetAnimControllerWithDir("@ANIMTEST", true);
                    }
                    // Themes are reapplied only when the league/network change time is later than
                    // this scene's last refresh. Stamping LastUpdated afterwards limits the
                    // refresh to once per change for each scene.
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                    // A general board still recorded as on is taken down first. GenBoardOff also
                    // clears m_objGenBoardScene and m_objGenBoardPrvInfo, which are set again at
                    // the end of this method.
                    if (m_objGenBoardScene != null)
                        GenBoardOff();
                    objXpScene.FrameBufferIndex = nFramebuffer;
                    objXpScene.LayerIndex = nLayer;
                }
                
                // These helpers run on both the fresh path and the already-online path, so a live
                // board with changed content gets its team, sponsor and title tags rewritten in
                // place.
                setTeamLogos(objXpScene, objGenBoardInfo.Visitor, objGenBoardInfo.Home);
                setTeamNames(objXpScene, objVTeamInfo, objHTeamInfo);
                setSponsorLogo(objXpScene, strSponsor);
                setTitle(objXpScene, strTitle);
                setSubTitle(objXpScene, strSubtitle);
                setQualifier(objXpScene, strQualifier);

                // There are four per-team info rows, and slots past the end of a list are set to
                // empty so text from an earlier board is cleared. For example, two visitor items
                // fill "^INFO 1 TEAM 1" and "^INFO 2 TEAM 1" and blank rows 3 and 4.
                for (int i = 0; i < 4; i++)
                {
                    string strIdx = (i + 1).ToString();
                    objXpScene.SetTagText("^INFO " + strIdx + " TEAM 1", objGenBoardInfo.VisitorInfo.Count > i ? objGenBoardInfo.VisitorInfo[i] : string.Empty);
                    objXpScene.SetTagText("^INFO " + strIdx + " TEAM 2", objGenBoardInfo.HomeInfo.Count > i ? objGenBoardInfo.HomeInfo[i] : string.Empty);
                }
                // There are twelve general info slots, and items past twelve are not shown. The
                // first item is also written to the unnumbered "^INFO" tag, so scenes with a
                // single info field still show line one.
                for (int i = 0; i < 12; i++)
                {
                    string strIdx = (i + 1).ToString();
                    string strInfo = objGenBoardInfo.Info.Count > i ? objGenBoardInfo.Info[i] : string.Empty ;
                    if (i == 0)
                        objXpScene.SetTagText("^INFO", strInfo);
                    objXpScene.SetTagText("^INFO " + strIdx, strInfo);
                }
                // The four long info lines follow the same pattern, with the first also written to
                // "^INFOLONG".
                for (int i = 0; i < 4; i++)
                {
                    string strIdx = (i + 1).ToString();
                    string strInfoLong = objGenBoardInfo.InfoLong.Count > i ? objGenBoardInfo.InfoLong[i] : string.Empty;
                    if (i == 0)
                        objXpScene.SetTagText("^INFOLONG", strInfoLong);
                    objXpScene.SetTagText("^INFOLONG " + strIdx, strInfoLong);
                }
                // Visibility is driven by the raw item count, including empty strings. "^SHOW n
                // INFO" is visible only for exactly n items, and "^SHOW n+ INFO" (n = 1..9) is
                // visible for at least n items. With 3 items, "^SHOW 3 INFO" and "^SHOW 1+" to
                // "^SHOW 3+" are visible. With 11 or 12 items, no exact tag is visible.
                int nInfoLines = objGenBoardInfo.Info.Count;
                for (int i = 1; i <= 10; i++)
                {
                    string strI = i.ToString();
                    objXpScene.SetTagVisible("^SHOW " + strI + " INFO", nInfoLines == i);
                    if (i < 10)
                        objXpScene.SetTagVisible("^SHOW " + strI + "+ INFO", nInfoLines >= i);
                }

                // An offline scene is rewound to position 0 and brought online, and setSceneOnline
                // reports back through bStarted and bEnded. A scene that is already online is
                // stopped so that the Play below runs it again with the new text.
                bool bStarted = false;
                bool bEnded = false;
                if (!objXpScene.IsOnline)
                {
                    objXpScene.SceneDirector.Position = 0;
                    setSceneOnline(objXpScene, "GenBoardOn", out bStarted, out bEnded);
                }
                else
                    objXpScene.SceneDirector.Stop();

                // Play runs only when setSceneOnline reported neither started nor ended. On the
                // online path both flags stay false, so Play always runs there.
                if (!bStarted && !bEnded)
                    objXpScene.SceneDirector.Play(false, -1);

                // These three fields are what GenBoardOff and the IsSame check rely on; they are
                // set only after a successful run through the try block.
                m_objGenBoardScene = objXpScene;
                m_objGenBoardPrvInfo = objGenBoardInfo;
                m_bGenBoardOn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "GenBoardOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Acts only when a board is recorded as on and a snapshot exists. It uses the remembered
        /// scene object, or looks the scene up by the snapshot's name when that object is null, and
        /// takes it offline only if it is online.
        /// </summary>
        public void GenBoardOff()
        {
            if (m_bGenBoardOn && m_objGenBoardPrvInfo != null)
            {
                try
                {
                    RallaTixScene objScene = m_objGenBoardScene;
                    // The lookup here uses the one-argument GetScene overload, with no caller name
                    // or placement.
                    if (objScene == null && !string.IsNullOrEmpty(m_objGenBoardPrvInfo.Scene))
                        objScene = m_xpEngine.GetScene(m_objGenBoardPrvInfo.Scene);

                    if (objScene != null && objScene.IsOnline)
                        setSceneOffline(objScene, "GenBoardOff");
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.Error, "GenBoardOff failed. Reason: " + ex.Message);
                }
            }
            // The state is cleared even when nothing was on or the offline step threw, so the next
            // GenBoardOn always starts without a remembered board.
            m_bGenBoardOn = false;
            m_objGenBoardPrvInfo = null;
            m_objGenBoardScene = null;
        }

        // Sponsors
        public void SponsorsOn(ArrayList alsBoardInfo, ArrayList alsSponsors)
        {
            // Placement is resolved exactly as in GenBoardOn: the scene comes from the dictionary,
            // the framebuffer and layer come from the keywords or the scene defaults, and the
            // parsed offset is added.
            Dictionary<string, string> dct = arrayListToDictionary(alsBoardInfo);
            string strScene = getDctValue(dct, "Scene");
            if (string.IsNullOrEmpty(strScene))
                ErrorLog.Log(ErrorLogType.Error, "SponsorsOn failed. Reason: scene not specified");
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "SponsorsOn");
            if (objXpScene == null)
                return;

            string strFramebuffer = getDctValue(dct, "Framebuffer");
            string strLayer = getDctValue(dct, "Layer");
            string strLayerOffset = getDctValue(dct, "LayerOffset");
            int nFramebuffer = 0;
            int nLayer = 0;
            int nLayerOffset = 0;
            if (string.Compare(strFramebuffer, "Scorebug", true) == 0)
                nFramebuffer = Globals.FramebufferScorebar;
            else if (string.Compare(strFramebuffer, "Others", true) == 0)
                nFramebuffer = Globals.FramebufferOthers;
            else nFramebuffer = objXpScene.Scene.DefaultFramebufferID;
            if (string.Compare(strLayer, "Scorebug", true) == 0)
                nLayer = Globals.LayerScorebar;
            else if (string.Compare(strLayer, "Others", true) == 0)
                nLayer = Globals.LayerOthers;
            else nLayer = objXpScene.Scene.DefaultFramebufferLayer;
            Int32.TryParse(strLayerOffset, out nLayerOffset);
            nLayer += nLayerOffset;

            try
            {
                // This snapshot is compared with m_objSponsorsPrvInfo through IsSame, and it
                // replaces that field once the scene has been played.
                SponsorsInfo objSponsorsInfo = new SponsorsInfo();
                objSponsorsInfo.Scene = strScene;
                objSponsorsInfo.Framebuffer = nFramebuffer;
                objSponsorsInfo.Layer = nLayer;
                objSponsorsInfo.LayerOffset = nLayerOffset;
                if (alsSponsors != null)
                {
                    for (int i = 0; i < alsSponsors.Count; i++)
                        objSponsorsInfo.SponsorsList.Add((string)alsSponsors[i]);
                }

                // Identical sponsor content on a live scene only replays the director and returns
                // without touching tags or fields.
                bool bSame = false;
                if (objXpScene.IsOnline)
                {
                    bSame = (m_objSponsorsPrvInfo != null ? m_objSponsorsPrvInfo.IsSame(objSponsorsInfo) : false);
                    if (bSame)
                    {
                        objXpScene.SceneDirector.Play(false, -1);
                        return;
                    }
                }

                // Preparation matches GenBoardOn, except there is no animation controller lookup.
                // A previously shown sponsor scene is removed through SponsorsOff before the new
                // placement is set.
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                    if (m_objSponsorsScene != null)
                        SponsorsOff();
                    objXpScene.FrameBufferIndex = nFramebuffer;
                    objXpScene.LayerIndex = nLayer;
                }

                // There are ten logo slots, "^LOGO SPONSOR 1" to "^LOGO SPONSOR 10". Slots past
                // the end of the list get an empty value, which clears leftover logos. Sponsors
                // beyond ten stay in the snapshot but are not shown.
                for (int i = 0; i < 10; i++)
                {
                    string strTag = "^LOGO SPONSOR " + (i + 1).ToString();
                    string strValue = objSponsorsInfo.SponsorsList.Count > i ? objSponsorsInfo.SponsorsList[i] : string.Empty;
                    setSponsorLogo(objXpScene, strTag, strValue);
                }

                // The online/offline play logic is the same as in GenBoardOn: offline scenes are
                // rewound and brought online, and live scenes are stopped and replayed.
                bool bStarted = false;
                bool bEnded = false;
                if (!objXpScene.IsOnline)
                {
                    objXpScene.SceneDirector.Position = 0;
                    setSceneOnline(objXpScene, "SponsorsOn", out bStarted, out bEnded);
                }
                else
                    objXpScene.SceneDirector.Stop();

                if (!bStarted && !bEnded)
                    objXpScene.SceneDirector.Play(false, -1);

                // Recording the scene, snapshot and flag lets SponsorsOff find the scene, and lets
                // the next SponsorsOn detect unchanged content.
                m_objSponsorsScene = objXpScene;
                m_objSponsorsPrvInfo = objSponsorsInfo;
                m_bSponsorsOn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "SponsorsOn failed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Mirrors GenBoardOff. The remembered scene, or a lookup by the stored name, is taken
        /// offline only if it is live, and the state is cleared in every case.
        /// </summary>
        public void SponsorsOff()
        {
            if (m_bSponsorsOn && m_objSponsorsPrvInfo != null)
            {
                try
                {
                    RallaTixScene objScene = m_objSponsorsScene;
                    if (objScene == null && !string.IsNullOrEmpty(m_objSponsorsPrvInfo.Scene))
                        objScene = m_xpEngine.GetScene(m_objSponsorsPrvInfo.Scene);

                    if (objScene != null && objScene.IsOnline)
                        setSceneOffline(objScene, "SponsorsOff");
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.Error, "SponsorsOff failed. Reason: " + ex.Message);
                }
            }
            m_bSponsorsOn = false;
            m_objSponsorsPrvInfo = null;
            m_objSponsorsScene = null;
        }

        // LineUps Slab On
        public void LineUpsSlabOn(string strTitle, string strTeamXML, ArrayList alsLineUp, string strSponsor)
        {
            // The variant is chosen by whether a sponsor is given; a null or empty sponsor picks
            // the NO SPONSOR scene. GetScene also receives the others framebuffer and layer.
            string strScene = string.IsNullOrEmpty(strSponsor) ? "SLAB LEFT LineUP NO SPONSOR" : "SLAB LEFT LineUP";
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "LineUpsOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                // An offline scene gets the usual preparation. An online scene is rewound to
                // position 0, with a 100 ms pause before its tags are rewritten.
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    objXpScene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }
                // Index 1 writes the team's tags into the first team slot of the scene.
                setTeamTags(objXpScene, strTeamXML, 1);
                setSponsorLogo(objXpScene, strSponsor);
                setTitle(objXpScene, strTitle);
                // The qualifier is filled from the title string as well.
                setQualifier(objXpScene, strTitle);
                // At most five players are written, and alsLineUp must not be null because Count
                // is read directly. With fewer than five players, the higher-numbered slots are
                // not written in this call.
                int nPlayerListCount = alsLineUp.Count;
                if (nPlayerListCount > 5)
                    nPlayerListCount = 5;
                for (int i = 0; i < nPlayerListCount; i++)
                {
                    // Each lineup entry is itself a key/value ArrayList. An empty entry leaves
                    // every field blank for that slot, and an entry that is not an ArrayList
                    // becomes null, so reading its Count throws into the catch.
                    ArrayList alsPlayer = alsLineUp[i] as ArrayList;
                    string strIdx = (i + 1).ToString();
                    string strNum = string.Empty;
                    string strName = string.Empty;
                    string strLastname = string.Empty;
                    string strFirstname = string.Empty;
                    string strPos = string.Empty;
                    string strPosLong = string.Empty;
                    Dictionary<string, string> dct;
                    if (alsPlayer.Count > 0)
                    {
                        dct = arrayListToDictionary(alsPlayer);
                        strNum = getDctValue(dct, "Num");
                        strName = getDctValue(dct, "Name");
                        strLastname = getDctValue(dct, "Lastname");
                        strFirstname = getDctValue(dct, "Firstname");
                        strPos = getDctValue(dct, "Pos");
                        strPosLong = getDctValue(dct, "PosLong");
                    }
                    // Tag numbers are 1-based, so the player at index 0 goes to "PLAYER 1".
                    objXpScene.SetTagText("^NUM PLAYER " + strIdx, strNum);
                    objXpScene.SetTagText("^PLAYER " + strIdx, strName);
                    objXpScene.SetTagText("^FIRSTNAME PLAYER " + strIdx, strFirstname);
                    objXpScene.SetTagText("^LASTNAME PLAYER " + strIdx, strLastname);
                    objXpScene.SetTagText("^POSITION PLAYER " + strIdx, strPos);
                    objXpScene.SetTagText("^POSITIONLONG PLAYER " + strIdx, strPosLong);
                }

                // The two-argument overload is used here, without the started/ended flags that the
                // board methods check.
                setSceneOnline(objXpScene, "LineUpsSlabOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "LineUpsSlabOn failed. Reason: " + ex.Message);
            }
        }

        // LineUps 1-12 On
        public void LineUpsOn(string strTitle, string strTeamXML, ArrayList alsLineUp, string strSponsor)
        {
            // The 12-slot lineup always uses the same base scene, placed on the others framebuffer
            // and layer.
            string strScene = "SLAB LEFT LineUP 1-12 BASE";
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "LineUpsOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    objXpScene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }
                setTeamTags(objXpScene, strTeamXML, 1);
                setSponsorLogo(objXpScene, strSponsor);
                // Players are bottom-aligned in the twelve slots. nEmpty is the number of unused
                // slots, those first slots are blanked, and players fill the rest in order. For
                // example, with 8 players, slots 1 to 4 are blanked, player 0 goes to slot 5 and
                // player 7 to slot 12.
                int nPlayerListCount = alsLineUp.Count;
                if (nPlayerListCount > 12)
                    nPlayerListCount = 12;
                int nEmpty = 12 - nPlayerListCount;
                if (nEmpty > 0)
                {
                    for (int i = 0; i < nEmpty; i++)
                    {
                        string strIdx = (i + 1).ToString();
                        objXpScene.SetTagText("^NUM PLAYER " + strIdx, string.Empty);
                        objXpScene.SetTagText("^PLAYER " + strIdx, string.Empty);
                        objXpScene.SetTagText("^FIRSTNAME PLAYER " + strIdx, string.Empty);
                        objXpScene.SetTagText("^LASTNAME PLAYER " + strIdx, string.Empty);
                        objXpScene.SetTagText("^POSITION PLAYER " + strIdx, string.Empty);
                        objXpScene.SetTagText("^POSITIONLONG PLAYER " + strIdx, string.Empty);
                    }
                }
                int j = 0;
                while (j < nPlayerListCount)
                {
                    ArrayList alsPlayer = alsLineUp[j] as ArrayList;
                    // The slot number is nEmpty + 1, and nEmpty is incremented with j at the end
                    // of each pass, so the slot and the list index advance together.
                    string strIdx = (nEmpty + 1).ToString();
                    string strNum = string.Empty;
                    string strName = string.Empty;
                    string strLastname = string.Empty;
                    string strFirstname = string.Empty;
                    string strPos = string.Empty;
                    string strPosLong = string.Empty;
                    if (alsPlayer.Count > 0)
                    {
                        Dictionary<string, string> dct = arrayListToDictionary(alsPlayer);
                        strNum = getDctValue(dct, "Num");
                        strName = getDctValue(dct, "Name");
                        strLastname = getDctValue(dct, "Lastname");
                        strFirstname = getDctValue(dct, "Firstname");
                        strPos = getDctValue(dct, "Pos");
                        strPosLong = getDctValue(dct, "PosLong");
                    }
                    objXpScene.SetTagText("^NUM PLAYER " + strIdx, strNum);
                    objXpScene.SetTagText("^PLAYER " + strIdx, strName);
                    objXpScene.SetTagText("^FIRSTNAME PLAYER " + strIdx, strFirstname);
                    objXpScene.SetTagText("^LASTNAME PLAYER " + strIdx, strLastname);
                    objXpScene.SetTagText("^POSITION PLAYER " + strIdx, strPos);
                    objXpScene.SetTagText("^POSITIONLONG PLAYER " + strIdx, strPosLong);

                    j++;
                    nEmpty++;
                }
                // With fewer than twelve players, the scene is played only up to a computed frame.
                // That frame is the position of the event clip named "^ON" plus the player count,
                // made relative to the "^ON" animation controller clip when one exists. For
                // example, an event at 250 and a controller at 100 give 150. A full lineup or a
                // missing clip keeps -1.
                int nLastPlayerFrame = -1;
                if (nPlayerListCount < 12)
                {
                    // object list
                    List<XPression.xpSceneDirectorClip> listClips;
                    // GetClips lists the scene's event clips, and GetClipFromList picks one of
                    // them by name.
                    listClips = RallaTixTrackEvent.GetClips(objXpScene, XPression.SceneDirectorClipType.ct_Event);
                    XPression.xpSceneDirectorClip objLastPlayerClip =
                        RallaTixTrackEvent.GetClipFromList("^ON " + nPlayerListCount.ToString(), listClips);
                    if (objLastPlayerClip != null)
                    {
                        nLastPlayerFrame = objLastPlayerClip.Position;
                        listClips = RallaTixTrackEvent.GetClips(objXpScene, XPression.SceneDirectorClipType.ct_AnimController);
                        XPression.xpSceneDirectorClip objAnimControllerClip =
                            RallaTixTrackEvent.GetClipFromList("^ON", listClips);
                        if (objAnimControllerClip != null)
                        {
                            nLastPlayerFrame = objLastPlayerClip.Position - objAnimControllerClip.Position;
                        }
                    }
                }

                // Title and qualifier are set after the player tags; as in the slab variant, the
                // qualifier receives the title string.
                setTitle(objXpScene, strTitle);
                setQualifier(objXpScene, strTitle);
                // A negative frame plays the scene normally. Otherwise the four-argument overload
                // plays it from 0 to nLastPlayerFrame.
                if (nLastPlayerFrame < 0)
                    setSceneOnline(objXpScene, "LineUpsOn");
                else
                    setSceneOnline(objXpScene, 0, nLastPlayerFrame, "LineUpsOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "LineUpsOn failed. Reason: " + ex.Message);
            }
        }

        // LineUps Off
        public void LineUpsOff()
        {
            // All three lineup slab scenes are taken down by name regardless of which one is
            // showing, so this one call covers LineUpsOn and both LineUpsSlabOn variants.
            setSceneOffline("SLAB LEFT LineUP 1-12 BASE", "LineUpsOff");
            setSceneOffline("SLAB LEFT LineUP NO SPONSOR", "LineUpsOff");
            setSceneOffline("SLAB LEFT LineUP", "LineUpsOff");
        }

        // LineUps Fullscreen On
        public void LineUpsFSOn(string strTitle, string strSubtitle, string strVTeamXML, string strHTeamXML,
            ArrayList alsVLineUp, ArrayList alsHLineUp, string strSponsor)
        {
            // The fullscreen lineup shows the visitor team as team 1 and the home team as team 2,
            // with five rows each.
            string strScene = "STARTING LINEUP FULLSCREEN";
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "LineUpsFSOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    objXpScene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }
                setTeamTags(objXpScene, strVTeamXML, 1);
                setTeamTags(objXpScene, strHTeamXML, 2);
                setSponsorLogo(objXpScene, strSponsor);
                // Each of the five rows writes one player tag set per team, then the shared
                // "^POSITION n" tag for that row.
                for (int i = 0; i < 5; i++)
                {
                    string strIdx = (i + 1).ToString();
                    string strPos = string.Empty;
                    for (int j = 1; j <= 2; j++)
                    {
                        string strTeam = " TEAM " + j.ToString();
                        string strNum = string.Empty;
                        string strName = string.Empty;
                        string strLastname = string.Empty;
                        string strFirstname = string.Empty;
                        string strPlayerPos = string.Empty;
                        string strPlayerPosLong = string.Empty;
                        // Both lineup lists must be non-null. A row index past a list's end leaves
                        // that team's fields blank for the row.
                        ArrayList alsLineup = (j == 1) ? alsVLineUp : alsHLineUp;
                        if (alsLineup.Count > i)
                        {
                            ArrayList alsPlayer = alsLineup[i] as ArrayList;
                            Dictionary<string, string> dct = arrayListToDictionary(alsPlayer);
                            strNum = getDctValue(dct, "Num");
                            strName = getDctValue(dct, "Name");
                            strLastname = getDctValue(dct, "Lastname");
                            strFirstname = getDctValue(dct, "Firstname");
                            strPlayerPos = getDctValue(dct, "Pos");
                            strPlayerPosLong = getDctValue(dct, "PosLong");
                        }

                        // The shared position starts from the visitor's position. A non-empty home
                        // position is appended with "/" only when it differs. For example, "G" and
                        // "F" give "G/F", "G" and "G" give "G", and an empty visitor position with
                        // "F" gives "F".
                        if (j > 1)
                        {
                            if (!string.IsNullOrEmpty(strPlayerPos))
                            {
                                if (!string.IsNullOrEmpty(strPos))
                                {
                                    if (strPlayerPos != strPos)
                                        strPos = strPos + "/" + strPlayerPos;
                                }
                                else
                                    strPos = strPlayerPos;
                            }
                        }
                        else
                            strPos = strPlayerPos;

                        objXpScene.SetTagText("^NUM PLAYER " + strIdx + strTeam, strNum);
                        objXpScene.SetTagText("^PLAYER " + strIdx + strTeam, strName);
                        objXpScene.SetTagText("^FIRSTNAME PLAYER " + strIdx + strTeam, strFirstname);
                        objXpScene.SetTagText("^LASTNAME PLAYER " + strIdx + strTeam, strLastname);
                        objXpScene.SetTagText("^POSITION PLAYER " + strIdx + strTeam, strPlayerPos);
                        objXpScene.SetTagText("^POSITIONLONG PLAYER " + strIdx + strTeam, strPlayerPosLong);
                    }
                    // This is written after both teams are processed, so it holds the combined
                    // value for the row.
                    objXpScene.SetTagText("^POSITION " + strIdx, strPos);
                }
                setTitle(objXpScene, strTitle);
                setQualifier(objXpScene, strTitle);
                setSubTitle(objXpScene, strSubtitle);

                setSceneOnline(objXpScene, "LineUpsFSOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "LineUpsFSOn failed. Reason: " + ex.Message);
            }
        }

        // LineUps Fullscreen Off
        public void LineUpsFSOff()
        {
            setSceneOffline("STARTING LINEUP FULLSCREEN", "LineUpsFSOff");
        }

        // Team Stats On
        public void TeamStatsOn(string strVisitorCode, string strHomeCode, string strCategory, string strVisitorValue, string strHomeValue)
        {
            // The comparison scene is not rewound when already online. The text tags are simply
            // overwritten, and setSceneOnline runs only for an offline scene, so a live comparison
            // updates in place without replaying.
            RallaTixScene objXpScene = m_xpEngine.GetScene("Team Comparisons", "TeamStatsOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                // setTeamNames is called here without team objects, unlike the other methods,
                // which pass parsed TeamTransInfo values.
                setTeamNames(objXpScene);
                setTeamLogos(objXpScene, strVisitorCode, strHomeCode);
                objXpScene.SetTagText("^STAT TEAM 1", strVisitorValue);
                objXpScene.SetTagText("^STAT TEAM 2", strHomeValue);
                objXpScene.SetTagText("^CAT", strCategory);
                if (!objXpScene.IsOnline)
                    setSceneOnline(objXpScene, "TeamStatsOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "TeamStatsOn failed. Reason: " + ex.Message);
            }
        }

        // Team Stats Off
        public void TeamStatsOff()
        {
            setSceneOffline("Team Comparisons", "TeamStatsOff");
        }

        // Game Summary On
        public void GameSummaryOn(string strTitle, string strVisitorInfoXML, string strHomeInfoXML, ArrayList alsTeamStats, string strSponsor)
        {
            // Selects "GAME SUMMARY n", where n is the number of stats rows (minimum 1);
            // alsTeamStats must not be null. It first searches upward to m_nMaxGameSummaryLines
            // for the smallest existing scene and warns if that is larger. For example, 5 stats
            // with scenes 4 and 6 picks 6.
            string strScene = string.Empty;
            int nUseStats = (alsTeamStats.Count > 0) ? alsTeamStats.Count : 1;
            int nScene = 0;
            for (int i = nUseStats; i <= m_nMaxGameSummaryLines; i++)
            {
                string strCandidateScene = "GAME SUMMARY " + i.ToString();
                if (m_xpEngine.Engine.SceneExistsByName(strCandidateScene))
                {
                    strScene = strCandidateScene;
                    nScene = i;
                    if (i > nUseStats)
                        ErrorLog.Log(ErrorLogType.Warning, "GameSummaryStatsOn[" + nUseStats.ToString() + " Stats] - Unable to find 'Game Summary " + nUseStats.ToString() +
                            "' scene. Using 'Game Summary " + nScene.ToString() + "' scene instead.");
                    break;
                }
            }
            // If nothing is found upward, it searches downward from nUseStats to 0 for the largest
            // smaller scene. For example, 5 stats with only 3 and 4 picks 4 and logs a warning.
            // This search also covers nUseStats above the maximum, where the upward loop never
            // runs. A found "GAME SUMMARY 0" is used without a warning.
            if (nScene < 1 && nUseStats > 0)
            {
                for (int i = nUseStats; i >= 0; i--)
                {
                    string strCandidateScene = "GAME SUMMARY " + i.ToString();
                    if (m_xpEngine.Engine.SceneExistsByName(strCandidateScene))
                    {
                        strScene = strCandidateScene;
                        nScene = i;
                        break;
                    }
                }
                if (nScene > 0)
                    ErrorLog.Log(ErrorLogType.Warning, "GameSummaryStatsOn[" + nUseStats.ToString() + " Stats] - Unable to find 'Game Summary " + nUseStats.ToString() +
                        "' scene. Using 'Game Summary " + nScene.ToString() + "' scene instead.");
            }
            // With no matching scene at all, an error is logged and nothing is shown.
            if (string.IsNullOrEmpty(strScene))
            {
                ErrorLog.Log(ErrorLogType.Error, "GameSummaryStatsOn[" + nUseStats.ToString() + " Stats] failed. Reason: " +
                    "There are no 'Game Summary <#>' scenes found in the XPF.");
                return;
            }
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "GameSummaryStatsOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    objXpScene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }

                setTitle(objXpScene, strTitle);
                setQualifier(objXpScene, strTitle);
                setSponsorLogo(objXpScene, strSponsor);
                // Both team XML strings are parsed here without an empty check, and their Code is
                // read directly. Any exception from that is logged by the catch, and the scene is
                // not brought online.
                TeamTransInfo objVTeamInfo = TeamTransInfo.ObjectFromXMLString(strVisitorInfoXML);
                TeamTransInfo objHTeamInfo = TeamTransInfo.ObjectFromXMLString(strHomeInfoXML);
                setTeamLogos(objXpScene, objVTeamInfo.Code, objHTeamInfo.Code);
                setTeamNames(objXpScene, objVTeamInfo, objHTeamInfo);
                
                // The number of rows filled follows the chosen scene, not the stats count. A
                // larger scene gets its extra rows blanked, and a smaller one drops the extra
                // stats. Each row is [category, visitor, home]. Missing items stay empty, and a
                // non-string item becomes null through as.
                for (int i = 0; i < nScene; i++)
                {
                    string strIdx = (i + 1).ToString();
                    string strCat = string.Empty;
                    string strV = string.Empty;
                    string strH = string.Empty;
                    if (i < alsTeamStats.Count)
                    {
                        ArrayList alsStats = alsTeamStats[i] as ArrayList;
                        if (alsStats != null)
                        {
                            if (alsStats.Count > 0)
                                strCat = alsStats[0] as string;
                            if (alsStats.Count > 1)
                                strV = alsStats[1] as string;
                            if (alsStats.Count > 2)
                                strH = alsStats[2] as string;
                        }
                    }
                    objXpScene.SetTagText("^CAT " + strIdx, strCat);
                    objXpScene.SetTagText("^STAT " + strIdx + " TEAM 1", strV);
                    objXpScene.SetTagText("^STAT " + strIdx + " TEAM 2", strH);
                }

                setSceneOnline(objXpScene, "GameSummaryStatsOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "GameSummaryStatsOn failed. Reason: " + ex.Message);
            }
        }

        // Game Summary Info On
        public void GameSummaryInfoOn(string strTitle, string strVisitorInfoXML, string strHomeInfoXML, ArrayList alsInfo, string strSponsor)
        {
            // get first non-empty line, starting from end
            int nInfoUsed = 0;
            // Trailing empty lines are ignored: nInfoUsed is the index of the last non-empty line
            // plus one. For example, ["A", "", "B", "", ""] gives 3, with the inner blank counted,
            // and all-empty input gives 0.
            for (int i = alsInfo.Count - 1; i >= 0; i--)
            {
                string strInfo = alsInfo[i] as string;
                if (!string.IsNullOrEmpty(strInfo))
                {
                    nInfoUsed = i + 1;
                    break;
                }
            }
            // select scene
            string strScene = string.Empty;
            // The scene search works as in GameSummaryOn over "GAME SUMMARY n LINES", with a
            // minimum of 1. Here, picking a larger scene on the upward search is not logged; only
            // the downward fallback warns.
            int nUseInfo = (nInfoUsed > 0 ? nInfoUsed : 1);
            int nScene = 0;
            for (int i = nUseInfo; i <= m_nMaxGameSummaryLines; i++)
            {
                string strCandidateScene = "GAME SUMMARY " + i.ToString() + " LINES";
                if (m_xpEngine.Engine.SceneExistsByName(strCandidateScene))
                {
                    strScene = strCandidateScene;
                    nScene = i;
                    break;
                }
            }
            if (nScene < 1 && nUseInfo > 0)
            {
                for (int i = nUseInfo; i >= 0; i--)
                {
                    string strCandidateScene = "GAME SUMMARY " + i.ToString() + " LINES";
                    if (m_xpEngine.Engine.SceneExistsByName(strCandidateScene))
                    {
                        strScene = strCandidateScene;
                        nScene = i;
                        break;
                    }
                }
                // The warning reports nInfoUsed, which can be 0 when every line was empty.
                if (nScene > 0)
                    ErrorLog.Log(ErrorLogType.Warning, "GameSummaryInfoOn[" + nInfoUsed.ToString() + " Info] - Unable to find 'Game Summary " + nInfoUsed.ToString() +
                        " Lines' scene. Using 'Game Summary " + nScene.ToString() + " Lines' scene instead.");
            }
            if (string.IsNullOrEmpty(strScene))
            {
                ErrorLog.Log(ErrorLogType.Error, "GameSummaryInfoOn[" + nInfoUsed.ToString() + " Info] failed. Reason: " +
                    "There are no 'Game Summary <#> Lines' scenes found in the XPF.");
                return;
            }
            RallaTixScene objXpScene = m_xpEngine.GetScene(strScene, "GameSummaryInfoOn",
                Globals.FramebufferOthers, Globals.LayerOthers);
            if (objXpScene == null)
                return;
            try
            {
                if (!objXpScene.IsOnline)
                {
                    if (!objXpScene.UseLocalXpObjects)
                    {
                        objXpScene.InitActiveObjectsList();
                        objXpScene.InitActiveTrackAnimClips();
                    }
                    if (m_leagueOrNetworkChanged > objXpScene.LastUpdated)
                    {
                        updateLeagueNetworkThemes(objXpScene);
                        objXpScene.LastUpdated = DateTime.Now;
                    }
                }
                else
                {
                    objXpScene.SceneDirector.Position = 0;
                    Thread.Sleep(100);
                }

                setTitle(objXpScene, strTitle);
                setQualifier(objXpScene, strTitle);
                setSponsorLogo(objXpScene, strSponsor);
                TeamTransInfo objVTeamInfo = TeamTransInfo.ObjectFromXMLString(strVisitorInfoXML);
                TeamTransInfo objHTeamInfo = TeamTransInfo.ObjectFromXMLString(strHomeInfoXML);
                setTeamLogos(objXpScene, objVTeamInfo.Code, objHTeamInfo.Code);
                setTeamNames(objXpScene, objVTeamInfo, objHTeamInfo);
                
                // Lines up to the chosen scene's count are written; the first also goes to
                // "^INFO", and lines past alsInfo.Count are blanked. Trailing empty lines are
                // still written when they fall inside the scene's count.
                for (int i = 0; i < nScene; i++)
                {
                    string strIdx = (i + 1).ToString();
                    string strInfo = string.Empty;
                    if (i < alsInfo.Count)
                        strInfo = alsInfo[i] as string;
                    if (i == 0)
                        objXpScene.SetTagText("^INFO", strInfo);
                    objXpScene.SetTagText("^INFO " + strIdx, strInfo);
                }

                setSceneOnline(objXpScene, "GameSummaryInfoOn");
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, "GameSummaryInfoOn failed. Reason: " + ex.Message);
            }
        }

        // Game Summary Off
        public void GameSummaryOff()
        {
            // Both the stats and the LINES variants for every n from 1 to m_nMaxGameSummaryLines
            // are taken offline by name; the number-0 scenes are not included.
            for (int i = 0; i < m_nMaxGameSummaryLines; i++)
            {
                string strIdx = (i + 1).ToString();
                setSceneOffline("GAME SUMMARY " + strIdx, "GameSummaryOff");
                setSceneOffline("GAME SUMMARY " + strIdx + " LINES", "GameSummaryOff");
            }
        }

        #endregion
    }
}
