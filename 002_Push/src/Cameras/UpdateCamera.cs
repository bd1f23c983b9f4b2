/*
 * Reads a camera's field of view and clip planes in Start, then writes them back in OnPreCull each
 * time the camera renders, so changes made elsewhere are overridden; UpdateValues adds offsets to
 * the stored values and UpdateFov replaces the field of view.
 */
using UnityEngine;

namespace Push.Cameras
{
	public class UpdateCamera : MonoBehaviour 
	{
		private Camera m_Cam;
		private float m_FOV;
		private float m_Near;
		private float m_Far;

		void OnPreCull()
		{
			m_Cam.fieldOfView = m_FOV;
			m_Cam.nearClipPlane = m_Near;
			m_Cam.farClipPlane = m_Far;
		}

		void Start() 
		{
			m_Cam = GetComponent<Camera>();
			m_FOV = m_Cam.fieldOfView;
			m_Near = m_Cam.nearClipPlane;
			m_Far = m_Cam.farClipPlane;
		}

		void UpdateValues(CameraTravel.CameraValues values)
		{
			m_FOV += values.m_FOV;
			m_Near += values.m_Near;
			m_Far += values.m_Far;
		}
	
		void UpdateFov(float fov)
		{
			m_FOV = fov;
		}
	}
}
