using System;
using System.IO;
using System.Linq;
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // Starts the game on a new device and opens the shop from the menu.
    internal static ShopMenuController OpenShop(string dataPath = null)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ShopScene.Register();
        SplashScene.Load();
        Assert.True(EngineLoop.RunUntil(() => GUIManager.Instance != null, 3000));
        EngineLoop.Step();
        GUIManager.Instance.SetCurrentGUIName(ShopScene.TIENDA);
        EngineLoop.Run(2);
        return UnityEngine.Object.FindObjectOfType<ShopMenuController>();
    }

    internal static Toggle ToggleOf(string personaje) =>
        UnityEngine.Object.FindObjectsOfType<Toggle>().Single(t => t.GetComponent<TogglePersonajeController>().TextTitulo.text == Nombre(personaje));

    internal static string Nombre(string personaje) => Personaje(personaje).Nombre;

    internal static PersonajeConfiguration Personaje(string personaje) =>
        GameMgr.Instance.GameConfiguration.Personajes.Personajes.Single(p => p.name == personaje);

    internal static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ShopListsTheCharactersByStateAndDescribesTheChosenOne()
    {
        var shop = OpenShop();

        var toggles = UnityEngine.Object.FindObjectsOfType<TogglePersonajeController>();
        Assert.Equal(6, toggles.Length);
        Assert.True(ToggleOf("Cortes").isOn);
        Assert.Equal(Nombre("Cortes"), GameObject.Find("Nombre").GetComponent<Text>().text);
        Assert.Equal(Personaje("Cortes").InfoUrl, shop.OpenUrlComponent.Url);
        Assert.False(ToggleOf("Pizarro").interactable);
        Assert.Equal(ShopScene.Sprite("Bloqueado"), ToggleOf("Pizarro").GetComponent<TogglePersonajeController>().ImageToggle.sprite);
        Assert.Equal(ShopScene.Sprite("Candado"), ToggleOf("Isabel").GetComponent<TogglePersonajeController>().ImageOverlay.sprite);
        Assert.True(ToggleOf("Isabel").GetComponent<TogglePersonajeController>().ImageOverlay.gameObject.activeSelf);
        Assert.False(ToggleOf("Elcano").GetComponent<TogglePersonajeController>().ImageOverlay.gameObject.activeSelf);

        ToggleOf("Isabel").isOn = true;
        EngineLoop.Step();
        Assert.False(ToggleOf("Cortes").isOn);
        Assert.StartsWith(SmartLocalization.LanguageManager.Instance.GetTextValue("GUI.Tienda.RegaloEpoca").Substring(0, 10),
            GameObject.Find("Descripcion").GetComponent<Text>().text);
        var ventaja = UnityEngine.Object.FindObjectsOfType<VentajaPersonajeController>().Single();
        Assert.Equal("Portugal", ventaja.TextTerritorio.text);
        Assert.Single(ventaja.PanelEfectosController.transform.Cast<Transform>());
        Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("GUI.Tienda.Bloqueado"),
            GameObject.Find("ButtonSeleccionar").GetComponentInChildren<Text>().text);

        Click("ButtonInfo");
        Assert.Equal("http://info.example/carlos-v/personajes", Application.LastOpenedURL);
    }
}
