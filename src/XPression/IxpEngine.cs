/*
 * COM interface to the XPression engine. It loads and switches projects, looks up scenes,
 * materials, fonts, audio files and transition factories by name or index, and reports version
 * information. Lookups return a bool and deliver the object through an out parameter, and the XPr
 * helpers check these before use. A delegate for GPI events carrying board, pin and state is also
 * declared.
 */
using System;
using System.Runtime.InteropServices;
using SolvaNex;

namespace XPression
{
	// Interface: IxpEngine
	[ComImport]
	[TypeLibType(4160)]
	[Guid("7A5FDB52-1C40-42AE-9A84-26496715D749")]
	public interface IxpEngine
	{
		/// <summary>
		/// AsCopy defaults to true, so calls that omit it request a copy of the scene.
		/// </summary>
		[DispId(201)]
		bool GetSceneByName([In][MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpScene Scene, [In] bool AsCopy = true);

		int SceneCount
		{
			[DispId(202)]
			get;
		}

		[DispId(203)]
		bool GetScene([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpScene Scene);

		[DispId(204)]
		bool LoadProject([In][MarshalAs(UnmanagedType.BStr)] string FileName);

		[DispId(206)]
		void CloseProject();

		[DispId(207)]
		void ShowGUI([In] bool Visible);

		[DispId(208)]
		bool GetMaterialByName([In][MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpMaterial Material);

		[DispId(209)]
		void Lock();

		[DispId(210)]
		void UnLock();

		[DispId(211)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSceneName([In] int Index);

		string ProjectFileName
		{
			[DispId(218)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(220)]
		bool GetFontByName([In][MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpFont Font);

		[DispId(225)]
		bool SceneExistsByName([In][MarshalAs(UnmanagedType.BStr)] string Name);

		[DispId(231)]
		bool GetAudioFileByName([In][MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpAudioFile AudioFile);

		[DispId(232)]
		bool MaterialExistsByName([In][MarshalAs(UnmanagedType.BStr)] string Name);

		[DispId(235)]
		bool GetTransitionFactory([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpTransitionFactory TransitionFactory);

		int ProjectCount
		{
			[DispId(261)]
			get;
		}

		[DispId(262)]
		bool GetProject([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpProject Project);

		xpProject ActiveProject
		{
			[DispId(263)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(264)]
		bool SetActiveProject([In][MarshalAs(UnmanagedType.Interface)] xpProject Project);

		/// <summary>
		/// DefaultParameterValue gives Activate the value true when callers omit it.
		/// </summary>
		[DispId(265)]
		bool AddProject([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][DefaultParameterValue(true)] bool Activate);

		[DispId(266)]
		bool RemoveProject([In][MarshalAs(UnmanagedType.Interface)] xpProject Project);

		[DispId(269)]
		bool GetVersionInformation(out int Major, out int Minor, out int Build, [MarshalAs(UnmanagedType.BStr)] out string Description);
	}

	/// <summary>
	/// ComVisible(false) keeps the delegate hidden from COM. TypeIdentifier lets this local
	/// definition be treated as equivalent to the type library's own type.
	/// </summary>
	[ComVisible(false)]
	[TypeIdentifier("46a641d5-79f0-44b1-a244-a2f7a92f26a1", "XPression.IxpEngineEvents_OnGPIEventHandler")]
	public delegate void IxpEngineEvents_OnGPIEventHandler([In] int BoardID, [In] int PinID, [In] bool PinState);
}
