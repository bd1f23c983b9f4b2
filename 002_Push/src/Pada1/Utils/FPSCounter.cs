using System.Collections.Generic;

namespace Pada1.Utils
{
	/// <summary>
	/// Measures the frames per second every interval (real time) and tells its listeners the fps and the fps scale,
	/// the band of the configured limits where the fps falls.
	/// </summary>
	public class FPSCounter
	{
		private float m_UpdateInterval;
		private float m_LowLimit;
		private float m_MediumLimit;
		private float m_HighLimit;

		private int m_Frames = 0;
		private float m_Elapsed = 0f;
		private int m_FPSScale = -1;
		private List<IFPSListener> m_Listeners = new List<IFPSListener>();

		public FPSCounter(float updateInterval)
		{
			m_UpdateInterval = updateInterval;
		}

		public void ConfigureLimits(float low, float medium, float high)
		{
			m_LowLimit = low;
			m_MediumLimit = medium;
			m_HighLimit = high;
		}

		public bool AddListener(IFPSListener listener)
		{
			if (m_Listeners.Contains(listener))
			{
				return false;
			}
			m_Listeners.Add(listener);
			return true;
		}

		public bool RemoveListener(IFPSListener listener)
		{
			return m_Listeners.Remove(listener);
		}

		/// <param name="deltaTime">Scaled time of the last frame</param>
		/// <param name="timeScale">Time scale of the frame. Nothing is measured while it is 0</param>
		public void Update(float deltaTime, float timeScale)
		{
			if (timeScale <= 0f)
			{
				return;
			}

			m_Frames++;
			m_Elapsed += deltaTime / timeScale;
			if (m_Elapsed < m_UpdateInterval)
			{
				return;
			}

			float fps = m_Frames / m_Elapsed;
			m_Frames = 0;
			m_Elapsed = 0f;

			int scale = fps < m_LowLimit ? 0 : fps < m_MediumLimit ? 1 : fps < m_HighLimit ? 2 : 3;
			bool scaleChanged = scale != m_FPSScale;
			m_FPSScale = scale;
			for (int i = 0; i < m_Listeners.Count; i++)
			{
				m_Listeners[i].OnFPSChanged(fps);
				if (scaleChanged)
				{
					m_Listeners[i].OnFPSScaleChanged(scale);
				}
			}
		}
	}
}
