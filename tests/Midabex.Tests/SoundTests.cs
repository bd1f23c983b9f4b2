using System;
using System.IO;
using System.Linq;
using Midabex.Audio;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    static string Dump(string group)
    {
        var t = GameObject.Find("GameMgr").transform.Find("SoundPlayers/" + group);
        return string.Join(" | ", t.Cast<Transform>().Select(c => { var s = c.GetComponent<AudioSource>(); return c.gameObject.activeSelf + " " + s.clip?.name + " loop=" + s.loop + " vol=" + s.volume + " playing=" + s.isPlaying + " stopping=" + c.GetComponent<AudioClipPlayer>().IsStopping; }));
    }

    [Fact]
    public void Explore()
    {
        Debug.Logged += (t, m) => { if (t != LogType.Log) Console.WriteLine("LOG " + t + " " + m); };
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        FreeModeScene.Register();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        Console.WriteLine("menu: " + Dump("MusicPlayers"));
        var jugar = GameObject.Find("BotonJugar").GetComponent<Button>();
        Assert.True(EngineLoop.RunUntil(() => jugar.interactable, 200));
        var sound = DalteVexSoundManager.Instance;
        sound.WarMusicTracks = new[] { new AudioClipAndVolume { Audio = Resources.Load<AudioClip>("Audio/Efecto"), Volume = 0.5f } };
        sound.Mute(1f);
        EngineLoop.Run(10);
        Console.WriteLine("muting: " + Dump("MusicPlayers") + sound.IsMutted);
        EngineLoop.Run(50);
        Console.WriteLine("muted: " + Dump("MusicPlayers"));
        sound.Unmute(0f);
        Console.WriteLine("unmuted: " + Dump("MusicPlayers"));
        jugar.onClick.Invoke();
        Console.WriteLine("fx: " + Dump("FxPlayers"));
        EngineLoop.Run(3);
        Console.WriteLine("game: " + Dump("MusicPlayers"));
        EngineLoop.Run(200);
        Console.WriteLine("game4s: " + Dump("MusicPlayers") + " fx: " + Dump("FxPlayers"));
        EngineLoop.Run(1400);
        Console.WriteLine("game32s: " + Dump("MusicPlayers"));
        var wars = GameMgr.Instance.GameModel.Simulation;
        wars.StartWar(SimulationModel.TerritoryNames.Francia);
        EngineLoop.Run(300);
        Console.WriteLine("war: " + Dump("MusicPlayers"));
        wars.SignPeace(SimulationModel.TerritoryNames.Francia);
        EngineLoop.Run(300);
        Console.WriteLine("peace: " + Dump("MusicPlayers"));
    }
}
