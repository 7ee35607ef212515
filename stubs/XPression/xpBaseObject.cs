// STAND-IN for Ross XPression's scene objects and materials (interop types xpBaseObject, xpTextObject,
// IxpTexturedObject, xpMaterial, xpBaseShader, xpFont, xpAudioFile, xpTransitionFactory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace XPression
{
	public interface IxpTexturedObject
	{
	}

	public interface xpBaseObject : IxpBaseObject
	{
	}

	public interface xpTextObject : IxpTextObject
	{
	}

	public class xpFont
	{
	}

	public class xpAudioFile
	{
	}

	public class xpTransitionFactory
	{
	}

	public class xpBaseShader
	{
		public string Name { get; internal set; }
		public string FileName { get; private set; }

		// fails for a file that does not exist
		public bool SetFileName(string strFileName)
		{
			if (!File.Exists(strFileName))
				return false;
			FileName = strFileName;
			return true;
		}

		internal xpBaseShader(string strName, string strFileName)
		{
			Name = strName;
			FileName = strFileName ?? string.Empty;
		}
	}

	public class xpMaterial
	{
		private List<xpBaseShader> m_shaders;

		public string Name { get; private set; }

		internal xpMaterial(XElement el)
		{
			Name = (string)el.Attribute("name");
			m_shaders = el.Elements("shader").Select(s => new xpBaseShader((string)s.Attribute("name"), (string)s.Attribute("file"))).ToList();
		}

		public bool ShaderExistsByName(string strName)
		{
			xpBaseShader shader;
			return GetShaderByName(strName, out shader);
		}

		public bool GetShaderByName(string strName, out xpBaseShader Shader)
		{
			Shader = m_shaders.Find(s => string.Compare(s.Name, strName, true) == 0);
			return Shader != null;
		}
	}

	internal class StandInObject : xpBaseObject
	{
		protected xpScene m_scene;
		private xpMaterial m_material;

		public string Name { get; set; }
		public bool Visible { get; set; }

		internal static StandInObject Load(XElement el, string strName, xpScene scene, xpProject project)
		{
			StandInObject obj = el.Name == "text" ? new StandInText() : new StandInObject();
			obj.m_scene = scene;
			obj.Name = strName;
			obj.Visible = (bool?)el.Attribute("visible") ?? true;
			string strMaterial = (string)el.Attribute("material");
			if (strMaterial != null)
				project.Materials.TryGetValue(strMaterial, out obj.m_material);
			return obj;
		}

		public bool GetMaterial(int FaceIndex, out xpMaterial Material)
		{
			Material = m_material;
			return Material != null;
		}

		/// <summary>
		/// FaceIndex is ignored here, and the stub keeps one material per object, whereas an
		/// XPression object can hold a separate material on each face.
		/// </summary>
		public bool SetMaterial(int FaceIndex, xpMaterial Material)
		{
			m_material = Material;
			return true;
		}

		// the stand-in's objects have no children
		public bool GetFirstChild(out xpBaseObject BaseObject)
		{
			BaseObject = null;
			return false;
		}

		public bool GetNextSibling(out xpBaseObject BaseObject)
		{
			BaseObject = null;
			return false;
		}
	}

	internal class StandInText : StandInObject, xpTextObject
	{
		private string m_text = string.Empty;

		public xpFont CurrentFont { get; set; }

		public string Text
		{
			get { return m_text; }
			set
			{
				bool bChanged = m_text != value;
				m_text = value;
				if (bChanged && m_scene != null && m_scene.IsOnline)
					Console.WriteLine("[XPression] '" + m_scene.Name + "' " + Name + "=" + value);
			}
		}

		/// <summary>
		/// This stub changes nothing and returns true, whereas XPression's FadeTo animates the
		/// object's alpha toward ToAlpha over Duration.
		/// </summary>
		public bool FadeTo(double ToAlpha, int Duration, int Offset = 0, bool WaitFor = false)
		{
			return true;
		}
	}
}
