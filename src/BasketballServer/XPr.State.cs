/*
 * Holds the game state of the XPr remote object and the low-level helpers that push that state
 * into XPression scenes. Fields keep the latest league, network, team, clock, period, timeout and
 * sponsor values. Two nested classes snapshot board and sponsor content so that two snapshots can
 * be compared field by field with IsSame. The helpers look up scene objects, materials and
 * animation controllers by name, swap text and texture files, and take scenes on or offline. When
 * a lookup fails they log through ErrorLog and return false or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using BasketballRemote;
using MineRia;
using XPression;
using SolvaNex;
using System.Linq;

namespace BasketballServer
{
	public partial class XPr : MarshalByRefObject, IBasketballRemote
	{
		private bool   m_bLinkBugOnAndBigScore = true;
		private int    m_nMaxGameSummaryLines = 20;

		private string m_league = String.Empty;
		private string m_leaguePath = String.Empty;
		private string m_network = String.Empty;
		private string m_networkPath = String.Empty;
		/// <summary>
		/// Starts at DateTime.MinValue, which is earlier than any real timestamp.
		/// </summary>
		private DateTime m_leagueOrNetworkChanged = DateTime.MinValue;
		private string m_vteam = String.Empty;
		private string m_vteamFull = String.Empty;
		private string m_vteamCity = String.Empty;
		private string m_vteamLoc = String.Empty;
		private string m_vteamName = String.Empty;   
		private string m_vteamNickname = String.Empty;
		private string m_hteam = String.Empty;
		private string m_hteamFull = String.Empty;
		private string m_hteamCity = String.Empty;
		private string m_hteamLoc = String.Empty;
		private string m_hteamName = String.Empty;   
		private string m_hteamNickname = String.Empty;
		/// <summary>
		/// The game clock starts as the text 0:00, while the shot clock starts empty.
		/// </summary>
		private string m_clock = "0:00";
		private string m_shotclock = String.Empty;
		private string m_strBugTitle = String.Empty;
		private string m_strBugSponsor = String.Empty;
		private string m_strBigScoreSponsor = String.Empty;
		private string m_strLocation = String.Empty;
		private int m_vtimeouts = 4;
		private int m_htimeouts = 4;
		private string m_strBugBonusV = String.Empty;
		private string m_strBugBonusH = String.Empty;
		private string m_strDDMsg = String.Empty;
		/// <summary>
		/// Period numbering starts at 1, and m_regPeriods defaults to 4.
		/// </summary>
		private int m_period = 1;
		private int m_regPeriods = 4;
		private string m_periodDesc = String.Empty;
		private string m_pillMsg = String.Empty;
		/// <summary>
		/// Starts empty. setMatSponsorLogo passes it to findTeamLogoPath as the fallback image when
		/// no sponsor file resolves.
		/// </summary>
		private string m_strLeagueLogoFile = String.Empty;

		/// <summary>
		/// Snapshot of one board graphic: where it is drawn (framebuffer, layer, offset and scene)
		/// plus its text and four lists of lines. IsSame compares it as a whole.
		/// </summary>
		private class GenBoardInfo
		{
			/// <summary>
			/// Int32.MinValue stays until a real value is assigned, so a snapshot with unset
			/// placement differs from any snapshot whose placement was assigned.
			/// </summary>
			public int Framebuffer = Int32.MinValue;
			public int Layer       = Int32.MinValue;
			public int LayerOffset = Int32.MinValue;
			public string Scene    = String.Empty;

			public string Visitor    = String.Empty;
			public string Home       = String.Empty;
			public string Title      = String.Empty;
			public string Subtitle   = String.Empty;
			public string Sponsor    = String.Empty;
			public List<string> Info = new List<string>();
			public List<string> InfoLong = new List<string>();
			public List<string> VisitorInfo = new List<string>();
			public List<string> HomeInfo = new List<string>();

			// Constructor...
			public GenBoardInfo() {}

			// Check to see if two objects are the same...
			public bool IsSame(GenBoardInfo objInfo)
			{
				if(objInfo == null) {return false;}
				// String.Compare(string, string) is culture-sensitive and case-sensitive, so the
				// names Home and home count as different.
				if(String.Compare(this.Scene, objInfo.Scene) != 0) {return false;}
				if(this.Framebuffer != objInfo.Framebuffer) {return false;}
				if(this.Layer != objInfo.Layer) {return false;}
				if(this.LayerOffset != objInfo.LayerOffset) {return false;}
				if(String.Compare(this.Visitor, objInfo.Visitor) != 0) {return false;}
				if(String.Compare(this.Home, objInfo.Home) != 0) {return false;}
				if(String.Compare(this.Title, objInfo.Title) != 0) {return false;}
				if(String.Compare(this.Subtitle, objInfo.Subtitle) != 0) {return false;}
				if(String.Compare(this.Sponsor, objInfo.Sponsor) != 0) {return false;}
				// The counts of all four lists are compared before any element. Lists of unequal
				// length therefore return false without indexing past the shorter one.
				if(this.Info.Count != objInfo.Info.Count) {return false;}
				if(this.InfoLong.Count != objInfo.InfoLong.Count) {return false;}
				if(this.VisitorInfo.Count != objInfo.VisitorInfo.Count) {return false;}
				if(this.HomeInfo.Count != objInfo.HomeInfo.Count) {return false;}
				// Elements are matched by position, so the same lines in a different order make
				// the snapshots differ.
				for(int i = 0; i < this.Info.Count; i++)
				{
					if(String.Compare(this.Info[i], objInfo.Info[i]) != 0) {return false;}
				}
				for(int i = 0; i < this.InfoLong.Count; i++)
				{
					if(String.Compare(this.InfoLong[i], objInfo.InfoLong[i]) != 0) {return false;}
				}
				for(int i = 0; i < this.VisitorInfo.Count; i++)
				{
					if(String.Compare(this.VisitorInfo[i], objInfo.VisitorInfo[i]) != 0) {return false;}
				}
				for(int i = 0; i < this.HomeInfo.Count; i++)
				{
					if(String.Compare(this.HomeInfo[i], objInfo.HomeInfo[i]) != 0) {return false;}
				}
				return true;
			}
		}

		/// <summary>
		/// Holds placement plus an ordered sponsor list. Its IsSame follows the same rules as
		/// GenBoardInfo's, applied to a single list.
		/// </summary>
		private class SponsorsInfo
		{
			public int Framebuffer = Int32.MinValue;
			public int Layer       = Int32.MinValue;
			public int LayerOffset = Int32.MinValue;
			public string Scene    = String.Empty;

			public List<string> SponsorsList = new List<string>();

			// Constructor...
			public SponsorsInfo() {}

			// Check to see if two objects are the same...
			public bool IsSame(SponsorsInfo objInfo)
			{
				if(objInfo == null) {return false;}
				if(String.Compare(this.Scene, objInfo.Scene) != 0) {return false;}
				if(this.Framebuffer != objInfo.Framebuffer) {return false;}
				if(this.Layer != objInfo.Layer) {return false;}
				if(this.LayerOffset != objInfo.LayerOffset) {return false;}
				if(this.SponsorsList.Count != objInfo.SponsorsList.Count) {return false;}
				for(int i = 0; i < this.SponsorsList.Count; i++)
				{
					if(String.Compare(this.SponsorsList[i], objInfo.SponsorsList[i]) != 0) {return false;}
				}
				return true;
			}
		}

		/// <summary>
		/// Wraps an xpScene. Scene is left null when the named scene cannot be loaded, so users
		/// must check it before use.
		/// </summary>
		private class SceneObj
		{
			public xpScene Scene;

			public SceneObj(xpScene objScene)
			{
				this.Scene = objScene;
			}

			public SceneObj(string name, xpEngine engine)
			{
				try
				{
					// Both a false return and an exception from the engine are logged and leave
					// Scene null instead of propagating.
					if(!engine.GetSceneByName(name, out this.Scene))
					{
						ErrorLog.Log(ErrorLogType.Error, "Unable to load Scene '" + name + "' from the Xpf project");
						this.Scene = null;
					}
				}
				catch(Exception ex)
				{
					ErrorLog.Log(ErrorLogType.Error, "Unable to load Scene '" + name + "' from the Xpf project. Reason: " + ex.Message);
					this.Scene = null;
				}
			}
		}

		#region *** Preselected Functions ***

		// FUNCTION: getSceneObject()
		// Handle getting scene objects and avoiding exceptions.
		private xpBaseObject getSceneObject(xpScene objScene, string strObjName)
		{
			xpBaseObject objBase;
			// Returns null and logs when the name is absent. Callers such as setSceneObjectVisible
			// and setSceneLeagueLogo therefore treat a missing object as a no-op.
			if(!objScene.GetObjectByName(strObjName, out objBase))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get scene object '" + strObjName + "'");
				return null;
			}
			return objBase;
		}

		// FUNCTION: getSceneAnimController()
		// Handle getting an animController
		private xpAnimController getSceneAnimController(xpScene objScene, string strAnimName)
		{
			xpAnimController objAnimController;
			// Follows the same null-and-log rule as getSceneObject, applied to animation
			// controllers.
			if(!objScene.GetAnimControllerByName(strAnimName, out objAnimController))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'");
				return null;
			}
			return objAnimController;
		}

		// FUNCTION: setSceneObjectVisible()
		// Handle setting visibility of scene objects
		private void setSceneObjectVisible(xpScene objScene, string strObjName, bool bVisible)
		{
			xpBaseObject objBase = getSceneObject(objScene, strObjName);
			if(objBase != null) {objBase.Visible = bVisible;}
		}

		// FUNCTION: setObjectVisible()
		// Handle setting visibility of a material object (already otained)
		private void setObjectVisible(xpBaseObject objBase, bool bVisible)
		{
			if(objBase != null) {objBase.Visible = bVisible;}
		}

		// FUNCTION: setSceneOffline()
		private bool setSceneOffline(string strSceneName, string strActionName, int nStart, int nEnd)
		{
			xpScene objScene = this.getScene(strSceneName, strActionName);
			// Returns false at once when getScene yields null, before any online check.
			if(objScene == null) {return false;}

			// Because && binds tighter than ||, this reads as AnimateOff || (neither bug nor big
			// score). Example: with AnimateOff false and the bug scene, bUseFade is false and
			// SetOffline uses m_xpTransFade. For any other scene, nStart..nEnd plays with the wait
			// flag set and then the scene goes offline.
			bool bUseFade = MineRia.Globals.AnimateOff || objScene != m_sceneBug && objScene != m_sceneBigScore;
			try
			{
				// Take it offline if it is online...
				if(objScene.IsOnline)
				{
					if(bUseFade)
					{
						objScene.SceneDirector.PlayRange(nStart, nEnd, true);
						objScene.SetOffline();
					}
					else
					{
						objScene.SetOffline(m_xpTransFade);
					}
				}
				// deleteScene runs whether or not the scene was online. It is skipped only when an
				// earlier step threw.
				deleteScene(strSceneName);
				return true;
			}
			catch(Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed. Reason: " + ex.Message);
			}
			return false;
		}

		// FUNCTION: setSceneOnline()
		private bool setSceneOnline(string strSceneName, string strActionName, int nStart, int nEnd)
		{
			xpScene objScene = this.getScene(strSceneName, strActionName);
			if(objScene == null) {return false;}

			try
			{
				// Set it online...
				if(!objScene.IsOnline)
				{
					objScene.SetOnline(nStart);
				}
				objScene.SceneDirector.PlayRange(nStart, nEnd, true);
				return true;
			}
			catch(Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed. Reason: " + ex.Message);
			}
			return false;
		}
		
		// FUNCTION: getSceneTextValue()
		private string getSceneTextValue(xpScene objScene, string strTextName)
		{
			xpBaseObject objBase = null;	
			// The return value of GetObjectByName is ignored; only the out value decides. The
			// object must be a text object, because the direct cast throws InvalidCastException
			// otherwise. A missing object gives an empty string, which cannot be told apart from
			// empty text.
			objScene.GetObjectByName(strTextName, out objBase);
			if(objBase != null)
			{
				xpTextObject objText = (xpTextObject)objBase;
				return objText.Text;
			}
			return String.Empty;
		}
	
		// FUNCTION: setSceneTextValue()
		private bool setSceneTextValue(xpScene objScene, string strTextName, string strValue)
		{
			xpBaseObject objBase = null;	
			// Returns false only when the object is missing. A non-text object makes the cast
			// throw instead.
			objScene.GetObjectByName(strTextName, out objBase);
			if(objBase != null)
			{
				xpTextObject objText = (xpTextObject)objBase;
				objText.Text = strValue;
				return true;
			}
			return false;
		}

		// FUNCTION: setSceneTextValueWithFade()
		private bool setSceneTextValueWithFade(xpScene objScene, string strTextName, string strValue)
		{
			xpBaseObject objBase = null;	
			objScene.GetObjectByName(strTextName, out objBase);
			if(objBase != null)
			{
				xpTextObject objText = (xpTextObject)objBase;
				// Unchanged text is left alone and no fade runs, yet the method still returns
				// true. Otherwise the object fades to 0, the text is swapped while hidden, and it
				// fades back to 100.
				if(objText.Text != strValue)
				{
					objText.FadeTo(0, 1, 0, true);
					objText.Text = strValue;
					objText.FadeTo(100, 1, 0, false);
				}
				return true;
			}
			return false;
		}

		// FUNCTION: setSceneTextValue()
		// This version supports returning the text object.
		private bool setSceneTextValue(xpBaseObject objBaseText, string strValue)
		{
			// Takes an object that was already fetched, avoiding a second name lookup. Null gives
			// false.
			if(objBaseText != null)
			{
				xpTextObject objText = (xpTextObject)objBaseText;
				objText.Text = strValue;
				return true;
			}
			return false;
		}

		// FUNCTION: setSceneTextValue()
		// This version supports returning the text object.
		private bool setSceneTextValue(xpScene objScene, string strTextName, string strValue, out xpBaseObject objBase)
		{
			// Hands the found object back through objBase so that later updates can use the
			// overload above without another lookup. objBase is null when the name is not found.
			objScene.GetObjectByName(strTextName, out objBase);
			if(objBase != null)
			{
				xpTextObject objText = (xpTextObject)objBase;
				objText.Text = strValue;
				return true;
			}
			return false;
		}

		// FUNCTION: setSceneLogo()
		// This function redefines the image file of the texture.
		private bool setSceneLogo(xpScene objScene, string strLogoName, string strFile)
		{
			// The file is checked first, so a missing path leaves the texture untouched and
			// returns false.
			if(!File.Exists(strFile)) {return false;}

			// Get the image object...
			xpBaseObject objImg = null;
			objScene.GetObjectByName(strLogoName, out objImg);
			if(objImg == null) {return false;}

			// Get the Material of the image...
			xpMaterial objMat = null;			
			// Only material slot 0 is used, matching every other material call in this class.
			if(!objImg.GetMaterial(0, out objMat)) {return false;}

			try
			{
				// Get the texture...
				xpBaseShader objTex = null;
				if(objMat.GetShaderByName("Texture2D", out objTex))
				{
					if(objTex.SetFileName(strFile))
					{
						// The edited material is written back to slot 0 after its texture file
						// changes. Any exception from the shader calls is swallowed, and the
						// method returns false.
						objImg.SetMaterial(0, objMat);
						return true;
					}
				}
			}
			catch
			{                
			}            
			return false;
		}

		// FUNCTION: setSceneMatValue()
		private bool setSceneMatValue(xpScene objScene, string strMatName, xpMaterial matValue)
		{
			xpBaseObject objMat = null;	
			objScene.GetObjectByName(strMatName, out objMat);
			if(objMat != null)
			{
				objMat.SetMaterial(0, matValue);
				return true;
			}
			return false;
		}

		// FUNCTION: setSceneTeamLogo()
		private bool setSceneTeamLogo(xpScene objScene, string strMatName, string strImgName, string strTeamCode, string strActionName)
		{
			// Get the material from the project...
			xpMaterial tmpMat = null; 
			// A failed lookup is logged but does not stop the method. tmpMat stays null and flows
			// on to setSceneMatValue below.
			if(!m_xpEngine.Engine.GetMaterialByName(strMatName, out tmpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to get '" + strMatName + "'");
			}

			// If it found it, try to load the proper texture into it...
			string strImgPath = String.Empty;
			if(tmpMat != null)
			{
				strImgPath = findTeamLogoPath(strTeamCode);
				// An empty path from findTeamLogoPath drops the material. An unresolved team code
				// therefore leads to a null material being assigned to the image instead of the
				// previous logo.
				if(strImgPath.Length < 1) {tmpMat = null;}
			}

			// Set the material on the scene...
			if(tmpMat != null)
			{
				try
				{
					xpBaseShader objTex = null;
					if(tmpMat.GetShaderByName("Texture2D", out objTex))
					{
						objTex.SetFileName(strImgPath);
					}
				}
				catch(Exception eX)
				{
					// The exception is only logged. The material is still applied below, and true
					// is returned.
					ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the Team Logo. Reason: " + eX.Message);
				}
			}

			// Always update the scene to make sure it's cleared out...
			setSceneMatValue(objScene, strImgName, tmpMat);
			// True only when both the material and a logo path were found.
			return (tmpMat != null);
		}

		// FUNCTION: setSceneTeamLogo()
		// Edit the file for the given team within the image object itself.
		private bool setSceneTeamLogo(xpScene objScene, string strObjName, string strTeamCode, string strActionName)
		{
			// Unlike the overload above, this edits the object's own slot-0 material in place
			// rather than a project material fetched by name.
			xpBaseObject objImage = null;
			objScene.GetObjectByName(strObjName, out objImage);
			if(objImage == null)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the Team Logo '" + strObjName + "'. Reason: Object not found.");
				return false;
			}

			xpMaterial objMat = null;
			if(!objImage.GetMaterial(0, out objMat))
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the Team Logo '" + strObjName + "'. Reason: Object doesn't have a material assigned.");
				return false;
			}

			// If it found it, try to load the proper texture into it...
			string strImgPath = String.Empty;
			if(objMat != null)
			{
				strImgPath = findTeamLogoPath(strTeamCode);
				if(strImgPath.Length < 1) {objMat = null;}
			}

			// Set the material on the scene...
			if(objMat != null)
			{
				try
				{
					xpBaseShader objTex = null;
					if(objMat.GetShaderByName("Texture2D", out objTex))
					{
						objTex.SetFileName(strImgPath);
						// True only once SetFileName is reached. A missing Texture2D shader falls
						// through to false without a log entry.
						return true;
					}
				}
				catch(Exception eX)
				{
					ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the Team Logo. Reason: " + eX.Message);
				}
			}

			return false;
		}

		// FUNCTION: setMatSponsorLogo()
		// Handle setting the Sponsor material & texture
		private bool setMatSponsorLogo(string strMatName, string strSponsorFile, string strActionName)
		{
			xpMaterial tmpMat = null;
			// Fetches a project material by name. A lookup failure is logged, and the method then
			// returns false further down.
			if(!m_xpEngine.Engine.GetMaterialByName(strMatName, out tmpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Sponsor Material '" + strMatName + "'");
			}

			if(tmpMat != null)
			{
				string strSponsorImgPath = String.Empty;
				// The sponsor file is tried first if given, otherwise m_strLeagueLogoFile through
				// findTeamLogoPath. Example: an empty strSponsorFile skips the sponsor lookup and
				// goes straight to the league logo. If that also resolves to empty, the method
				// returns false and the texture is unchanged.
				if(strSponsorFile.Length > 0)
				{
					strSponsorImgPath = findSponsorLogoPath(strSponsorFile);
				}
				if(strSponsorImgPath.Length < 1)
				{
					strSponsorImgPath = findTeamLogoPath(m_strLeagueLogoFile);
				}
				if(strSponsorImgPath.Length > 0)
				{
					xpBaseShader objTex = null;
					if(tmpMat.GetShaderByName("Texture2D", out objTex))
					{
						objTex.SetFileName(strSponsorImgPath);
						// The result of SetFileName is not checked; reaching this call is enough
						// to return true.
						return true;
					}
				}
			}
			return false;
		}

		// FUNCTION: setSceneHeadshot()
		// Update the headshot file directly in the scene image object
		private bool setSceneHeadshot(xpScene objScene, string strObjName, string strHeadshotFile, string strHSFolder, string strActionName)
		{
			xpBaseObject objImage = null;
			objScene.GetObjectByName(strObjName, out objImage);
			if(objImage == null)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Headshot Material for '" + strObjName + "'. Reason: Object not found.");
				return false;
			}

			xpMaterial objMat = null;
			if(!objImage.GetMaterial(0, out objMat))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Headshot Material for '" + strObjName + "'. Reason: Object doesn't have any assigned material.");
				return false;
			}

			if(objMat != null)
			{
				string strHeadshotPath = String.Empty;
				// An empty headshot name or an unresolved path returns false with no log entry,
				// and shader exceptions below are swallowed.
				if(strHeadshotFile.Length > 0)
				{
					strHeadshotPath = findHeadshotPath(strHeadshotFile, strHSFolder);
				}
				if(strHeadshotPath.Length > 0)
				{
					try
					{
						xpBaseShader objTex = null;
						if(objMat.GetShaderByName("Texture2D", out objTex))
						{
							objTex.SetFileName(strHeadshotPath);
							return true;
						}
					}
					catch
					{
					}
				}
			}
			return false;
		}

		// FUNCTION: setMatHeadshot()
		// Handle setting the Headshot material & texture
		private bool setMatHeadshot(string strMatName, string strHeadshotFile, string strHSFolder, string strActionName)
		{
			xpMaterial tmpMat = null;
			// Follows the same flow as setSceneHeadshot, but on a project material by name. There
			// is no try/catch, so shader exceptions reach the caller.
			if(!m_xpEngine.Engine.GetMaterialByName(strMatName, out tmpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Headshot Material '" + strMatName + "'");
			}

			if(tmpMat != null)
			{
				string strHeadshotPath = String.Empty;
				if(strHeadshotFile.Length > 0)
				{
					strHeadshotPath = findHeadshotPath(strHeadshotFile, strHSFolder);
				}
				if(strHeadshotPath.Length > 0)
				{
					xpBaseShader objTex = null;
					if(tmpMat.GetShaderByName("Texture2D", out objTex))
					{
						objTex.SetFileName(strHeadshotPath);
						return true;
					}
				}
			}
			return false;
		}

		// FUNCTION: setSceneLeagueLogo()
		// Handle setting the League logo material & texture
		private bool setSceneLeagueLogo(xpScene objScene, string strImgName, string strLogoFile, string strActionName)
		{
			xpMaterial matLogo  = null;

			xpBaseObject objImg = this.getSceneObject(objScene, strImgName);
			// GetMaterial is only tried when the object exists. Otherwise matLogo stays null and
			// the image is hidden below.
			if(objImg != null) {objImg.GetMaterial(0, out matLogo);}

			string strImgPath = String.Empty;
			if(matLogo != null)
			{
				strImgPath = findLeagueLogoPath(strLogoFile);
				if(strImgPath.Length < 1) {matLogo = null;}
			}
			if(matLogo != null)
			{
				try
				{
					// Get / Set the texture...
					xpBaseShader objTex = null;
					if(matLogo.GetShaderByName("Texture2D", out objTex))
					{
						objTex.SetFileName(strImgPath);
					}
        
					// Make it visibile...
					this.setSceneObjectVisible(objScene, strImgName, true);
					// The image is made visible and given the material only when a logo path
					// resolved.
					this.setSceneMatValue(objScene, strImgName, matLogo);
				}
				catch(Exception eX)
				{
					// After an exception the method still returns true, because matLogo is
					// non-null.
					ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the League Logo. Reason: " + eX.Message);
				}
			}
			else {this.setSceneObjectVisible(objScene, strImgName, false);}
  
			// Return result...
			return (matLogo != null);
		}
		#endregion

	}
}
