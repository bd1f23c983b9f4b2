/*
 * Drives sign-in and achievement reporting end to end: each test starts a game through
 * SocialScene.StartGame, optionally with stored preferences, then clicks the GameCenter button or
 * calls GameCenterManager and plays missions. It then reads what Social recorded (how often each
 * UI was shown, the reported scores and the reported achievement progress) and the state label on
 * screen. Achievements are declared by assigning SocialScene.Logros before a mission is played,
 * and in these tests the expected ids line up with the entries' positions in that array.
 */
using System.Collections.Generic;
using System.Linq;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
    static AchievementInfo Logro(AchievementInfo.Tipo tipo, Periodo.EnumPeriodId epoca) => new AchievementInfo { tipo = tipo, epoca = epoca };

    /// <summary>
    /// Invoking onClick directly skips Button.OnPointerClick, so the button's interactable flag is
    /// not checked by this helper.
    /// </summary>
    static void ClickGameCenter() => GameObject.Find("ButtonGameCenter").GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Reads the first Text under the state object; the tests expect "Conectado" when signed in and
    /// "Desconectado" when not.
    /// </summary>
    static string Estado() => GameObject.Find("DebugGameCenterState").GetComponentInChildren<Text>().text;

    [Fact]
    public void GameCenterSignsInAtStartAndTheButtonShowsTheAchievements()
    {
        // No click happens before these checks, so the sign-in must happen during start-up alone.
        SocialScene.StartGame();
        Assert.True(GameCenterManager.Instance.Authenticated);
        Assert.Equal("Conectado", Estado());
        Assert.True(GameCenterManager.Instance.HasLoggedBefore);

        // One click plus one direct call must raise each counter by exactly one: the button shows
        // the achievements, the call shows the leaderboard.
        ClickGameCenter();
        GameCenterManager.Instance.ShowLeaderboardUI();
        Assert.Equal(1, Social.AchievementsUIShown);
        Assert.Equal(1, Social.LeaderboardUIShown);
    }

    [Fact]
    public void APlayerWhoDeclinedSignsInWithTheButtonOnly()
    {
        // With this stored preference set to 1, start-up skips sign-in, which the next two asserts
        // confirm.
        SocialScene.StartGame(new Dictionary<string, int> { { "DontGameCenter", 1 } });
        Assert.False(GameCenterManager.Instance.Authenticated);
        Assert.Equal("Desconectado", Estado());
        // While signed out, both calls are dropped: no UI is counted and no progress is reported.
        GameCenterManager.Instance.ShowAchievementsUI();
        GameCenterManager.Instance.UnlockAchievement(AchievementId.Get((CharlieAchievement) 0));
        Assert.Equal(0, Social.AchievementsUIShown);
        Assert.Empty(Social.ReportedProgress);

        // The click alone starts sign-in; one frame must pass before it completes, and it also
        // clears the don't-log-in-at-start-up flag.
        ClickGameCenter();
        EngineLoop.Step();
        Assert.True(GameCenterManager.Instance.Authenticated);
        Assert.False(GameCenterManager.Instance.DontLoginOnStartup);
        Assert.Equal("Conectado", Estado());
    }

    [Fact]
    public void AWonMissionPostsItsScoreAndUnlocksFullFidelityAndAllStarsOfItsEpoch()
    {
        SocialScene.StartGame(new Dictionary<string, int> { { "Record.Mision2.Normal", 100000 } });
        SocialScene.Logros = new[]
        {
            Logro(AchievementInfo.Tipo.FidelidadTotal, Periodo.EnumPeriodId.P1),
            Logro(AchievementInfo.Tipo.TodasLasEstrellas, Periodo.EnumPeriodId.Todos),
            Logro(AchievementInfo.Tipo.FidelidadTotal, Periodo.EnumPeriodId.P2),
            Logro(AchievementInfo.Tipo.Conquista, Periodo.EnumPeriodId.P1),
        };
        SocialScene.PlayMission(EnmDificultad.Normal);

        var fin = GameFinishController.Instance.FinPartidaDescription;
        Assert.True(fin.Exito);
        Assert.Equal(3, fin.Estrellas);
        // Exactly one score is posted, on the leaderboard for Normal difficulty, epoch P1 and
        // index 0, and it equals the mission's points.
        Assert.Equal(new[] { new KeyValuePair<string, long>(CharlieLeaderboards.Get(EnmDificultad.Normal, Periodo.EnumPeriodId.P1, 0), fin.Puntos) },
            Social.ReportedScores);
        // Only the first two entries are reported, the P1 fidelity and the all-epochs stars; the
        // P2 fidelity and the P1 conquest stay unreported after this mission.
        Assert.Equal(new[] { AchievementId.Get((CharlieAchievement) 0), AchievementId.Get((CharlieAchievement) 1) },
            Social.ReportedProgress.Select(p => p.Key));
        // Each reported achievement is reported as fully complete, at 100.
        Assert.All(Social.ReportedProgress, p => Assert.Equal(100.0, p.Value));
    }

    [Fact]
    public void AConquestOrAChallengeUnlocksTheAchievementsOfThatTerritoryOrChallenge()
    {
        SocialScene.StartGame();
        // The same loaded challenge asset is used in Logros and passed to RetoConseguido, so the
        // two refer to one object.
        var reto = Resources.Load<GameHappeningDescription>("Sucesos/RetoCultura");
        SocialScene.Logros = new[]
        {
            new AchievementInfo { tipo = AchievementInfo.Tipo.Conquista, epoca = Periodo.EnumPeriodId.P1, territorio = SimulationModel.TerritoryNames.Francia },
            new AchievementInfo { tipo = AchievementInfo.Tipo.Conquista, epoca = Periodo.EnumPeriodId.P1, territorio = SimulationModel.TerritoryNames.Inglaterra },
            new AchievementInfo { tipo = AchievementInfo.Tipo.Reto, epoca = Periodo.EnumPeriodId.Todos, reto = reto },
        };
        SocialScene.PlayMission(EnmDificultad.Facil);
        // Progress from the mission itself is cleared so that only the two calls below are
        // counted.
        Social.ReportedProgress.Clear();

        AchievementController.Instance.TerritorioConquistado(SimulationModel.TerritoryNames.Francia);
        AchievementController.Instance.RetoConseguido(reto);
        // The France conquest reports entry 0 and the challenge reports entry 2; entry 1, the
        // England conquest, stays unreported.
        Assert.Equal(new[] { AchievementId.Get((CharlieAchievement) 0), AchievementId.Get((CharlieAchievement) 2) },
            Social.ReportedProgress.Select(p => p.Key));
    }
}
