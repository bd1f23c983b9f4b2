using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The language GUI "Idiomas" in the menu scene: a LanguageSelector starting in English and a button per language; for the
/// menu's GUIManager (MenuScene.Register).
/// </summary>
public static class LanguageScene
{
    public const string NAME = "Idiomas";

    public static IManagedGUI Build()
    {
        var idiomas = Inactive(NAME);
        var selector = idiomas.AddComponent<LanguageSelector>();
        selector.initialLanguage = "en";
        foreach (var idioma in new[] { "en", "es" })
            Child(idiomas, idioma, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => selector.ChangeLanguage(idioma));
        return idiomas.AddComponent<SimpleManagedGUI>();
    }
}
