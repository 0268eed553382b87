// Stand-in for UnityEngine.Debug (Unity 4): log lines to standard output and the host's log.
using System;

namespace UnityEngine
{
	/// Writes log lines; warnings and errors are marked as such.
	public static class Debug
	{
		public static void Log(object inMessage)
		{
			Write("" + inMessage);
		}

		public static void LogWarning(object inMessage)
		{
			Write("Warning: " + inMessage);
		}

		public static void LogError(object inMessage)
		{
			Write("Error: " + inMessage);
		}

		private static void Write(string inLine)
		{
			Console.WriteLine(inLine);
			EngineHost.log.Add(inLine);
		}
	}
}
