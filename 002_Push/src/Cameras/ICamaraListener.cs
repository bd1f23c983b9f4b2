/*
 * Callbacks for camera events: a main camera switch, with an immediacy flag, a camera travel
 * starting or stopping, and a secondary camera being activated or deactivated.
 */
using UnityEngine;

namespace Push.Cameras
{
	public interface ICamaraListener
	{
	    void OnCameraActivated(Camera activatedCamera, bool immediatly);
	    
        void OnCameraTravelActivated();
	    
        void OnCameraTravelDeactivated();
	    
        void OnSecondaryCameraActivated(Camera activatedCamera);
	    
        void OnSecondaryCameraDeactivated(Camera deactivatedCamera);
	}
}
