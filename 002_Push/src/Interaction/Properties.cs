/*
 * Per-object interaction settings read by InteractionManager, with empty OnUse and OnInteract
 * hooks that subclasses override. Enabling the component adds it to InteractionManager and
 * disabling removes it, so only enabled objects are tracked.
 */
using UnityEngine;

namespace Push.Interaction
{
    public class Properties : MonoBehaviour
    {
        // Bools
        public bool m_Interactive;
        public bool m_Usable;

        // String
        public string m_LocalizedUsableText;

        // Other
        public Transform m_InteractionPoint;
        public float m_InteractionRadius;
        public float m_InteractionAngle = 360.0f;

        public bool m_CheckIfChild;

        /// <summary>
        /// Renderers that InteractionRenderer tints; when empty it tints the object's own Renderer.
        /// </summary>
        public Renderer[] m_RenderersToActivate;

        public virtual void OnUse()
        {
        }

        public virtual void OnInteract()
        {
        }

        public virtual void OnEnable()
        {
            InteractionManager.Singleton.AddInteractiveObject(this);
        }

        public virtual void OnDisable()
        {
            InteractionManager.Singleton.RemoveInteractiveObject(this);
        }
    }
}
