/*
 * The allies of the end-of-mission screen that multiply the score: one slot per ally shows its
 * portrait and "x" with its multiplier for the current epoch. Slots without an ally are hidden,
 * and so is the whole panel when there is none.
 */
using System.Collections.Generic;
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;

public class PanelMultiplierController : GUIController
{
    [Tooltip("Imagen de cada hueco de aliado")]
    public Image[] ImagenesPersonaje;
    [Tooltip("Texto del multiplicador de cada hueco, en el mismo orden que las imágenes")]
    public Text[] TextosMultiplicador;

    public override bool Init()
    {
        return base.Init()
               && CheckCampo(ImagenesPersonaje, "ImagenesPersonaje")
               && CheckCampo(TextosMultiplicador, "TextosMultiplicador");
    }

    public void SetPersonajes(List<PersonajeConfiguration> personajes)
    {
        gameObject.SetActive(personajes.Count > 0);

        for (int i = 0; i < ImagenesPersonaje.Length; i++)
        {
            bool hayPersonaje = i < personajes.Count;
            ImagenesPersonaje[i].gameObject.SetActive(hayPersonaje);
            TextosMultiplicador[i].gameObject.SetActive(hayPersonaje);
            if (!hayPersonaje) continue;

            float multiplier;
            personajes[i].GetScoreMultiplier(GameMgr.Instance.CurrentEpochData.Id, out multiplier);
            ImagenesPersonaje[i].sprite = personajes[i].ImagenComprado;
            TextosMultiplicador[i].text = "x" + multiplier;
        }
    }
}
