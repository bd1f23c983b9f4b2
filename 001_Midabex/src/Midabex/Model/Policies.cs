/*
 * Holds the policy trees and the rules for buying and revoking policies. Policies keeps one root
 * per EnmPolicyTree, indexed by its integer value, and enumerates every node of every tree. Each
 * Policy is a node that enumerates itself and then its descendants depth first, parent before
 * children. A node's state follows from its own Bought flag, its parent's and its children's.
 * Toggling Bought through Activate applies or removes its modifiers on the simulation registered
 * in GameMgr.
 */
namespace Midabex.Model
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Configuration;
	using UnityEngine;

	public class Policies : IEnumerable<Policy>
	{
		public Policy[] Roots;

		public enum EnmPolicyTree
		{
			Cultura = 0,
			Comercio = 1,
			Gobierno = 2

		}

		public enum EnmPolicySubtree
		{
			Noroeste = 0,
			Sudoeste = 1,
			Nordeste = 2,
			Sudeste = 3,
			Ninguno = 4

		}

		public enum EnmAttributesList
		{
			Catolicos = 0,
			Protestantes = 1,
			Islam = 2,
			Maritimo = 3,
			Terrestre = 4,
			Interior = 5,
			Nobleza = 6,
			Clero = 7,
			Burguesia = 8,
		}

		public enum EnmPolicyStates
		{
			Inaccesible,
			Disponible,
			Derogable,
			Fijo
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public IEnumerator<Policy> GetEnumerator()
		{
			foreach(Policy root in Roots)
			{
				foreach (Policy policy in root)
				{
					yield return policy;
				}
			}
		}
		
		public Policy FindPolicy(Policies.EnmPolicyTree tree, Policies.EnmPolicySubtree subtree, int id)
		{
			Policy root = Roots[(int)tree];
			return root.FindPolicy(tree, subtree, id);
		}
	}


	public class Policy : IEnumerable<Policy>
	{
		public string Name;
		public Policies.EnmPolicyTree Tree;
		public Policies.EnmPolicySubtree Subtree;
		public int Id;
		public LocalizedString NombreMostrado;
		public LocalizedString Description;
		public ModifierList Modifiers;
		public Policy Parent;

		public List<Policy> Children;
		public bool Bought;
		public Sprite DisabledSprite;
		public Sprite AvailableSprite;
		public Sprite BoughtSprite;
		/// <summary>
		/// Shared by every policy, this is the price reported for any bought policy, because Cost
		/// returns it instead of _cost.
		/// </summary>
		public static int PolicyRevokeCost = 5;

		private int _cost;

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public Policy()
		{
			Children = new List<Policy>();
		}

		public int Cost
		{
			// A policy with _cost 20 reports 20 until it is bought and 5 afterwards, with the
			// default revoke cost.
			get { return Bought ? PolicyRevokeCost : _cost;}
			set { _cost = value; }
		}

		public bool IsAvailable()
		{
			return Parent == null || Parent.Bought;
		}

		public Policies.EnmPolicyStates GetState()
		{
			// Bought with no bought child gives Derogable, and bought with a bought child gives
			// Fijo. Unbought gives Disponible when the parent is bought or absent, and Inaccesible
			// otherwise.
			if (Bought) return IsRevokable() ? Policies.EnmPolicyStates.Derogable : Policies.EnmPolicyStates.Fijo;
			return IsAvailable() ? Policies.EnmPolicyStates.Disponible : Policies.EnmPolicyStates.Inaccesible;
		}

		private bool IsRevokable()
		{
			return !Children.Exists(child => child.Bought);
		}

		public Policy FindPolicy(string name)
		{
			return this.FirstOrDefault(policy => policy.Name == name);
		}

		public Policy FindPolicy(Policies.EnmPolicyTree tree, Policies.EnmPolicySubtree subtree, int id)
		{
			return this.FirstOrDefault(policy => policy.Tree == tree && policy.Subtree == subtree && policy.Id == id);
		}

		public void Activate()
		{
			// Modifiers are applied or undone according to the state before the toggle, so Bought
			// must be flipped only after the loop. Approve and Revoke keep this from running in
			// the wrong state.
			foreach (var modifier in Modifiers.List)
			{
				if (Bought)
				{
					modifier.UnApply(GameMgr.Instance.GameModel.Simulation);
				}
				else
				{
					modifier.Apply(GameMgr.Instance.GameModel.Simulation);
				}
			}

			Bought = !Bought;
		}

		public void Approve ()
		{
			if (Bought)
			{
				return;
			}

			Activate ();
		}
		
		public void Revoke ()
		{
			if (!Bought)
			{
				return;
			}

			Activate ();
		}
		
		public List<Policy> GetActivableLeaves ()
		{
			List<Policy> list = new List<Policy> ();
			AddActivableLeaves (this, ref list);
			return list;
		}

		public void MultiplyCostRecursively(float f)
		{
			// Only the base cost is scaled and rounded to an integer, so 10 with factor 1.3
			// becomes 13; the revoke cost is untouched.
			_cost = Mathf.RoundToInt(_cost*f);
			foreach (Policy child in Children)
			{
				child.MultiplyCostRecursively(f);
			}
		}

		private static void AddActivableLeaves(Policy policy, ref List<Policy> list)
		{
			// An unbought node whose parent is bought, or an unbought root, is added and its
			// subtree is not searched, because nothing below it can be bought yet. Bought nodes
			// are descended into.
			if (!policy.Bought)
			{
				if (policy.Parent == null || policy.Parent.Bought)
				{
					list.Add (policy);
					return;
				}
			}

			foreach (Policy child in policy.Children)
			{
				AddActivableLeaves (child, ref list);
			}
		}

		public List<Policy> GetActiveLeaves ()
		{
			List<Policy> list = new List<Policy>();
			AddActiveLeaves (this, ref list);
			return list;
		}
		
		private static void AddActiveLeaves(Policy policy, ref List<Policy> list)
		{
			bool bought = false;
			foreach (Policy child in policy.Children)
			{
				if (child.Bought)
				{
					AddActiveLeaves (child, ref list);
					bought = true;
				}
			}

			// A node is added when none of its children is bought. Only bought children are
			// descended into, and the root is never added, so a tree with nothing bought below the
			// root yields an empty list.
			if (!bought && policy.Parent != null)
			{
				list.Add (policy);
			}
		}




		public IEnumerator<Policy> GetEnumerator()
		{
			yield return this;
			foreach (Policy child in Children)
			{
				foreach (Policy policy in child)
				{
					yield return policy;
				}
			}
		}
	}

}
