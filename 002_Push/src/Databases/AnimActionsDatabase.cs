/*
 * Gathers animation-action collections from the configured container objects into a lookup keyed
 * by name during Init. It then runs each registered collection's Check and releases the container
 * array. After that, callers fetch a collection by name through GetAnimActions.
 */
using UnityEngine;
using System.Collections.Generic;
using Push.Animation;

namespace Push.Databases
{
	public class AnimActionsDatabase : DB
	{
		/// <summary>
		/// The key is each collection's m_AnimActionsName. The first collection registered under a
		/// name wins, and later ones are only logged.
		/// </summary>
		private Dictionary<string, AnimActionCollection> m_AnimActions = new Dictionary<string, AnimActionCollection>();

		public GameObject[] m_AnimActionsContainers;
		
		public override bool Init()
		{
			bool ret = false;

			for(int i = 0; i < m_AnimActionsContainers.Length; ++i)
			{
				// Every AnimActionCollection component on the container is taken, so one object
				// can hold several collections.
				AnimActionCollection[] acs = m_AnimActionsContainers[i].GetComponents<AnimActionCollection>();
				for(int j = 0; j < acs.Length; ++j)
				{
					if(!m_AnimActions.ContainsKey (acs[j].m_AnimActionsName))
					{
						m_AnimActions.Add (acs[j].m_AnimActionsName, acs[j]);
					}
					else
					{
						Log.Logger.LogWarning("Animation action ["+acs[j].m_AnimActionsName+"] duplicated on AnimActionsDatabase! Found on object ["+m_AnimActionsContainers[i].name+"]");
					}
				}
			}

			// Init reports success only when at least one collection was registered. Duplicate
			// names do not make it fail.
			if(m_AnimActions.Count > 0)
			{
				ret = true;
			}

			_CheckData();

			// The container references are dropped once registration is done, so lookups go
			// through the dictionary alone.
			m_AnimActionsContainers = null;
			
			return ret;
		}

		public AnimActionCollection GetAnimActions(string name)
		{
			if(!m_AnimActions.ContainsKey (name))
			{
				return null;
			}
			
			return m_AnimActions[name];
		}

		private void _CheckData()
		{
			foreach(AnimActionCollection anim in m_AnimActions.Values)
			{
				anim.Check ();
			}
		}
	}
}
