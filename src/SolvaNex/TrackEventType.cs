/*
 * Four track event kinds; None is zero, so it is the default value.
 */
namespace SolvaNex
{
	public enum TrackEventType
	{
		None = 0,
		On = 1,
		Loop = 2,
		Off = 3
	}
}
