using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The daily gift's objects in the menu scene, as the scene holds them: the popup "CanvasDailyGift" (the days played on a
/// slider over six shields, the next milestone's character) and the object whose UpdateDailyGift marks the day.
/// </summary>
public static class DailyGiftScene
{
    public const string CANVAS = "CanvasDailyGift";

    public static IManagedGUI Build()
    {
        var canvas = Inactive(CANVAS);
        var controller = canvas.AddComponent<CanvasDailyGiftController>();
        var prefabs = Child(canvas, "Prefabs");
        prefabs.SetActive(false);
        controller.DescripcionPersonaje = Descripcion(canvas, prefabs);

        var dias = Child(canvas, "PanelDias", typeof(PanelDiasController)).GetComponent<PanelDiasController>();
        var slider = Child(dias.gameObject, "Slider", typeof(SliderAnimation));
        dias.Slider = slider.GetComponent<Slider>();
        dias.Slider.maxValue = 7;
        dias.SliderAnimation = slider.GetComponent<SliderAnimation>();
        dias.SliderAnimation.enabled = false;
        dias.FeedbackText = Child(dias.gameObject, "Feedback", typeof(Text)).GetComponent<Text>();
        dias.PanelEscudos = Child(dias.gameObject, "Escudos");
        for (int i = 0; i < 6; i++)
        {
            var escudo = Child(dias.PanelEscudos, "Escudo" + (i + 1), typeof(Image), typeof(ImageEscudoController)).GetComponent<ImageEscudoController>();
            escudo.TextNumero = Child(escudo.gameObject, "Numero", typeof(Text)).GetComponent<Text>();
            escudo.SpriteActivo = Sprite("EscudoActivo");
            escudo.SpriteInactivo = Sprite("EscudoInactivo");
        }
        controller.PanelDiasController = dias;

        var update = new GameObject("DailyGift");
        update.SetActive(false);
        update.AddComponent<UpdateDailyGift>().canvasController = controller;
        update.SetActive(true);
        return canvas.AddComponent<SimpleManagedGUI>();
    }
}
