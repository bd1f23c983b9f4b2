/*
 * Wraps a list of policy configurations in a serializable class for assets.
 */
using System.Collections.Generic;
using static Midabex.Model.Policies;
using UnityEngine;
using System;

namespace Midabex.Configuration
{
  [Serializable]
  public class PolicyList
  {
    public List<PolicyConfiguration> List = new List<PolicyConfiguration>();
  }
}
