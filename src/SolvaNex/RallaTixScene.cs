/*
 * Wraps one graphics scene and drives it: bringing it online or offline on a frame buffer and
 * layer, playing frame ranges, fading, and writing text, fonts, visibility, images and video files
 * into named objects. Several calls block the caller by polling the scene every 100 ms, up to a
 * bound worked out from a frame count or a duration. Failures are mostly logged through ErrorLog
 * and turned into false, null or empty results. Named objects are found in one of two ways: by
 * walking the scene on each call, or by scanning a cache that InitActiveObjectsList builds from
 * objects whose names start with '^' and pass IsTagValid; m_bUseLocalXpObjects picks the path.
 * InitActiveTrackAnimClips separately caches scene-director tracks and clips for EnableAnimTrack
 * and the GetTrack* lookups, and Dispose drops all these references.
 */
using System;
using System.Collections.Generic;
using XPression;
using MineRia;     // Error Logging

namespace SolvaNex
{
	/// <summary>
	/// Both the frame buffer and layer indexes start at 0 and are handed to the scene only when
	/// SetOnline runs, so set them before bringing the scene online.
	/// </summary>
	public class RallaTixScene : IDisposable
	{
		/// <summary>
		/// Aspect-ratio class of the last image measured by SetTagLogo(string, string); None means
		/// no image was measured in that call.
		/// </summary>
		public enum LogoWidthType
		{
			None,
			Square,	// Ratio between 0.75 (3:4) and 1.25 (5:4)
			Wide,	// Ratio > 1.25
			Narrow,	// Ratio < 0.75
		}

		#region Constructor and Destructor
		/// <summary>
		/// Only stores the scene. The object cache and the track caches stay empty, and cache
		/// lookup stays off, until InitActiveObjectsList and InitActiveTrackAnimClips are called.
		/// </summary>
		public RallaTixScene(xpScene scene)
		{
            m_xpScene = scene;
		}

		/// <summary>
		/// Finalizer path: dispose(false) only marks the instance disposed and touches no managed
		/// references.
		/// </summary>
		~RallaTixScene()
		{
			dispose(false);

		}

		#endregion

		/// <summary>
		/// Replacing the scene does not rebuild the cached objects or tracks, which keep referring
		/// to the previous scene until the Init methods run again.
		/// </summary>
		public xpScene Scene
		{
			get { return m_xpScene; }
			set { m_xpScene = value; }
		}

		public int FrameBufferIndex
		{
			get { return m_nFrameBufferIndex; }
			set { m_nFrameBufferIndex = value; }
		}

		public int LayerIndex
		{
			get { return m_nLayerIndex; }
			set { m_nLayerIndex = value; }
		}

		/// <summary>
		/// Returns null when no scene is held, for example after Dispose; other members use
		/// m_xpScene without this check.
		/// </summary>
		public xpSceneDirector SceneDirector
		{
			get
			{
				if (m_xpScene == null)
					return null;

				return m_xpScene.SceneDirector;
			}
		}

		/// <summary>
		/// Only records the indexes. A scene that is already online stays where it is, because
		/// SetOnline passes them to the scene only while it is offline.
		/// </summary>
		public void SetFrameBufferAndLayer(int nFrameBufferIndex, int nLayerIndex)
		{
			m_nLayerIndex = nLayerIndex;
			m_nFrameBufferIndex = nFrameBufferIndex;
		}


		/// <summary>
		/// Reads the scene directly, so it throws if no scene is held.
		/// </summary>
		public bool IsOnline { get { return m_xpScene.IsOnline; } }

		public bool SetOnline()
		{
			return SetOnline(null);
		}

