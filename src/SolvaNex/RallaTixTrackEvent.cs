/*
 * Collects scene-director clips of one type from a RallaTixScene. Both public lists come from
 * getClips. A track name limits the scan to enabled tracks of that name, ignoring case. A null
 * name scans every track, enabled or not.
 */
using System;
using System.Collections.Generic;
using XPression;

namespace SolvaNex
{
	// Finds the clips of a scene's scene director
	public static class RallaTixTrackEvent
	{
		// Clips of one type on the enabled tracks of the given name
		public static List<xpSceneDirectorClip> GetActiveClipsOnTracks(RallaTixScene objScene, string strTrackName, SceneDirectorClipType eClipType)
		{
			return getClips(objScene, strTrackName, eClipType);
		}

		// Clips of one type on all the tracks
		public static List<xpSceneDirectorClip> GetClips(RallaTixScene objScene, SceneDirectorClipType eClipType)
		{
			return getClips(objScene, null, eClipType);
		}

		public static xpSceneDirectorClip GetClipFromList(string strClipName, List<xpSceneDirectorClip> listClips)
		{
			// First clip whose name matches ignoring case, or null when none does.
			return listClips.Find(c => string.Compare(c.Name, strClipName, true) == 0);
		}

		private static List<xpSceneDirectorClip> getClips(RallaTixScene objScene, string strTrackName, SceneDirectorClipType eClipType)
		{
			List<xpSceneDirectorClip> listClips = new List<xpSceneDirectorClip>();
			xpSceneDirector xpDirector = objScene.SceneDirector;
			// A scene without a director yields an empty list.
			for (int nTrack = 0; xpDirector != null && nTrack < xpDirector.TrackCount; nTrack++)
			{
				xpSceneDirectorTrack xpTrack;
				// Tracks or clips the director does not return are skipped, not treated as errors.
				if (!xpDirector.GetTrack(nTrack, out xpTrack))
					continue;
				if (strTrackName != null && (!xpTrack.Enabled || string.Compare(xpTrack.Name, strTrackName, true) != 0))
					continue;

				for (int nClip = 0; nClip < xpTrack.ClipCount; nClip++)
				{
					xpSceneDirectorClip xpClip;
					if (xpTrack.GetClip(nClip, out xpClip) && xpClip.ClipType == eClipType)
						listClips.Add(xpClip);
				}
			}
			return listClips;
		}
	}
}
