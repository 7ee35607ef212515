/*
 * COM interface for a scene object: its name, visibility, per-face materials and tree navigation.
 * Methods report success as a bool and return results through out parameters. GetFirstChild and
 * GetNextSibling together let callers walk an object's children.
 */
using System;
using System.Runtime.InteropServices;
using SolvaNex;
using XPression;

namespace XPression
{
	// Interface: IxpBaseObject
	[ComImport]
	[TypeLibType(4160)]
	[Guid("E6CC1676-BD49-45DE-AD52-6D772E3193A2")]
	public interface IxpBaseObject
	{
		string Name
		{
			[DispId(201)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(201)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		bool Visible
		{
			[DispId(203)]
			get;
			[DispId(203)]
			[param: In]
			set;
		}

		/// <summary>
		/// FaceIndex selects the material slot; the helpers in XPr always pass 0.
		/// </summary>
		[DispId(210)]
		bool GetMaterial([In] int FaceIndex, [MarshalAs(UnmanagedType.Interface)] out xpMaterial Material);

		[DispId(211)]
		bool SetMaterial([In] int FaceIndex, [In][MarshalAs(UnmanagedType.Interface)] xpMaterial Material);

		[DispId(256)]
		bool GetNextSibling([MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);

		[DispId(258)]
		bool GetFirstChild([MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
	}
}
