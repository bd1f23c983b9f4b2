/*
 * Defines a named policy tree that holds its policy list, a reference to a node by subtree and id,
 * and a simple tree of ids and names.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Midabex.Configuration
{
  public class DebugTree
  {
    public string Id;
    public string Name;
    public List<DebugTree> Children;

    public DebugTree(string id, string name)
    {
      Id = id;
      Name = name;
      Children = new List<DebugTree>();
    }
  }


  [Serializable]
  public class PolicyTreeConfiguration
  {
    public string Name;
    public PolicyList Politicas;

    /// <summary>
    /// Works depth first: each child becomes a line of indent tabs followed by "Id (Name)", and is
    /// then followed by its own children one tab deeper.
    /// </summary>
    private void PrintChildren(ref string outStr, DebugTree node, int indent)
    {
      foreach (var child in node.Children)
      {
        outStr += new string('\t', indent) + child.Id + " (" + child.Name + ")\n";
        PrintChildren(ref outStr, child, indent + 1);
      }
    }

  }

  [Serializable]
  public class TreeNodeReference
  {
    public Model.Policies.EnmPolicySubtree Subtree;
    public int Id;
  }
}
