/*
 * Keeps a registry of scene cameras keyed by name and switches which one renders and hears, either
 * at once or through a CameraTravel component on the same GameObject. The first instance to wake
 * becomes the singleton, registers the MainCamera-tagged camera under the key "Main Camera" and
 * makes it current. A travel sets a busy flag that blocks every further activation until
 * TravellingDone is called. Cameras listed as player secondary cameras run alongside the main
 * camera: they are enabled while it is current and disabled when another camera takes over, with
 * their audio listeners muted. Registered ICamaraListener objects are told about each switch.
 */
namespace Push.Cameras
{
    using UnityEngine;
    using System.Collections.Generic;
    using Push.Log;
    using Logger = Push.Log.Logger;

    public class CameraManager : MonoBehaviour {

        /// <summary>
        /// Set by the first Awake; later instances leave it unchanged and disable themselves.
        /// </summary>
        private static CameraManager m_Instance;

        /// <summary>
        /// Registered cameras keyed by GameObject name; the main camera also sits under the
        /// reserved key "Main Camera". An entry whose camera was destroyed reads as null until it
        /// is removed.
        /// </summary>
        private Dictionary<string, Camera> m_CameraSet = new Dictionary<string, Camera>();

        public bool m_Verbosity;
        protected List<ICamaraListener> m_Listeners = new List<ICamaraListener>();
        /// <summary>
        /// Secondary cameras currently enabled next to the current camera, keyed like m_CameraSet.
        /// </summary>
        private Dictionary<string, Camera> m_ActiveCameras = new Dictionary<string, Camera>();

        /// <summary>
        /// Each of these is looked up in m_CameraSet by its GameObject name, so it must be
        /// registered under that name before it can be switched on.
        /// </summary>
        public List<GameObject> m_PlayerSecondaryCameras;
        private Camera m_CurrentCam;
        /// <summary>
        /// False from the start of a travel until TravellingDone; while false every ActivateCamera
        /// call returns false.
        /// </summary>
        private bool m_ReadyForTravelling = true;
        /// <summary>
        /// GameObject that receives a TravellingDone message when the pending travel ends.
        /// </summary>
        private GameObject m_TravelListener;

        static CameraManager() { }

        public static CameraManager Singleton
        {
            get
            {
                return m_Instance;
            }
        }

