using UnityEngine;

namespace Push.Animation
{
	/// <summary>
	/// Serializable class that contains the information of an animation in Unity. This only contains a sub-set of the
	/// states information, like the WrapType, the MixMode, the PlayMode and weights of the animation.
	/// </summary>
	[System.Serializable]
	public class AnimInfo
	{
		#region Variables
		public string			m_Name;
		public PlayMode			m_PlayMode;
		public AnimMixMode		m_MixMode;
		public AnimWrapMode		m_WrapMode;
		public float			m_BlendWeight;
		public float			m_FadeLenght;
		public float			m_Speed;
		public int				m_Layer;
		
		public bool				m_Restart;
		#endregion
	}
}
