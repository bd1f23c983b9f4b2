/*
 * Fades or switches a group of lights on and off: every Light found below this object, plus one on
 * the object itself. The group registers itself with LightManager under its GameObject name in
 * Start, and Initialize then records each light's current intensity as the level to fade back to.
 * TurnOn and TurnOff either act at once or start a timed fade that Update advances each frame.
 * While one direction is running, calls for the other are ignored unless forced.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Push.Lights
{
    public class LightGroup : MonoBehaviour
    {
        private Transform m_Transform;
        private List<Light> m_Lights = new List<Light>();
        /// <summary>
        /// Base intensities, indexed like m_Lights, captured by Initialize.
        /// </summary>
        private float[] m_LightBaseIntensity;
        private float m_SelfLightBaseIntensity;
        private bool m_LightsIn;
        private bool m_LightsOut;
        /// <summary>
        /// Seconds left in the running fade.
        /// </summary>
        private float m_TimeToChange;
        /// <summary>
        /// Fade progress per second, 1 / fade time, so m_Time goes from 0 to 1 over the fade; a 2
        /// second fade gives 0.5.
        /// </summary>
        private float m_LerpStep;
        private float m_Time;
        private Light m_SelfLight;

        void Start()
        {
            m_Transform = this.transform;
            // Initialize reads m_Transform, so it works only after this Start has run.
            LightManager.Singleton.Register(this.gameObject.name, this);
        }

        void Update()
        {
            if (m_LightsIn)
            {
                for (int i = 0; i < m_Lights.Count; i++)
                {
                    Light light = m_Lights[i];
                    // Interpolates from zero towards the base value by m_Time; once close to the
                    // target, or near the end of the fade, the light jumps straight to its base
                    // intensity.
                    float intensity = Mathf.Lerp(0.0F, m_LightBaseIntensity[i], m_Time);             
                    if((m_LightBaseIntensity[i] - intensity) < 0.02f || m_TimeToChange < 0.02f)
                    { 
                           light.intensity = m_LightBaseIntensity[i]; 
                    }
                    else 
                    { 
                            light.intensity = intensity;
                    } 

                } if(m_SelfLight != null)
                {
                    float intensity = Mathf.Lerp(0.0F, m_SelfLightBaseIntensity, m_Time);             
                    if((m_SelfLightBaseIntensity - intensity) < 0.02f || m_TimeToChange < 0.02f)
                    { 
                           this.GetComponent<Light>().intensity = m_SelfLightBaseIntensity; 
                    }
                    else 
                    { 
                            this.GetComponent<Light>().intensity = intensity;
                    } 
                }
                // The fade stops once its time is used up, whatever m_Time has reached.
                m_TimeToChange -= Time.deltaTime;
                m_Time += Time.deltaTime * m_LerpStep;
                if (m_TimeToChange <= 0.0F) { m_LightsIn = false; }
            }

            if (m_LightsOut)
            {
                for (int i = 0; i < m_Lights.Count; i++)
                {
                    Light light = m_Lights[i];
                    float intensity = Mathf.Lerp(m_LightBaseIntensity[i], 0.0F, m_Time);
                    // A light that has faded below 0.02, or any light when the fade is nearly
                    // over, is set to zero and its GameObject deactivated.
                    if (intensity < 0.02f || m_TimeToChange < 0.02f) 
                    {
                        light.intensity = 0.0F;
                        light.gameObject.SetActive(false);
                    }
                    else { light.intensity = intensity; }
                }
                if(m_SelfLight != null)
                {
                    float intensity = Mathf.Lerp(m_SelfLightBaseIntensity, 0.0F, m_Time);
                    if (intensity < 0.02f || m_TimeToChange < 0.02f) 
                    {
                        m_SelfLight.intensity = 0.0F;
                        // The self light is on this GameObject, so deactivating it also stops this
                        // Update from running.
                        m_LightsOut = false;
                        m_SelfLight.gameObject.SetActive(false);
                    }
                    else { m_SelfLight.intensity = intensity; }
                }
                m_TimeToChange -= Time.deltaTime;
                m_Time += Time.deltaTime * m_LerpStep;
                if (m_TimeToChange <= 0.0F) { m_LightsOut = false; }
            }
        }

        /// <summary>
        /// Must run after Start and before TurnOn or TurnOff, which index m_LightBaseIntensity. The
        /// intensities read here become the full-on levels, so lights should be at their normal
        /// brightness when it is called.
        /// </summary>
        public void Initialize()
        {
            _regLights(m_Transform);
            m_LightBaseIntensity = new float[m_Lights.Count];
            for (int i = 0; i < m_Lights.Count; i++) { m_LightBaseIntensity[i] = m_Lights[i].intensity; }
            m_SelfLight = this.gameObject.GetComponent<Light>();
            if(m_SelfLight != null)
            {
                m_SelfLightBaseIntensity = m_SelfLight.intensity;
            }
        }

        /// <summary>
        /// True only when every child light's GameObject is active, and true for a group with no
        /// child lights; the self light is not checked.
        /// </summary>
        public bool IsOn
        {
            get
            {
                bool isOn = true;
                for (int i = 0; i < m_Lights.Count; i++) { isOn = isOn && m_Lights[i].gameObject.activeSelf; }
                return isOn;
            }
        }

        public void TurnOn()
        {
            this.TurnOn(0.0f);
        }
        public void TurnOn(float time, bool force = false)
        {
            // A zero or negative time switches everything on at full base intensity at once and
            // cancels a fade out.
            if(time <= 0.0f)
            {
                m_LightsOut = false;
                for (int i = 0; i < m_Lights.Count; i++) 
                {
                    Light light = m_Lights[i];
                    light.gameObject.SetActive(true);
                    light.intensity = m_LightBaseIntensity[i];
                }
                if(m_SelfLight != null)
                {
                   m_SelfLight.gameObject.SetActive(true);
                   m_SelfLight.intensity = m_SelfLightBaseIntensity;
                }
                return;
            }

            // A running fade out blocks a new fade in unless force is set; GameObjects are
            // activated first so the fade is visible.
            if (!m_LightsOut || force)
            {
                for (int i = 0; i < m_Lights.Count; i++) { Light light = m_Lights[i]; light.gameObject.SetActive(true); }
                if(m_SelfLight != null){ m_SelfLight.gameObject.SetActive(true);}

                m_LightsIn = true;
                m_LightsOut = false;
                m_TimeToChange = time;
                m_Time = 0.0F;
                m_LerpStep = 1.0F / m_TimeToChange;
            }
        }

        public void TurnOff()
        {
            this.TurnOff(0.0f);
        }
        public void TurnOff(float time, bool force = false)
        {
            // Immediate off: zero intensity and deactivated GameObjects.
            if(time <= 0.0f)
            {
                for (int i = 0; i < m_Lights.Count; i++) 
                {
                    Light light = m_Lights[i];
                    light.intensity = 0.0F;
                    light.gameObject.SetActive(false);
                }
                if(m_SelfLight != null)
                {
                    m_SelfLight.intensity = 0.0F;
                    m_SelfLight.gameObject.SetActive(false);
                }
                return;
            }

            // A running fade in blocks a fade out unless force is set; GameObjects stay active
            // until the fade takes them down.
            if (!m_LightsIn || force)
            {
                m_LightsOut = true;
                m_LightsIn = false;
                m_TimeToChange = time;
                m_Time = 0.0F;
                m_LerpStep = 1.0F / m_TimeToChange;
            }
        }

        /// <summary>
        /// Walks the hierarchy depth first, adding every descendant's Light but not the one on lg
        /// itself.
        /// </summary>
        private void _regLights(Transform lg)
        {
            if (lg.childCount == 0) { return; }
            for (int i = 0; i < lg.childCount; i++)
            {
                Light l = lg.GetChild(i).GetComponent<Light>();
                if(l != null) { m_Lights.Add(l); }
                _regLights(lg.GetChild(i));
            }
        }
    }
}
