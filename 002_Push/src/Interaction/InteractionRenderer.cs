/*
 * Highlights the interactive object that InteractionManager reports as nearest by tinting its
 * renderers' material colors with m_Color, and restores the previous object's colors when the
 * nearest one changes. The component registers its GameObject as a listener in Start and
 * deregisters in OnDestroy; OnInteractiveChanged is the callback, which reads NearInteractive,
 * undoes the last highlight, then applies the new one. Original colors are kept per renderer in
 * m_PrevColors between calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Push.Interaction
{
    public class InteractionRenderer : MonoBehaviour
    {
        public Color m_Color;

		// Will manage the start by its own
        public void Start()
        {
            InteractionManager.Singleton.RegisterListener(this.gameObject);
        }

        public void OnDestroy()
        {
            InteractionManager.Singleton.DeregisterListener(this.gameObject);
        }

        /// <summary>
        /// Object highlighted by the previous callback, or null when none was.
        /// </summary>
        GameObject m_PreviousInteractive;
        Dictionary<Renderer, Color> m_PrevColors = new Dictionary<Renderer, Color>();

        public void OnInteractiveChanged()
        {
            GameObject newInteractive = InteractionManager.Singleton.NearInteractive;

            // Restore old interactive state
            if (m_PreviousInteractive != null)
            {
                // Uses the renderers listed on the object's Properties component; when that list
                // is empty, the object's own Renderer is used instead.
                Renderer[] mr = m_PreviousInteractive.GetComponent<Properties>().m_RenderersToActivate;
                if (mr.Length > 0)
                {
                    for (int i=0; i<mr.Length; i++)
                    {
                        _RestoreColor(mr[i]);
                    }
                }
                else
                {
                    // Fallback for compatibility, when there is no renderers defined
                    // the interactive object have only one, on itself
                    Renderer pmr = m_PreviousInteractive.GetComponent<Renderer>();
                    _RestoreColor(pmr);
                }                                
            }

            // Set current interactive state
            if (newInteractive != null)
            {
                Renderer[] mr = newInteractive.GetComponent<Properties>().m_RenderersToActivate;
                if (mr.Length > 0)
                {
                    for (int i=0; i<mr.Length; i++)
                    {
                        _ConfigureColor(mr[i]);
                    }
                }
                else
                {
                    // Fallback for compatibility, when there is no renderers defined
                    // the interactive object have only one, on itself
                    Renderer pmr = newInteractive.GetComponent<Renderer>();
                    _ConfigureColor(pmr);
                }            
            }

            // Remembered so the next change can restore this object's colors.
            m_PreviousInteractive = newInteractive;
        }

        void _ConfigureColor(Renderer mr)
        {
            if (mr != null && mr.material != null)
            {
                // The overwritten color is saved first so _RestoreColor can put it back.
                m_PrevColors[mr] = mr.material.color;
                mr.material.color = m_Color;                
            }
        }

        void _RestoreColor(Renderer mr)
        {
            if (mr != null && mr.material != null)
            {
                mr.material.color = m_PrevColors[mr];                
            }
        }
    }
}
