using UnityEngine;

namespace Push.Sound
{
	/// <summary>
	/// Sits beside the AudioSource of the SoundManager's source prefab (disabled there). While enabled it watches the
	/// AudioSource and, when the playback ends, hands the source back to the SoundManager.
	/// </summary>
	public class PlaybackObserver : MonoBehaviour
	{
		private AudioSource m_AudioSource;

		void Awake()
		{
			m_AudioSource = GetComponent<AudioSource>();
		}

		void Update()
		{
			if (!m_AudioSource.isPlaying)
			{
				enabled = false;
				SoundManager.Singleton.StopSound(m_AudioSource);
			}
		}
	}
}
