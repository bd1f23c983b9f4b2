/*
 * Holds one policy tree configuration per EnmPolicyTree member, created in the constructor in enum
 * order and named after the member, so Trees[i] matches the i-th name.
 */
using UnityEngine;
using static Midabex.Model.Policies;
using System;

namespace Midabex.Configuration
{
  public class PoliciesConfiguration : ScriptableObject
  {
    public PolicyTreeConfiguration[] Trees;

    public PoliciesConfiguration()
    {
      var trees = Enum.GetNames(typeof(EnmPolicyTree));
      Trees = new PolicyTreeConfiguration[trees.Length];
      for (var i = 0; i < trees.Length; i++)
      {
        var tree = trees[i];
        Trees[i] = new PolicyTreeConfiguration {Name = tree};
      }
    }

    public override string ToString()
    {
      var res = string.Empty;
      var trees = Enum.GetNames(typeof(EnmPolicyTree));
      // Stops at the shorter of the enum names and Trees, so a resized array cannot be overrun.
      for (var i = 0; i < trees.Length && i < Trees.Length; i++)
      {
        res += "ÁRBOL ==> " + trees[i] +"\n";
        var tree = Trees[i];
        res += tree.ToString() + "\n";
      }

      return res;
    }
     
  }
}
