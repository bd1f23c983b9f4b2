using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's language buttons: a LanguageSelector starting in English and a button per language.</summary>
public static class LanguageScene
{
    public static void Register()
    {
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = () =>
        {
            var idiomas = new GameObject("Idiomas", typeof(RectTransform));
            var selector = idiomas.AddComponent<LanguageSelector>();
            selector.initialLanguage = "en";
            foreach (var idioma in new[] { "en", "es" })
            {
                var boton = new GameObject(idioma, typeof(RectTransform), typeof(Button));
                boton.transform.SetParent(idiomas.transform, false);
                boton.GetComponent<Button>().onClick.AddListener(() => selector.ChangeLanguage(idioma));
            }
        };
    }
}
