/*
 * Reads an XML progress definition and registers its contents with ProgressManager. ParseFile
 * loads the document and passes the first FreeEvents element to the free-event path and the first
 * States element to the state path; a missing FreeEvents only warns, while a missing States makes
 * it return false. Each state child becomes a ProgressState added to the manager and possibly made
 * current, each of its children becomes a transition to the state named by goto, and each
 * transition's children become events. One shared event parser reads the same attributes for free
 * and transition events.
 */
using UnityEngine;
using System.Xml;
using Push.Log;

namespace Push.Progress
{
    public static class ProgressParseFile
    {
        /// <summary>
        /// Parses the file that contains all the progress information/behaviour in Xml format.
        /// </summary>
        /// <param name="xmlFile">Xml progress file</param>
        /// <returns>True if the process was done successfuly, otherwise false</returns>
        public static bool ParseFile(TextAsset xmlFile)
        { 
            if (ProgressManager.Singleton.Verbose)
            {
                Logger.Log("[ProgressParse Log] Parsing file: [" + xmlFile.name + "]");
            }
	
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the document from fetching external resources; LoadXml throws
            // on malformed XML and nothing here catches it.
            doc.XmlResolver = null;
            doc.LoadXml(xmlFile.text);
	
            var freeEventsList = doc.GetElementsByTagName("FreeEvents");
            if (freeEventsList == null || freeEventsList.Count == 0)
            {
                Logger.LogWarning("[Progress Parser Log] The XmlNode \"FreeEvents\" has not been found in the Xml Progress file. Is this correct?");
            }
            else
            {
                _ParseFreeEvents(freeEventsList[0]);         
            }
		
            var statesList = doc.GetElementsByTagName("States");
            if (statesList == null || statesList.Count == 0)
            {
                Logger.LogError("[Progress Parser Log] The XmlNode \"States\" has not been found in the Xml Progress file");
                return false;
            }
            _ParseStates(statesList[0]);	
            return true;
        }

        private static void _ParseFreeEvents(XmlNode freeEvents)
        {
            if (freeEvents.HasChildNodes)
            {
                for (int i=0; i<freeEvents.ChildNodes.Count; i++)
                {
                    _AddFreeEvent(freeEvents.ChildNodes[i]);			     
                }
            }
        }

        private static void _ParseStates(XmlNode states)
        {
            if (states.HasChildNodes)
            {
                for (int i=0; i<states.ChildNodes.Count; i++)
                {
                    _ParseState(states.ChildNodes[i]);
                }
            }
        }

        private static void _ParseState(XmlNode state)
        {
            // The name attribute is required: when absent, Attributes returns null and reading
            // Value throws.
            States s = States.GetStateByName(state.Attributes["name"].Value);
            ProgressState newProgressState = new ProgressState(s);
	
            if (state.Attributes["default"] != null)
            {
                // bool.Parse accepts true or false in any letter case and throws on other text; if
                // several states are marked default, the last one parsed stays current.
                bool isDefault = bool.Parse((state.Attributes["default"]).Value);
                if (isDefault)
                {
                    Logger.Log("[Progress Parser Log] The current default state is: " + newProgressState.Name);
                    ProgressManager.Singleton.SetCurrentState(newProgressState);
                }
            }
	
            ProgressManager.Singleton.AddState(newProgressState);
            if (state.HasChildNodes)
            {
                for (int i=0; i<state.ChildNodes.Count; i++)
                {
                    _ParseProgressTransition(state.ChildNodes[i], ref newProgressState);
                }
            }
            else
            {
                Logger.LogWarning("[Progress Parser Log] An state without transition has been read from the Xml file. Name: " + newProgressState.Name);
            }
        }

        private static void _ParseProgressTransition(XmlNode transition, ref ProgressState parent)
        {
            States s = States.GetStateByName((transition.Attributes["goto"]).Value);
            ProgressStateTransition newTransition = new ProgressStateTransition(parent, s);

            if (transition.HasChildNodes)
            {
                for (int i=0; i<transition.ChildNodes.Count; i++)
                {
                    _AddTransitionEvent(transition.ChildNodes[i], ref newTransition);
                }
            }
            else
            {
                Logger.LogWarning("[Progress Parser Log] A Progress State Transition without events has been read from the Xml file. Transition destiny: " + newTransition.StateToGo);
            }
	
	
            // The transition is added to its state even when it has no events.
            parent.AddProgressStateTransition(newTransition);
        }

        private static ProgressEvent _ParseEvent(XmlNode progressEvent)
        {
            ProgressEvent aux;
            Events e = Events.GetEventByName(progressEvent.Attributes["name"].Value);
            // repeat is 0 when the attribute is absent.
            int repeat = 0;
            if (progressEvent.Attributes["repeat"] != null)
            {
                repeat = int.Parse(progressEvent.Attributes["repeat"].Value);			
            }
	
            // conditions is only read when points is present, so an event with conditions but no
            // points gets 0 points and an empty condition; int.Parse throws on non-integer text.
            if (progressEvent.Attributes["points"] != null)
            {
                int points = int.Parse(progressEvent.Attributes["points"].Value);				
                if (progressEvent.Attributes["conditions"] != null)
                {
                    string cond = progressEvent.Attributes["conditions"].Value;
                    aux = new ProgressEvent(e, points, cond, repeat);
                }
                else
                {
                    aux = new ProgressEvent(e, points, "", repeat);
                }
            }
            else
            {
                aux = new ProgressEvent(e, 0, "", repeat);            
            }

            return aux;
        }

        private static void _AddFreeEvent(XmlNode freeEvent)
        {
            ProgressEvent aux = _ParseEvent(freeEvent);
            ProgressManager.Singleton.AddFreeEvent(aux);
        }

        private static void _AddTransitionEvent(XmlNode transitionEvent, ref ProgressStateTransition transition)
        {
            ProgressEvent aux = _ParseEvent(transitionEvent);
            transition.AddTransitionEvent(aux);
            // Transition events are also recorded in the manager's raw list, which free events are
            // not.
            ProgressManager.Singleton.AddProgressEventToRawList(aux);
        }
    }
}
