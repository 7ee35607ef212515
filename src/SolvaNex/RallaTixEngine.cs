/*
 * Caches one RallaTixScene wrapper per scene name, ignoring case, so repeated lookups return the
 * same wrapper. Every GetScene overload ends in the three-argument one, and the four-argument one
 * also sets framebuffer and layer on each call. A failed lookup is logged with the caller's action
 * name and is not cached, so a later call tries the engine again. FreeAllScenes disposes every
 * cached wrapper and empties the cache, so the next lookup fetches the scene anew.
 */
using System;
using System.Collections.Generic;
using XPression;
using MineRia;     // Error Logging

namespace SolvaNex
{
	// Wraps the XPression engine: one RallaTixScene per scene name, loaded from the engine on first use.
	public class RallaTixEngine
	{
		private xpEngine m_xpEngine = new xpEngine();
		private Dictionary<string, RallaTixScene> m_dctScenes = new Dictionary<string, RallaTixScene>(StringComparer.OrdinalIgnoreCase);

		public xpEngine Engine
		{
			get { return m_xpEngine; }
		}

		public RallaTixScene GetScene(string strSceneName)
		{
			return GetScene(strSceneName, "GetScene");
		}

		public RallaTixScene GetScene(string strSceneName, string strActionName)
		{
			return GetScene(strSceneName, strActionName, false);
		}

		// bLoadedOnly: return the scene only if it is loaded already, never load it
		public RallaTixScene GetScene(string strSceneName, string strActionName, bool bLoadedOnly)
		{
			RallaTixScene objScene;
			// With bLoadedOnly set, a name not yet cached returns null without touching the
			// engine.
			if (m_dctScenes.TryGetValue(strSceneName, out objScene) || bLoadedOnly)
				return objScene;

			xpScene xpScene = null;
			string strErrMsg = "Scene not found";
			try
			{
				m_xpEngine.GetSceneByName(strSceneName, out xpScene);
			}
			catch (Exception ex)
			{
				// The exception's message replaces the default reason in the log line.
				strErrMsg = ex.Message;
			}
			if (xpScene == null)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed to get Scene '" + strSceneName + "'. Reason: " + strErrMsg);
				return null;
			}

			objScene = new RallaTixScene(xpScene);
			m_dctScenes.Add(strSceneName, objScene);
			return objScene;
		}

		public RallaTixScene GetScene(string strSceneName, string strActionName, int nFrameBufferIndex, int nLayerIndex)
		{
			RallaTixScene objScene = GetScene(strSceneName, strActionName);
			if (objScene != null)
				objScene.SetFrameBufferAndLayer(nFrameBufferIndex, nLayerIndex);
			return objScene;
		}

		// A loaded project, found by its file name
		public xpProject GetProject(string strFileName)
		{
			for (int i = 0; i < m_xpEngine.ProjectCount; i++)
			{
				xpProject xpProj;
				// File names are compared ignoring case; the first match in engine order is
				// returned.
				if (m_xpEngine.GetProject(i, out xpProj) && string.Compare(xpProj.FileName, strFileName, true) == 0)
					return xpProj;
			}
			return null;
		}

		public void FreeAllScenes()
		{
			foreach (RallaTixScene objScene in m_dctScenes.Values)
				objScene.Dispose();
			m_dctScenes.Clear();
		}
	}
}
