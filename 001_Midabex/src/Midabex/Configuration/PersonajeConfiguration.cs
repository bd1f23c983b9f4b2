using System;
using System.Collections.Generic;
using Midabex.Model;
using Midabex.Store;
using UnityEngine;

namespace Midabex.Configuration
{
  // Un personaje define el tipo de zona de territorios sobre los que influye y el modo en que les afecta.
  public class PersonajeConfiguration : ScriptableObject
  {
    public enum TipoPersonaje
    {
      Normal, Episodio, RegaloPrimeraMision, RegaloEpoca
    };

    public enum EstadoPersonaje
    {
      Bloqueado, SinComprar, Comprado, Regalado
    };

    [Tooltip("Nombre del personaje")]
    public LocalizedString Nombre;

    [Tooltip("Imagen circular que se muestra si el personaje no se ha comprado")]
    public Sprite ImagenSinComprar;

    [Tooltip("Imagen circular que se muestra si el personaje se ha comprado")]
    public Sprite ImagenComprado;

    [Tooltip("Estado del personaje")]
    public EstadoPersonaje Estado;

    /// <summary>
    /// Not stored in the asset. In the shown code, only PersonajeList sets or clears it.
    /// </summary>
    [NonSerialized]
    internal bool Usado;

    [Tooltip("Imagen que se muestra en la descripción")]
    public Sprite ImagenDescripción;
    [Tooltip("Sprite de la chincheta que se mostrará si el personaje está seleccionado e influye en un territorio")]
    public Sprite ImagenChincheta;

    [Tooltip("Efectos que tiene la selección del personaje")]
    public ModifierList Modificadores;

    [Tooltip("Texto que se mostrará como descripción")]
    public LocalizedString Descripción;
    [Tooltip("Url de BRATEBEX con la información del personaje")]
    public string InfoUrl;

    [Header("Tienda")]
    [Tooltip("Identificador para Soomla (se añadirá automáticamente el prefijo de MidabexStoreAssetsImplementation)")]
    public string MarketId;
    [Tooltip("Tipo de personaje de acuerdo a la tienda y su forma de conseguirlo")]
    public TipoPersonaje Tipo;
    [Tooltip("Precio INICIAL (cacheado) del personaje en € (para tipos Normal y Episodio)")]
    public float Precio;
    [Tooltip("Tras la emisión de qué capítulo está disponible para la compra (para tipo Episodio)")]
    public GameMilestone DisponibleDespuesDe;
    [Tooltip("Época en que se regala el personaje (para tipo RegaloEpoca)")]
    public Periodo.EnumPeriodId Epoca;
    [Tooltip("Estrellas que se necesitan para conseguir el personaje (para tipo RegaloEpoca")]
    public int EstrellasNecesarias;

    /// <summary>
    /// Not stored in the asset; it is a runtime string kept beside the cached Precio.
    /// </summary>
    [NonSerialized]
    public string PrecioReal;

    /// <summary>
    /// Joins the store prefix and MarketId with a dot, and getByFQMarketId in PersonajeList matches
    /// against this form.
    /// </summary>
    public string GetFQMarketId()
    {
      return MidabexStoreAssetsImplementation.ITEM_ID_PREFIX + "." + MarketId;
    }

    public bool HasMarketId()
    {
      return !String.IsNullOrEmpty(MarketId);
    }

    /// <summary>
    /// Only an Episodio character can be reported as Bloqueado, and only while its milestone has
    /// not been reached and it is not Regalado. Every other case returns the stored Estado.
    /// </summary>
    public EstadoPersonaje GetEstado()
    {
      if ((Tipo == TipoPersonaje.Episodio))
      {
        if ((GameMgr.Instance.Milestone < DisponibleDespuesDe) && (Estado != EstadoPersonaje.Regalado))
        {
          return EstadoPersonaje.Bloqueado;
        }
      }
      return Estado;
    }

    /// <summary>
    /// A Normal character is always buyable, an Episodio one from its milestone on (inclusive), and
    /// gift types never. Ownership is not checked.
    /// </summary>
    public bool IsBuyable()
    {
      return Tipo == TipoPersonaje.Normal ||
             (Tipo == TipoPersonaje.Episodio && DisponibleDespuesDe <= GameMgr.Instance.Milestone);
    }

