/*
 * Describes one gameplay modifier, stored in assets, and applies or reverts it on a
 * SimulationModel. Apply and UnApply switch on Tipo and call a paired helper. Additive effects are
 * reverted by applying the negated amount, cost and score effects by the inverse factor, and free
 * revoking by restoring the simulation's default cost. Territorio, Arbol and Attribute pick the
 * target, with Global meaning every territory or the global attribute. UnApply only undoes what an
 * earlier Apply of the same modifier did, so the calls must be paired.
 */
using System;
using Midabex.Model;
using static Midabex.Model.Policies;
using Midabex.Util;
using UnityEngine;


namespace Midabex.Configuration
{
  [Serializable]
  public class ModifierConfiguration
  {

    public enum EnumModifierType
    {
      BonusAAtributoEnTerritorio, BonusAPuntosDePoder, DerogarGratis,
      FielesIniciales, MultiplicadorDePuntuacion, RebajasAPoliticas,
    }

    public EnumModifierType Tipo;
    public SimulationModel.TerritoryNames Territorio;
    public Periodo.EnumPeriodId Periodo = Midabex.Configuration.Periodo.EnumPeriodId.Todos;
    public EnmPolicyTree Arbol;
    public EnmAttributesList Attribute;
    public float Modification;

    /// <summary>
    /// Copies all six fields, and the composite modifier builds its inherited part with this.
    /// </summary>
    public ModifierConfiguration(ModifierConfiguration modifier)
    {
      Tipo = modifier.Tipo;
      Territorio = modifier.Territorio;
      Periodo = modifier.Periodo;
      Arbol = modifier.Arbol;
      Attribute = modifier.Attribute;
      Modification = modifier.Modification;
    }

    /// <summary>
    /// A Tipo value outside the enum matches no case and changes nothing.
    /// </summary>
    public void Apply(SimulationModel simulation)
    {
      switch (Tipo)
      {
        case EnumModifierType.BonusAAtributoEnTerritorio:
          ApplyBonusAAtributoEnTerritorio(simulation);
          break;
        case EnumModifierType.BonusAPuntosDePoder:
          ApplyBonusAPuntosDePoder(simulation);
          break;
        case EnumModifierType.DerogarGratis:
          ApplyDerogarGratis(simulation);
          break;
        case EnumModifierType.FielesIniciales:
          ApplyFielesIniciales(simulation);
          break;
        case EnumModifierType.MultiplicadorDePuntuacion:
          ApplyMultiplicadorDePuntuacion(simulation);
          break;
        case EnumModifierType.RebajasAPoliticas:
          ApplyRebajasAPoliticas(simulation);
          break;
      }
    }

    public void UnApply(SimulationModel simulation)
    {
      switch (Tipo)
      {
        case EnumModifierType.BonusAAtributoEnTerritorio:
          UnApplyBonusAAtributoEnTerritorio(simulation);
          break;
        case EnumModifierType.BonusAPuntosDePoder:
          UnApplyBonusAPuntosDePoder(simulation);
          break;
        case EnumModifierType.DerogarGratis:
          UnApplyDerogarGratis(simulation);
          break;
        case EnumModifierType.FielesIniciales:
          UnApplyFielesIniciales(simulation);
          break;
        case EnumModifierType.MultiplicadorDePuntuacion:
          UnApplyMultiplicadorDePuntuacion(simulation);
          break;
        case EnumModifierType.RebajasAPoliticas:
          UnApplyRebajasAPoliticas(simulation);
          break;
      }
    }

    /// <summary>
    /// Scales every cost in the tree rooted at Roots[(int)Arbol]. With Modification 0.25 the costs
    /// are multiplied by 0.75, and UnApply multiplies by 1/0.75, so 100 becomes 75 and then 100
    /// again, up to float rounding.
    /// </summary>
    private void ApplyRebajasAPoliticas(SimulationModel simulation)
    {
      var policy = simulation.Policies.Roots[(int)Arbol];
      policy.MultiplyCostRecursively(1.0f - Modification);
    }

    private void UnApplyRebajasAPoliticas(SimulationModel simulation)
    {
      var policy = simulation.Policies.Roots[(int)Arbol];
      policy.MultiplyCostRecursively(1.0f / (1.0f - Modification));
    }

    /// <summary>
    /// The effect is multiplicative, so stacked modifiers compound: two of 1.5 turn a multiplier of
    /// 1 into 2.25, and UnApply divides each back out.
    /// </summary>
    private void ApplyMultiplicadorDePuntuacion(SimulationModel simulation)
    {
      simulation.MultiplicadorDePuntuacion *= Modification;
    }

    private void UnApplyMultiplicadorDePuntuacion(SimulationModel simulation)
    {
      simulation.MultiplicadorDePuntuacion /= Modification;
    }

    private void ApplyFielesIniciales(SimulationModel simulation)
    {
      ApplyFielesIniciales(simulation, Modification);
    }

