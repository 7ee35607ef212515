/*
 * COM interface for an animation controller, exposing playback position, direction, duration, Stop
 * and PlayRange. WaitFor defaults to false for callers that omit it. Position is a double while
 * Duration is an int.
 */
using System;
using System.Runtime.InteropServices;

namespace XPression
{
	[ComImport]
	[TypeLibType(4160)]
	[Guid("79834AD4-0339-45EB-BABF-42F287451402")]
	public interface IxpAnimController
	{
		double Position
		{
			[DispId(201)]
			get;
			[DispId(201)]
			[param: In]
			set;
		}

		[DispId(203)]
		void Stop();

		PlayDirection PlayDirection
		{
			[DispId(205)]
			get;
			[DispId(205)]
			[param: In]
			set;
		}

		[DispId(209)]
		bool PlayRange([In] double RangeStart, [In] double RangeEnd, [In] bool WaitFor = false);

		string Name
		{
			[DispId(212)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(212)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		PlayDirection CurrentDirection
		{
			[DispId(216)]
			get;
		}

		int Duration
		{
			[DispId(221)]
			get;
			[DispId(221)]
			[param: In]
			set;
		}
	}
}
