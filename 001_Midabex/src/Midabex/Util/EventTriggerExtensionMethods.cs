/*
 * Adds a listener to an EventTrigger from code by appending a new entry for the given event type;
 * each call adds another entry, even when one for that type already exists.
 */
using UnityEngine.EventSystems;

namespace Midabex.Util
{
    public static class EventTriggerExtensionMethods
    {
        public static void AddEvent(this EventTrigger eventTrigger, EventTriggerType eventId, UnityEngine.Events.UnityAction<BaseEventData> call)
        {
            var entry = new EventTrigger.Entry()
            {
                eventID = eventId
            };
            entry.callback.AddListener(call);
            
            eventTrigger.triggers.Add(entry);
        }
    }
}
