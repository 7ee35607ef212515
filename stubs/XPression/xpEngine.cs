// STAND-IN for Ross XPression's engine (interop types xpEngine, xpProject), which is not available here.
// It renders nothing: it keeps the project in memory and prints to standard output what goes on air.
//
// A project is a plain XML file of the stand-in's own:
//
// <project>
//   <material name="^Logo^Team1">                    a project-wide material...
//     <shader name="Texture2D" file="" />            ...with named shaders (Texture2D, Texture, Video)
//   </material>
//   <scene name="Score Bar" framebuffer="0" layer="0" duration="60">   duration: of the scene director
//     <text>                                         text objects, one name per line
//       ^CLOCK
//       ^SCORE TEAM 1
//     </text>
//     <image material="^Logo^Team1">^LOGO TEAM 1</image>               objects with a material
//     <group visible="false">^SHOW CLOCK</group>    objects that are only shown or hidden
//     <anim name="^MSG" duration="15" direction="forward" />           an anim controller
//     <track name="@SCENE" enabled="true">           a scene director track...
//       <clip name="^ON" type="AnimController" position="0" duration="30" />   ...and its clips
//     </track>                                       (type: AnimController, Material, Audio, Event)
//   </scene>
// </project>
//
// Names (scenes, objects, materials, shaders, anims) are looked up without regard to case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace XPression
{
	[ComImport]
	[Guid("5B0C2A61-7D3E-4F8A-9C1B-2E6F40A8D513")]
	[CoClass(typeof(StandInEngine))]
	public interface xpEngine : IxpEngine
	{
	}

	public class xpProject
	{
		internal List<XElement> SceneElements = new List<XElement>();
		internal Dictionary<string, xpMaterial> Materials = new Dictionary<string, xpMaterial>(StringComparer.OrdinalIgnoreCase);
		internal Dictionary<string, xpScene> Scenes = new Dictionary<string, xpScene>(StringComparer.OrdinalIgnoreCase);

		public string FileName { get; private set; }

		internal xpProject(string strFileName)
		{
			FileName = strFileName;
			XElement root;
			using (FileStream stream = File.OpenRead(strFileName))
				root = XDocument.Load(stream).Root;
			foreach (XElement mat in root.Elements("material"))
				Materials[(string)mat.Attribute("name")] = new xpMaterial(mat);
			SceneElements.AddRange(root.Elements("scene"));
		}

		internal XElement FindScene(string strName)
		{
			return SceneElements.Find(s => string.Compare((string)s.Attribute("name"), strName, true) == 0);
		}

		// the project's own instance of a scene (not a copy)
		internal xpScene SharedScene(XElement el)
		{
			xpScene scene;
			if (!Scenes.TryGetValue((string)el.Attribute("name"), out scene))
				Scenes[(string)el.Attribute("name")] = scene = new StandInScene(el, this);
			return scene;
		}
	}

	internal class StandInEngine : xpEngine
	{
		private List<xpProject> m_projects = new List<xpProject>();
		private xpProject m_active;

		public bool GetSceneByName(string Name, out xpScene Scene, bool AsCopy = true)
		{
			XElement el = m_active != null ? m_active.FindScene(Name) : null;
			Scene = el == null ? null : AsCopy ? new StandInScene(el, m_active) : m_active.SharedScene(el);
			return Scene != null;
		}

		public int SceneCount
		{
			get { return m_active != null ? m_active.SceneElements.Count : 0; }
		}

		public bool GetScene(int Index, out xpScene Scene)
		{
			Scene = Index >= 0 && Index < SceneCount ? m_active.SharedScene(m_active.SceneElements[Index]) : null;
			return Scene != null;
		}

		public string GetSceneName(int Index)
		{
			return Index >= 0 && Index < SceneCount ? (string)m_active.SceneElements[Index].Attribute("name") : string.Empty;
		}

		public bool SceneExistsByName(string Name)
		{
			return m_active != null && m_active.FindScene(Name) != null;
		}

		public bool LoadProject(string FileName)
		{
			CloseProject();
			return AddProject(FileName, true);
		}

		public void CloseProject()
		{
			m_projects.Clear();
			m_active = null;
		}

		public bool AddProject(string FileName, bool Activate = true)
		{
			try
			{
				xpProject project = new xpProject(FileName);
				m_projects.Add(project);
				if (Activate || m_active == null)
					m_active = project;
				Console.WriteLine("[XPression] Project loaded: " + FileName);
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("[XPression] Unable to load project '" + FileName + "': " + ex.Message);
				return false;
			}
		}

		public bool RemoveProject(xpProject Project)
		{
			bool bRemoved = m_projects.Remove(Project);
			if (m_active == Project)
				m_active = m_projects.Count > 0 ? m_projects[0] : null;
			return bRemoved;
		}

		public int ProjectCount
		{
			get { return m_projects.Count; }
		}

		public bool GetProject(int Index, out xpProject Project)
		{
			Project = Index >= 0 && Index < m_projects.Count ? m_projects[Index] : null;
			return Project != null;
		}

		public xpProject ActiveProject
		{
			get { return m_active; }
		}

		public bool SetActiveProject(xpProject Project)
		{
			if (!m_projects.Contains(Project))
				return false;
			m_active = Project;
			return true;
		}

		public string ProjectFileName
		{
			get { return m_active != null ? m_active.FileName : null; }
		}

		public bool GetMaterialByName(string Name, out xpMaterial Material)
		{
			Material = null;
			return m_active != null && m_active.Materials.TryGetValue(Name, out Material);
		}

		public bool MaterialExistsByName(string Name)
		{
			xpMaterial mat;
			return GetMaterialByName(Name, out mat);
		}

		public void ShowGUI(bool Visible)
		{
			Console.WriteLine("[XPression] User interface " + (Visible ? "shown" : "hidden"));
		}

		public bool GetVersionInformation(out int Major, out int Minor, out int Build, out string Description)
		{
			Major = Minor = Build = 0;
			Description = "XPression stand-in";
			return true;
		}

		// Not used by the program: nothing to give
		public void Lock() { }
		public void UnLock() { }
		public bool GetFontByName(string Name, out xpFont Font) { Font = null; return false; }
		public bool GetAudioFileByName(string Name, out xpAudioFile AudioFile) { AudioFile = null; return false; }
		public bool GetTransitionFactory(int Index, out xpTransitionFactory TransitionFactory) { TransitionFactory = null; return false; }
	}
}
