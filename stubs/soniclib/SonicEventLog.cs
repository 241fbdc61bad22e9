// Stand-in for soniclib (an outside analytics event library the online code reports to): it keeps
// the events it is given, in order; nothing is sent anywhere.
using System.Collections.Generic;

namespace soniclib
{
	public static class SonicEventLog
	{
		public static readonly List<string> Events = new List<string>();

		public static void InitPlayer() { Events.Add("InitPlayer"); }
		public static void LogSquareAccountLinked(bool linked) { Events.Add("SquareAccountLinked " + linked); }
	}
}
