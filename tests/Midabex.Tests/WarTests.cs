/*
 * Drives wars through a started mission's SimulationModel: declaring them as the war screen does,
 * the refusals and their reasons, and a won war followed through its battle screens, map marks,
 * clouds and music. Missions start with an empty happening list so no other event interferes; one
 * test instead feeds a separate executor hand-made happenings.
 */
using System.Linq;
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MissionTests;
using Territorio = Midabex.Model.SimulationModel.TerritoryNames;

public class WarTests
{
    // The war screen's part: it checks and charges the war's price, then starts it.
    static void DeclareWar(SimulationModel sim, Territorio territorio)
    {
        string razon;
        Assert.True(sim.CanStartWar(territorio, out razon));
        // The price is read before the war starts; in the won-war test 100 points less a price of
        // 5 leave 95.
        sim.PuntosDePoderDisponibles -= sim.WarPrice(territorio);
        sim.StartWar(territorio);
    }

    static GameHappeningDescription Suceso(Territorio territorio, System.DateTime desde, bool guerra)
    {
        // A one-off happening with no preconditions and a duration of 1, launched in the given
        // territory from the given day.
        var suceso = ScriptableObject.CreateInstance<GameHappeningDescription>();
        suceso.LaunchedIn = territorio;
        suceso.NotBefore = desde;
        suceso.IsWar = guerra;
        suceso.Preconds = new GameHappeningPreconditionList();
        suceso.Duration = new GameHappeningDuration(1);
        return suceso;
    }

    // A battle of a territory no longer at war fails, so what waits for its failure comes, though another war's
    // battle starts in the same update.
    [Fact]
    public void ABattleOfAWarNoLongerFoughtFailsThoughAnotherWarsBattleStartsWithIt()
    {
        var sim = StartMission(m => m.Sucesos = new GameHappeningList());
        // Only Francia is at war, so when both battles fall due Aragon's fails while Francia's
        // launches, and the Castilla happening waiting on that failure follows; Aragon's never
        // appears in the list.
        sim.StartWar(Territorio.Francia);
        EngineLoop.Run(5);
        var inicio = new System.DateTime(1517, 1, 1);
        // Both executor kinds must agree; probability 1 and room for three events take chance and
        // limits out.
        foreach (var tipo in new[] { ExecutorType.StrictExecutor, ExecutorType.RandomExecutor })
        {
            var aragon = Suceso(Territorio.Aragon, inicio, true);
            var francia = Suceso(Territorio.Francia, inicio.AddDays(1), true);
            var siguiente = Suceso(Territorio.Castilla, inicio, false);
            siguiente.Preconds.list.Add(new GameHapenningPrecondition { Tipo = GameHapenningPrecondition.PrecondType.HasHappeningFailure, PreviousHappening = aragon });
            var ejecutor = new GameHappeningExecutorConfigurator { Tipo = tipo, MaxActiveEvents = 3, ProbabilityOfHappening = 1 }
                .CreateExecutor(new GameHappeningList { Sucesos = { aragon, francia, siguiente } }, inicio);
            var lanzados = new System.Collections.Generic.List<GameHappeningDescription>();
            ejecutor.HappeningHappened += (s, e) => lanzados.Add(e.Happening);
            ejecutor.Update(inicio.AddDays(1), sim);
            ejecutor.Update(inicio.AddDays(2), sim);
            Assert.Equal(new[] { francia, siguiente }, lanzados);
        }
    }

    /// <summary>
    /// A player fading out does not count as playing the clip.
    /// </summary>
    static bool Playing(AudioClip clip) => Object.FindObjectsOfType<AudioClipPlayer>().Any(p => p.Track == clip && !p.IsStopping);

