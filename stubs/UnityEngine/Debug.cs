// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// Debug, the log (messages to standard output, warnings and errors to standard error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object consoleLock = new object();

		static void Write(bool error, string text)
		{
			lock (consoleLock)
			{
				if (error) Console.Error.WriteLine(text);
				else Console.WriteLine(text);
			}
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) { Write(false, Text(message)); }
		public static void LogWarning(object message) { Write(true, "Warning: " + Text(message)); }
		public static void LogError(object message) { Write(true, "Error: " + Text(message)); }

		public static void LogException(Exception exception)
		{
			Write(true, exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}
	}
}
