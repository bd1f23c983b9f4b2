using System.Collections.Generic;
using Push.App;
using UnityEngine;
using Xunit;
using Logger = Push.Log.Logger;

namespace Push.Tests
{
    public class LoggerTests
    {
        static readonly List<string> Seen = new List<string>();

        static LoggerTests() { Debug.Logged += (type, text) => Seen.Add(type + " " + text); }

        // The boot scene's "Push" object, its verbosity set in the inspector.
        static void Boot(bool verbose)
        {
            EngineLoop.Reset();
            var push = new GameObject("Push");
            push.SetActive(false);
            push.AddComponent<GameApplication>().m_PushVerbosity = verbose;
            Seen.Clear();
            push.SetActive(true);
        }

        [Fact]
        public void VerboseApplicationWritesPushMessages()
        {
            Boot(true);
            Assert.Contains(Seen, l => l.StartsWith("Log [PUSH] Version"));
            Assert.Contains(Seen, l => l.StartsWith("Warning [PUSH] Player not added"));
        }

        [Fact]
        public void QuietApplicationWritesOnlyErrors()
        {
            Boot(false);
            Logger.Log("door opened");
            Logger.LogWarning("door stuck");
            Logger.LogError("save lost");
            Assert.Equal(new[] { "Error [PUSH] save lost" }, Seen);
        }
    }
}
