/*
 * Runs the splash screen from a clean engine and a fresh temp save folder and checks what it
 * shows: the two logos and their timing, a waiting screen when a service is slow, a star panel
 * opened from the menu, and a cloud on the mission map. Load ends with one step so the splash
 * objects exist before they are looked up.
 */
using System.Collections.Generic;
using System.Linq;
using Midabex.Audio;
using System.IO;
using Assets.Scripts.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SplashLogoTests
{
    static void Load()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        EngineLoop.Step();
    }

    [Fact]
    public void EachLogoFadesInStaysAndFadesOutThenTheMenuComes()
    {
        Load();
        var logo = GameObject.Find("Logo").GetComponent<Image>();
        var vistos = new List<string>();
        float plenos = 0;
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // A sprite name is recorded only when it differs from the last, so each logo appears
            // once however many frames it shows.
            if (logo.sprite != null && (vistos.Count == 0 || vistos[vistos.Count - 1] != logo.sprite.name)) vistos.Add(logo.sprite.name);
            if (logo.color.a == 1f) plenos += Time.deltaTime;
            return Application.loadedLevelName == GameMgr.SCENE_MENU;
        }, 3000));

        Assert.Equal(new[] { "LogoEstudio", "LogoEditor" }, vistos);
        // Each logo: 0.3 s of background, 0.5 s in, 1 s shown in full, 0.5 s out.
        Assert.InRange(plenos, 1.9f, 2.2f);
        // Two logos at 0.3 + 0.5 + 1 + 0.5 = 2.3 s make 4.6 s, and 1 s at full alpha each makes
        // about 2 s, hence both ranges.
        Assert.InRange(Time.time, 4.5f, 4.8f);
    }

    [Fact]
    public void WhenTheLogosEndBeforeTheServicesAWaitingScreenShowsUntilBothAreReady()
    {
        Load();
        // A service that takes longer than the logos.
        MidabexAnalyticsController.Instance.enabled = false;
        // The text is fetched with inactive children included, since the waiting screen is hidden
        // until the logos end.
        var espera = Object.FindObjectOfType<SplashCanvasController>().PantallaUltimoRecurso;
        var texto = espera.GetComponentInChildren<Text>(true);

        Assert.True(EngineLoop.RunUntil(() => espera.activeSelf, 3000));
        // While it shows, the logo changer is off and the scene stays the splash, though
        // SleepInitializeableElement is already initialized.
        Assert.False(Object.FindObjectOfType<LogoChanger>().enabled);
        EngineLoop.Run(50);
        Assert.Equal("Loading..", texto.text);
        EngineLoop.Run(100);
        Assert.Equal(GameMgr.SCENE_SPLASH_SCREEN, Application.loadedLevelName);
        Assert.True(Object.FindObjectOfType<SleepInitializeableElement>().IsInitialized());

        MidabexAnalyticsController.Instance.enabled = true;
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 20));
        Assert.True(GameMgr.Instance.Initialized);
    }

    [Fact]
    public void APanelsInitializerSetsUpItsStarAndItsStartEventAnimatesIt()
    {
        Load();
        // Switching the GUI to the star panel runs its initializer; one step later ShowStar is set
        // and StarOne is the only effect playing.
        MenuScene.Register(StarPanelScene.Build);
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        EngineLoop.Step();
        GUIManager.Instance.SetCurrentGUIName(StarPanelScene.NAME);
        EngineLoop.Step();

        Assert.True(GameObject.Find("Estrella").GetComponent<Animator>().GetBool("ShowStar"));
        var efectos = GameObject.Find("GameMgr").transform.Find("SoundPlayers/FxPlayers").Cast<Transform>().Where(t => t.gameObject.activeSelf);
        Assert.Same(DalteVexSoundManager.Instance.FxTracks.tracks[(int)DalteVexSoundManager.Fx.StarOne].Audio, Assert.Single(efectos).GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void ACloudCrossesTheMapAndIsRemovedWhenItsAnimationEnds()
    {
        MissionTests.StartMission();
        var capa = Object.FindObjectOfType<CapaNubesController>();
        capa.MaxElements = 0;
        capa.CreateNube();
        var nube = Object.FindObjectOfType<NubeController>();
        EngineLoop.Run(10);
        Assert.InRange(((RectTransform)nube.transform).anchoredPosition.x, nube.StartPosition.x + 1, nube.EndPosition.x - 1);

        // Unity's == reports a destroyed object as null, so the wait ends once the cloud removes
        // itself.
        Assert.True(EngineLoop.RunUntil(() => nube == null, 3000));
        Assert.Empty(Object.FindObjectsOfType<NubeController>());
    }
}
