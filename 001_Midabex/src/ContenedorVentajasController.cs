/*
 * Rebuilds a container of advantage rows from a character's modifier list. Each call destroys the
 * old rows and groups modifiers by territory, with the global kinds under the Global key.
 * AddToList merges combinable modifiers within each group. One prefab row is then instantiated per
 * group, and the Global row is moved to the top. Init must have run, since SetModifiers uses
 * PrefabVentajaPersonaje.
 */
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Model;

using UnityEngine;


public class ContenedorVentajasController : GUIController {

    public GameObject PrefabVentajaPersonaje;

    // Use this for initialization

    #region Unity Overrides

    public override bool Init() {
        
        return base.Init() &&
            CheckCampo(PrefabVentajaPersonaje, "PrefabVentajaPersonaje");
    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    #endregion

    #region Add Modifier
    public void SetModifiers(ModifierList modifierList) {
        // Unity's Destroy is deferred to the end of the frame, so the old children still exist
        // while the new rows are added.
        foreach(Transform child in transform) {
            Destroy(child.gameObject);
        }
        if(modifierList == null) {
            return;
        }
        List<ModifierConfiguration> lista = modifierList.List;
        var historialList =
            new Dictionary<SimulationModel.TerritoryNames, List<ModifierConfiguration>>();
        // Modifier types not listed in the switch are skipped and produce no row.
        foreach(var modifier in lista) {
            // WARNING Si añadimos un nuevo tipo de modidificador habrá que revisar aquí el TerritoryNames de destino
            switch(modifier.Tipo) {
                // Modificadores de región
                case ModifierConfiguration.EnumModifierType.BonusAAtributoEnTerritorio:
                case ModifierConfiguration.EnumModifierType.BonusAPuntosDePoder:
                case ModifierConfiguration.EnumModifierType.FielesIniciales:
                    AddToList(historialList, modifier.Territorio, modifier);
                    break;

                // Modificadores globales
                case ModifierConfiguration.EnumModifierType.DerogarGratis:
                case ModifierConfiguration.EnumModifierType.MultiplicadorDePuntuacion:
                case ModifierConfiguration.EnumModifierType.RebajasAPoliticas:
                AddToList(historialList, SimulationModel.TerritoryNames.Global, modifier);
                    break;
            }
        }

        foreach(var entry in historialList) {
            var gameObject = Instantiate(PrefabVentajaPersonaje);
            gameObject.transform.SetParent(transform);
            gameObject.transform.localScale = Vector3.one;
            // The Global row is moved to index 0 so it appears first whatever the dictionary
            // order.
            if(entry.Key == SimulationModel.TerritoryNames.Global) {
                gameObject.transform.SetSiblingIndex(0);
            }
            var controller = gameObject.GetComponent<VentajaPersonajeController>();
            controller.Init();
            controller.SetValue(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// Adds a modifier to its territory's list. If an existing entry is combinable (Resumible),
    /// that entry is removed and replaced by a composite of both, so at most one entry is merged
    /// per call. Breaking right after Remove keeps the foreach from continuing over the modified
    /// list.
    /// </summary>
    void AddToList(Dictionary<SimulationModel.TerritoryNames,List<ModifierConfiguration>> dictionary, 
        SimulationModel.TerritoryNames territory, ModifierConfiguration modifier) {

        List<ModifierConfiguration> modifierConfigurations;
        if(!dictionary.TryGetValue(territory, out modifierConfigurations)) {
            modifierConfigurations = new List<ModifierConfiguration>();
            dictionary.Add(territory, modifierConfigurations);
        }

        foreach(var mod in modifierConfigurations) {
            if(modifier.Resumible(mod)) {
                modifierConfigurations.Remove(mod);
                modifier = new CompositeModifierConfiguration(mod, modifier);
                break;
            }
        }

        modifierConfigurations.Add(modifier);
    }

    #endregion
}
