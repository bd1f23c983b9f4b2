/*
 * Starts the game with the debug panel scene registered, opens that panel, and checks which cheat
 * and debug objects are left after a frame, first in a debug build and then in a release build.
 */
using System.IO;
using Midabex.Cheats;
using UnityEngine;
using Xunit;

public class CheatTests
{
    static void StartUp()
    {
        EngineLoop.Reset();
        // A fresh random persistent-data folder keeps each start-up from seeing saved data of
        // another test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        MenuScene.Register(DebugPanelScene.Build);
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        EngineLoop.Step();
        GUIManager.Instance.SetCurrentGUIName(DebugPanelScene.NAME);
    }

    [Fact]
    public void InADebugBuildTheCheatsGoAwayAndTheDebugButtonsStay()
    {
        StartUp();
        Assert.NotNull(GameObject.Find("Trucos"));
        // The cheats object exists right after start-up and must be gone after one more frame.
        EngineLoop.Step();

        Assert.Null(GameObject.Find("Trucos"));
        Assert.Null(GameObject.Find("FinMision"));
        var suelto = GameObject.Find("SueltoRapido");
        Assert.NotNull(suelto);
        Assert.Null(suelto.GetComponent<CheatButton>());
        Assert.Null(GameObject.Find("GameCenter"));
        Assert.Null(GameObject.Find("Nota").GetComponent<CommentComponent>());
        Assert.NotNull(GameObject.Find("ReiniciarCompras"));
    }

    [Fact]
    public void InAReleaseBuildTheDebugButtonsGoAway()
    {
        // The build flag is static, so it is set back in finally to keep later tests running as a
        // debug build even if an assert fails.
        Debug.isDebugBuild = false;
        try
        {
            StartUp();
            EngineLoop.Step();
            Assert.Null(GameObject.Find("Debug"));
            Assert.Null(GameObject.Find("ReiniciarCompras"));
        }
        finally
        {
            Debug.isDebugBuild = true;
        }
    }
}
