/*
 * Checks Push's logger through the lines TestLog captures: building the scene with default
 * verbosity writes [PUSH] log and warning lines, and with m_PushVerbosity false only the error
 * line gets through.
 */
using System.Collections.Generic;
using Push.App;
using UnityEngine;
using Xunit;
using Logger = Push.Log.Logger;

namespace Push.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void VerboseApplicationWritesPushMessages()
        {
            EngineLoop.Reset();
            List<string> log = TestLog.Log(() => PushScene.Build());
            // Startup writes a version line, and a warning because no player was created in this
            // scene.
            Assert.Contains(log, l => l.StartsWith("Log: [PUSH] Version"));
            Assert.Contains(log, l => l.StartsWith("Warning: [PUSH] Player not added"));
        }

        [Fact]
        public void QuietApplicationWritesOnlyErrors()
        {
            EngineLoop.Reset();
            PushScene.Build(push => push.GetComponent<GameApplication>().m_PushVerbosity = false);
            List<string> log = TestLog.Log(() =>
            {
                Logger.Log("door opened");
                Logger.LogWarning("door stuck");
                Logger.LogError("save lost");
            });
            Assert.Equal(new[] { "Error: [PUSH] save lost" }, log);
        }
    }
}
