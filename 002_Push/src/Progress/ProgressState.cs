using System;
using System.Collections.Generic;

namespace Push.Progress
{
    public class ProgressState
    {
        #region C'tor

        public ProgressState(States name)
        {
            m_Name = name;
        }

        #endregion

        #region Public Methods

        public States Name { get { return m_Name; } }

        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompleted { get { return this.m_Completed; } }

        /// <summary>
        /// Adds the progress state transition.
        /// </summary>
        /// <param name="transition">The transition.</param>
        public void AddProgressStateTransition(ProgressStateTransition transition)
        {
            if (ProgressManager.Singleton.Verbose)
            {
                Push.Log.Logger.Log("[ProgressManager - ProgressState Log] Adding a new ProgressTransitionEvent. GoTo: [" + transition.StateToGo + "]");
            }
            m_ProgressTransitionEvent.Add(transition);
        }

        /// <summary>
        /// Sets the state as completed and go to transition defined by parameter.
        /// </summary>
        /// <param name="stateToGo">The state to go.</param>
        public bool SetCompleted(States stateToGo)
        {
            if (m_Completed)
            {
                Log.Logger.LogWarning("Somebody is trying to complete a State previously done. This should not happen. ProgressStateName: [" + m_Name + "]");
                return false;
            }

            m_Completed = true;
            ProgressManager.Singleton.SetCurrentState(stateToGo);
            return true;
        }

        /// <summary>
        /// Sets an event as completed
        /// </summary>
        /// <param name="eventName">The event name.</param>
        public bool SetEventCompleted(Events eventName)
        {
            bool found = false;
            for (int i = 0; i < m_ProgressTransitionEvent.Count; ++i)
            {
                found |= m_ProgressTransitionEvent[i].SetEventCompleted(eventName);
            }
            return found;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < m_ProgressTransitionEvent.Count; ++i)
            {
                m_ProgressTransitionEvent[i].Reset();
            }

            m_Completed = false;
        }

        /// <summary>
        /// Forces the complete.
        /// </summary>
        internal void ForceComplete()
        {
            m_Completed = true; ;
        }
        #endregion

        #region Members

        private bool m_Completed;

        private List<ProgressStateTransition> m_ProgressTransitionEvent = new List<ProgressStateTransition>();

        private States m_Name = States.NONE;
            
        #endregion
    }
}
