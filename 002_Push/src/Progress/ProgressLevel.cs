/*
 * Abstract per-level hook. On Start it sets ProgressManager verbosity, parses the optional
 * progress XML, registers itself with the manager, then restores from the manager's current state.
 */
using UnityEngine;

namespace Push.Progress
{
    public abstract class ProgressLevel : MonoBehaviour
    {
        public bool m_IsVerbose = false;
        public TextAsset m_ProgressXmlFile = null;


        /// <summary>
        /// Subclasses react here to state changes for this level.
        /// </summary>
        public abstract void StateChanged(States newState);
        protected abstract void RestoreState(States currentState);

        void Start()
        {
            ProgressManager.Singleton.SetAsVerbose(m_IsVerbose);
            if (m_ProgressXmlFile)
            {
                ProgressParseFile.ParseFile(m_ProgressXmlFile);
            }
          
            ProgressManager.Singleton.SetProgressLevel(this);
            RestoreState(ProgressManager.Singleton.CurrentState);
        }
    }
}
