/*
 * The statistics of one territory, the counterpart of CanvasEstadisticasImperioController:
 * name, description, share of faithful and military strength, and its religion, economy and
 * estates in the same triangle containers as the empire (the territory's value large, the other
 * two small).
 */
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CanvasEstadisticasController : GUIController
{
    public Text TextNombre;
    public Text TextDescripcion;
    public Text TextFieles;
    public Image IconoMilitar;

    public ContenedorTrianguloController TrianguloReligion;
    public ContenedorTrianguloController TrianguloEconomia;
    public ContenedorTrianguloController TrianguloEstamentos;

    public override bool Init()
    {
        return base.Init() &&
               CheckCampo(TextNombre, "TextNombre") &&
               CheckCampo(TextDescripcion, "TextDescripcion") &&
               CheckCampo(TextFieles, "TextFieles") &&
               CheckCampo(IconoMilitar, "IconoMilitar") &&
               CheckCampo(TrianguloReligion, "TrianguloReligion") &&
               CheckCampo(TrianguloEconomia, "TrianguloEconomia") &&
               CheckCampo(TrianguloEstamentos, "TrianguloEstamentos") &&
               TrianguloReligion.Init() &&
               TrianguloEconomia.Init() &&
               TrianguloEstamentos.Init();
    }

    public void SetTerritory(Territory territory)
    {
        TextNombre.text = LanguageManager.Instance.GetTerritoryName(territory);
        TextDescripcion.text = territory.Description;
        TextFieles.text = Mathf.RoundToInt(100 * territory.PorcentajeFieles) + "%";
        IconoMilitar.sprite = ResourcesHelper.GetPoderMilitarSprite(territory.PoderMilitar);

        TrianguloReligion.SetRankings(Ranking((int)territory.Religion));
        TrianguloEconomia.SetRankings(Ranking((int)territory.Economia));
        TrianguloEstamentos.SetRankings(Ranking((int)territory.Estamentos));
    }

    // El valor del territorio es el único con puntos, así que se muestra en grande
    private static int[] Ranking(int valor)
    {
        int[] ranking = new int[3];
        ranking[valor] = 1;
        return ranking;
    }
}
