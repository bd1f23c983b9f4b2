 /*
  * Keeps a scene-wide registry of named LightGroup objects and switches them on or off by name.
  * Register stores a group and queues it, and Update initializes at most one queued group per
  * frame, so groups registered together are initialized over several frames. Awake makes the first
  * instance the singleton and disables any later one. TurnOnExclusively turns every group off,
  * then turns one on, either at once or through a delayed Invoke that reads the name and time
  * stored in m_ExclusiveLight and m_ExclusiveTime.
  */
 using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Push.Lights
{
    public class LightManager : MonoBehaviour
    {
        #region Singleton methods

        public static LightManager Singleton { get { return m_Instance; } }
        static LightManager() { }
    
        private void Awake()
        {
            if (m_Instance == null)
            {
               m_Instance = this;
            }
            else
            {
                // A later instance logs and disables itself, so its Update never runs, while
                // Singleton keeps pointing at the first instance.
                Log.Logger.LogError("Someone is trying to create various LightManager [" + this.name + "]");
                this.enabled = false;
            }
        }
    
        #endregion

        #region MonoBehaviour methods

        private void Update()
        {
            // Only one group is dequeued per frame; with three groups registered in one frame, the
            // third is initialized two frames after the first.
            if (m_InitQueue.Count > 0)
            {
                LightGroup lg = m_InitQueue.Dequeue();
                lg.Initialize();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the specified light group.
        /// </summary>
        /// <param name="lg">The lg.</param>
        public void Register(string name, LightGroup lg)
        {
            // Dictionary.Add throws on a name that is already registered, and because that happens
            // before Enqueue, a duplicate never reaches the init queue.
            m_Lights.Add(name, lg);
            m_InitQueue.Enqueue(lg);
        }

        public void Unregister(string name)
        {
            // Only the name lookup is removed; a group still waiting in m_InitQueue will still be
            // initialized by Update.
            m_Lights.Remove(name);
        }

        public void UnregisterAll()
        {
            // Leaves m_InitQueue untouched, the same as Unregister.
            m_Lights.Clear();
        }

        /// <summary>
        /// Turns on.
        /// </summary>
        /// <param name="light">The light.</param>
        public bool TurnOn(string light)
        {
            // A time of zero is passed on to the group.
            return this.TurnOn(light, 0f);
        }

        /// <summary>
        /// Turns on.
        /// </summary>
        /// <param name="light">The light.</param>
        /// <param name="time">The time.</param>
        public bool TurnOn(string light, float time)
        {
            // An unknown name logs a warning and returns false instead of throwing.
            if (m_Lights.ContainsKey(light))
            {
                m_Lights[light].TurnOn(time, false);
                return true;
            }

            Log.Logger.LogWarning("The light group " + light + " is not registered in the light manager.");
            return false;
        }

        /// <summary>
        /// Turns off.
        /// </summary>
        /// <param name="light">The light.</param>
        public bool TurnOff(string light)
        {
            return this.TurnOff(light, 0f);
        }

        /// <summary>
        /// Turns off.
        /// </summary>
        /// <param name="light">The light.</param>
        /// <param name="time">The time.</param>
        public bool TurnOff(string light, float time)
        {
            if (m_Lights.ContainsKey(light))
            {
                m_Lights[light].TurnOff(time, false);
                return true;
            }
            Push.Log.Logger.LogWarning("The light group " + light + " is not registered in the light manager.");
            return false;
        }

        /// <summary>
        /// Turns all off.
        /// </summary>
        public void TurnAllOff()
        {
            TurnAllOff(0f);
        }

        /// <summary>
        /// Turns all off.
        /// </summary>
        /// <param name="time">The time.</param>
        public void TurnAllOff(float time)
        {
            // Turns off every registered group, including any that is being turned on exclusively.
            foreach (var lg in m_Lights)
            {
                lg.Value.TurnOff(time, false);
            }
        }

        public bool TurnOnExclusively(string light)
        {
            return this.TurnOnExclusively(light, 0f);
        }

        public bool TurnOnExclusively(string light, float time)
        {
            if (m_Lights.ContainsKey(light))
            {
                // Example: with time 2, every group turns off over 0.8, and after 1 second
                // _ExclusiveOn turns the chosen group on over 1, so the fade-out ends before the
                // fade-in begins.
                if (time != 0f)
                {
                    this.TurnAllOff(time * 0.4f);
                    // Invoke calls a method by name with no arguments, so the light and time are
                    // stored in fields; a second call before the delay ends overwrites them, and
                    // every pending Invoke then uses the latest values.
                    m_ExclusiveLight = light;
                    m_ExclusiveTime = time * 0.5f;
                    this.Invoke("_ExclusiveOn", time * 0.5f);
                }
                else
                {
                    // With zero time, everything turns off and the chosen group turns on within
                    // the same call.
                    this.TurnAllOff(time);
                    m_Lights[light].TurnOn(time, true);
                }
                return true;
            }
            Log.Logger.LogWarning("The light group " + light + " is not registered in the light manager.");
            return false;
        }

        public bool IsOn(string lightGroup)
        {
            // An unregistered name reports false, the same as a group that is off.
            return m_Lights.ContainsKey(lightGroup) ? m_Lights[lightGroup].IsOn : false;
        }

        #endregion

        #region Private methods

        private void _ExclusiveOn()
        {
            // Looks the name up when the Invoke fires, not when it was scheduled.
            m_Lights[m_ExclusiveLight].TurnOn(m_ExclusiveTime, true);
        }
        #endregion

        #region Members

        /// <summary>
        /// Maps each registered name to its group and is the only lookup that every TurnOn and
        /// TurnOff overload uses.
        /// </summary>
        private Dictionary<string, LightGroup> m_Lights = new Dictionary<string, LightGroup>();
        /// <summary>
        /// Holds groups waiting for Initialize, filled by Register and drained by Update.
        /// </summary>
        private Queue<LightGroup> m_InitQueue = new Queue<LightGroup>();
        private string m_ExclusiveLight;
        private float m_ExclusiveTime;

        private static LightManager m_Instance;
        #endregion
    }
}
