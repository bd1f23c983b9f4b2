/*
 * Wraps Unity's Debug console output for the Push code: each public call tags its message with a
 * severity and hands it to _Log, which applies the verbosity filter and adds the "[PUSH] " prefix.
 */
using UnityEngine;

namespace Push.Log
{
	/// <summary>
	/// Push log. Messages and warnings are written only when the verbosity is on; errors are always written.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Starts false, so only errors reach the console until Verbosity is set to true; the
		/// property is write-only.
		/// </summary>
		private static bool m_Verbosity = false;

		public static bool Verbosity
		{
			set { m_Verbosity = value; }
		}

		public static void Log(object message)
		{
			_Log(LogSeverity.LOG, message, null);
		}

		public static void LogWarning(object message, Object context = null)
		{
			_Log(LogSeverity.WARNING, message, context);
		}

		public static void LogError(object message, Object context = null)
		{
			_Log(LogSeverity.ERROR, message, context);
		}

		private static void _Log(LogSeverity severity, object message, Object context)
		{
			if (!m_Verbosity && severity != LogSeverity.ERROR)
			{
				return;
			}

			string text = "[PUSH] " + message;
			switch (severity)
			{
				case LogSeverity.LOG: Debug.Log(text, context); break;
				case LogSeverity.WARNING: Debug.LogWarning(text, context); break;
				default: Debug.LogError(text, context); break;
			}
		}
	}
}