    public bool IsGift()
    {
      return Tipo == TipoPersonaje.RegaloEpoca || Tipo == TipoPersonaje.RegaloPrimeraMision;
    }

    /// <summary>
    /// Goes through GetEstado, so a Comprado Episodio read while the milestone is still earlier
    /// reports Bloqueado and counts as not owned.
    /// </summary>
    public bool IsOwned()
    {
      var currentState = GetEstado();
      return currentState == EstadoPersonaje.Comprado || currentState == EstadoPersonaje.Regalado;
    }

    /// <summary>
    /// Collects the territories helped in the given period. Power point bonuses add their
    /// territory, and a Global one returns every territory name at once. Positive attribute bonuses
    /// add the territories whose configuration has that attribute. Other modifier types are
    /// ignored.
    /// </summary>
    public HashSet<SimulationModel.TerritoryNames> GetTerritoriesAffected(TerritoriesList territories, Periodo.EnumPeriodId period)
    {
      var res = new HashSet<SimulationModel.TerritoryNames>();
      foreach (var modification in Modificadores.List)
      {
        if (modification.Periodo != Periodo.EnumPeriodId.Todos && modification.Periodo != period) continue;
        switch (modification.Tipo)
        {
          case ModifierConfiguration.EnumModifierType.BonusAPuntosDePoder:
            if (modification.Territorio != SimulationModel.TerritoryNames.Global)
            {
              res.Add(modification.Territorio);
            }
            else
            {
              // Builds the set from all enum values minus Global, discarding what was collected so
              // far.
              res = new HashSet<SimulationModel.TerritoryNames>((SimulationModel.TerritoryNames[])Enum.GetValues(typeof(SimulationModel.TerritoryNames)));
              res.Remove(SimulationModel.TerritoryNames.Global);
              return res;
            }
            break;

          case ModifierConfiguration.EnumModifierType.BonusAAtributoEnTerritorio:
            // Attribute changes of zero or less are not counted as affecting a territory.
            if (modification.Modification <= 0) continue;
            if (modification.Territorio != SimulationModel.TerritoryNames.Global)
            {
              var territoryConfiguration = territories.GetTerritoryConfiguration(modification.Territorio);
              if (territoryConfiguration.HasAttribute(modification.Attribute))
              {
                res.Add(modification.Territorio);
              }
            }
            else
            {
              foreach (var territoryConfiguration in territories)
                if (territoryConfiguration.HasAttribute(modification.Attribute))
                  res.Add(territoryConfiguration.Name);
            }
            break;
        }
      }
      return res;
    }

    /// <summary>
    /// Returns DerogarGratis modifiers for any tree and RebajasAPoliticas ones only for the
    /// matching tree, both filtered by period and kept in list order.
    /// </summary>
    public List<ModifierConfiguration> GetModifiersToPolicyTree(Model.Policies.EnmPolicyTree tree, Periodo.EnumPeriodId period)
    {
      var res = new List<ModifierConfiguration>();
      foreach (var modification in Modificadores.List)
      {
        if (modification.Periodo != Periodo.EnumPeriodId.Todos && modification.Periodo != period) continue;
        if (modification.Tipo == ModifierConfiguration.EnumModifierType.DerogarGratis
          || (modification.Tipo == ModifierConfiguration.EnumModifierType.RebajasAPoliticas && modification.Arbol == tree))
        {
          res.Add(modification);
        }
      }
      return res;
    }

    /// <summary>
    /// The first matching score multiplier wins. When none matches, multiplier is set to 1 and the
    /// result is false.
    /// </summary>
    public bool GetScoreMultiplier(Periodo.EnumPeriodId period, out float multiplier)
    {
      foreach (var modification in Modificadores.List)
      {
        if (modification.Tipo != ModifierConfiguration.EnumModifierType.MultiplicadorDePuntuacion)
          continue;
        if (modification.Periodo != Periodo.EnumPeriodId.Todos && modification.Periodo != period) continue;
        multiplier = modification.Modification;
        return true;
      }
      multiplier = 1;
      return false;
    }
  }
}
