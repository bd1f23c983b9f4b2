/*
 * Combines modifiers into one flat list that can be counted, indexed and enumerated, while the
 * fields it inherits from the base class are copied from one of the combined modifiers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Midabex.Configuration
{
  public class CompositeModifierConfiguration : ModifierConfiguration, IEnumerable<ModifierConfiguration>
  {

    private List<ModifierConfiguration> _modifiers;

    /// <summary>
    /// Extends an existing composite by enumerating its elements into a new list and appending
    /// modifier, so nesting flattens. The inherited fields come from modifier, which is the last
    /// element.
    /// </summary>
    public CompositeModifierConfiguration(CompositeModifierConfiguration modifierInList, ModifierConfiguration modifier) : base(modifier)
    {
      _modifiers = new List<ModifierConfiguration>();
      _modifiers.AddRange(modifierInList);
      _modifiers.Add(modifier);
    }

    /// <summary>
    /// Pairs two plain modifiers in order, and the inherited fields come from the first one.
    /// </summary>
    public CompositeModifierConfiguration(ModifierConfiguration modifierInList, ModifierConfiguration modifier) : base(modifierInList)
    {
      _modifiers = new List<ModifierConfiguration>(2);
      _modifiers.Add(modifierInList);
      _modifiers.Add(modifier);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<ModifierConfiguration> GetEnumerator()
    {
      return _modifiers.GetEnumerator();
    }

    public int Count { get { return _modifiers.Count; } }

    public ModifierConfiguration this[int i] { get { return _modifiers[i]; } }
  }
}
