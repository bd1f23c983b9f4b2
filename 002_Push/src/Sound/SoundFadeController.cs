using UnityEngine;
using Logger = global::Push.Log.Logger;

namespace Push.Sound
{
	/// <summary>
	/// Class that handles the fading of the volume of an AudioSource. So you can have fade in and out of audios (object conected to the same AudioSource but at different tempos).
	/// This is quite usefull when multiple sounds are sharing the same audio source, and you need some kind of quick and nice effect.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class SoundFadeController : MonoBehaviour
	{
		#region Variables
		private float					m_FadeDuration;
		private float					m_FinalVolume;
		private float					m_CurrentInterval;

		private SoundFadeType			m_FadeType;
		private AudioSource				m_MyAudioSource;

		private bool					m_IsWorking;
		private bool					m_Paused;
		#endregion
		#region Methods
		
		private void Awake()
		{
			m_IsWorking = false;
			m_MyAudioSource = GetComponent<AudioSource>();
		}
		
		private void Update()
		{
			if(m_IsWorking && !m_Paused)
			{
				switch(m_FadeType)
				{
				case SoundFadeType.FADEIN:
					if( m_MyAudioSource.volume < m_FinalVolume)
					{
						m_MyAudioSource.volume += (m_CurrentInterval * (Time.deltaTime / m_FadeDuration));
					}
					else
					{
						Stop(true);
					}
					break;
				case SoundFadeType.FADEOUT:
					if( m_MyAudioSource.volume > m_FinalVolume)
					{
						m_MyAudioSource.volume -= (m_CurrentInterval * (Time.deltaTime / m_FadeDuration));
					}
					else
					{
						Stop(true);
					}
					break;
				}
			}
		}
		
		private void OnDisable()
		{
			Destroy(this);
		}
		
		private void OnDestroy()
		{
			m_MyAudioSource = null;
			m_IsWorking = false;
		}

		/// <summary>
		/// Initizalizes the sound Fade Controller
		/// </summary>
		/// <param name="type">Defines if it's a fade in or fade out</param>
		/// <param name="fadeDuration">Duration in seconds of the fade</param>
		/// <param name="initialVolume">Initial Volume</param>
		/// <param name="finalVolume">Final Volume</param>
		public void Init(SoundFadeType type, float fadeDuration, float initialVolume, float finalVolume)
		{
			if( !m_MyAudioSource)
			{
				Logger.LogError("[SoundFadeController Log] SoundFade Init without AudioSource. Cancelling Fade. GameObject: "+gameObject.name, gameObject);
				Destroy(this);
				return;
			}

			m_FadeType			= type;
			m_FadeDuration		= fadeDuration;
			m_FinalVolume		= finalVolume;
			m_IsWorking			= true;
			m_MyAudioSource.volume = initialVolume;

			if(m_FadeDuration == 0)
			{
				Stop(true);
			}

			m_CurrentInterval 	= Mathf.Abs(m_FinalVolume - initialVolume);
		}

		/// <summary>
		/// Initialized the Sound Fade Controller for a Standard Fade Out (current - 0 Volume)
		/// </summary>
		/// <param name="fadeDuration">Time for the fade</param>
		public void InitStandardFadeOut(float fadeDuration)
		{
			Init(SoundFadeType.FADEOUT, fadeDuration, m_MyAudioSource ? m_MyAudioSource.volume : 1f, 0f);
		}

		/// <summary>
		/// Initialized the Sound Fade Controller for a Standard Fade In (0 - 1 Volume)
		/// </summary>
		/// <param name="fadeDuration">Time for the fade</param>
		/// <param name="finalVolume">If you don't want a volume = 1, use this param to pass to the function your particular value.</param>
		public void InitStandardFadeIn(float fadeDuration, float finalVolume = 1f)
		{
			Init(SoundFadeType.FADEIN, fadeDuration, 0f, finalVolume);
		}

		/// <summary>
		/// Sets the Sound Fade Controller to Pause or Resumes the Fade.
		/// </summary>
		/// <param name="state">If True pauses the Fade, if false Resumes</param>
		public void SetPause(bool state)
		{
			m_Paused			= state;
		}

		/// <summary>
		/// Stops the Fading and destroys the object
		/// </summary>
		/// <param name="setFinalVolume">Should it set the volume to its final value?</param>
		public void Stop(bool setFinalVolume = false)
		{
			m_IsWorking = false;
			if(setFinalVolume)
				m_MyAudioSource.volume = m_FinalVolume;
			Destroy(this);
		}
		#endregion
	}
}
