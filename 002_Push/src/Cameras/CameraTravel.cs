using UnityEngine;

namespace Push.Cameras
{
	/// <summary>
	/// Travel between two cameras (on the CameraManager GameObject). The source camera moves to the target camera and its
	/// UpdateCamera takes the FOV and clip planes of the target; at the end the source is set back and disabled, the
	/// target enabled, and the CameraManager is told.
	/// </summary>
	public class CameraTravel : MonoBehaviour
	{
		/// <summary>
		/// Changes of the camera values, sent to UpdateCamera.
		/// </summary>
		public class CameraValues
		{
			public float m_FOV;
			public float m_Near;
			public float m_Far;
		}

		private Camera m_From;
		private Camera m_To;
		private float m_Time;
		private float m_Elapsed;
		private Vector3 m_StartPosition;
		private Quaternion m_StartRotation;
		private CameraValues m_Total = new CameraValues();

		public void Travel(Camera from, Camera to, float time)
		{
			m_From = from;
			m_To = to;
			m_Time = time;
			m_Elapsed = 0f;
			m_StartPosition = from.transform.position;
			m_StartRotation = from.transform.rotation;
			m_Total.m_FOV = to.fieldOfView - from.fieldOfView;
			m_Total.m_Near = to.nearClipPlane - from.nearClipPlane;
			m_Total.m_Far = to.farClipPlane - from.farClipPlane;
		}

		void Update()
		{
			if (m_From == null)
			{
				return;
			}

			float previous = (m_Time > 0f) ? Mathf.Clamp01(m_Elapsed / m_Time) : 0f;
			m_Elapsed += Time.deltaTime;
			float t = (m_Time > 0f) ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;

			m_From.transform.position = Vector3.Lerp(m_StartPosition, m_To.transform.position, t);
			m_From.transform.rotation = Quaternion.Slerp(m_StartRotation, m_To.transform.rotation, t);
			_SendValues(t - previous);

			if (t >= 1f)
			{
				m_From.transform.position = m_StartPosition;
				m_From.transform.rotation = m_StartRotation;
				_SendValues(-1f);
				_Enable(m_From, false);
				_Enable(m_To, true);
				m_From = null;
				CameraManager.Singleton.TravellingDone();
			}
		}

		private void _SendValues(float part)
		{
			CameraValues values = new CameraValues();
			values.m_FOV = m_Total.m_FOV * part;
			values.m_Near = m_Total.m_Near * part;
			values.m_Far = m_Total.m_Far * part;
			m_From.SendMessage("UpdateValues", values, SendMessageOptions.DontRequireReceiver);
		}

		private void _Enable(Camera cam, bool enable)
		{
			cam.enabled = enable;
			AudioListener listener = cam.GetComponent<AudioListener>();
			if (listener != null)
			{
				listener.enabled = enable;
			}
		}
	}
}
