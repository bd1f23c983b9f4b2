using UnityEngine;
using Logger = Push.Log.Logger;

namespace Push.Animation
{
	/// <summary>
	/// A named animation action: the animations (AnimInfo) that the Animation component of the same GameObject plays for it.
	/// </summary>
	public class AnimActionCollection : MonoBehaviour
	{
		public string m_AnimActionsName;
		public AnimInfo[] m_AnimInfos = new AnimInfo[0];

		/// <summary>
		/// Warns when there is no Animation component to play the action or an animation has no name.
		/// </summary>
		public void Check()
		{
			if (GetComponent<UnityEngine.Animation>() == null)
			{
				Logger.LogWarning("No Animation component for the action [" + m_AnimActionsName + "] on [" + name + "]");
			}
			for (int i = 0; i < m_AnimInfos.Length; ++i)
			{
				if (string.IsNullOrEmpty(m_AnimInfos[i].m_Name))
				{
					Logger.LogWarning("An animation of the action [" + m_AnimActionsName + "] on [" + name + "] has no name");
				}
			}
		}
	}
}
