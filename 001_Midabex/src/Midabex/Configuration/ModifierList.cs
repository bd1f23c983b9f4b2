/*
 * Wraps a list of modifiers in a serializable class so that assets can store it.
 */
using System.Collections.Generic;
using UnityEngine;
using Midabex.Util;
using System;

namespace Midabex.Configuration
{
  [Serializable]
  public class ModifierList
  {
    public List<ModifierConfiguration> List = new List<ModifierConfiguration>();
  }
}
