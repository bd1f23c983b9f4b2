using System;
using Assets.Scripts.Analytics;
using Assets.Scripts.Misc;
using Assets.Scripts.Social;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects of the first scene, "Splash", as the scene holds them: the persistent GameMgr object with the services,
/// and the splash canvas: the logos, then the menu, or the fallback panel (which waits for GameMgr) while the services start.
/// </summary>
public static class SplashScene
{
    // Sets the data path to the program's folder (Resources is copied there), registers the scene and loads it.
    public static void Load()
    {
        Application.dataPath = AppContext.BaseDirectory;
        EngineLoop.Scenes[GameMgr.SCENE_SPLASH_SCREEN] = Build;
        Application.LoadLevel(GameMgr.SCENE_SPLASH_SCREEN);
    }

    static void Build()
    {
        var gameMgrObject = Inactive("GameMgr");
        var gameMgr = gameMgrObject.AddComponent<GameMgr>();
        gameMgr.GameConfiguration = Resources.Load<GameConfiguration>("GameConfiguration");
        gameMgr.CurrentEpochData = new EpochData();
        gameMgr.SoomlaPrefabs = new GameObject[0];
        gameMgr.GoogleAnalyticsPrefab = Prefab("GAv3", typeof(GoogleAnalyticsV3));
        gameMgrObject.AddComponent<MidabexStoreController>();
        gameMgrObject.AddComponent<MidabexAnalyticsController>();
        gameMgrObject.AddComponent<MidabexProfileController>();
        // The release dates, a week apart: 1/1/2015 (FIRST_RELEASE) and 8/1/2015 (SECOND_RELEASE).
        gameMgrObject.AddComponent<MilestonesController>().MilestoneDates.dates.Add(new MilestoneDate { dia = 8 });
        gameMgrObject.AddComponent<GameProgressController>();
        var sound = gameMgrObject.AddComponent<DalteVexSoundManager>();
        var music = new[] { new AudioClipAndVolume { Audio = Resources.Load<AudioClip>("Audio/Musica") } };
        sound.MenuMusicTracks = sound.MissionsMusicTracks = sound.GameMusicTracks = music;
        sound.WarMusicTracks = new[] { new AudioClipAndVolume { Audio = Resources.Load<AudioClip>("Audio/Guerra") } };
        sound.FxTracks = new FxList();
        for (int i = 0; i < Enum.GetValues(typeof(DalteVexSoundManager.Fx)).Length; i++)
            sound.FxTracks.tracks.Add(new AudioClipAndVolume { Audio = Resources.Load<AudioClip>("Audio/Efecto") });
        sound.AmbientPlayerPrefab = Prefab("AmbientPlayer", typeof(AudioClipPlayer)).GetComponent<AudioClipPlayer>();
        sound.FxPlayerPrefab = Prefab("FxPlayer", typeof(AudioClipPlayer)).GetComponent<AudioClipPlayer>();
        sound.AmbientPlayerPrefab.MasterVolume = sound.FxPlayerPrefab.MasterVolume = 1f;

        var canvas = Inactive("Canvas", typeof(RectTransform));
        var logos = Child(canvas, "Logos", typeof(Image), typeof(LogoAnimationController));
        Child(logos, "Logo", typeof(Image));
        var logoChanger = canvas.AddComponent<LogoChanger>();
        logoChanger.LogoAnimationController = logos.GetComponent<LogoAnimationController>();
        var sprites = Resources.LoadAll<Sprite>("Logos_SPRITE");
        logoChanger.Logos = Array.ConvertAll(sprites, s => new LogoData { BackColor = Color.white, Sprite = s, Times = new Vector3(0.5f, 1f, 0.5f) });
        var splash = canvas.AddComponent<SplashCanvasController>();
        splash.Initialization.Add(gameMgr);
        splash.LogoChanger = logoChanger;
        splash.PantallaUltimoRecurso = Child(canvas, "PantallaUltimoRecurso");
        splash.PantallaUltimoRecurso.SetActive(false);
        splash.TextoAAnimar = Child(splash.PantallaUltimoRecurso, "Texto", typeof(Text)).GetComponent<Text>();
        splash.TextoAAnimar.text = "Loading";
        splash.PantallaUltimoRecurso.AddComponent<SplashScreenController>();

        gameMgrObject.SetActive(true);
        canvas.SetActive(true);
    }

    // An object whose components wake together when it is activated, as a scene's objects do.
    static GameObject Inactive(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    // A prefab: an inactive object kept across scenes, as the asset is.
    static GameObject Prefab(string name, Type component)
    {
        var go = Inactive(name, component);
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go;
    }
}