        void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this;
                _InitializeMainCamera();
            }
            else
            {
                Logger.LogWarning("[CameraManager] Someone is trying to create various CameraManager [" + this.name + "]");
                // Disabling the duplicate stops its Unity callbacks; the existing singleton keeps
                // its cameras.
                this.enabled = false;
            }
        }

        public bool AddListener(ICamaraListener listener)
        {
            bool added = false;
            // Duplicates are detected with Equals, so a listener already present is not added
            // twice and false is returned.
            if(m_Listeners.Find((ICamaraListener l) => l.Equals(listener)) == null)
            {
                m_Listeners.Add(listener);
                added = true;
            }
            return added;
        }

        public bool RemoveListener(ICamaraListener listener)
        {
            return m_Listeners.Remove(listener);
        }

        public Camera GetCurrentCamera()
        {
            return m_CurrentCam;
        }

        public Camera GetCameraByName(string cam)
        {
            Camera cc;
            if (!m_CameraSet.TryGetValue(cam, out cc))
            {
                cc = null;
            }
            return cc;
        }

        public bool ActivateCamera(Camera cam, bool transition)
        {
            return this.ActivateCamera(cam, transition, 1.0f);
        }
        public bool ActivateCamera(Camera cam, bool transition, float timeToChange)
        {
            // Looks the camera up by its name, so it must be registered under that name.
            return this.ActivateCamera(cam.name, transition, timeToChange);
        }

        public bool ActivateCamera(string name, bool transition, GameObject listener)
        {
            return this.ActivateCamera(name, transition, listener, 1.0f);
        }
        public bool ActivateCamera(string name, bool transition, GameObject listener, float timeToChange)
        {
            // Only a transition warns about replacing a pending listener, but the listener is
            // replaced whenever activation succeeds, instant switches included.
            if (m_TravelListener)
            {
                if (transition)
                {
                    Logger.LogWarning("[CameraManager] There is already a listener for a travelling! You will lost it!");
                }
            }

            bool activated = this.ActivateCamera(name, transition, timeToChange);
            if (activated)
            {
                m_TravelListener = listener;
            }

            return activated;
        }


        public bool ActivateCamera(string name, bool transition)
        {
            return ActivateCamera(name, transition, 1.0f);
        }
        /// <summary>
        /// Succeeds only when name is registered, its camera still exists, it is not already
        /// current and no travel is running. An instant switch disables the old camera and its
        /// listener and enables the new one; a transition hands both cameras to CameraTravel and
        /// marks the manager busy. Example: with Main Camera current and "Door" registered,
        /// ActivateCamera("Door", false) disables Main Camera, enables Door, switches off the
        /// secondary cameras and returns true.
        /// </summary>
        public bool ActivateCamera(string name, bool transition, float timeToChange)
        {

            bool activated = false;

            if (m_CameraSet.ContainsKey(name))
            {
                Camera camToActivate = m_CameraSet[name];
                if (camToActivate != null)
                {
                    if (camToActivate != m_CurrentCam && m_ReadyForTravelling)
                    {
                        if (!transition)
                        {
                            if (m_CurrentCam != null)
                            {
                                _CameraEnabler(m_CurrentCam, false);
                            }

                            _CameraEnabler(camToActivate, true);
                            m_CurrentCam = camToActivate;
                            activated = true;

                            // Secondary cameras follow the main camera: on when it becomes
                            // current, off for any other camera.
                            if (_isMainCamera(m_CurrentCam.gameObject))
                            {
                                this.ManageSecondaryCameras(true);
                            }
                            else
                            {
                                this.ManageSecondaryCameras(false);
                            }
                        }
                        else
                        {
                            CameraTravel travel = this.gameObject.GetComponent<CameraTravel>();
                            // A transition needs a camera to travel from; with no current camera
                            // or no CameraTravel the call fails and nothing changes.
                            if (travel && m_CurrentCam != null)
                            {
                                if (_isMainCamera(m_CurrentCam.gameObject))
                                {
                                    // Secondary cameras are dropped before leaving the main camera
                                    // and come back in TravellingDone if the travel ends on it.
                                    this.ManageSecondaryCameras(false);
                                }

                                travel.Travel(m_CurrentCam, camToActivate, timeToChange);
                                // The target counts as current as soon as the travel starts.
                                m_CurrentCam = camToActivate;
                                m_ReadyForTravelling = false;
                                activated = true;

                                for (int i = 0; i < m_Listeners.Count; i++)
                                {
                                    m_Listeners[i].OnCameraTravelActivated();
                                }
                            }
                            else
                            {
                                Logger.LogWarning("[CameraManager] No CameraTravel component added to [" + this.gameObject.name + "] or no current camera to travel from, the camera will not be activated");
                            }
                        }

                        // The second argument is true for an instant switch and false for a
                        // travel.
                        for (int i = 0; activated && i < m_Listeners.Count; i++)
                        {
                            m_Listeners[i].OnCameraActivated(camToActivate, !transition);
                        }
                    }

                    if (activated && m_Verbosity)
                    {
                        Logger.Log("[CameraManager] Activating camera [" + name + "]");
                    }
                }
                else
                {
                    Logger.LogWarning("[CameraManager] Trying to activate camera [" + name + "] but the camera reference was lost!");
                }
            }
            else { Logger.LogError("[CameraManager] No camera found with name: " + name); }

            return activated;
        }

        public void ActivateMainCamera()
        {
            // Registers the MainCamera-tagged camera first if the reserved key is missing; if none
            // is found, the activation that follows logs an error and does nothing.
            if (!m_CameraSet.ContainsKey("Main Camera"))
            {
                SetMainCamera();
            }
            ActivateCamera("Main Camera", false);
        }

        /// <summary>
        /// Clears the busy flag so activations work again, messages the travel listener once and
        /// forgets it, restores the secondary cameras when the travel ended on the main camera,
        /// then tells every listener the travel is over.
        /// </summary>
        public void TravellingDone()
        {
            m_ReadyForTravelling = true;
            if (m_TravelListener)
            {
                m_TravelListener.SendMessage("TravellingDone");
                m_TravelListener = null;
            }
            if (_isMainCamera(m_CurrentCam.gameObject))
            {
                this.ManageSecondaryCameras(true);
            }

            for (int i = 0; i < m_Listeners.Count; i++)
            {
                m_Listeners[i].OnCameraTravelDeactivated();
            }
        }

        public bool AddCamera(Camera cam)
        {
            // Keys by name, so a second camera with the same name is rejected with a warning and
            // false.
            if (!m_CameraSet.ContainsKey(cam.name))
            {
                m_CameraSet.Add(cam.gameObject.name, cam);
                // New cameras start disabled, camera and audio listener alike, unless already
                // current.
                if (m_CurrentCam != cam)
                {
                    _CameraEnabler(cam, false);
                }

                // A player secondary camera registered while the main camera is current is
                // switched on right away.
                if (m_CurrentCam != null && _isMainCamera(m_CurrentCam.gameObject) && m_PlayerSecondaryCameras.Contains(cam.gameObject))
                {
                    this.ActivateSecondaryCamera(cam.name, false);
                }

                if (m_Verbosity)
                {
                    Logger.Log("[CameraManager] Camera added: " + cam.gameObject.name);
                    _LogCameras();
                }

                return true;
            }
            Logger.LogWarning("[CameraManager] Camera " + cam.name + " already exists on Camera Manager");
            return false;
        }

        public void RemoveCamera(string name)
        {
            if (m_CameraSet.ContainsKey(name))
            {
                // Removing the current camera first falls back to the main camera so something
                // keeps rendering.
                if (m_CurrentCam != null && name == m_CurrentCam.name)
                {
                    this.ActivateMainCamera();
                }

                if (m_ActiveCameras.ContainsKey(name))
                {
                    // A destroyed camera cannot be disabled, so its active entry is simply
                    // dropped.
                    if (m_CameraSet[name] != null) { this.DeActivateSecondaryCamera(name); }
                    else { m_ActiveCameras.Remove(name); }
                }

                // Player secondary cameras stay registered so they can be enabled again later;
                // destroyed ones are always removed.
                if (m_CameraSet[name] == null || !m_PlayerSecondaryCameras.Contains(m_CameraSet[name].gameObject))
                {
                    m_CameraSet.Remove(name);
                }

                if (m_Verbosity)
                {
                    Logger.Log("[CameraManager] Camera removed [" + name + "]");
                }
            }
            else
            {
                Logger.LogWarning("[CameraManager] Cannot remove " + name + " camera. Does it exist?");
            }

            if (m_Verbosity)
            {
                this._LogCameras();
            }
        }

        public void ActivateSecondaryCamera(string name, bool mainCam)
        {
            // Ignored with a warning when the name is unknown or already active.
            if (m_CameraSet.ContainsKey(name) && !m_ActiveCameras.ContainsKey(name))
            {
                Camera cam = m_CameraSet[name];

                m_ActiveCameras.Add(name, cam);
                // The camera renders but its audio listener is turned off, so the current camera
                // keeps the only active listener.
                this._CameraEnabler(cam, true);
                AudioListener listener = cam.GetComponent<AudioListener>();
                if (listener != null) { listener.enabled = false; }
                // With mainCam true the secondary camera also becomes current and takes over the
                // audio; both it and the old current camera need an AudioListener here.
                if (mainCam)
                {
                    m_CurrentCam.GetComponent<AudioListener>().enabled = false;
                    m_CurrentCam = cam;
                    m_CurrentCam.GetComponent<AudioListener>().enabled = true;
                }

                for (int i = 0; i < m_Listeners.Count; i++)
                {
                    m_Listeners[i].OnSecondaryCameraActivated(cam);
                }
            }
            else { Logger.LogWarning("[CameraManager] Secondary camera name to add not found or already active"); }
        }

        public void DeActivateSecondaryCamera(string name)
        {
            if (m_ActiveCameras.ContainsKey(name))
            {
                Camera cam = m_ActiveCameras[name];

                // The current camera can't be deactivated this way; change the main camera first.
                if (cam != m_CurrentCam)
                {
                    AudioListener listener = cam.GetComponent<AudioListener>();
                    if (listener != null) { listener.enabled = true; }
                    // _CameraEnabler leaves both the camera and its listener disabled.
                    this._CameraEnabler(cam, false);

                    m_ActiveCameras.Remove(name);

                    for (int i = 0; i < m_Listeners.Count; i++)
                    {
                        m_Listeners[i].OnSecondaryCameraDeactivated(cam);
                    }
                }
                else
                {
                    Logger.LogWarning("[CameraManager] Secondary camera name to remove is the actual main camera");
                }
            }
            else { Logger.LogWarning("[CameraManager] Secondary camera name to remove not active or not found"); }
        }

        public void ChangeMainCamera(string name)
        {
            // Only an already active secondary camera can become current; audio moves with it, and
            // the old current camera keeps rendering.
            if (m_ActiveCameras.ContainsKey(name))
            {
                m_CurrentCam.GetComponent<AudioListener>().enabled = false;
                m_CurrentCam = m_ActiveCameras[name];
                m_CurrentCam.GetComponent<AudioListener>().enabled = true;
            }
            else { Logger.LogWarning("[CameraManager] Could not change main camera, new camera must be active first"); }
        }

        /// <summary>
        /// Stores cam, or the MainCamera-tagged camera when cam is null, under the reserved key. A
        /// previous main camera is re-registered under its own name so it stays reachable. Nothing
        /// happens if no camera is found.
        /// </summary>
        public void SetMainCamera(Camera cam = null)
        {
            if (cam == null)
            {
                GameObject mainCamObj = GameObject.FindGameObjectWithTag("MainCamera");
                if (mainCamObj != null)
                {
                    cam = mainCamObj.GetComponent<Camera>();
                }
            }

            if (cam != null)
            {

                if (m_CameraSet.ContainsKey("Main Camera"))
                {
                    Camera oldMainCam = m_CameraSet["Main Camera"];
                    if (oldMainCam != null)
                    {
                        if (!m_CameraSet.ContainsKey(oldMainCam.name))
                        {
                            m_CameraSet.Add(oldMainCam.name, oldMainCam);
                        }
                    }
                    m_CameraSet.Remove("Main Camera");
                }

                m_CameraSet.Add("Main Camera", cam);
            }
        }
        private void _InitializeMainCamera()
        {
            GameObject mainCamObj = GameObject.FindGameObjectWithTag("MainCamera");
            if (mainCamObj)
            {
                // The tagged camera is made current without toggling its enabled state.
                m_CameraSet.Add("Main Camera", mainCamObj.GetComponent<Camera>());
                m_CurrentCam = mainCamObj.GetComponent<Camera>();
                this.ManageSecondaryCameras(true);
            }
            else Logger.LogWarning("[CameraManager] Main Camera not found on scene. GameObject: [" + gameObject.name + "]");

        }

        private void _LogCameras()
        {
            foreach (string name in m_CameraSet.Keys)
            {
                // Destroyed Unity objects compare equal to null, which marks entries left behind.
                if (m_CameraSet[name] != null)
                {
                    Logger.Log("[CameraManager] Camera [" + name + "]");
                }
                else Logger.LogWarning("[CameraManager] Camera [" + name + "] missing! Deleted but not unreferenced");
            }
        }

        public void ManageSecondaryCameras(bool activate)
        {
            // Each camera's enabled flag decides what to do, so cameras already in the wanted
            // state are skipped without warnings.
            for (int i = 0; i < m_PlayerSecondaryCameras.Count; i++)
            {
                if (activate)
                {
                    if (!m_PlayerSecondaryCameras[i].GetComponent<Camera>().enabled)
                    {
                        this.ActivateSecondaryCamera(m_PlayerSecondaryCameras[i].name, false);
                    }
                }
                else
                {
                    if (m_PlayerSecondaryCameras[i].GetComponent<Camera>().enabled)
                    {
                        this.DeActivateSecondaryCamera(m_PlayerSecondaryCameras[i].name);
                    }
                }
            }
        }
        private bool _isMainCamera(GameObject obj) { return obj.CompareTag("MainCamera"); }
        /// <summary>
        /// A camera and its AudioListener, if any, are always switched together.
        /// </summary>
        private void _CameraEnabler(Camera cam, bool activate)
        {
            cam.enabled = activate;
            AudioListener listener = cam.GetComponent<AudioListener>();
            if (listener != null) { listener.enabled = activate; }
        }

        public void OnSceneWasUnloaded()
        {
            List<string> camsToRemove = new List<string>();
            // Names are collected first because RemoveCamera changes m_CameraSet, and changing a
            // dictionary while enumerating its keys throws.
            foreach (string name in m_CameraSet.Keys)
            {
                if (m_CameraSet[name] == null)
                {
                    camsToRemove.Add(name);
                }
            }

            for (int i = 0; i < camsToRemove.Count; i++)
            {
                this.RemoveCamera(camsToRemove[i]);
            }
        }
    }
}
