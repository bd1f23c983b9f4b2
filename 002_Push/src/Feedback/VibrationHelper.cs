/*
 * Keeps one scene-wide VibrationHelper whose Update passes the frame time to the IVibration given
 * through Initialize; until Initialize is called, updates are skipped.
 */
using UnityEngine;
using Push.Log;

namespace Push.Feedback
{
	public class VibrationHelper : MonoBehaviour
	{
		private IVibration m_VibrationImpl;
		private static VibrationHelper m_Instance;
		public IVibration Vibration
		{
			get { return m_VibrationImpl; }
		}

		public static VibrationHelper Singleton
		{
			get { return m_Instance; }
		}

		// Use this for initialization
		private void Awake()
		{
			// The first instance to wake becomes the singleton; later ones log a warning and
			// disable themselves.
			if (m_Instance == null)
			{
				m_Instance = this;
			}
			else
			{
				Logger.LogWarning("Someone is trying to create various VibrationHelper [" + name + "]");
				enabled = false;
			}
		}

		private void Update()
		{
			if (m_VibrationImpl != null)
			{
				m_VibrationImpl.Update(Time.deltaTime);
			}
		}

		internal void Initialize(IVibration vibrationImplementation)
		{
			m_VibrationImpl = vibrationImplementation;
		}
	}
}
