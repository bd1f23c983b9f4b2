/*
 * The effects of an ally on one territory (a row of ContenedorVentajasController). SetEfectos
 * replaces the children with one PrefabEfecto per modifier: its Image shows the modifier icon,
 * its child "Cantidad" the amount badge (hidden when the modifier has none), and its
 * TooltipActivator the modifier's description.
 */
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class PanelEfectosController : GUIController
{
    [Tooltip("Prefab de un efecto: Image del icono, TooltipActivator y un hijo \"Cantidad\" con la Image de la cantidad")]
    public GameObject PrefabEfecto;

    public override bool Init()
    {
        return base.Init() && CheckCampo(PrefabEfecto, "PrefabEfecto");
    }

    public void SetEfectos(List<ModifierConfiguration> efectos)
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        foreach (ModifierConfiguration efecto in efectos)
        {
            ResourcesHelper.ModifierSpriteInfo spriteInfo = ResourcesHelper.GetModifierSpriteInfo(efecto);

            GameObject instance = Instantiate(PrefabEfecto);
            instance.transform.SetParent(transform);
            instance.transform.localScale = Vector3.one;

            instance.GetComponent<Image>().sprite = spriteInfo.Modifier;
            Image cantidad = instance.transform.Find("Cantidad").GetComponent<Image>();
            cantidad.sprite = spriteInfo.Amount;
            cantidad.enabled = spriteInfo.Amount != null;
            instance.GetComponent<TooltipActivator>().TooltipText = efecto.ToString();
        }
    }
}
