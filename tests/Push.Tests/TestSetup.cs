using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine loop and Push keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Push.Tests
{
	static class TestLog
	{
		/// <summary>
		/// Collects the log while the action runs.
		/// </summary>
		public static List<string> Log(Action action)
		{
			List<string> log = new List<string>();
			Action<LogType, string> add = (type, text) => log.Add(type + ": " + text);
			Debug.Logged += add;
			try { action(); }
			finally { Debug.Logged -= add; }
			return log;
		}
	}
}
