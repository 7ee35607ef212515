// STAND-IN for Ross XPression's scenes, scene director and anim controllers (interop types xpScene,
// xpSceneDirector, xpSceneDirectorTrack, xpSceneDirectorClip, xpAnimController, xpTransition).
// Playback is immediate: Play and PlayRange leave the position at the end of the range, and SetOnline,
// SetOffline and FadeTo change the state at once. Each scene set online or offline prints one line, with
// its framebuffer, layer and visible text tags; each text change on a scene on air prints one line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace XPression
{
	public interface xpScene : IxpScene
	{
	}

	public interface xpSceneDirector : IxpSceneDirector
	{
	}

	public interface xpAnimController : IxpAnimController
	{
	}

	public class xpTransition
	{
		public int Duration { get; set; }
	}

	public class xpSceneDirectorClip
	{
		public string Name { get; internal set; }
		public int Position { get; internal set; }
		public int Duration { get; internal set; }
		public SceneDirectorClipType ClipType { get; internal set; }
	}

	public class xpSceneDirectorTrack
	{
		internal List<xpSceneDirectorClip> Clips = new List<xpSceneDirectorClip>();

		public string Name { get; internal set; }
		public bool Enabled { get; set; }

		public int ClipCount
		{
			get { return Clips.Count; }
		}

		public bool GetClip(int Index, out xpSceneDirectorClip Clip)
		{
			Clip = Index >= 0 && Index < Clips.Count ? Clips[Index] : null;
			return Clip != null;
		}
	}

	internal class StandInScene : xpScene
	{
		private List<StandInObject> m_objects = new List<StandInObject>();
		private List<StandInAnim> m_anims = new List<StandInAnim>();
		private StandInDirector m_director = new StandInDirector();

		public StandInScene(XElement el, xpProject project)
		{
			Name = (string)el.Attribute("name");
			DefaultFramebufferID = (int?)el.Attribute("framebuffer") ?? 0;
			DefaultFramebufferLayer = (int?)el.Attribute("layer") ?? 0;
			Alpha = 100;
			m_director.Duration = (int?)el.Attribute("duration") ?? 0;
			foreach (XElement obj in el.Elements().Where(e => e.Name == "text" || e.Name == "image" || e.Name == "group"))
				foreach (string strName in obj.Value.Split('\n').Select(n => n.Trim()).Where(n => n.Length > 0))
					m_objects.Add(StandInObject.Load(obj, strName, this, project));
			foreach (XElement anim in el.Elements("anim"))
				m_anims.Add(new StandInAnim((string)anim.Attribute("name"), (int?)anim.Attribute("duration") ?? 0,
					(string)anim.Attribute("direction") == "backward" ? PlayDirection.pd_Backward : PlayDirection.pd_Forward));
			foreach (XElement trk in el.Elements("track"))
			{
				xpSceneDirectorTrack track = new xpSceneDirectorTrack { Name = (string)trk.Attribute("name"), Enabled = (bool?)trk.Attribute("enabled") ?? true };
				foreach (XElement clip in trk.Elements("clip"))
					track.Clips.Add(new xpSceneDirectorClip
					{
						Name = (string)clip.Attribute("name"),
						Position = (int?)clip.Attribute("position") ?? 0,
						Duration = (int?)clip.Attribute("duration") ?? 0,
						ClipType = (SceneDirectorClipType)Enum.Parse(typeof(SceneDirectorClipType), "ct_" + (string)clip.Attribute("type"))
					});
				m_director.Tracks.Add(track);
			}
		}

		public string Name { get; set; }
		public int DefaultFramebufferID { get; set; }
		public int DefaultFramebufferLayer { get; set; }
		public bool IsOnline { get; private set; }
		public double Alpha { get; set; }

		public xpSceneDirector SceneDirector
		{
			get { return m_director; }
		}

		/// <summary>
		/// Transition is ignored here and the scene just goes online, whereas XPression plays the
		/// given transition when it takes the scene to air.
		/// </summary>
		public bool SetOnline(int FrameBufferIndex, int LayerIndex = 0, int DirectorPosition = -1, xpTransition Transition = null)
		{
			if (DirectorPosition >= 0)
				m_director.Position = DirectorPosition;
			IsOnline = true;
			string strTags = string.Concat(m_objects.OfType<StandInText>().Where(t => t.Visible).Select(t => " | " + t.Name + "=" + t.Text));
			Console.WriteLine("[XPression] ONLINE  '" + Name + "' framebuffer " + FrameBufferIndex + " layer " + LayerIndex + strTags);
			return true;
		}

		public bool SetOffline(xpTransition Transition = null)
		{
			if (IsOnline)
				Console.WriteLine("[XPression] OFFLINE '" + Name + "'" + (Transition != null ? " (fade " + Transition.Duration + ")" : string.Empty));
			IsOnline = false;
			return true;
		}

		public bool FadeTo(double ToAlpha, int Duration, int Offset = 0, bool WaitFor = false)
		{
			Alpha = ToAlpha;
			return true;
		}

		public bool ObjectExistsByName(string Name)
		{
			xpBaseObject obj;
			return GetObjectByName(Name, out obj);
		}

		public bool GetObjectByName(string Name, out xpBaseObject BaseObject)
		{
			BaseObject = m_objects.Find(o => string.Compare(o.Name, Name, true) == 0);
			return BaseObject != null;
		}

		public int ObjectCount
		{
			get { return m_objects.Count; }
		}

		public bool GetObject(int Index, out xpBaseObject BaseObject)
		{
			BaseObject = Index >= 0 && Index < m_objects.Count ? m_objects[Index] : null;
			return BaseObject != null;
		}

		public int AnimControllerCount
		{
			get { return m_anims.Count; }
		}

		public bool GetAnimController(int Index, out xpAnimController Controller)
		{
			Controller = Index >= 0 && Index < m_anims.Count ? m_anims[Index] : null;
			return Controller != null;
		}

		public bool GetAnimControllerByName(string Name, out xpAnimController Controller)
		{
			Controller = m_anims.Find(a => string.Compare(a.Name, Name, true) == 0);
			return Controller != null;
		}

		public bool AnimControllerExistsByName(string Name)
		{
			xpAnimController anim;
			return GetAnimControllerByName(Name, out anim);
		}
	}

	internal class StandInDirector : xpSceneDirector
	{
		internal List<xpSceneDirectorTrack> Tracks = new List<xpSceneDirectorTrack>();
		internal int Duration;

		public double Position { get; set; }

		/// <summary>
		/// WaitFor and TimeOut are ignored, and Position jumps to the scene's duration attribute,
		/// whereas in XPression WaitFor makes the call block until playback ends or TimeOut passes.
		/// </summary>
		public bool Play(bool WaitFor = false, int TimeOut = -1)
		{
			Position = Duration;
			return true;
		}

		/// <summary>
		/// RangeStart and WaitFor are ignored and Position is set to RangeEnd, whereas XPression
		/// plays from RangeStart to RangeEnd over time.
		/// </summary>
		public bool PlayRange(double RangeStart, double RangeEnd, bool WaitFor = false)
		{
			Position = RangeEnd;
			return true;
		}

		public void Stop()
		{
		}

		public int TrackCount
		{
			get { return Tracks.Count; }
		}

		public bool GetTrack(int Index, out xpSceneDirectorTrack Track)
		{
			Track = Index >= 0 && Index < Tracks.Count ? Tracks[Index] : null;
			return Track != null;
		}
	}

	internal class StandInAnim : xpAnimController
	{
		public StandInAnim(string strName, int nDuration, PlayDirection direction)
		{
			Name = strName;
			Duration = nDuration;
			PlayDirection = CurrentDirection = direction;
		}

		public string Name { get; set; }
		public int Duration { get; set; }
		public double Position { get; set; }
		public PlayDirection PlayDirection { get; set; }
		public PlayDirection CurrentDirection { get; private set; }

		public bool PlayRange(double RangeStart, double RangeEnd, bool WaitFor = false)
		{
			CurrentDirection = RangeEnd < RangeStart ? PlayDirection.pd_Backward : PlayDirection.pd_Forward;
			Position = RangeEnd;
			return true;
		}

		public void Stop()
		{
		}
	}
}
