/*
 * Checks the sound manager through the players it keeps under GameMgr/SoundPlayers, where a pool's
 * AudioSource child counts as in use only while its GameObject is active. Most tests reach the
 * menu through the free-mode start-up, press play, then step the engine loop and assert which
 * players are active, with their clip, loop flag and volume. Two tests set up on their own: one
 * drives a lone AudioClipPlayer, the other loads the splash itself to watch the menu-to-missions
 * crossfade.
 */
using System.IO;
using System.Linq;
using Midabex.Audio;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    // The start-up up to the menu, whose free-mode panel leads to the game.
    static DalteVexSoundManager StartUp()
    {
        FreeModeTests.StartUp();
        return DalteVexSoundManager.Instance;
    }

    // The sources of a pool of players that are in use.
    static AudioSource[] Playing(string pool)
    {
        // Idle players stay in the pool as inactive children, so filtering on activeSelf leaves
        // only those handed out, in child order.
        return GameObject.Find("GameMgr").transform.Find("SoundPlayers/" + pool).Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<AudioSource>()).ToArray();
    }

    /// <summary>
    /// The play button may still be disabled after start-up, so up to 200 steps are allowed for it
    /// to turn interactable; the step after the click lets the scene change begin.
    /// </summary>
    static void Play()
    {
        var jugar = GameObject.Find("BotonJugar").GetComponent<Button>();
        EngineLoop.Step();
        Assert.True(EngineLoop.RunUntil(() => jugar.interactable, 200));
        jugar.onClick.Invoke();
        EngineLoop.Step();
    }

    [Fact]
    public void MusicFollowsTheScenesAndTheWars()
    {
        StartUp();
        var guerra = Resources.Load<AudioClip>("Audio/Guerra");

        var menu = Assert.Single(Playing("MusicPlayers"));
        Assert.True(menu.loop);
        Assert.Equal(1f, menu.volume);

        Play();
        var efecto = Assert.Single(Playing("FxPlayers"));
        Assert.True(efecto.isPlaying && efecto.pitch >= 0.9f && efecto.pitch <= 1.1f);
        // After play, one effect sounds with its pitch varied within 0.9 to 1.1, and the game's
        // music arrives on a second, non-looping player while the menu's fades out.
        var juego = Assert.Single(Playing("MusicPlayers"), s => s != menu);
        Assert.False(juego.loop);
        Assert.True(menu.GetComponent<AudioClipPlayer>().IsStopping);

        EngineLoop.Run(200);
        Assert.Empty(Playing("FxPlayers"));
        Assert.Equal(new[] { juego }, Playing("MusicPlayers"));

        // The shuffle goes on with another track when one ends (30 s).
        EngineLoop.Run(1400);
        // A time under 5 s on the same source shows that a new track started on it once the last
        // one ended.
        Assert.True(juego.isPlaying && juego.time < 5f);

        var simulation = GameMgr.Instance.GameModel.Simulation;
        // A war swaps in the looping war clip at full volume; peace brings back the non-looping
        // shuffle.
        simulation.StartWar(SimulationModel.TerritoryNames.Francia);
        EngineLoop.Run(300);
        var musicaGuerra = Assert.Single(Playing("MusicPlayers"));
        Assert.Same(guerra, musicaGuerra.clip);
        Assert.True(musicaGuerra.loop);
        Assert.Equal(1f, musicaGuerra.volume);

        simulation.SignPeace(SimulationModel.TerritoryNames.Francia);
        EngineLoop.Run(300);
        Assert.False(Assert.Single(Playing("MusicPlayers")).loop);
    }

    [Fact]
    public void MutedMusicFadesOutAndWhatStartsMeanwhileStaysSilentUntilUnmuted()
    {
        var sound = StartUp();
        var menu = Playing("MusicPlayers")[0];

        // Mute fades over its duration: ten steps in the volume is partway down while IsMutted is
        // already true, and fifty more reach zero.
        sound.Mute(1f);
        EngineLoop.Run(10);
        Assert.True(sound.IsMutted);
        Assert.InRange(menu.volume, 0.01f, 0.99f);
        EngineLoop.Run(50);
        Assert.Equal(0f, menu.volume);

        Play();
        var juego = Assert.Single(Playing("MusicPlayers"), s => s != menu);
        // Music started while muted begins at zero, and Unmute with a zero duration restores full
        // volume without a step.
        Assert.Equal(0f, juego.volume);

        sound.Unmute(0f);
        Assert.False(sound.IsMutted);
        Assert.Equal(1f, juego.volume);
    }

    [Fact]
    public void PayButtonsSoundOneOfThePayEffectsAndABurstBeyondTheTenPlayersLeavesTheRestOut()
    {
        var sound = StartUp();
        var pagos = new[] { DalteVexSoundManager.Fx.ButtonPay, DalteVexSoundManager.Fx.ButtonPay2, DalteVexSoundManager.Fx.ButtonPay3, DalteVexSoundManager.Fx.ButtonPay4 };
        // Each pay effect gets its own volume, 0.1 to 0.4 in order, so a source's volume tells
        // which track it plays.
        for (int i = 0; i < pagos.Length; i++) sound.FxTracks.tracks[(int)pagos[i]].Volume = 0.1f * (i + 1);
        var boton = new GameObject("Pagar", typeof(Button), typeof(PlayEffect));
        boton.GetComponent<Button>().onClick.AddListener(boton.GetComponent<PlayEffect>().ButtonPay);

        // Twelve clicks in one frame ask for twelve effects, but the pool holds ten players, so
        // the last two are left out.
        for (int i = 0; i < 12; i++) boton.GetComponent<Button>().onClick.Invoke();
        var sonando = Playing("FxPlayers");
        Assert.Equal(10, sonando.Length);
        // Only 0.1 to 0.3 are accepted, so ButtonPay4 is never picked, and more than one volume
        // shows the choice varies.
        Assert.All(sonando, s => Assert.Contains(s.volume, new[] { 0.1f, 0.2f, 0.3f }));
        Assert.True(sonando.Select(s => s.volume).Distinct().Count() > 1);

        EngineLoop.Run(60);
        Assert.Empty(Playing("FxPlayers"));
    }

    [Fact]
    public void TheFireLoopPlaysOnTheSecondChannelWhileATerritoryBurnsAndStopsWhenTheMissionEnds()
    {
        MissionTests.StartMission(m =>
        {
            // With these settings Castilla comes to burn and is later lost with no input, which
            // the waits below rely on.
            m.PerderTerritorios = true;
            m.FidelidadParaPerder = 0.27f;
            m.DificultadFacil.Atributos.ValorInicialPoliticaInterior.StartingValue = -10;
        });
        var fuego = DalteVexSoundManager.Instance.FxTracks.tracks[(int)DalteVexSoundManager.Fx.KingdomAngry].Audio;
        var castilla = MissionTests.Find<TerritoryComponent>("Castilla");
        Assert.Empty(Playing("MusicPlayersChannel2"));

        Assert.True(EngineLoop.RunUntil(() => castilla.Burning, 3000));
        // One step after the burning starts the fire clip loops on MusicPlayersChannel2, and the
        // main pool still holds its single music player.
        EngineLoop.Step();
        var canal2 = Assert.Single(Playing("MusicPlayersChannel2"));
        Assert.Same(fuego, canal2.clip);
        Assert.True(canal2.loop && canal2.isPlaying);
        Assert.Single(Playing("MusicPlayers"));
        // Mute and unmute reach the second channel too.
        DalteVexSoundManager.Instance.Mute(0f);
        Assert.Equal(0f, canal2.volume);
        DalteVexSoundManager.Instance.Unmute(0f);
        Assert.Equal(1f, canal2.volume);

        // Losing the territory ends the mission: the fire fades out though the territory still burns.
        Assert.True(EngineLoop.RunUntil(() => !castilla.Territory.DeCarlos, 3000));
        // One step after Castilla is lost the fire player is stopping while the territory still
        // burns, so the mission's end stops the sound; ten steps later the channel is empty.
        EngineLoop.Step();
        Assert.True(castilla.Burning);
        Assert.True(canal2.GetComponent<AudioClipPlayer>().IsStopping);
        EngineLoop.Run(10);
        Assert.True(castilla.Burning);
        Assert.Empty(Playing("MusicPlayersChannel2"));
    }

    [Fact]
    public void APausedSoundIsNotOverWhilePausedAndAFadeInResumesItUntilItsEnd()
    {
        EngineLoop.Reset();
        Application.dataPath = System.AppContext.BaseDirectory;
        var player = new GameObject("Player", typeof(AudioSource), typeof(AudioClipPlayer)).GetComponent<AudioClipPlayer>();
        var source = player.GetComponent<AudioSource>();
        player.MasterVolume = 1f;
        int fin = 0;
        // A bare player with no sound manager, MasterVolume set by hand; the last argument of Play
        // is the end callback counted in fin.
        player.Play(new AudioClipAndVolume { Audio = Resources.Load<AudioClip>("Audio/Efecto") }, 1f, 0f, false, null, p => fin++);
        EngineLoop.Run(25);
        player.Pause(0f);
        EngineLoop.Run(100);
        Assert.Equal(0, fin);

        // A paused clip is not reported as ended; Unpause over 0.2 s fades back in, so five steps
        // in the volume lies between the ends, and the callback fires once within 40 steps.
        player.Unpause(0.2f);
        EngineLoop.Run(5);
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.01f, 0.99f);
        Assert.True(EngineLoop.RunUntil(() => fin == 1, 40));
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void TheMissionsTrackTakesOverFromTheMenusOverThreeSeconds()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        MenuScene.Register();
        MisionesScene.Register();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        var misiones = Resources.Load<AudioClip>("Audio/Efecto");
        DalteVexSoundManager.Instance.MissionsMusicTracks = new[] { new AudioClipAndVolume { Audio = misiones } };
        var menu = Assert.Single(Playing("MusicPlayers"));

        GameObject.Find("BotonRey").GetComponent<Button>().onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == MisionesScene.NAME, 10));
        // 75 steps after the scene change is about halfway through the crossfade, so both players
        // sit near half volume; 80 more leave only the new one, at full volume.
        EngineLoop.Run(75);
        var nueva = Assert.Single(Playing("MusicPlayers"), s => s != menu);
        Assert.Same(misiones, nueva.clip);
        Assert.True(nueva.loop);
        Assert.InRange(menu.volume, 0.4f, 0.6f);
        Assert.InRange(nueva.volume, 0.4f, 0.6f);
        EngineLoop.Run(80);
        Assert.Equal(new[] { nueva }, Playing("MusicPlayers"));
        Assert.Equal(1f, nueva.volume);
    }
}
