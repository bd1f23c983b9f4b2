/*
 * Tests the shop on the scene ShopScene builds. Each test starts a fresh run with StartGame, which
 * clears the billing events, points persistent data at the given folder, registers the shop GUIs
 * and runs to the menu. OpenShop then switches the GUI manager to the shop. Helpers find a
 * character's toggle by its displayed title, its configuration by internal name, and a button by
 * object name. The tests drive toggles and buttons, then check sprites, texts, the allies list and
 * the store's state.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Misc;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Store;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // Starts the game on a new device and opens the shop from the menu.
    internal static ShopMenuController OpenShop()
    {
        // A new temp folder gives an empty save; the two milestone dates are three days before and
        // four days after today, bracketing the current date.
        StartGame(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), false, DateTime.Now.Date.AddDays(-3), DateTime.Now.Date.AddDays(4));
        // FindObjectOfType sees only active objects, so the shop must be current and run before
        // its controller can be found.
        GUIManager.Instance.SetCurrentGUIName(ShopScene.TIENDA);
        EngineLoop.Run(2);
        return UnityEngine.Object.FindObjectOfType<ShopMenuController>();
    }

    // Starts the game with the data of a device (the daily gift in the menu and the milestone dates if given) and runs it to the menu.
    internal static void StartGame(string dataPath, bool dailyGift = false, params DateTime[] milestoneDates)
    {
        EngineLoop.Reset();
        // The billing service's events outlive a run's objects: the next run's store listens alone.
        StoreEvents.OnSoomlaStoreInitialized = StoreEvents.OnRestoreTransactionsStarted = delegate { };
        StoreEvents.OnItemPurchased = delegate { };
        StoreEvents.OnMarketPurchaseCancelled = delegate { };
        StoreEvents.OnRestoreTransactionsFinished = delegate { };
        // The same dataPath can be passed again to start a later run on the same device data.
        Application.persistentDataPath = dataPath;
        // With dailyGift the menu also registers the daily gift GUI; without it, only the shop and
        // the offer.
        if (dailyGift) MenuScene.Register(ShopScene.Build, ShopScene.Nag, DailyGiftScene.Build); else MenuScene.Register(ShopScene.Build, ShopScene.Nag);
        SplashScene.Load();
        EngineLoop.Step();
        // The dates are written after the splash's first step and before the run to the menu; each
        // DateTime is split into day, month and year.
        if (milestoneDates.Length > 0)
            MilestonesController.Instance.MilestoneDates.dates = milestoneDates.Select(d => new MilestoneDate { dia = d.Day, mes = d.Month, anyo = d.Year }).ToList();
        // A false result, the menu's GUIManager not appearing within the limit, fails the test
        // instead of running on.
        Assert.True(EngineLoop.RunUntil(() => GUIManager.Instance != null, 3000));
        EngineLoop.Step();
    }

    internal static Toggle ToggleOf(string personaje) =>
        UnityEngine.Object.FindObjectsOfType<TogglePersonajeController>().Single(t => t.TextTitulo.text == Nombre(personaje)).GetComponent<Toggle>();

    internal static string Nombre(string personaje) => Personaje(personaje).Nombre;

    internal static PersonajeConfiguration Personaje(string personaje) =>
        GameMgr.Instance.GameConfiguration.Personajes.Personajes.Single(p => p.name == personaje);

    /// <summary>
    /// Invokes onClick directly, which does not check interactable, so a disabled button's
    /// listeners still run.
    /// </summary>
    internal static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ShopListsTheCharactersByStateAndDescribesTheChosenOne()
    {
        var shop = OpenShop();

        var toggles = UnityEngine.Object.FindObjectsOfType<TogglePersonajeController>();
        // Six toggles are counted because the template under the inactive Prefabs holder is
        // skipped.
        Assert.Equal(6, toggles.Length);
        Assert.True(ToggleOf("Cortes").isOn);
        Assert.Equal(Nombre("Cortes"), GameObject.Find("Nombre").GetComponent<Text>().text);
        Assert.Equal(Personaje("Cortes").InfoUrl, shop.OpenUrlComponent.Url);
        // On a new device Pizarro is locked and not selectable, Isabel shows the padlock overlay,
        // and Elcano shows no overlay.
        Assert.False(ToggleOf("Pizarro").interactable);
        Assert.Equal(ShopScene.Sprite("Bloqueado"), ToggleOf("Pizarro").GetComponent<TogglePersonajeController>().ImageToggle.sprite);
        Assert.Equal(ShopScene.Sprite("Candado"), ToggleOf("Isabel").GetComponent<TogglePersonajeController>().ImageOverlay.sprite);
        Assert.True(ToggleOf("Isabel").GetComponent<TogglePersonajeController>().ImageOverlay.gameObject.activeSelf);
        Assert.False(ToggleOf("Elcano").GetComponent<TogglePersonajeController>().ImageOverlay.gameObject.activeSelf);

        ToggleOf("Elcano").isOn = true;
        // The toggle group turns Cortes off when Elcano is turned on.
        Assert.False(ToggleOf("Cortes").isOn);
        Assert.Equal("http://info.example/carlos-v/personajes", shop.OpenUrlComponent.Url);
        ToggleOf("Tiziano").isOn = true;
        EngineLoop.Step();
        // Only the first ten characters of the localized gift text are compared, as a prefix of
        // the description.
        Assert.StartsWith(SmartLocalization.LanguageManager.Instance.GetTextValue("GUI.Tienda.RegaloEpoca").Substring(0, 10),
            GameObject.Find("Descripcion").GetComponent<Text>().text);
        var ventaja = UnityEngine.Object.FindObjectsOfType<VentajaPersonajeController>().Single();
        Assert.Equal("Milan", ventaja.TextTerritorio.text);
        // The row's single effect is drawn with the sprite named fieles.
        Assert.Equal("fieles", ventaja.PanelEfectosController.transform.Cast<Transform>().Single().GetComponent<Image>().sprite.name);
        Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("GUI.Tienda.Bloqueado"),
            GameObject.Find("ButtonSeleccionar").GetComponentInChildren<Text>().text);

        Click("ButtonInfo");
        // The info button opens the chosen character's Url, Tiziano's, not Elcano's from before.
        Assert.Equal(Personaje("Tiziano").InfoUrl, Application.LastOpenedURL);
    }

    [Fact]
    public void BuyingGoesToTheMarketWhichLeavesTheCharacterUnbought()
    {
        OpenShop();
        PersonajeConfiguration cancelled = null;
        MidabexStoreController.Instance.OnCharacterPurchaseCancelled += p => cancelled = p;

        Click("ButtonSeleccionar");
        EngineLoop.Step();

        // The market cancels the purchase: the event names Cortes, Cortes stays unbought, nothing
        // counts as bought, and the button shows the real price.
        Assert.Same(Personaje("Cortes"), cancelled);
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.SinComprar, Personaje("Cortes").GetEstado());
        Assert.False(MidabexStoreController.Instance.somethingHasBeenBought());
        Assert.Equal(Personaje("Cortes").PrecioReal, GameObject.Find("ButtonSeleccionar").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void OwnedCharactersBecomeAlliesThreeAtMostInOrderAndTheNextMissionAppliesThem()
    {
        OpenShop();
        var store = GameMgr.Instance.StoreController;
        // Each gift call returns true when it grants a character; all the day buttons are pressed
        // as well before the selections below.
        Assert.True(store.giftFirstMissionCharacter());
        Assert.True(store.giftPeriodCharacter(Periodo.EnumPeriodId.P1));
        Assert.True(store.giftPeriodCharacter(Periodo.EnumPeriodId.P2));
        foreach (var dia in UnityEngine.Object.FindObjectsOfType<DebugButtonDias>()) dia.GetComponent<Button>().onClick.Invoke();
        var usados = GameMgr.Instance.GameConfiguration.Personajes.Usados;

        foreach (var personaje in new[] { "Adriano", "Isabel", "Tiziano", "Pizarro" })
        {
            ToggleOf(personaje).isOn = true;
            Click("ButtonSeleccionar");
        }
        EngineLoop.Step();
        // Of the four selected, only the last three stay in Usados, in selection order; the first,
        // Adriano, drops out and shows no overlay.
        Assert.Equal(new[] { "Isabel", "Tiziano", "Pizarro" }, usados.Select(p => p.name));
        Assert.Equal(ShopScene.Sprite("Usado"), ToggleOf("Pizarro").GetComponent<TogglePersonajeController>().ImageOverlay.sprite);
        Assert.False(ToggleOf("Adriano").GetComponent<TogglePersonajeController>().ImageOverlay.gameObject.activeSelf);

        ToggleOf("Isabel").isOn = true;
        Click("ButtonSeleccionar");
        // Selecting Isabel again, already in use, removes her and leaves the other two in order.
        Assert.Equal(new[] { "Tiziano", "Pizarro" }, usados.Select(p => p.name));

        // The Game scene is replaced by a bare GameModel, so only the allies' effect on the
        // simulation is checked.
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = () => new GameObject("GameModel", typeof(GameModel));
        GameMgr.Instance.NextMissionConfiguration = GameMgr.Instance.GameConfiguration.Periodos[0].Misiones.List[0];
        GameMgr.Instance.CurrentEpochData = new EpochData { Id = Periodo.EnumPeriodId.P1 };
        GameMgr.Instance.LoadScene(GameMgr.SCENE_GAME);
        EngineLoop.Step();
        var territorios = UnityEngine.Object.FindObjectOfType<GameModel>().Simulation.Territories;
        // With these allies Aragon gets a power modifier of 0.2 while Castilla keeps 0.
        Assert.Equal(0.2f, territorios[(int)SimulationModel.TerritoryNames.Aragon].PuntosDePoderModifier);
        Assert.Equal(0f, territorios[(int)SimulationModel.TerritoryNames.Castilla].PuntosDePoderModifier);
    }

    [Fact]
    public void TheOfferShowsOncePerRunAndRestoreAndResetKeepTheShopInStep()
    {
        OpenShop();
        EngineLoop.Run(30);
        // The offer appears within 30 loop runs; after returning to the shop it does not come back
        // in 60 more.
        Assert.Equal(ShopScene.NAG, GUIManager.Instance.CurrentGUIName);
        GUIManager.Instance.SetCurrentGUIName(ShopScene.TIENDA);
        EngineLoop.Run(60);
        Assert.Equal(ShopScene.TIENDA, GUIManager.Instance.CurrentGUIName);

        var restaurar = GameObject.Find("ButtonRestaurarCompras").GetComponent<Button>();
        restaurar.onClick.Invoke();
        // Restore disables its button while running, and one step later the button is enabled
        // again.
        Assert.False(restaurar.interactable);
        EngineLoop.Step();
        Assert.True(restaurar.interactable);

        Assert.True(GameMgr.Instance.StoreController.giftFirstMissionCharacter());
        ToggleOf("Adriano").isOn = true;
        Click("ButtonSeleccionar");
        Click("ButtonReiniciar");
        EngineLoop.Step();
        // The debug reset returns Adriano to unbought, and the shop shows the padlock on his
        // toggle again.
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.SinComprar, Personaje("Adriano").GetEstado());
        Assert.Equal(ShopScene.Sprite("Candado"), ToggleOf("Adriano").GetComponent<TogglePersonajeController>().ImageOverlay.sprite);
    }
}
