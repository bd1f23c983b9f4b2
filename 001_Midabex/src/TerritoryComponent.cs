/*
 * Binds a map territory GameObject to the simulation's Territory of the same name and keeps its
 * overlay in sync. Start finds the overlay and war images, then looks up the Territory by enum
 * name. It hides the object if the territory does not start active, otherwise it spawns an
 * animation prefab on AnimationLayer. Update then redraws the loyalty overlay and war marker each
 * frame. Burning exposes the smoke flag of that animation.
 */
using UnityEngine;
using Midabex.Model;
using Midabex.Util;
using UnityEngine.UI;
using System;

using Error = Midabex.Util.GameObjectChecker.FailAction;

public class TerritoryComponent : MonoBehaviour {

    #region Parámetros 
    // los parámetros del territorio
    private TerritoryAnimationController _territoryAnimationController;  // el controlador para la animación del fuego y el humo

    /// <summary>
    /// When left null, only a warning is logged, no animation is spawned, and Burning reports
    /// false.
    /// </summary>
    public GameObject AnimationLayer;               // la capa de animaciones a la que cuelga el prefab de animaciones del territorio
    public GameObject TerritoryAnimationPrefab;     // el prefab del territorio para las animaciones

    public Territory Territory;                     // el modelo del territorio para la simulación

    #endregion

    #region Gestión de la interfaz

    private Toggle _toggle;
    private Image _overlayImage;
    private Image _guerraImage;

    /// <summary>
    /// The numeric values are passed to GetTerritorySprite as sprite indices. Fidelizado0 to
    /// Fidelizado3 (2 to 5) are chosen by loyalty quarter, and EnGuerra (6) is used for the war
    /// marker.
    /// </summary>
    public enum TerritoryState {
        Enemigo = 0,
        Selección = 1,
        Fidelizado0 = 2,
        Fidelizado1 = 3,
        Fidelizado2 = 4,
        Fidelizado3 = 5,
        EnGuerra = 6,
        Atacado = 7,
        Desactivado = 8
    }

    private void Start() {
        string territoryName = gameObject.name;

        // obtenemos los componentes
        Transform backgroundOverlay = gameObject.transform.Find("Background/Overlay");
        if ( backgroundOverlay == null) {
            Debug.LogError("No encuentro el Background/Overlay de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
            Destroy(this);
            return;
        }
        _overlayImage = backgroundOverlay.gameObject.GetComponent<Image>();
        if ( _overlayImage == null) {
            Debug.LogError("No encuentro el Image del _Background/Overlay de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
            Destroy(this);
            return;
        }

        Transform guerra = backgroundOverlay.FindChild("Guerra");
        if ( guerra == null) {
            Debug.LogError("No encuentro el Background/Overlay/Guerra de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
            Destroy(this);
            return;
        }
        _guerraImage = guerra.GetComponent<Image>();
        if ( _guerraImage == null) {
            Debug.LogError("No encuentro el Image del _Background/Overlay/Guerra de '" + name + "'. Destruyo el componente para que no pete, pero no te hagas ilusiones...");
            Destroy(this);
            return;
        }

        // comprobamos que hemos definido animationlayer
        if (AnimationLayer == null) {
            GameMgr.Warning("No has definido capa de animaciones para " + territoryName + ". No se mostrarán animaciones");
        }

#region Rellenar el modelo del territorio

        // The GameObject name must match a TerritoryNames member exactly. Otherwise Territory
        // stays unset and Update skips all drawing.
        if (!Enum.IsDefined(typeof(SimulationModel.TerritoryNames), territoryName)) {
            // si no existe el territorio, disparamos el error y nos salimos
            Debug.LogError("No se encuentra el territorio en la simulación para el game object '" + territoryName + "'");
            return;
        }
        SimulationModel.TerritoryNames territoryEnum = (SimulationModel.TerritoryNames) Enum.Parse(typeof(SimulationModel.TerritoryNames), territoryName); // enum del territorio
        GameMgr gameMgr = GameMgr.Instance;
        GameModel gameModel = gameMgr.GameModel;
        SimulationModel sim = gameModel.Simulation;
        // The enum value doubles as the index into the simulation's Territories list.
        Territory = sim.Territories[(int)territoryEnum];  // el territorio del modelo

        if (!Territory.StartActive) {
            // The inactive object gets no Update calls, so no overlay is drawn and no animation is
            // spawned.
            gameObject.SetActive(false);
            return;
        }

#endregion

#region Preparar los recursos de la animación del territorio


        if (AnimationLayer != null) {
            // instaciamos el prefab para la animación y lo colgamos bajo la capa de animaciones
            GameObject animObj = Instantiate(TerritoryAnimationPrefab);
            animObj.transform.SetParent(AnimationLayer.transform);
            animObj.transform.localScale = Vector3.one;
            (animObj.transform as RectTransform).anchoredPosition = (transform as RectTransform).anchoredPosition;
            animObj.name = "Animation_" + territoryName;

            _territoryAnimationController = animObj.CheckComponent<TerritoryAnimationController>(Error.DoNothing);
            _territoryAnimationController.SetTerritory(Territory);

        }

#endregion

        UpdateInfo();
    }


    private void UpdateInfo() {

        if (Territory.DeCarlos) {
            float fieles = Territory.TotalFieles;
            long poblacion = Territory.Poblacion;
            
            // One faithful is subtracted before dividing. For example, 501 faithful of 1000 gives
            // 0.5, then 50 / 25 = 2, so the index is 2 + 2 = 4, which is Fidelizado2.
            float porcentaje = (fieles - 1) / poblacion;
            // The int cast truncates, so each full 25% of loyalty moves the index up by one from
            // Fidelizado0.
            int index = (int)TerritoryState.Fidelizado0 + ((int) ((100f * porcentaje) / 25));

            _overlayImage.sprite = ResourcesHelper.GetTerritorySprite(Territory.Name, index);
            Color colorBlanco = _overlayImage.color;
            // Loyal territories get their quarter sprite at half transparency.
            colorBlanco.a = 0.5f;
            _overlayImage.color = colorBlanco;
        } else {
            Color colorBlanco = _overlayImage.color;
            // Alpha 0 hides the overlay without changing its sprite.
            colorBlanco.a = 0f;
            _overlayImage.color = colorBlanco;
        }

        // The war marker is a separate image on top of the overlay, shown only while the territory
        // is at war.
        if ( Territory.EnGuerra) {
            _guerraImage.sprite = ResourcesHelper.GetTerritorySprite(Territory.Name, (int)TerritoryState.EnGuerra);
            _guerraImage.enabled = true;
        } else {
            _guerraImage.enabled = false;
        }

    }

    private void Update() {

        // This guard covers the unknown-name exit in Start, where Territory is never assigned.
        if (Territory == null) return;
        UpdateInfo();

    }

    #endregion

    #region Consultas
    public bool Burning {
        get {
            // This is false when no animation was spawned, either because there is no layer or
            // because Start exited early.
            if ( _territoryAnimationController == null) return false;
            else return _territoryAnimationController.conHumo;
        }
    }
    #endregion

}
