/*
 * Records one progress milestone that completes once, or after a set number of completion calls,
 * and hands back its points through a ref argument when it does. The points are paid only if every
 * prerequisite named in the condition string holds, as checked against ProgressManager.Singleton
 * at completion time. A second completion call is refused with a warning until Reset clears the
 * state, while ForceComplete marks the milestone done without scoring it.
 */
using System.Collections.Generic;
namespace Push.Progress
{
    public class ProgressEvent
    {
        /// <summary>
        /// Lets callers test an instance directly in a condition, so a null reference reads as
        /// false.
        /// </summary>
        public static implicit operator bool(ProgressEvent exists)
        {
            return exists != null;
        }

        private Events              m_Name                      = Events.NONE;

        private bool                m_IsCompleted;
        private List<string>        m_ConditionList             = new List<string>();
        private int                 m_Points;

        private bool                m_IsRepeated;
        private int                 m_TimesRepeated;
        private int                 m_CurrentTimesRepeated;
        public ProgressEvent(Events name, int points = 0, string conditions = "", int repeated = 0)
        {
            m_Name = name;
            m_Points = points;

            if(conditions != "")
            {
                // Conditions are separated by ';', so "A;!B" becomes the entries "A" and "!B".
                string[] conditionsArray = conditions.Split(';');
                m_ConditionList.AddRange(conditionsArray);
            }

            m_TimesRepeated = repeated;
            // A repeat count of zero or less means a single call completes the event.
            m_IsRepeated = m_TimesRepeated > 0 ? true : false;
        }

        public bool IsCompleted
        {
            get { return m_IsCompleted; }
        }

        public Events Name
        {
            get { return m_Name; }
        }

        public int Points
        {
            get { return m_Points; }
            set { m_Points = value; }
        }

        public bool CompareName(Events name)
        {
            return m_Name == name;
        }

        /// <summary>
        /// Returns true only on the call that completes the event; points is then set to the
        /// condition-gated value, is zeroed on a partial repeat, and is left untouched when the
        /// event was already completed.
        /// </summary>
        public bool SetCompleted(ref int points)
        {
            if (!m_IsCompleted)
            {
                // not repeated
                if (m_IsRepeated == false)
                {
                    m_IsCompleted = true;
                    points = _GetEventPoints();
                    return true;
                }
                // repeated
                else
                {
                    // With repeated = 3, the first two calls return false with points 0, and the
                    // third reaches 3 >= 3 and completes.
                    m_CurrentTimesRepeated++;
                    if(_CheckTimesRepeated())
                    {
                        m_IsCompleted = true;
                        points = _GetEventPoints();
                        return true;
                    }
                    else
                    {
                        points = 0;
                        if (ProgressManager.Singleton.Verbose)
                        {
                            Log.Logger.Log("[ProgressManager Log] The event " + Name + " is partially complete. Should be repeated other " + (this.m_TimesRepeated - this.m_CurrentTimesRepeated) + " times.");
                        }
                        return false;
                    }
                }
            }
            else
            {
                Log.Logger.LogWarning("Somebody is trying to complete an event previously done. " +
                                      "This should not happen. ProgressEventName: [" + m_Name + "]");
                return false;
            }
        }

        /// <summary>
        /// Skips the repeat count and the conditions and awards no points.
        /// </summary>
        public void ForceComplete()
        {
            m_IsCompleted = true;
        }

        private int _GetEventPoints()
        {
            // Points depend on the conditions, but completion does not, so a completed event can
            // still yield 0.
            if(_CheckConditions())
            {
                return m_Points;
            }
            return 0;
        }

        private bool _CheckConditions()
        {
            if(m_ConditionList.Count == 0)
            {
                return true;
            }

            bool completed = true;
            for (int i = 0; i < m_ConditionList.Count; ++i)
            {
                // A leading '!' inverts the prerequisite: the XOR passes for "!B" only while B is
                // not completed, and every entry must pass.
                bool negated = m_ConditionList[i][0] == '!';
                string eventName = negated ? m_ConditionList[i].Remove(0, 1) : m_ConditionList[i];
                Events cEvent = Events.GetEventByName(eventName);
                bool cEventCompleted = ProgressManager.Singleton.CheckEventCompleted(cEvent);
                completed = completed && (negated ^ cEventCompleted);
            }
            return completed;
        }

        private bool _CheckTimesRepeated()
        {
            if(m_CurrentTimesRepeated >= m_TimesRepeated)
            {
                return true;
            }
            return false;
        }

        public void Reset()
        {
            m_IsCompleted = false;
            // Clearing the counter makes a repeated event need its full count again.
            m_CurrentTimesRepeated = 0;
        }
    }
}
