/*
 * Represents one exit of a ProgressState towards StateToGo that fires once every attached
 * ProgressEvent is completed. SetEventCompleted finds an event by name and lets it complete
 * itself. When that succeeds and all events are now done, it reports the target state to the
 * parent state.
 */
using System.Collections.Generic;
using Push.Log;

namespace Push.Progress
{
    public class ProgressStateTransition
    {

        private States m_StateToGo = States.NONE;
        private ProgressState m_ParentState;
        private List<ProgressEvent> m_EventsList = new List<ProgressEvent>();

        public States StateToGo {
            get
            {
                return m_StateToGo;
            }
        }

        public ProgressStateTransition(ProgressState parentState, States goToState)
        {
            m_ParentState = parentState;
            m_StateToGo = goToState;
        }

        /// <summary>
        /// Returns false when no event has this name or the event's SetCompleted declines; the
        /// points it reports are only logged.
        /// </summary>
        public bool SetEventCompleted(Events eventName)
        {
            ProgressEvent evt = _GetEvent(eventName);
            if (evt)
            {
                int pnts = 0;
                if (evt.SetCompleted(ref pnts))
                {
                    if (_CheckIfEventsCompleted()) { m_ParentState.SetCompleted(m_StateToGo); }
                    if (ProgressManager.Singleton.Verbose) { Logger.Log("[ProgressManager Log]: The player has earned " + pnts + " points"); }
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Events are appended without a duplicate check, and lookups return only the first with a
        /// given name.
        /// </summary>
        public void AddTransitionEvent(ProgressEvent transitionEvent)
        {
            if (ProgressManager.Singleton.Verbose)
            {
                Logger.Log("[ProgressManager - ProgressStateTransition Log] Adding a new ProgressEvent to the State: [" + 
                                m_ParentState.Name + "]. EventName: [" + transitionEvent.Name + "]");
            }
            m_EventsList.Add(transitionEvent);
        }

        /// <summary>
        /// Resets every event so the transition must be earned again.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < m_EventsList.Count; i++) { m_EventsList[i].Reset(); }
        }

        public bool SearchEventInList(Events eventName)
        {
            return _GetEvent(eventName) != null;
        }

        private ProgressEvent _GetEvent(Events eventName)
        {
            for (int i = 0; i < m_EventsList.Count; i++)
            {
                if (m_EventsList[i].CompareName(eventName)) { return m_EventsList[i]; }
            }
            return null;
        }

        private bool _CheckIfEventsCompleted()
        {
            bool completed = true;
            for (int i = 0; i < m_EventsList.Count; i++)
            {
                // &= reads every event rather than stopping at the first incomplete one; an empty
                // list counts as completed.
                completed &= m_EventsList[i].IsCompleted;
            }
            return completed;
        }
    }
}
