/*
 * Tests the allies picked for a mission: the panel of ally buttons, the character screen an ally
 * button opens, the tacks a character brings to the map, the panel's click event and the debug
 * reset that takes used characters back. Missions start through StartMission from MissionTests
 * with a character name, and Find, Click, Current and RunUntil come from there too. The last test
 * reuses the shop tests' helpers to pick characters in the shop instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MissionTests;
using Territorio = Midabex.Model.SimulationModel.TerritoryNames;

public class AllyTests
{
    [Fact]
    public void ChosenAlliesShowInThePanelTellAboutThemselvesAndBringTheirTacks()
    {
        // The tack probability is set to 1 in the start-up callback, which lets the test wait
        // below for a character tack to appear.
        var sim = StartMission(m => GameMgr.Instance.GameConfiguration.ProbabilityChinchetaPersonaje = 1, "Elcano");
        var castilla = sim.Territories[(int)Territorio.Castilla];
        // Picking Elcano is expected to give Castile a power modifier of 0.2.
        Assert.Equal(0.2f, castilla.PuntosDePoderModifier);
        Assert.True(Find<Animator>("Canvas/PanelAliados/Aliado0").GetBool("HasPersonaje"));
        Assert.False(Find<Animator>("Canvas/PanelAliados/Aliado1").GetBool("HasPersonaje"));
        // The second slot has no character, so it shows the empty-ally sprite and its animator
        // flag stays off.
        Assert.Equal("AliadoVacio", Find<Image>("Canvas/PanelAliados/Aliado1").sprite.name);

        Click("Canvas/PanelAliados/Aliado0");
        Assert.True(Current(GameScene.Personaje));
        Assert.Equal("Characters", Find<Text>("CanvasPersonaje/Titulo").text);
        Assert.Null(GameObject.Find("CanvasPersonaje/Subtitulo"));
        Assert.Equal("Juan Sebastian Elcano", Find<Text>("CanvasPersonaje/Descripcion/Nombre").text);
        // One frame passes before the advantage list is read, and its first entry must name
        // Castile.
        EngineLoop.Step();
        Assert.Equal("Castile", Find<Transform>("CanvasPersonaje/Descripcion/Ventajas").GetChild(0).GetComponentInChildren<Text>().text);

        ChinchetaComponent chincheta = null;
        // RunUntil steps frames until the lambda finds a tack component, which it stores in
        // chincheta for the sprite check.
        Assert.True(RunUntil(() => (chincheta = Object.FindObjectOfType<ChinchetaComponent>()) != null));
        Assert.Equal("Chincheta_Elcano", chincheta.ChinchetaImage.sprite.name);
    }

    [Fact]
    public void AnAllyButtonTellsOnlyItsCurrentCharacterOnce()
    {
        StartMission(null, "Elcano");
        var panel = GameObject.Find("PanelAliados");
        var clicados = new System.Collections.Generic.List<string>();
        panel.GetComponent<PanelAliadosController>().PersonajeClicked += p => clicados.Add(p.name);
        // Disabling and re-enabling the panel before the click must not add a second handler call,
        // so one click gives exactly one entry.
        panel.SetActive(false);
        panel.SetActive(true);
        Click("Canvas/PanelAliados/Aliado0");
        Assert.Equal(new[] { "Elcano" }, clicados);

        // Once no character is used, the first slot is empty and a click on it raises no event,
        // leaving the list at one entry.
        GameMgr.Instance.GameConfiguration.Personajes.RemoveAllUsados();
        Click("Canvas/PanelAliados/Aliado0");
        Assert.Single(clicados);
    }

    [Fact]
    public void ACharacterTakenBackByTheDebugResetIsNoLongerAnAlly()
    {
        ShopTests.OpenShop();
        // A P2 character is gifted first, and every day debug button is clicked before two
        // characters are chosen in the shop.
        GameMgr.Instance.StoreController.giftPeriodCharacter(Midabex.Configuration.Periodo.EnumPeriodId.P2);
        foreach (var dia in Object.FindObjectsOfType<DebugButtonDias>()) dia.GetComponent<Button>().onClick.Invoke();
        foreach (var personaje in new[] { "Tiziano", "Pizarro" })
        {
            ShopTests.ToggleOf(personaje).isOn = true;
            ShopTests.Click("ButtonSeleccionar");
        }
        var usados = GameMgr.Instance.GameConfiguration.Personajes.Usados;
        Assert.Equal(2, usados.Count);

        ShopTests.Click("ButtonReiniciar");
        // The list fetched before the reset is checked, so the reset empties that same list in
        // place.
        Assert.Empty(usados);
    }
}
