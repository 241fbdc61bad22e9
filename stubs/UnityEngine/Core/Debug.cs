// Stand-in for UnityEngine (Unity engine): Debug writes to the console (and to PlayerLoop.Log).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public static class Debug
	{
		private sealed class Logger : ILogger
		{
			public bool logEnabled { get; set; } = true;
		}

		public static ILogger logger { get; } = new Logger();
		/// <summary>
		/// Always false in this stub; Unity gives true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
		public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
		public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
		public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		private static void Write(object message, LogType type)
		{
			// The console shows what the logger lets through; the host's record keeps every line.
			string line = message == null ? "Null" : message.ToString();
			if (logger.logEnabled) Console.WriteLine(type == LogType.Log ? line : type + ": " + line);
			PlayerLoop.WriteLog(line, type);
		}
	}
}