    private void UnApplyFielesIniciales(SimulationModel simulation)
    {
      ApplyFielesIniciales(simulation, -Modification);
    }

    /// <summary>
    /// Global reaches every territory; otherwise the enum value is used as the index into
    /// Territories.
    /// </summary>
    private void ApplyFielesIniciales(SimulationModel simulation, float modification)
    {
      if (Territorio == SimulationModel.TerritoryNames.Global)
      {
        foreach (var territory in simulation.Territories)
          ApplyFielesIniciales(territory, modification);
      }
      else
      {
        ApplyFielesIniciales(simulation.Territories[(int)Territorio], modification);
      }
    }

    /// <summary>
    /// A territory where DeCarlos holds gets the fieles at once, while any other accumulates them
    /// into InitialIncrement. The branch taken therefore depends on that flag at the moment of the
    /// call.
    /// </summary>
    private void ApplyFielesIniciales(Territory territory, float modification)
    {
      if (territory.DeCarlos)
      {
        territory.IncrementFieles(modification);
      }
      else
      {
        territory.InitialIncrement += modification;
      }
    }
    /// <summary>
    /// Writes a static field, so it changes the revoke cost for every policy. UnApply sets the
    /// simulation's default cost rather than any earlier value.
    /// </summary>
    private void ApplyDerogarGratis(SimulationModel simulation)
    {
      Policy.PolicyRevokeCost = 0;
    }

    private void UnApplyDerogarGratis(SimulationModel simulation)
    {
      Policy.PolicyRevokeCost = simulation.DefaultRevokeCost;
    }

    private void ApplyBonusAPuntosDePoder(SimulationModel simulation)
    {
      ApplyBonusAPuntosDePoder(simulation, Modification);
    }

    private void UnApplyBonusAPuntosDePoder(SimulationModel simulation)
    {
      ApplyBonusAPuntosDePoder(simulation, -Modification);
    }

    private void ApplyBonusAPuntosDePoder(SimulationModel simulation, float modification)
    {
      if (Territorio == SimulationModel.TerritoryNames.Global)
      {
        foreach (var territory in simulation.Territories)
          ApplyBonusAPuntosDePoder(territory, modification);
      }
      else
      {
        ApplyBonusAPuntosDePoder(simulation.Territories[(int)Territorio], modification);
      }
    }

    /// <summary>
    /// Adds to the territory's power point modifier; UnApply passes the negated amount.
    /// </summary>
    private void ApplyBonusAPuntosDePoder(Territory territory, float modification)
    {
      territory.PuntosDePoderModifier += modification;
    }

    /// <summary>
    /// For Global, the simulation attribute is looked up by the Attribute enum name and changed
    /// directly. Otherwise the territory's modifier for that attribute is incremented.
    /// </summary>
    private void ApplyBonusAAtributoEnTerritorio(SimulationModel simulation)
    {
      if (Territorio == SimulationModel.TerritoryNames.Global)
      {
        var someAttribute = simulation.GetGlobalAttribute(Attribute.ToString());
        someAttribute.Value += Modification;
      }
      else
      {
        var territorio = simulation.Territories[(int)Territorio];
        territorio.IncrementAttributeModifier(Attribute, Modification);
      }
    }

    private void UnApplyBonusAAtributoEnTerritorio(SimulationModel simulation)
    {
      if (Territorio == SimulationModel.TerritoryNames.Global)
      {
        var someAttribute = simulation.GetGlobalAttribute(Attribute.ToString());
        someAttribute.Value -= Modification;
      }
      else
      {
        var territorio = simulation.Territories[(int)Territorio];
        territorio.DecrementAttributeModifier(Attribute, Modification);
      }
    }

    /// <summary>
    /// The text comes from the localization manager's tooltip for this modifier.
    /// </summary>
    public override string ToString()
    {
      return SmartLocalization.LanguageManager.Instance.GetModifierTooltip(this);
    }

    /// <summary>
    /// Returns true when both modifiers share Tipo and the target keys that matter for that Tipo.
    /// For example, two FielesIniciales on one territory match whatever their Modification or
    /// Periodo.
    /// </summary>
    public bool Resumible(ModifierConfiguration modifier)
    {
      if (Tipo != modifier.Tipo)
      {
        return false;
      }
      switch (Tipo)
      {
        case EnumModifierType.BonusAAtributoEnTerritorio:
          return Territorio == modifier.Territorio && Attribute == modifier.Attribute;
        case EnumModifierType.BonusAPuntosDePoder:
        case EnumModifierType.FielesIniciales:
          return Territorio == modifier.Territorio;
        case EnumModifierType.RebajasAPoliticas:
          return Arbol == modifier.Arbol;
        // These types have no target, so any two of the same Tipo match.
        case EnumModifierType.DerogarGratis:
        case EnumModifierType.MultiplicadorDePuntuacion:
          return true;
      }
      return false;
    }
  }
}
