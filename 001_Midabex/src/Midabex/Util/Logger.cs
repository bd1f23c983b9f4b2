/*
 * Two ILogger implementations: one discards every message, and the other forwards errors, warnings
 * and info messages to the matching UnityEngine.Debug calls.
 */
using System;
using Object = UnityEngine.Object;

namespace Midabex.Util
{
	public class NullLogger : ILogger
	{
		public NullLogger()
		{
		}

		public void Error(string str)
		{
		}

		public void Warning(string str)
		{
		}

		public void Info(string str)
		{
		}
	}

	public class UnityLogger : ILogger
	{
		public UnityLogger()
		{
		}

		public void Error(string str)
		{
			UnityEngine.Debug.LogError(str);
		}

		public void Warning(string str)
		{
			UnityEngine.Debug.LogWarning(str);
		}

		public void Info(string str)
		{
			UnityEngine.Debug.Log(str);
		}
	}
}
