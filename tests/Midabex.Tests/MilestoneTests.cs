/*
 * Checks how the release milestones and the week of daily gifts follow the device's clock. Each
 * test starts the game through ShopTests.StartGame with a device folder, a flag and, in most
 * calls, two dates counted in days from today. Reusing one folder across calls keeps the saved
 * progress between launches, while Device gives a fresh one. Writing MilestonesUltimaFecha one day
 * ahead of now before a relaunch puts the stored last date after the current time. The game then
 * marks the player as IsTramposo and revokes the daily gifts.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Misc;
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ShopTests;

public class MilestoneTests
{
    /// <summary>
    /// Today at midnight, read once when the class loads, so every date given to StartGame is a
    /// whole number of days away from it.
    /// </summary>
    static readonly DateTime Hoy = DateTime.Now.Date;

    static string Device() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static Button Dia(int dia) => GameObject.Find("Dia" + dia).GetComponent<Button>();

    static string MilestoneText() => GameObject.Find("Milestone").GetComponentInChildren<Text>().text;

    [Fact]
    public void MilestoneAndDayComeFromTheDatesAndTurningTheClockBackRevokesTheDailyGifts()
    {
        string device = Device();
        StartGame(device, false, Hoy.AddDays(-3), Hoy.AddDays(4));
        GUIManager.Instance.SetCurrentGUIName(ShopScene.TIENDA);
        EngineLoop.Run(2);
        // With dates three days back and four ahead, the shop reports FIRST_RELEASE + 4 and the
        // gifted character. That character's toggle cannot be bought while it is being given.
        Assert.Equal("Último: FIRST_RELEASE + 4\nRegalando " + Nombre("Pizarro"), MilestoneText());
        Assert.False(ToggleOf("Pizarro").interactable);
        // Claiming day 3 disables its button, leaves day 4 open and records day 3 of the
        // SECOND_RELEASE gift week.
        Dia(3).onClick.Invoke();
        Assert.False(Dia(3).interactable);
        Assert.True(Dia(4).interactable);
        Assert.True(GameMgr.Instance.StoreController.getDailyGiftProgress(GameMilestone.SECOND_RELEASE, 3));

        // PlayerPrefs.Save writes the future last date before the relaunch reads it.
        PlayerPrefs.SetString("MilestonesUltimaFecha", DateTime.Now.AddDays(1).Ticks.ToString());
        PlayerPrefs.Save();
        StartGame(device, false, Hoy.AddDays(-10), Hoy.AddDays(-3));
        GUIManager.Instance.SetCurrentGUIName(ShopScene.TIENDA);
        EngineLoop.Run(2);
        // On relaunch the game reports SECOND_RELEASE + 4 with no gift, sells the character again,
        // keeps day 3 closed and clears the week's recorded progress to 0.
        Assert.True(MilestonesController.Instance.IsTramposo());
        Assert.Equal("Último: SECOND_RELEASE + 4\nSin personaje regalado", MilestoneText());
        Assert.True(ToggleOf("Pizarro").interactable);
        Assert.False(Dia(3).interactable);
        Assert.Equal(0, GameMgr.Instance.StoreController.getDailyGiftProgressCount(GameMilestone.SECOND_RELEASE));
    }

    [Fact]
    public void TheShippedReleaseDatesStartWithoutAGiftAndTheAiredEpisodesCharacterForSale()
    {
        var errores = new System.Collections.Generic.List<string>();
        // Only exceptions are counted. The handler is removed before the assertions, so later
        // tests do not add to this list.
        Action<LogType, string> registro = (type, text) => { if (type == LogType.Exception) errores.Add(text); };
        Debug.Logged += registro;
        // With no dates passed, the start must log no exception and settle on the menu at
        // SECOND_RELEASE with Pizarro unbought and for sale.
        StartGame(Device(), true);
        EngineLoop.Run(2);
        Debug.Logged -= registro;
        Assert.Empty(errores);
        Assert.Equal(MenuScene.CANVAS, GUIManager.Instance.CurrentGUIName);
        Assert.Equal(GameMilestone.SECOND_RELEASE, GameMgr.Instance.Milestone);
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.SinComprar, Personaje("Pizarro").GetEstado());
        Assert.True(Personaje("Pizarro").IsBuyable());
    }

    [Fact]
    public void EachDayOfTheWeekBeforeTheMilestoneMarksTheGiftAndTheFullWeekGivesItsCharacter()
    {
        string device = Device();
        for (int dia = 1; dia <= 7; dia++)
        {
            // Each pass relaunches on the same device with both dates one day earlier. For dia = 3
            // the dates are today - 2 and today + 5, so the game opens on that day of the gift
            // week.
            StartGame(device, true, Hoy.AddDays(1 - dia), Hoy.AddDays(8 - dia));
            // The seventh launch does not show the daily-gift screen; the checks after the loop
            // expect the menu and Pizarro given.
            if (dia == 7) break;
            Assert.Equal(DailyGiftScene.CANVAS, GUIManager.Instance.CurrentGUIName);
            var panel = UnityEngine.Object.FindObjectOfType<PanelDiasController>();
            // The slider's value is read only after its animation has stopped.
            Assert.True(EngineLoop.RunUntil(() => !panel.SliderAnimation.enabled, 1000));
            Assert.Equal(dia, panel.Slider.value);
            Assert.Equal(ShopScene.Sprite("EscudoActivo"), GameObject.Find("Escudo" + dia).GetComponent<Image>().sprite);
            // The feedback text is bold only for dia > 5. Because the loop breaks at 7, day 6 is
            // the only pass that expects it bold.
            Assert.Equal(dia > 5, panel.FeedbackText.fontStyle == FontStyle.Bold);
            Assert.Equal(Nombre("Pizarro"), GameObject.Find("Nombre").GetComponent<Text>().text);
        }
        Assert.Equal(MenuScene.CANVAS, GUIManager.Instance.CurrentGUIName);
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.Regalado, Personaje("Pizarro").GetEstado());

        // A later launch, two days into the same week, goes straight to the menu.
        StartGame(device, true, Hoy.AddDays(-2), Hoy.AddDays(5));
        Assert.Equal(MenuScene.CANVAS, GUIManager.Instance.CurrentGUIName);

        // Turning the clock back takes the week's character back, though its episode has aired: it is not bought
        PlayerPrefs.SetString("MilestonesUltimaFecha", DateTime.Now.AddDays(1).Ticks.ToString());
        PlayerPrefs.Save();
        StartGame(device, false, Hoy.AddDays(-10), Hoy.AddDays(-3));
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.SinComprar, Personaje("Pizarro").GetEstado());
    }
}