    [Fact]
    public void AWarOfPaidBattlesIsWonAndAddsTheTerritoryWhileTheMapAndMusicFollowIt()
    {
        var sim = StartMission(m => { m.PoderInicial = 100; m.Sucesos = new GameHappeningList(); });
        var musicaGuerra = Resources.Load<AudioClip>("Audio/Guerra");
        DalteVexSoundManager.Instance.WarMusicTracks = new[] { new AudioClipAndVolume { Audio = musicaGuerra, Volume = 1 } };
        var aragon = sim.Territories[(int)Territorio.Aragon];
        Assert.Null(GameObject.Find("IndicadorGuerra"));
        DeclareWar(sim, Territorio.Aragon);
        // Clouds always appear once set this way, yet during the battles only blots show; clouds
        // come back after the war.
        Find<CapaNubesController>("CapaNubes").Probability = 1;
        Assert.Equal(95f, sim.PuntosDePoderDisponibles);
        EngineLoop.Step();
        Assert.NotNull(GameObject.Find("IndicadorGuerra"));
        Assert.True(Find<Transform>("Aragon").Find("Background/Overlay/Guerra").GetComponent<Image>().enabled);
        Assert.True(Playing(musicaGuerra));

        bool manchas = false, nubes = false;
        // Each battle's target is 16, paid one ButtonSumar click at a time; the drop from 95 to 63
        // matches two such targets.
        for (int batalla = 0; batalla < 2; batalla++)
        {
            Assert.True(RunUntil(() =>
            {
                manchas |= Object.FindObjectsOfType<ManchaController>().Any();
                nubes |= Object.FindObjectsOfType<NubeController>().Any();
                return Current(GameScene.InfoReto);
            }));
            var reto = (RetoLlenarHuchaExecution)sim.GetWar(Territorio.Aragon).BattleComponent.RetoExecution;
            Assert.Equal(16, reto.Target);
            while (reto.Paid < reto.Target) Click("CanvasInfoReto/ButtonSumar");
            Assert.True(RunUntil(() => Current(GameScene.FinalReto) && GameObject.Find("CanvasFinalReto/ContenidoBatalla/Objetivos") != null));
            Assert.Equal(" - Battle won in Aragon\n", Find<Text>("CanvasFinalReto/ContenidoBatalla/Objetivos").text);
            Assert.Equal("<color='green'>Success</color>", Find<Text>("CanvasFinalReto/ContenidoBatalla/Resultado").text);
            Click("CanvasFinalReto/ButtonCerrar");
        }
        Assert.True(manchas && !nubes);
        Assert.Equal(63f, sim.PuntosDePoderDisponibles);
        // The second battle's result turns into the victory screen; closing it adds Aragon with at
        // least half loyal, removes the marker and stops the war music.
        Assert.True(Current(GameScene.FinalReto));
        Assert.Equal("Victory in Aragon", Find<Text>("CanvasFinalReto/Titulo").text);
        Assert.False(aragon.EnGuerra);
        Click("CanvasFinalReto/ButtonCerrar");
        Assert.True(aragon.DeCarlos);
        EngineLoop.Step();
        Assert.True(aragon.PorcentajeFieles >= 0.5f);
        Assert.Null(GameObject.Find("IndicadorGuerra"));
        Assert.False(Playing(musicaGuerra));
        Assert.True(RunUntil(() => Object.FindObjectsOfType<NubeController>().Any()));
    }

    [Fact]
    public void AWonTerritoryCheersOnceForItsLoyaltyGain()
    {
        var sim = StartMission(m => m.Sucesos = new GameHappeningList());
        var vitores = Resources.Load<AudioClip>("Audio/Guerra");
        // The Guerra clip takes the KingdomLoveCrash slot so its player can be found; adding
        // Aragon and raising loyalty in one command cheers once.
        DalteVexSoundManager.Instance.FxTracks.tracks[(int)DalteVexSoundManager.Fx.KingdomLoveCrash] = new AudioClipAndVolume { Audio = vitores, Volume = 1 };
        sim.ExecuteCommand(new CompositeCommand { new AddTerritoryCommand(Territorio.Aragon), new FidelityChangeCommand(Territorio.Aragon, 0.2f) });
        EngineLoop.Step();
        Assert.Single(Object.FindObjectsOfType<AudioClipPlayer>(), p => p.Track == vitores);
    }

    [Fact]
    public void WarsAreRefusedPastTheirLimitsAndPeaceEndsOne()
    {
        var sim = StartMission(m => m.Sucesos = new GameHappeningList());
        string razon;
        Assert.False(sim.CanStartWar(Territorio.Francia, out razon));
        Assert.Equal("Not enough power points", razon);
        Assert.False(sim.CanSignPeace(Territorio.Aragon, out razon));
        Assert.Equal("No war to end", razon);

        sim.PuntosDePoderDisponibles = 100;
        DeclareWar(sim, Territorio.Aragon);
        DeclareWar(sim, Territorio.Milan);
        // A running war is refused for itself, and with three wars going a fourth is refused as
        // too many.
        Assert.False(sim.CanStartWar(Territorio.Milan, out razon));
        Assert.Equal("That war goes on already", razon);
        DeclareWar(sim, Territorio.Tunez);
        Assert.False(sim.CanStartWar(Territorio.Argelia, out razon));
        Assert.Equal("Too many wars", razon);

        // Peace costs 15, opens the result screen at once and leaves two wars; after closing,
        // Aragon is neither held nor at war and the freed slot allows Argelia.
        Assert.Equal(15, sim.PeacePrice(Territorio.Aragon));
        Assert.True(sim.CanSignPeace(Territorio.Aragon, out razon));
        sim.SignPeace(Territorio.Aragon);
        Assert.True(Current(GameScene.FinalReto));
        Assert.Equal("Peace with Aragon", Find<Text>("CanvasFinalReto/Titulo").text);
        Assert.Equal(2, sim.GetActiveWars());
        Click("CanvasFinalReto/ButtonCerrar");
        Assert.False(sim.Territories[(int)Territorio.Aragon].DeCarlos || sim.InWarWith(Territorio.Aragon));
        Assert.True(sim.CanStartWar(Territorio.Argelia, out razon));
    }
}