		/// <summary>
		/// Returns true at once when the scene is already online. Otherwise it asks for the scene
		/// on the stored frame buffer and layer, then polls IsOnline up to 20 times with 100 ms
		/// sleeps. It therefore blocks for at most about 2 s before logging and returning false.
		/// </summary>
		public bool SetOnline(xpTransition xpTrans)
		{
			try
			{
				if (!m_xpScene.IsOnline)
				{
					ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOnline - Fb=" + m_nFrameBufferIndex.ToString() + " Lyr=" + m_nLayerIndex.ToString());
					m_xpScene.SetOnline(m_nFrameBufferIndex, m_nLayerIndex, 0, xpTrans);

					for (int i = 0; !m_xpScene.IsOnline && i < 20; i++)
						System.Threading.Thread.Sleep(100);

					if (!m_xpScene.IsOnline)
					{
						ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: <Unknown>");
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: " + ex.Message);
			}
			return false;
		}
        
		/// <summary>
		/// Brings the scene online, then plays a frame range and blocks until the director reaches
		/// the end frame or the poll budget runs out. A negative frame stands for the director's
		/// current position. When both frames are negative it calls Play(false, 50) and returns
		/// without waiting. The result of SetOnline is not checked here. Budget example: start 0
		/// and end 60 give 60 / 3 + 1 = 21 polls of 100 ms, about 2.1 s.
		/// </summary>
		public bool SetOnline(int nStartFrame, int nEndFrame)
		{
			try
			{
				SetOnline();

				if (nStartFrame < 0)
				{
					if (nEndFrame < 0)
					{
						m_xpScene.SceneDirector.Play(false, 50);
						return true;
					}
					nStartFrame = (int)m_xpScene.SceneDirector.Position;
				}

				if (nEndFrame < 0)
					nEndFrame = (int)m_xpScene.SceneDirector.Position;

				m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);
				int nWait;
				for (nWait = 0; m_xpScene.SceneDirector.Position < nEndFrame && nWait < (nEndFrame - nStartFrame) / 3 + 1; nWait++)
					System.Threading.Thread.Sleep(100);

				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: " + ex.Message);
			}
			return false;
		}

		public bool SetOffline()
		{
			return SetOffline(null);
		}

		/// <summary>
		/// Returns true at once when the scene is already offline. Without a transition it polls up
		/// to 10 times, about 1 s. With a transition the bound is Duration / 3 + 1 polls, so a
		/// Duration of 30 gives 11 polls of 100 ms.
		/// </summary>
		public bool SetOffline(xpTransition xpTrans)
		{
			try
			{
				if (m_xpScene.IsOnline)
				{
					ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOffline");
					m_xpScene.SetOffline(xpTrans);

					int nRetry = 0;
					int nMaxRetry = 10;

					if (xpTrans != null)
						nMaxRetry = xpTrans.Duration / 3 + 1;

					while (m_xpScene.IsOnline && nRetry < nMaxRetry)
					{
						System.Threading.Thread.Sleep(100);
						nRetry++;
					}

					if (m_xpScene.IsOnline)
					{
						ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: <Unknown>");
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Plays an outro range while the scene is still online, then takes the scene offline with
		/// no transition and polls up to 10 times. Negative frames resolve to the director's
		/// current position for PlayRange. A scene that is already offline returns true without
		/// playing anything.
		/// </summary>
		public bool SetOffline(int nStartFrame, int nEndFrame)
		{
			try
			{
				if (m_xpScene.IsOnline)
				{
					int nFromFrame = nStartFrame >= 0 ? nStartFrame : (int)m_xpScene.SceneDirector.Position;
					int nToFrame = nEndFrame >= 0 ? nEndFrame : (int)m_xpScene.SceneDirector.Position;

					m_xpScene.SceneDirector.PlayRange(nFromFrame, nToFrame, false);
					int nWait;
					for (nWait = 0; m_xpScene.SceneDirector.Position < nEndFrame && nWait < (nEndFrame - nStartFrame) / 3 + 1; nWait++)
						System.Threading.Thread.Sleep(100);

                    ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOffline");
					// The outro range has already been played above, which is why no transition is
					// passed here.
					m_xpScene.SetOffline(null);

					nWait = 0;
					while (m_xpScene.IsOnline && nWait < 10)
					{
						System.Threading.Thread.Sleep(100);
						nWait++;
					}

					if (m_xpScene.IsOnline)
					{
						ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: <Unknown>");
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Starts a fade of the scene's Alpha to 0 over nDuration. With bWait it polls every 100 ms
		/// until Alpha reaches 0 or nDuration / 3 + 1 polls pass; 15 gives 6 polls. It returns true
		/// even if the wait ran out before the fade finished.
		/// </summary>
		public bool FadeOff(int nDuration, bool bWait)
		{
			try
			{
				m_xpScene.FadeTo(0.0, nDuration, 0, false);

				if (bWait)
				{
					for (int nRetry = 0; m_xpScene.Alpha > 0.0 && nRetry < nDuration / 3 + 1; nRetry++)
						System.Threading.Thread.Sleep(100);
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::FadeOff failed. Reason: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Mirror of FadeOff toward an Alpha of 100, with the same poll bound. True only means the
		/// fade was started without an exception.
		/// </summary>
		public bool FadeOn(int nDuration, bool bWait)
		{
			try
			{
				m_xpScene.FadeTo(100.0, nDuration, 0, false);

				if (bWait)
				{
					for (int nRetry = 0; m_xpScene.Alpha < 100.0 && nRetry < nDuration / 3 + 1; nRetry++)
						System.Threading.Thread.Sleep(100);
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::FadeOn failed. Reason: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Brings the scene online if needed, then plays nStartFrame to nEndFrame. If SetOnline
		/// fails, nothing is played and nothing more is logged here. Exceptions are logged and
		/// swallowed, so callers get no result.
		/// </summary>
		public void Play(int nStartFrame, int nEndFrame, bool bWait)
		{
			try
			{
                // Captured before SetOnline, so that only a scene that was already running is
                // stopped before the new range starts.
                bool bAlreadyOnline = m_xpScene.IsOnline;
				if (!m_xpScene.IsOnline)
					SetOnline();

				if (m_xpScene.IsOnline)
				{
                    if (bAlreadyOnline)
                        m_xpScene.SceneDirector.Stop();

				    if (nStartFrame > nEndFrame)
				    {
					    m_xpScene.SceneDirector.PlayRange(nEndFrame, nStartFrame, false);   // StartFrame must be < EndFrame
					    m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);
				    }
				    else
					    m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);

					// After WaitFor the director is stopped and pinned to nEndFrame. The scene
					// then rests on the end frame even if the wait gave up early, or if WaitFor
					// returned at once because the position lay outside the range.
					if (bWait)
					{
						WaitFor(nStartFrame, nEndFrame);
						m_xpScene.SceneDirector.Stop();
                        m_xpScene.SceneDirector.Position = nEndFrame;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Play scene '" + m_xpScene.Name + "' failed. Reason: " + ex.Message);
			}
		}

		/// <summary>
		/// Hides each direct child of objBase except objChildVisible. With a non-empty prefix, only
		/// children whose names start with it (case-sensitive) are hidden, and the others keep
		/// their state. objChildVisible is made visible afterwards whether or not it is a child of
		/// objBase.
		/// </summary>
		public void HideAllChildrenExcept(xpBaseObject objBase, xpBaseObject objChildVisible, string strChildPrefix)
		{
			try
			{
                xpBaseObject xpFirstChild;
				if (objBase.GetFirstChild(out xpFirstChild))
				{
                    xpBaseObject xpChild = xpFirstChild;
					xpBaseObject xpChildNext = null;
					do
					{
                        if (xpChild != objChildVisible)
						{
							if (strChildPrefix.Length > 0)
							{
								if (xpChild.Name.StartsWith(strChildPrefix))
									xpChild.Visible = false;
							}
							else
								xpChild.Visible = false;
						}

						// The sibling walk ends when GetNextSibling fails or comes back to the
						// first child, so a sibling chain that loops back is visited only once.
						if (xpChild.GetNextSibling(out xpChildNext))
						{
							xpChild = xpChildNext;
							if (xpChild == xpFirstChild)
								xpChild = null;
						}
						else
							xpChild = null;

					} while (xpChild != null);
				}
				if (objChildVisible != null)
					objChildVisible.Visible = true;
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to hide all tag children. Reason: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the first direct child whose name matches strName ignoring case, walking
		/// siblings the same way as HideAllChildrenExcept. Returns null when none matches or an
		/// exception is logged.
		/// </summary>
		public xpBaseObject GetXpChildByName(xpBaseObject objBase, string strName)
		{
			try
			{
                xpBaseObject xpFirstChild;
				if (objBase.GetFirstChild(out xpFirstChild))
				{
                    xpBaseObject xpChild = xpFirstChild;
					xpBaseObject xpChildNext = null;

					do
					{
						if (string.Compare(xpChild.Name, strName, true) == 0)
							return xpChild;

						if (xpChild.GetNextSibling(out xpChildNext))
						{
							xpChild = xpChildNext;
							if (xpChild == xpFirstChild)
								xpChild = null;
						}
						else
							xpChild = null;

					} while (xpChild != null);
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to find child named '" + strName + "'. Reason: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Resolves a tag name to a scene object. A name with '|' after its first character is a
		/// path: the first segment is looked up in the scene, and each later segment must name a
		/// direct child of the object before it, ignoring case. So 'A|B|C' finds scene object 'A',
		/// then its child 'B', then that child's 'C'; a missing segment gives null. A name without
		/// '|', or one starting with '|', is looked up whole. Nothing is caught here.
		/// </summary>
		public xpBaseObject TagObject(string strTagName)
		{
            xpBaseObject xpTagObj = null;
			int pos = strTagName.IndexOf('|');
			if (pos > 0)
			{
				string[] names = strTagName.Split('|');

				if (m_xpScene.ObjectExistsByName(names[0]))
					m_xpScene.GetObjectByName(names[0], out xpTagObj);

				for (int i = 1; i < names.Length; i++)
				{
					if (xpTagObj == null)
						break;

                    xpBaseObject xpChild = null;
					xpTagObj.GetFirstChild(out xpChild);
					while (xpChild != null && string.Compare(xpChild.Name, names[i], true) != 0)
						xpChild.GetNextSibling(out xpChild);

					if (xpChild == null)
					{
						xpTagObj = null;
						break;
					}
					else
						xpTagObj = xpChild;
				}
			}
			else
			{
				if (m_xpScene.ObjectExistsByName(strTagName))
					m_xpScene.GetObjectByName(strTagName, out xpTagObj);
			}

			return xpTagObj;
		}

		/// <summary>
		/// Null when the tag is missing or the object found is not a text object.
		/// </summary>
		public xpTextObject TagTextObject(string strTagName)
		{
			return TagObject(strTagName) as xpTextObject;
		}

		/// <summary>
		/// In cache mode, every cached entry with this name (ignoring case) gets the text, and the
		/// result is true if any write succeeded; names outside the cache are not looked up in the
		/// scene. Otherwise the name is resolved through TagObject, including '|' paths. A write
		/// failure is logged, not thrown.
		/// </summary>
		public bool SetTagText(string strTagName, string strText)
		{
			bool bOK = false;
			if (m_bUseLocalXpObjects)
			{
				for (int i = 0; i < XpObjects.Count; i++)
				{
					if (string.Compare(XpObjects[i].Name, strTagName, true) == 0)
					{
						xpTextObject xpTextObj = XpObjects[i].XpObj as xpTextObject;
						if (xpTextObj != null)
						{
							try
							{
								xpTextObj.Text = strText;
								bOK = true;
							}
							catch (Exception ex)
							{
                                ErrorLog.Log(ErrorLogType.Error, "Scene[" + Scene.Name + "]::SetTagText '" + strTagName + "' failed. Reason: " + ex.Message);
							}
						}
					}
				}
			}
			else
			{
				xpTextObject xpTextObj = TagTextObject(strTagName);
				if (xpTextObj != null)
				{
					try
					{
						xpTextObj.Text = strText;
						bOK = true;
					}
					catch (Exception ex)
					{
                        ErrorLog.Log(ErrorLogType.Error, "Scene[" + Scene.Name + "]::SetTagText '" + strTagName + "' failed. Reason: " + ex.Message);
					}
				}
			}
			return bOK;
		}

		/// <summary>
		/// Always resolves through TagObject, even in cache mode. An unknown tag or a non-text
		/// object gives an empty string.
		/// </summary>
		public string GetTagText(string strTagName)
		{
            xpTextObject xpTextObj = TagTextObject(strTagName);
			if (xpTextObj != null)
				return xpTextObj.Text;

			return string.Empty;
		}

		/// <summary>
		/// Uses the same two lookup paths as SetTagText, with no exception handling of its own. The
		/// text is saved and cleared before the font is assigned, then written back, so the same
		/// string is applied again under the new font.
		/// </summary>
		public bool SetTagTextFont(string strTagName, xpFont objFont)
		{
			if (objFont == null)
				return false;

			bool bOK = false;
			if (m_bUseLocalXpObjects)
			{
				for (int i = 0; i < XpObjects.Count; i++)
				{
					if (string.Compare(XpObjects[i].Name, strTagName, true) == 0)
					{
						xpTextObject xpTextObj = XpObjects[i].XpObj as xpTextObject;
						if (xpTextObj != null)
						{
							string strSaveText = xpTextObj.Text;
							xpTextObj.Text = string.Empty;
							xpTextObj.CurrentFont = objFont;
							xpTextObj.Text = strSaveText;
							bOK = true;
						}
					}
				}
			}
			else
			{
				xpTextObject xpTextObj = TagTextObject(strTagName);
				if (xpTextObj != null)
				{
					string strSaveText = xpTextObj.Text;
					xpTextObj.Text = string.Empty;
					xpTextObj.CurrentFont = objFont;
					xpTextObj.Text = strSaveText;
					bOK = true;
				}
			}
			return bOK;
		}

		/// <summary>
		/// In cache mode, all cached entries with a matching name change visibility; otherwise the
		/// one object resolved by TagObject does. An unknown tag is ignored.
		/// </summary>
		public void SetTagVisible(string strTagName, bool bVisible)
		{
			if (m_bUseLocalXpObjects)
			{
				for (int i = 0; i < XpObjects.Count; i++)
				{
					if (string.Compare(XpObjects[i].Name, strTagName, true) == 0)
						XpObjects[i].XpObj.Visible = bVisible;
				}
			}
			else
			{
                xpBaseObject xpTagObj = TagObject(strTagName);
				if (xpTagObj != null)
					xpTagObj.Visible = bVisible;
			}
		}

		/// <summary>
		/// A null object is ignored.
		/// </summary>
		public void SetTagVisible(xpBaseObject objBase, bool bVisible)
		{
			if (objBase != null)
				objBase.Visible = bVisible;
		}

		/// <summary>
		/// Returns null without logging when no controller has that name. A lookup that fails after
		/// the existence check is logged.
		/// </summary>
		public xpAnimController GetAnimController(string strAnimName)
		{
            xpAnimController xpAnimCtl = null;
			try
			{
				if (m_xpScene.AnimControllerExistsByName(strAnimName))
				{
					if (!m_xpScene.GetAnimControllerByName(strAnimName, out xpAnimCtl))
					{
						ErrorLog.Log(ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'. Reason: Controller not found");
						xpAnimCtl = null;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'. Reason: " + ex.Message);
			}
			return xpAnimCtl;
		}

		// Note: ONLY call this is Fwd or Rew are the only possibles
		public xpAnimController GetAnimControllerWithDir(string strAnimName, bool bFwd)
		{
			// Scans controllers in index order and returns the first one named strAnimName
			// (ignoring case) whose PlayDirection is pd_Forward when bFwd is true, or pd_Backward
			// otherwise. Several controllers can thus share one name and be told apart by
			// direction. Null when none matches.
			try
			{
				if (m_xpScene.AnimControllerExistsByName(strAnimName))
				{
					for (int i = 0; i < m_xpScene.AnimControllerCount; i++)
					{
                        xpAnimController xpAnimCtl = null;
						if (m_xpScene.GetAnimController(i, out xpAnimCtl) && string.Compare(xpAnimCtl.Name, strAnimName, true) == 0)
						{
							if (bFwd)
							{
								if (xpAnimCtl.PlayDirection != PlayDirection.pd_Forward)
									continue;
								return xpAnimCtl;
							}
							else
							{
								if (xpAnimCtl.PlayDirection == PlayDirection.pd_Backward)	// Rev
									return xpAnimCtl;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'. Reason: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// A new RallaTixAnimController wrapper is created on every call; null when the controller
		/// is missing.
		/// </summary>
		public RallaTixAnimController GetRallaTixAnimController(string strAnimName)
		{
			xpAnimController xpAnimCtl = GetAnimController(strAnimName);
			if (xpAnimCtl != null)
				return new RallaTixAnimController(xpAnimCtl);
			return null;
		}

		/// <summary>
		/// Same as GetRallaTixAnimController, but chooses the controller by play direction through
		/// GetAnimControllerWithDir.
		/// </summary>
		public RallaTixAnimController GetRallaTixAnimControllerWithDir(string strAnimName, bool bFwd)
		{
			xpAnimController xpAnimCtl = GetAnimControllerWithDir(strAnimName, bFwd);
			if (xpAnimCtl != null)
				return new RallaTixAnimController(xpAnimCtl);
			return null;
		}

		/// <summary>
		/// Reset to None at the start of each SetTagLogo(string, string) call, and set only in
		/// cache mode when an image file is read. With several matching objects, the last one
		/// measured wins.
		/// </summary>
		LogoWidthType m_eLastTagLogoWidthType = LogoWidthType.None;
		public LogoWidthType LastTagLogoWidthType { get { return m_eLastTagLogoWidthType; } }

		/// <summary>
		/// Applies an image to the object or objects named strTagName through material 0. In cache
		/// mode, strLogoPath may be a file, which is used directly, or a folder that is searched
		/// for a file named after the material; every cached entry with the name is processed, and
		/// true means at least one succeeded. Otherwise the tag is resolved by TagObject,
		/// strLogoPath must be an existing file, and only a 'Texture2D' shader is tried. An empty
		/// tag or path returns false.
		/// </summary>
		public bool SetTagLogo(string strTagName, string strLogoPath)
		{
			m_eLastTagLogoWidthType = LogoWidthType.None;
			if (strTagName.Length < 1 || strLogoPath.Length < 1)
				return false;

			bool bRetVal = false;

			string strError = "Scene[" + Scene.Name + "]::SetTagLogo '" + strTagName + "' failed. Reason: ";
			if (m_bUseLocalXpObjects)
			{
				// Both are built from the same path, so the code can tell a file from a folder by
				// which one Exists.
				System.IO.DirectoryInfo diLogo = new System.IO.DirectoryInfo(strLogoPath);
				System.IO.FileInfo fiLogo = new System.IO.FileInfo(strLogoPath);

				for (int i = 0; i < XpObjects.Count; i++)
				{
					if (string.Compare(XpObjects[i].Name, strTagName, true) == 0)
					{
                        xpBaseObject xpTagObj = XpObjects[i].XpObj;
                        xpMaterial xpTagMtl = null;
						if (!xpTagObj.GetMaterial(0, out xpTagMtl))
						{
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the material");
							continue;
						}

						string strLogoFilePath = string.Empty;
						string strMtlShaderFilePath = string.Empty;
						if (fiLogo.Exists)
							strLogoFilePath = strLogoPath;
						else if (diLogo.Exists)
						{
							// In folder mode the material name must start with '^'. The base file
							// name is the text up to the next '^', or the rest of the name if
							// there is no second caret. For example, a material named '^HOME^x'
							// gives 'HOME', and the folder is then searched for 'HOME.*'. A name
							// not starting with '^' gives no file.
							strMtlShaderFilePath = xpTagMtl.Name;

							// Strip '^' and any stuff that isn't part of the filename
							int nCaretIndex = strMtlShaderFilePath.IndexOf('^');
							if (nCaretIndex == 0)	// The ^ must be the first character
							{
								int nCaretIndex2 = strMtlShaderFilePath.IndexOf('^', 1);
								if (nCaretIndex2 > nCaretIndex)	// Skip the first one
									strMtlShaderFilePath = strMtlShaderFilePath.Substring(1, nCaretIndex2 - 1);
								else
									strMtlShaderFilePath = strMtlShaderFilePath.Substring(1);
							}
							else
								strMtlShaderFilePath = string.Empty;

							if (!string.IsNullOrEmpty(strMtlShaderFilePath))
							{
								// Only the top folder is searched, and when several extensions
								// match, the first file GetFiles returns is used.
								System.IO.FileInfo[] arrFileInfo = diLogo.GetFiles(strMtlShaderFilePath + ".*", System.IO.SearchOption.TopDirectoryOnly);
								if (arrFileInfo.Length > 0)
									strLogoFilePath = arrFileInfo[0].FullName;
							}
						}
						else
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - Logo folder '" + strLogoPath + "' not found");

						if (!string.IsNullOrEmpty(strLogoFilePath))
						{
							try
							{
                                xpBaseShader xpShader = null;
                                // Shader names are tried in this order, and the first one present
                                // on the material is used.
                                string strShaderName = "Texture2D";
                                if (!xpTagMtl.ShaderExistsByName(strShaderName))
                                {
                                    strShaderName = "Texture 2D";
                                    if (!xpTagMtl.ShaderExistsByName(strShaderName))
                                    {
                                        strShaderName = "Texture";
                                        if (!xpTagMtl.ShaderExistsByName(strShaderName))
                                        {
                                            strShaderName = string.Empty;
                                        }
                                    }
                                }

								if (strShaderName.Length > 0)
								{
									if (xpTagMtl.GetShaderByName(strShaderName, out xpShader))
									{
										// The image is decoded from an in-memory copy of the
										// file's bytes only to measure its aspect ratio. Example:
										// 1920 x 1080 gives 1.78, so Wide; 600 x 800 gives exactly
										// 0.75, which is not below 0.75 and so counts as Square.
										System.Drawing.Image bmp = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(strLogoFilePath)));
										double fRatio = bmp.Width / (double)bmp.Height;
										bmp.Dispose();

										// fRatio > 1.0 = wider than tall; < 1.0 = taller than wide
										if (fRatio > 1.25)
											m_eLastTagLogoWidthType = LogoWidthType.Wide;
										else if (fRatio < 0.75)
											m_eLastTagLogoWidthType = LogoWidthType.Narrow;
										else
											m_eLastTagLogoWidthType = LogoWidthType.Square;

										// The width type is recorded before this check, so it is
										// updated even when the shader already points at the same
										// file. In that case nothing is reassigned and the call
										// counts as success. Otherwise the edited material is put
										// back into slot 0.
										if (string.Compare(xpShader.FileName, strLogoFilePath, true) != 0)
										{
											if (xpShader.SetFileName(strLogoFilePath))
											{
												xpTagObj.SetMaterial(0, xpTagMtl);
												bRetVal = true;
											}
											else
												ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename");
										}
										else
											bRetVal = true;
									}
									else
										ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the shader");
								}
								else
									ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the shader - Unable to find shader 'Texture2D' nor 'Texture'");
							}
							catch (Exception ex)
							{
								ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - " + ex.Message);
							}
						}
						else if (diLogo.Exists)
						{
							// In folder mode with no file found, the log names the pattern that
							// was searched for, or says that the material name gave none.
							if (string.IsNullOrEmpty(strMtlShaderFilePath))
								ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - File not found");
							else
								ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - No matches for file '" + strMtlShaderFilePath + ".*' was found");
						}
					}
				}
			}
			else
			{
                // This path ignores folders and never measures the image, so LastTagLogoWidthType
                // stays None.
                xpBaseObject xpTagObj = TagObject(strTagName);
				if (xpTagObj == null)
					return false;

				if (!System.IO.File.Exists(strLogoPath))
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - File not found");
					return false;
				}

                xpMaterial xpTagMtl = null;
				if (!xpTagObj.GetMaterial(0, out xpTagMtl))
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the material");
					return false;
				}

				try
				{
                    xpBaseShader xpShader = null;
					if (xpTagMtl.GetShaderByName("Texture2D", out xpShader))
					{
						if (xpShader.SetFileName(strLogoPath))
						{
							xpTagObj.SetMaterial(0, xpTagMtl);
							bRetVal = true;
						}
						else
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename");
					}
					else
						ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the shader");
				}
				catch (Exception ex)
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - " + ex.Message);
				}
			}

			return bRetVal;
		}

		/// <summary>
		/// Same flow as SetTagLogo(string, string) but for the 'Video' shader. There is no
		/// aspect-ratio measurement, and a looser rule reads the file name from the material.
		/// </summary>
		public bool SetTagVideo(string strTagName, string strVideoPath)
		{
			if (strTagName.Length < 1 || strVideoPath.Length < 1)
				return false;

			bool bRetVal = false;

			string strError = "Scene[" + Scene.Name + "]::SetTagVideo '" + strTagName + "' failed. Reason: ";
			if (m_bUseLocalXpObjects)
			{
				System.IO.DirectoryInfo diVideo = new System.IO.DirectoryInfo(strVideoPath);
				System.IO.FileInfo fiVideo = new System.IO.FileInfo(strVideoPath);

				for (int i = 0; i < XpObjects.Count; i++)
				{
					if (string.Compare(XpObjects[i].Name, strTagName, true) == 0)
					{
                        xpBaseObject xpTagObj = XpObjects[i].XpObj;
                        xpMaterial xpTagMtl = null;
						if (!xpTagObj.GetMaterial(0, out xpTagMtl))
						{
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the material");
							continue;
						}

						string strVideoFilePath = string.Empty;
						if (fiVideo.Exists)
							strVideoFilePath = strVideoPath;
						else if (diVideo.Exists)
						{
                            // A caret may sit anywhere here. Two carets give the text between
                            // them; one caret after the start gives the text before it; a leading
                            // caret gives the text after it; no caret uses the whole material
                            // name. So 'clip^1' gives 'clip' and 'a^clip^b' also gives 'clip'.
                            string strMtlShaderFilePath = xpTagMtl.Name;

							// Strip '^' and any stuff that isn't part of the filename
							int nCaretIndex = strMtlShaderFilePath.IndexOf('^');
							if (nCaretIndex >= 0)
							{
								int nCaretIndex2 = strMtlShaderFilePath.IndexOf('^', nCaretIndex + 1);
								if (nCaretIndex2 > nCaretIndex)	// Use the two carets found
									strMtlShaderFilePath = strMtlShaderFilePath.Substring(nCaretIndex + 1, nCaretIndex2 - nCaretIndex - 1);
								else if (nCaretIndex > 0)		// Only one caret found so use the prefix
									strMtlShaderFilePath = strMtlShaderFilePath.Substring(0, nCaretIndex);
								else							// ... a caret is found at offset 0 so use the suffix after the caret
									strMtlShaderFilePath = strMtlShaderFilePath.Substring(nCaretIndex + 1);
							}

							if (!string.IsNullOrEmpty(strMtlShaderFilePath))
							{
								System.IO.FileInfo[] arrFileInfo = diVideo.GetFiles(strMtlShaderFilePath + ".*", System.IO.SearchOption.TopDirectoryOnly);
								if (arrFileInfo.Length > 0)
									strVideoFilePath = arrFileInfo[0].FullName;
							}
						}
						else
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - Video folder '" + strVideoPath + "' not found");

						if (!string.IsNullOrEmpty(strVideoFilePath))
						{
							try
							{
								xpBaseShader	xpShader = null;
								if (xpTagMtl.GetShaderByName("Video", out xpShader))
								{
									if (string.Compare(xpShader.FileName, strVideoFilePath, true) != 0)
									{
										if (xpShader.SetFileName(strVideoFilePath))
										{
											xpTagObj.SetMaterial(0, xpTagMtl);
											bRetVal = true;
										}
										else
											ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename");
									}
									else
										bRetVal = true;
								}
								else
									ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the shader");
							}
							catch (Exception ex)
							{
								ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - " + ex.Message);
							}
						}
						else if (diVideo.Exists)
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - File not found");
					}
				}
			}
			else
			{
                xpBaseObject xpTagObj = TagObject(strTagName);
				if (xpTagObj == null)
					return false;

				if (!System.IO.File.Exists(strVideoPath))
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - File not found");
					return false;
				}

                xpMaterial xpTagMtl = null;
				if (!xpTagObj.GetMaterial(0, out xpTagMtl))
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the material");
					return false;
				}

				try
				{
                    xpBaseShader xpShader = null;
					if (xpTagMtl.GetShaderByName("Video", out xpShader))
					{
						if (xpShader.SetFileName(strVideoPath))
						{
							xpTagObj.SetMaterial(0, xpTagMtl);
							bRetVal = true;
						}
						else
							ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename");
					}
					else
						ErrorLog.Log(ErrorLogType.Error, strError + "Unable to get the shader");
				}
				catch (Exception ex)
				{
					ErrorLog.Log(ErrorLogType.Error, strError + "Unable to set the shader filename - " + ex.Message);
				}
			}
			return bRetVal;
		}

		/// <summary>
		/// Applies an image file to an object that is already resolved, through its 'Texture2D'
		/// shader. Unlike the name-based overload, it never updates LastTagLogoWidthType and always
		/// sets the file name, even when it is unchanged.
		/// </summary>
		public bool SetTagLogo(xpBaseObject objLogo, string strLogoPath)
		{
			if (strLogoPath.Length < 1)
				return false;

			if (objLogo == null)
			{
				ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Logo object is null");
				return false;
			}

			string strObjectName = objLogo.Name;

			if (!System.IO.File.Exists(strLogoPath))
			{
				ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strObjectName + "' to '" + strLogoPath + "'. File not found");
				return false;
			}

			xpMaterial xpTagMtl = null;
			if (!objLogo.GetMaterial(0, out xpTagMtl))
			{
				ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Unable to get the material for '" + strObjectName + "'");
				return false;
			}

			try
			{
				xpBaseShader xpShader = null;
				if (xpTagMtl.GetShaderByName("Texture2D", out xpShader))
				{
					if (xpShader.SetFileName(strLogoPath))
					{
						objLogo.SetMaterial(0, xpTagMtl);
						return true;
					}
					else
						ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strObjectName + "' to '" + strLogoPath + "'");
				}
				else
					ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Unable to get the shader for '" + strObjectName + "'");
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strObjectName + "' - Reason: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Resolves the tag through TagObject in every mode and returns the file name of the
		/// 'Texture2D' shader on material 0. On failure it logs an error and returns an empty
		/// string.
		/// </summary>
		public string GetTagLogo(string strTagName)
		{
            xpBaseObject xpTagObj = TagObject(strTagName);
			if (xpTagObj == null)
			{
				ErrorLog.Log(ErrorLogType.Error, "GetTagLogo - Unable to find the object '" + strTagName + "'");
				return string.Empty;
			}

            xpMaterial xpTagMtl = null;
			if (!xpTagObj.GetMaterial(0, out xpTagMtl))
			{
				ErrorLog.Log(ErrorLogType.Error, "GetTagLogo - Unable to get the material for '" + strTagName + "'");
				return string.Empty;
			}

			try
			{
                xpBaseShader xpShader = null;
				if (xpTagMtl.GetShaderByName("Texture2D", out xpShader))
					return xpShader.FileName;
				else
					ErrorLog.Log(ErrorLogType.Error, "GetTagLogo - Unable to get the shader for '" + strTagName + "'");
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "GetTagLogo - Unable to get the image file for '" + strTagName + "' - Reason: " + ex.Message);
			}

			return string.Empty;
		}

		/// <summary>
		/// Replaces material 0 of the resolved object; false when the tag is missing or SetMaterial
		/// reports failure.
		/// </summary>
		public bool SetTagLogoMat(string strTagName, xpMaterial xpMatObj)
		{
            xpBaseObject xpTagObj = TagObject(strTagName);

			return xpTagObj != null && xpTagObj.SetMaterial(0, xpMatObj);
		}

		DateTime m_dtLastUpdated = DateTime.MinValue;
		public DateTime LastUpdated
		{
			get { return m_dtLastUpdated; }
			set { m_dtLastUpdated = value; }
		}

		/// <summary>
		/// Each pattern is compared with a tag token by token, after both are split on single
		/// spaces. Literal tokens must match ignoring case, and the &lt;#&gt; forms are checked as
		/// digit runs by IsTagValid.
		/// </summary>
		static string[] ValidTagNames = new string[]
		{
            // Be Mindful of the order of these tags names! Multiple tags may match. (The first wins.)
            // <#> matches a single number. (e.g. 12; fails with 1+)
            // <#>+ matches trailing numbers. (e.g. 4+ matches 5, 45, 456)
            // <#>x<#> and <#>_<#> combination matches two numbers separated by x(X)/_ (e.g. 5x7, 5X7, 4_8)
			"^LOGO TEAM <#>",
			"^LOGO PLAYER <#>",
			"^LOGO SPONSOR <#>",
			"^LOGO LEAGUE",
			"^LOGO NETWORK",

			"^TEAM <#>",
			"^NAME TEAM <#>",
			"^CODE TEAM <#>",
			"^CITY TEAM <#>",
			"^NICKNAME TEAM <#>",
			"^SCORE TEAM <#>",
			"^SCORE TEAM <#> A",
			"^SCORE TEAM <#> B",
			"^RANK TEAM <#>",
			"^RECORD TEAM <#>",
			"^BONUS TEAM <#>",
			"^SHOW BONUS TEAM <#>",
			"^TIMEOUT <#> TEAM <#>",
			"^SHOW TIMEOUT TEAM <#>",

			"^LEAGUE",
			"^CODE LEAGUE",
			"^NETWORK",
			"^SHOW SPONSOR",
			"^SHOW SPONSOR WIDE",
			"^SHOW SPONSOR SQUARE",
			"^SHOW CLOCK",
			"^SHOW SCORE TEAM <#>",
			"^SHOW RECORD TEAM <#>",
			"^SHOW QUALIFIER",
			"^SHOW TITLE",
			"^SHOW SUBTITLE",
			"^SHOW MSG",
			"^SHOW SCENE",
			"^SHOW GAMES <#>",
			"^GAME <#> SHOW PERIOD",
			"^SHOW GAME <#>",
			"^SHOW <#> INFO",
			"^SHOW <#>+ INFO",
			"^SHOW <#>+ STATS",
			"^SHOW <#>x<#> STATS",
			"^SHOW NETWORK NO SPONSOR",
			"^SHOW NETWORK WITH SPONSOR",
			"^MSG PULLDOWN TEAM 1",
			"^MSG PULLDOWN TEAM 2",
			"^LOCATION",
			"^LOCATION2",
			"^CLOCK",
			"^SHOTCLOCK",
			"^GENERIC MSG",
			"^QTR <#>",
			"^QTR DESCRIPTION",
			"^QUARTER",
			"^QUARTER DESCRIPTION",
			"^PERIOD",
			"^NAME <#>",
			"^INFO <#>",
			"^INFOCOUNT <#>",
			"^INFOLONG <#>",
			"^INFO <#> TEAM <#>",
			"^INFO TEAM <#>",
			"^POSITION <#>",
			"^QUALIFIER",
			"^TITLE",
			"^SUBTITLE",

			"^PLAYER <#>",
			"^NUM PLAYER <#>",
			"^POSITION PLAYER <#>",
			"^POSITIONLONG PLAYER <#>",
			"^HEADSHOT PLAYER <#>",
			"^FIRSTNAME PLAYER <#>",
			"^LASTNAME PLAYER <#>",
			"^HOMETOWN PLAYER <#>",
			"^WEIGHT PLAYER <#>",
			"^EXPERIENCE PLAYER <#>",
			"^HEIGHT PLAYER <#>",
			"^AGE PLAYER <#>",

			"^PLAYER <#> TEAM <#>",
			"^NUM PLAYER <#> TEAM <#>",
			"^POSITION PLAYER <#> TEAM <#>",
			"^POSITIONLONG PLAYER <#> TEAM <#>",
			"^HEADSHOT PLAYER <#> TEAM <#>",
			"^FIRSTNAME PLAYER <#> TEAM <#>",
			"^LASTNAME PLAYER <#> TEAM <#>",
			"^HOMETOWN PLAYER <#> TEAM <#>",
			"^WEIGHT PLAYER <#> TEAM <#>",
			"^EXPERIENCE PLAYER <#> TEAM <#>",
			"^HEIGHT PLAYER <#> TEAM <#>",
			"^AGE PLAYER <#> TEAM <#>",

			"^STAT <#>",
			"^STAT <#>_<#>",
			"^CAT <#>",
			"^STAT TEAM <#>",
			"^STAT <#> TEAM <#>",
			"^STAT <#> PLAYER <#>",
			"^INFO PLAYER <#>",
			"^INFO <#> PLAYER <#>",
			"^BIOINFO PLAYER <#>",
			"^BIOINFO <#> PLAYER <#>",
			"^TEAMNAME PLAYER <#>",
			"^TEAMCITY PLAYER <#>",
			"^TEAM PLAYER <#>",
			"^TEAMCODE PLAYER <#>",
			"^TEAMNICKNAME PLAYER <#>",

			"^GAME <#> ARROW TEAM 1",
			"^GAME <#> CITY TEAM 1",
			"^GAME <#> NAME TEAM 1",
			"^GAME <#> TEAM 1",
			"^GAME <#> CODE TEAM 1",
			"^GAME <#> NICKNAME TEAM 1",
			"^GAME <#> SCORE TEAM 1",
			"^GAME <#> ARROW TEAM 2",
			"^GAME <#> CITY TEAM 2",
			"^GAME <#> NAME TEAM 2",
			"^GAME <#> TEAM 2",
			"^GAME <#> CODE TEAM 2",
			"^GAME <#> NICKNAME TEAM 2",
			"^GAME <#> SCORE TEAM 2",
			"^GAME <#> FINAL",
			"^GAME <#> PERIOD",
		};

		/// <summary>
		/// Returns true as soon as any pattern matches. A tag may also leave out a pattern's final
		/// &lt;#&gt;. '^QTR' has one token against two in '^QTR &lt;#&gt;', the last pattern token
		/// is &lt;#&gt;, and the tag has exactly one token fewer, so the number check is skipped
		/// and '^QTR' is valid. '^SCORE TEAM 1 A' fails '^SCORE TEAM &lt;#&gt;' (four tokens
		/// against three) and passes '^SCORE TEAM &lt;#&gt; A'.
		/// </summary>
		static bool IsTagValid(string strTag)
		{
			string[] arrTag = strTag.Split(' ');
			for (int nTag = 0; nTag < ValidTagNames.Length; nTag++)
			{
				string[] arrValidTagNames = ValidTagNames[nTag].Split(' ');
				bool bNoTrailingNumber = false;

				// Odd number of arrTag... only match when strTag == number of elements in arrValidTagNames - 1
				if (arrTag.Length != arrValidTagNames.Length)
				{
					int nLastIndex = arrValidTagNames.Length - 1;
					if (arrValidTagNames[nLastIndex] != "<#>" || arrTag.Length != nLastIndex)
						continue;

					bNoTrailingNumber = true;
				}

				bool isValid = true;
				for (int i = 0; i < arrValidTagNames.Length && isValid != false; i++)
				{
					if (arrValidTagNames[i] == "<#>")
					{
						// Reached only when the tag is one token short, so arrTag has no token at
						// this index.
						if (bNoTrailingNumber && i == (arrValidTagNames.Length - 1))
							break;

						// Every character must be a digit. An empty token, which two spaces in a
						// row produce, passes because there is nothing to test.
						for (int j = 0; j < arrTag[i].Length; j++)
						{
							if (!Char.IsNumber(arrTag[i][j])) // Ternary A/B : Char.IsNumber return false if 'A' or B';
							{
								isValid = false;
								break;
							}
						}
					}
					else if (arrValidTagNames[i] == "<#>+")
					{
						// The last character is not checked, so '45', '4+' and '456' all pass
						// while 'a5' fails.
						for (int j = 0; j < arrTag[i].Length - 1; j++)
						{
							if (!Char.IsNumber(arrTag[i][j]))
							{
								isValid = false;
								break;
							}
						}
					}
					// Currently only a single 'x' is accounted for!
					else if (arrValidTagNames[i] == "<#>x<#>" || arrValidTagNames[i] == "<#>X<#>" || arrValidTagNames[i] == "<#>_<#>")
					{
						// Needs a leading digit; then the first non-digit must be x, X or _,
						// followed by at least one character, and all of those must be digits.
						// '5x7' and '12_3' pass, while '5x' and '57' fail.
						if (!Char.IsNumber(arrTag[i][0]))
						{
							isValid = false;
							break;
						}

						int nIndexChar = -1;
						for (int j = 1; j < arrTag[i].Length; j++)
						{
							if (!Char.IsNumber(arrTag[i][j]))
							{
								nIndexChar = j;
								break;
							}
						}

						if (nIndexChar < 0)
						{
							isValid = false;
							break;
						}

						char ch = arrTag[i][nIndexChar];
						if (ch != 'x' && ch != 'X' && ch != '_')
						{
							isValid = false;
							break;
						}

						nIndexChar++;
						if (arrTag[i].Length <= nIndexChar)
						{
							isValid = false;
							break;
						}

						for (int j = nIndexChar; j < arrTag[i].Length; j++)
						{
							if (!Char.IsNumber(arrTag[i][j]))
							{
								isValid = false;
								break;
							}
						}
					}
					else if (string.Compare(arrValidTagNames[i], arrTag[i], true) != 0)//If this element does not match the tag element do not match the tag.
					{
						isValid = false;
					}
				}

				// If the match was a complete match, then jump out
				if (isValid)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Pairs a cached object with the name it had when InitActiveObjectsList ran. Cache-mode
		/// lookups compare against this stored Name, not the object's current name.
		/// </summary>
		public class XpObjInfo
		{
			public string Name = string.Empty;
			public xpBaseObject XpObj;

			public XpObjInfo(string strName, xpBaseObject xpBaseObj)
			{
				Name = strName;
				XpObj = xpBaseObj;
			}
		}

		/// <summary>
		/// Builds the cache and logs any invalid tag names itself, as one warning.
		/// </summary>
		public int InitActiveObjectsList()
		{
			return InitActiveObjectsList(null);
		}

		/// <summary>
		/// Rebuilds the director caches that EnableAnimTrack, GetTrackEvent and the
		/// GetTrackAnimClip methods read; until it runs, those find nothing.
		/// </summary>
		public void InitActiveTrackAnimClips()
		{
			if (m_XpAnimClips == null)
				m_XpAnimClips = new Dictionary<string, List<xpSceneDirectorClip>>();
			else
				m_XpAnimClips.Clear();

			if (m_XpTracks == null)
				m_XpTracks = new Dictionary<string, List<xpSceneDirectorTrack>>();
			else
				m_XpTracks.Clear();

			if (m_XpTrackEvents == null)
				m_XpTrackEvents = new List<xpSceneDirectorClip>();
			else
				m_XpTrackEvents.Clear();

			// Collect track anim controller lists
			string[] arrValidTrackNames = { "@SCENE", "@SCORE", "@BONUS" };
			foreach (string strValidTrackName in arrValidTrackNames)
			{
				// For each of the three fixed tracks, anim-controller clips whose names start with
				// '^' are kept under the lower-cased track name, such as '@scene'. Event clips
				// whose names start with '^' go into one shared list. Add cannot collide here
				// because the dictionary was just cleared and the three names differ.
				List<xpSceneDirectorClip> listClips = RallaTixTrackEvent.GetActiveClipsOnTracks(this, strValidTrackName, SceneDirectorClipType.ct_AnimController);
				if (listClips != null && listClips.Count > 0)
				{
					List<xpSceneDirectorClip> listMatchingClips = new List<xpSceneDirectorClip>();
					foreach (xpSceneDirectorClip xpClipObj in listClips)
					{
						if (xpClipObj.Name.StartsWith("^"))
							listMatchingClips.Add(xpClipObj);
					}

					m_XpAnimClips.Add(strValidTrackName.ToLower(), listMatchingClips);
				}

				listClips = RallaTixTrackEvent.GetActiveClipsOnTracks(this, strValidTrackName, SceneDirectorClipType.ct_Event);
				if (listClips != null && listClips.Count > 0)
				{
					foreach (xpSceneDirectorClip xpClipObj in listClips)
					{
						if (xpClipObj.Name.StartsWith("^"))
							m_XpTrackEvents.Add(xpClipObj);
					}
				}
			}

			// Collect AnimCtrl tracks
			for (int nTrack = 0; nTrack < m_xpScene.SceneDirector.TrackCount; nTrack++)
			{
				xpSceneDirectorTrack xpDirTrk = null;
				if (!m_xpScene.SceneDirector.GetTrack(nTrack, out xpDirTrk))
					continue;

				List<xpSceneDirectorTrack> listTracks = null;
				if (xpDirTrk.ClipCount < 1 || xpDirTrk.Name == null)
					continue;

				// Tracks starting with one of the three fixed names (ignoring case) are kept for
				// EnableAnimTrack under their full lower-cased name; '@SCORE 2' matches the
				// '@SCORE' prefix and is stored as '@score 2'. Tracks that share a name share one
				// list, so enabling that name affects all of them. Other '@' tracks are skipped.
				if (xpDirTrk.Name.StartsWith("@"))
				{
					bool bFoundMatch = false;
					for (int ndx = 0; ndx < arrValidTrackNames.Length; ndx++)
					{
						if (xpDirTrk.Name.StartsWith(arrValidTrackNames[ndx], StringComparison.CurrentCultureIgnoreCase))
						{
							bFoundMatch = true;
							break;
						}
					}

					if (!bFoundMatch)
						continue;

					bool bNewKey = false;
					listTracks = null;
					string strKey = xpDirTrk.Name.ToLower();
					if (!m_XpTracks.TryGetValue(strKey, out listTracks))
					{
						listTracks = new List<xpSceneDirectorTrack>();
						bNewKey = true;
					}
					listTracks.Add(xpDirTrk);
					if (bNewKey)
						m_XpTracks.Add(strKey, listTracks);

					continue;
				}

				// For every other track with clips, anim-controller clips whose names start with
				// '@' are stored under the lower-cased track name. The indexer replaces any
				// earlier list for the same key instead of throwing.
				List<xpSceneDirectorClip> listClips = RallaTixTrackEvent.GetActiveClipsOnTracks(this, xpDirTrk.Name, SceneDirectorClipType.ct_AnimController);
				if (listClips != null && listClips.Count > 0)
				{
					List<xpSceneDirectorClip> listMatchingClips = new List<xpSceneDirectorClip>();
					foreach (xpSceneDirectorClip xpClipObj in listClips)
					{
						if (xpClipObj.Name.StartsWith("@"))
							listMatchingClips.Add(xpClipObj);
					}

					m_XpAnimClips[xpDirTrk.Name.ToLower()] = listMatchingClips;
				}
			}
		}

		/// <summary>
		/// Rebuilds XpObjects from the scene's objects whose names start with '^' and pass
		/// IsTagValid. When the caller passes lstInvalidTags, rejected names are appended to it and
		/// no warning is logged. With null, a temporary list collects them and they are logged as
		/// one warning, such as '^A', '^B'. An exception part-way through keeps the objects
		/// gathered so far. Cache lookup is switched on exactly when at least one object was
		/// cached, and the count is returned.
		/// </summary>
		public int InitActiveObjectsList(List<string> lstInvalidTags)
		{
			if (XpObjects == null)
				XpObjects = new List<XpObjInfo>();
			else
				XpObjects.Clear();

			bool bReleaseInvalidTagList = lstInvalidTags == null;
			if (bReleaseInvalidTagList)
				lstInvalidTags = new List<string>();

			try
			{
				for (int i = 0; i < Scene.ObjectCount; i++)
				{
					xpBaseObject xpBaseObj;
					if (Scene.GetObject(i, out xpBaseObj))
					{
						if (xpBaseObj.Name.StartsWith("^"))
						{
							if (IsTagValid(xpBaseObj.Name))
								XpObjects.Add(new XpObjInfo(xpBaseObj.Name, xpBaseObj));
							else
								lstInvalidTags.Add(xpBaseObj.Name);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Error, "InitActiveObjectsList failed for Scene '" + Scene.Name + "'. Reason: " + ex.Message);
			}

			if (bReleaseInvalidTagList && lstInvalidTags.Count > 0)
			{
				string strInvalidList = "'" + lstInvalidTags[0] + "'";
				for (int i = 1; i < lstInvalidTags.Count; i++)
					strInvalidList += ", '" + lstInvalidTags[i] + "'";
				ErrorLog.Log(ErrorLogType.Warning, "Scene '" + Scene.Name + "' has invalid tag(s): " + strInvalidList);
			}

			m_bUseLocalXpObjects = XpObjects.Count > 0;

			return XpObjects.Count;
		}

		/// <summary>
		/// Blocks while the director moves toward nEnd, polling every 100 ms at most nDiff / 3 + 1
		/// times, but only if the current position already lies between nStart and nEnd; otherwise
		/// it returns at once. Example: nStart 100 and nEnd 40 run backward with nDiff 60, so up to
		/// 21 polls while Position stays above 40. With equal frames no sleep happens.
		/// </summary>
		public void WaitFor(int nStart, int nEnd)
		{
			bool bForward = nEnd > nStart;
			int nDiff = bForward ? nEnd - nStart : nStart - nEnd;
			int nMaxCheck = nDiff / 3 + 1;

			int nPosition = (int)m_xpScene.SceneDirector.Position;
			if ((bForward && nPosition >= nStart && nPosition <= nEnd) || (!bForward && nPosition >= nEnd && nPosition <= nStart))
			{
				for (int i = 0; ((bForward && m_xpScene.SceneDirector.Position < nEnd) || (!bForward && m_xpScene.SceneDirector.Position > nEnd)) && i < nMaxCheck; i++)
					System.Threading.Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Switching this on by hand only makes sense after InitActiveObjectsList has filled the
		/// cache, since the tag setters then search only XpObjects.
		/// </summary>
		public bool UseLocalXpObjects
		{
			get { return m_bUseLocalXpObjects; }
			set { m_bUseLocalXpObjects = value; }
		}

		#region Dispose Members

		/// <summary>
		/// Standard dispose pattern: the managed cleanup runs once, and the finalizer is then
		/// suppressed.
		/// </summary>
		public void Dispose()
		{
			dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only drops references and clears lists; nothing is called on the scene objects
		/// themselves. The m_bDisposed guard makes repeated calls do nothing, and afterwards
		/// SceneDirector returns null.
		/// </summary>
		private void dispose(bool disposing)
		{
			if (!m_bDisposed)
			{
				if (disposing)
				{
					if (XpObjects != null)
					{
						for (int i = 0; i < XpObjects.Count; i++)
							XpObjects[i].XpObj = null;
						XpObjects.Clear();
						XpObjects = null;
					}

					if (m_XpAnimClips != null)
					{
						foreach (KeyValuePair<string, List<xpSceneDirectorClip>> kp in m_XpAnimClips)
						{
							List<xpSceneDirectorClip> listObjs = kp.Value;
							if (listObjs != null && listObjs.Count > 0)
							{
								for (int i = 0; i < listObjs.Count; i++)
									listObjs[i] = null;
								listObjs.Clear();
							}
						}
						m_XpAnimClips.Clear();
						m_XpAnimClips = null;
					}

					if (m_XpTracks != null)
					{
						foreach (KeyValuePair<string, List<xpSceneDirectorTrack>> kp in m_XpTracks)
						{
							List<xpSceneDirectorTrack> listObjs = kp.Value;
							if (listObjs != null && listObjs.Count > 0)
							{
								for (int i = 0; i < listObjs.Count; i++)
									listObjs[i] = null;
								listObjs.Clear();
							}
						}
						m_XpTracks.Clear();
						m_XpTracks = null;
					}

					if (m_XpTrackEvents != null)
					{
						for (int i = 0; i < m_XpTrackEvents.Count; i++)
							m_XpTrackEvents[i] = null;
						m_XpTrackEvents.Clear();
						m_XpTrackEvents = null;
					}

					if (m_xpScene != null)
						m_xpScene = null;
				}

				m_bDisposed = true;
			}
		}
		#endregion

		#region Private members

		/// <summary>
		/// Cache of valid '^' tag objects filled by InitActiveObjectsList. The tag setters read it
		/// when m_bUseLocalXpObjects is true, and GetActiveTagObject reads it by index.
		/// </summary>
		private List<XpObjInfo> XpObjects;
		/// <summary>
		/// Chooses cache lookup over scene lookup in the tag setters.
		/// </summary>
		private bool m_bUseLocalXpObjects;
		/// <summary>
		/// Maps a lower-cased track name to the anim-controller clips that InitActiveTrackAnimClips
		/// kept for it.
		/// </summary>
		private Dictionary<string, List<xpSceneDirectorClip>> m_XpAnimClips;
		/// <summary>
		/// Maps a lower-cased '@' track name to every director track with that name; used by
		/// EnableAnimTrack.
		/// </summary>
		private Dictionary<string, List<xpSceneDirectorTrack>> m_XpTracks;
		/// <summary>
		/// Event clips whose names start with '^', taken from the three fixed tracks and searched
		/// by GetTrackEvent.
		/// </summary>
		private List<xpSceneDirectorClip> m_XpTrackEvents;
		private xpScene m_xpScene;
		/// <summary>
		/// Layer and frame buffer that SetOnline passes to the scene; both default to 0.
		/// </summary>
		private int m_nLayerIndex;
		private int m_nFrameBufferIndex;
		private bool m_bDisposed;

		#endregion

		/// <summary>
		/// The index follows the cache order built by InitActiveObjectsList; null when out of range
		/// or before the cache exists.
		/// </summary>
		public xpBaseObject GetActiveTagObject(int nNdx)
		{
			if (XpObjects != null && nNdx >= 0 && nNdx < XpObjects.Count)
				return XpObjects[nNdx].XpObj;

			return null;
		}

		/// <summary>
		/// Accepts a single name as a string, a List&lt;string&gt; or a string[]; any other object
		/// does nothing. Names are lower-cased and must equal a full track name cached by
		/// InitActiveTrackAnimClips. Every track under a matching name is enabled or disabled.
		/// </summary>
		public void EnableAnimTrack(bool bEnable, object objTracks)
		{
			if (m_XpTracks == null || m_XpTracks.Count < 1)
				return;

			List<string> listTracks = new List<string>();
			string strTrack = objTracks as string;
			if (strTrack != null)
				listTracks.Add(strTrack);
			else
			{
				List<string> listTmp = objTracks as List<string>;
				if (listTmp != null)
					listTracks.AddRange(listTmp);
				else
				{
					string[] arrTrks = objTracks as string[];
					if (arrTrks != null)
						listTracks.AddRange(arrTrks);
				}
			}

			if (listTracks.Count < 1)
				return;

			for (int i = 0; i < listTracks.Count; i++)
			{
				strTrack = listTracks[i].ToLower();
				List<xpSceneDirectorTrack> listDirTrks = null;
				if (m_XpTracks.TryGetValue(strTrack, out listDirTrks))
				{
					for (int j = 0; j < listDirTrks.Count; j++)
						listDirTrks[j].Enabled = bEnable;
				}
			}
		}

		/// <summary>
		/// Returns the first cached '^' event clip whose name matches ignoring case, or null.
		/// </summary>
		public xpSceneDirectorClip GetTrackEvent(string strEventName)
		{
			if (m_XpTrackEvents != null)
			{
				for (int i = 0; i < m_XpTrackEvents.Count; i++)
				{
					if (string.Compare(m_XpTrackEvents[i].Name, strEventName, true) == 0)
						return m_XpTrackEvents[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Searches every cached clip list for a name match ignoring case. If the same name is
		/// stored under several tracks, which one is returned depends on the dictionary's
		/// enumeration order, which is not guaranteed.
		/// </summary>
		public xpSceneDirectorClip GetTrackAnimClip(string strName)
		{
			if (m_XpAnimClips == null)
				return null;

			strName = strName.ToLower();

			foreach(KeyValuePair<string, List<xpSceneDirectorClip>> kv in m_XpAnimClips)
			{
				List<xpSceneDirectorClip> listClips = kv.Value;
				if (listClips != null)
				{
					for (int i = 0; i < listClips.Count; i++)
					{
						if (string.Compare(strName, listClips[i].Name, true) == 0)
							return listClips[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Like GetTrackAnimClip, but only returns a clip whose controller is currently running
		/// backward. A matching clip that runs forward is skipped, and the search goes on.
		/// </summary>
		public xpSceneDirectorClip GetTrackAnimClipRevDirOnly(string strName)
		{
			if (m_XpAnimClips == null)
				return null;

			strName = strName.ToLower();

			foreach (KeyValuePair<string, List<xpSceneDirectorClip>> kv in m_XpAnimClips)
			{
				List<xpSceneDirectorClip> listClips = kv.Value;
				if (listClips != null)
				{
					for (int i = 0; i < listClips.Count; i++)
					{
						if (string.Compare(strName, listClips[i].Name, true) == 0)
						{
							xpAnimController xpAC = (xpAnimController)listClips[i];
							if (xpAC != null && xpAC.CurrentDirection == PlayDirection.pd_Backward)
								return listClips[i];
						}
					}
				}
			}
			return null;
		}
	}
}
