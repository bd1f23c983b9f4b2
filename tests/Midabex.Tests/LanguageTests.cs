/*
 * Checks that choosing Spanish on the language screen switches the game's texts. It covers a
 * period name read through the configuration, the localization manager's territory, result,
 * policy, goal, date and character-description texts, and it checks that every key with an English
 * value also has a Spanish one. StartUp has to run before anything is checked: it loads the
 * splash, waits for the menu and shows the language screen, stepping a frame after each switch.
 */
using System;
using System.IO;
using System.Linq;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    static void StartUp()
    {
        EngineLoop.Reset();
        // A random folder under the temp path stands for a new device, so the run starts with no
        // files from an earlier one.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        MenuScene.Register(LanguageScene.Build);
        // The splash has to reach the menu scene within the bound of 3000 given to RunUntil. The
        // two Steps after it let the menu, and then the switch to the language screen, take effect
        // before the buttons are looked up.
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        EngineLoop.Step();
        GUIManager.Instance.SetCurrentGUIName(LanguageScene.NAME);
        EngineLoop.Step();
    }

    [Fact]
    public void TheChosenLanguageGivesTheGameTexts()
    {
        StartUp();
        var periodo = GameMgr.Instance.GameConfiguration.Periodos[0];
        // The same period object reads "Youth" before the choice and "Juventud" after it, so names
        // follow the current language without the configuration being reloaded.
        Assert.Equal("Youth", (string)periodo.Nombre);

        // Invoking onClick on the button named "es" chooses the language directly, without pointer
        // events.
        GameObject.Find("es").GetComponent<Button>().onClick.Invoke();

        var idioma = LanguageManager.Instance;
        Assert.Equal("Juventud", (string)periodo.Nombre);
        Assert.Equal("Francia", idioma.GetTerritoryName(SimulationModel.TerritoryNames.Francia));
        Assert.Equal("Francia se une al imperio", idioma.GetResultString(
            new GameHappeningResult { Tipo = GameHappeningResult.GameHappeningResultType.AddTerritory, Territorio = SimulationModel.TerritoryNames.Francia }, null));
        Assert.Equal("Comercio", idioma.GetPolicyTreeName(Policies.EnmPolicyTree.Comercio));
        Assert.Equal("Fieles ganados", idioma.GetObjetivoFinalizado(new GameChallengueGoal { Objetivo = GameChallengueGoal.GoalType.ConseguirFieles, FielesAConseguir = new ReinoYPorcentaje { Reino = SimulationModel.TerritoryNames.Francia } }, true));
        Assert.Equal("Marzo 1520", idioma.GetFecha(new DateTime(1520, 3, 1)));
        var isabel = GameMgr.Instance.GameConfiguration.Personajes.Personajes.First(p => p.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloEpoca);
        Assert.Equal("Regalo por las estrellas de Juventud", idioma.GetMessageForPersonajeDescription(isabel));

        // Every text that the game has in English has its Spanish text.
        var textos = Resources.Load<TextAsset>("Localization/en").text.Split('\n').Select(l => l.TrimEnd('\r').Split('=')).Where(t => t.Length > 1 && t[1] != "");
        Assert.All(textos, t => Assert.False(string.IsNullOrEmpty(idioma.GetTextValue(t[0])), t[0]));
    }
}
