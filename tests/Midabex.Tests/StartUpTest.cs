/*
 * Loads the splash scene from a clean engine and a fresh temp save folder, waits up to 3000 steps
 * for the menu, and checks that each service brought up on the way reports itself ready, the
 * social user is authenticated and the milestones do not flag IsTramposo.
 */
using System.IO;
using Assets.Scripts.Analytics;
using Assets.Scripts.Misc;
using Assets.Scripts.Social;
using Midabex.Store;
using UnityEngine;
using Xunit;

public class StartUpTest
{
    [Fact]
    public void SplashBringsUpTheServicesAndMovesOnToTheMenu()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();

        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        Assert.True(GameMgr.Instance.Initialized);
        Assert.True(MilestonesController.Instance.Initialized);
        Assert.False(MilestonesController.Instance.IsTramposo());
        Assert.True(MidabexStoreController.Instance.InitializationEnded);
        Assert.True(MidabexProfileController.Instance.Initialized);
        Assert.True(MidabexAnalyticsController.Instance.Initialized);
        Assert.True(Social.localUser.authenticated);
    }
}
