/*
 * Holds the game's progress in one static instance: registered states, the raw list of level
 * events, free events independent of states, blackboards and the current state. Initialize fixes
 * the two separator characters used by SerializeData and DeserializeData, so it runs before any
 * saving or loading. Completion calls either go through the current state or look events up by
 * name in these lists, and current-state changes are forwarded to a ProgressLevel when one is set.
 * Saving writes five blocks of completed states, level events, free events, the current state and
 * the blackboards; loading resets completion and force-completes what the string lists.
 */
using UnityEngine;
using System.Collections.Generic;

using Push.Log;

namespace Push.Progress
{
	#region ProgressManager
	public class ProgressManager
	{
		#region Fields
		private List<ProgressEvent> m_FreeEvents = new List<ProgressEvent>();
		private List<ProgressState> m_ProgressStates  = new List<ProgressState>();
		/// <summary>
		/// Every level event by name, whatever state owns it, for lookups by ForceCompleteEvent,
		/// CheckEventCompleted and serialization.
		/// </summary>
		private List<ProgressEvent> m_ProgressEventsRawList = new List<ProgressEvent>();

		private ProgressBlackboards m_BlackBoards = new ProgressBlackboards();

		/// <summary>
		/// Null until a state is set and again after Release or ResetGameProgress; CurrentState and
		/// both CompleteEvent overloads dereference it, so they need a current state.
		/// </summary>
		private ProgressState m_CurrentState;
		private bool m_Verbose = false;
		private ProgressLevel m_CurrentProgressLevel = null;

	
		private bool m_Initialized = false;
		private char m_SaveBlockSeparator ;
		private char m_SaveItemSeparator ;
		#endregion//Fields

		#region Instance ********************************************
		private static readonly ProgressManager m_Instance = new ProgressManager();
		public static ProgressManager Singleton
		{
			get { return m_Instance; }
		}
		#endregion//Instance ****************************************

		#region SaveGame
		/// <summary>
		/// Positions of the blocks inside a saved string, in the order _SerializeData writes them.
		/// </summary>
		private static readonly int SERIALIZE_STATES_INDEX = 0;
		private static readonly int SERIALIZE_EVENTS_INDEX = 1;
		private static readonly int SERIALIZE_FREE_EVENTS_INDEX = 2;
		private static readonly int SERIALIZE_CURRENT_INDEX = 3;
		private static readonly int SERIALIZE_BLACKBOARDS_INDEX = 4;
		private static readonly int SERIALIZE_NUM_FIELDS = 5;
		#endregion//SaveGame

		#region Initializing/Releasing
		/// <summary>
		/// Calling it again runs Release first, which empties every registered state and event, so
		/// registrations must follow the last call.
		/// </summary>
		public bool Initialize(char saveBlockCharSeparator = '¡', char saveItemSeparator = ',')
		{
			if(m_Initialized)
			{
				Release();
			}

			m_SaveBlockSeparator = saveBlockCharSeparator;
			m_SaveItemSeparator  = saveItemSeparator ;

			m_Initialized = true;
			return true;
		}

		/// <summary>
		/// Leaves the separators, verbosity and the registered ProgressLevel as they are.
		/// </summary>
		public void Release()
		{
			m_FreeEvents.Clear();
			m_ProgressStates.Clear();
			m_ProgressEventsRawList.Clear();
			m_CurrentState = null;
			m_BlackBoards.ClearAll();
		}
		#endregion //Initializing/Releasing

		#region Methods
		public bool Verbose
		{
			get { return m_Verbose; }
		}

		public States CurrentState
		{
			get
			{
				return m_CurrentState.Name;
			}
		}


		public ProgressBlackboards BlackBoards
		{
			get
			{
				return m_BlackBoards;
			}
		}

		
		/// <summary>
		/// There is no duplicate check, and lookups by name return the first match.
		/// </summary>
		public void AddState(ProgressState gameState)
		{
			m_ProgressStates.Add(gameState);

			if (m_Verbose)
			{
				Logger.Log("[ProgressManager] Adding new state: " +gameState.Name);
			}
		}

		public void AddFreeEvent(ProgressEvent freeEvent)
		{
			m_FreeEvents.Add(freeEvent);

			if (m_Verbose)
			{
				Logger.Log("[ProgressManager] Adding new freeEvent: " + freeEvent.Name);
			}
		}

		/// <summary>
		/// This method set as current the ProgressState
		/// indicated by stateName.
		/// </summary>
		/// <param name="stateName">The state to set as current</param>
		public void SetCurrentState(States stateName)
		{
			// An unknown name only logs a warning and leaves the current state and the level
			// untouched.
			ProgressState state = _GetState(stateName);

			if (state != null)
			{
				if (m_Verbose)
				{
					Logger.Log("[ProgressManager]: " + stateName + " is now the current state");
				}

				SetCurrentState(state);
				// The level hears of the change only through this overload; the ProgressState
				// overload below sets the field silently.
				if (m_CurrentProgressLevel)
				{
					m_CurrentProgressLevel.StateChanged(stateName);
				}
					
			}
			else
			{
				Logger.LogWarning("[ProgressManager] The state: " + stateName + " does not exist. Why someone is trying to set it as current?");
			}
		}

		public void SetCurrentState(ProgressState currentState)
		{
			m_CurrentState = currentState;
		}

		/// <summary>
		/// Mark the event name as completed
		/// </summary>
		public bool CompleteEvent(string eventName)
		{
			bool success = false;

			// Unknown names map to Events.NONE and fail without touching the current state.
			Events eventObjFromName = Events.GetEventByName(eventName);
			if (eventObjFromName != Events.NONE)
			{
				// Completion goes through the current state's SetEventCompleted, whose result is
				// returned.
				success = m_CurrentState.SetEventCompleted(eventObjFromName);
			}
						
			if (m_Verbose)
			{
				if (success)
				{
					Logger.Log("[ProgressManager]: Event: [" + eventName + "] completed successfully");
				}
				else 
				{
					Logger.LogWarning("[ProgressManager]: Event: [" + eventName + "] couldn´t be completed");
				}
			}

			return success;
		}

		/// <summary>
		/// Mark the event as completed
		/// </summary>
		public bool CompleteEvent(Events eventObj)
		{
			bool success = m_CurrentState.SetEventCompleted(eventObj);

			if (m_Verbose)
			{
				if (success)
				{
					Logger.Log("[ProgressManager]: Event: [" + eventObj.ToString() + "] completed successfully");
				}
				else 
				{
					Logger.LogWarning("[ProgressManager]: Event: [" + eventObj.ToString() + "] couldn´t be completed");
				}
			}

			return success;
		}

		/// <summary>
		/// Do not care the state where the event belongs to.
		/// Force to complete. 
		/// Use it carefully.
		/// </summary>
		/// <param name="eventName">Event name</param>
		public void ForceCompleteEvent(Events eventName)
		{
			// The event must be in the raw list; _GetEvent returns null otherwise and the next
			// call throws.
			ProgressEvent evt = _GetEvent(eventName);

			evt.ForceComplete();

			if (m_Verbose)
			{
				Logger.Log("[ProgressManager]: Event: [" + eventName + "] has been force to be completed (so it is now)");
			}
		}

		/// <summary>
		/// Complete a registered FreeEvent.
		/// </summary>
		public bool CompleteFreeEvent(Events eventName)
		{
			ProgressEvent evt = _GetFreeEvent(eventName);
			// A name not registered as a free event returns false without logging.
			if (evt)
			{
				// SetCompleted fills in the points earned, and here they are only logged.
				int points = 0;
				bool success = evt.SetCompleted(ref points);

				if (m_Verbose)
				{
					if (success)
					{
						Logger.Log("[ProgressManager]: FreeEvent: [" + eventName + "] completed successfully");
						Logger.Log("[ProgressManager]: The player has earned " + points + " points");
					}
					else 
					{
						Logger.LogWarning("[ProgressManager]: FreeEvent: [" + eventName + "] couldn´t be completed");
					}
				}

				return success;
			}

			return false;
		}

		/// <summary>
		/// Check if an event has been completed. Is not mattered if the event is
		/// a free event or a level event
		/// </summary>
		/// <param name="eventName">Event name</param>
		/// <returns>true if the event has been completed. False otherwise.</returns>
		public bool CheckEventCompleted(Events eventName)
		{
			//First check if this event is a free event
			for(int i = 0; i < m_FreeEvents.Count; ++i)
			{
				if(m_FreeEvents[i].Name == eventName)
				{
					return m_FreeEvents[i].IsCompleted;
				}
			}

			for(int i = 0; i < m_ProgressEventsRawList.Count; ++i)
			{
				if(m_ProgressEventsRawList[i].Name == eventName)
				{
					return m_ProgressEventsRawList[i].IsCompleted;
				}
			}

			Logger.LogWarning("Someone has asked to the ProgressManager the completion state of an unexistent event. Name: " + eventName);
			return false;
		}

		/// <summary>
		/// Check if a state has been completed.
		/// </summary>
		/// <param name="state">The state to check</param>
		/// <returns>True if the state has been completed. False otherwise</returns>
		public bool CheckStateCompleted(States state)
		{
			for(int i = 0; i < m_ProgressStates.Count; ++i)
			{
				if(m_ProgressStates[i].Name == state)
				{
					return m_ProgressStates[i].IsCompleted;
				}
			}

			Logger.LogWarning("Someone has asked to the ProgressManager the completion of an unexistent state. Name: " + state);			
			return false;
		}

		/// <summary>
		/// Add a progress event to the raw list of progress events.
		/// </summary>
		/// <param name="progressEvent">The progress event to be added</param>
		public void AddProgressEventToRawList(ProgressEvent progressEvent)
		{
			// A repeated add is refused with a warning, keeping each event once in the raw list.
			if (m_ProgressEventsRawList.Contains(progressEvent))
			{
				Logger.LogWarning("Someone is trying to add a progressEvent to the Raw list repeatedly. This should not occur");
				return;
			}

			m_ProgressEventsRawList.Add(progressEvent);
		}

		public Events[] GetCompletedFreeEvents()
		{
			List<Events> completedFE = new List<Events>();

			for (int i = 0; i < m_FreeEvents.Count; ++i)
			{
				if (m_FreeEvents[i].IsCompleted)
				{
					completedFE.Add(m_FreeEvents[i].Name);
				}
			}

			return completedFE.ToArray();
		}

		/// <summary>
		/// Reset game progress.
		/// Set current level to none level,
		/// uncomplete all events, and
		/// uncomplete all free events
		/// </summary>
		public void ResetGameProgress()
		{
			m_CurrentState = null;
			_ResetProgressCompletion();
			m_BlackBoards.ClearAll();
		}

		//Private *********************************************************
		private ProgressState _GetState(States stateName)
		{
			for (int i = 0; i < m_ProgressStates.Count; ++i)
			{
				if (m_ProgressStates[i].Name == stateName)
				{
					return m_ProgressStates[i];
				}
			}

			return null;
		}

		private ProgressEvent _GetFreeEvent(Events name)
		{
			for (int i = 0; i < m_FreeEvents.Count; ++i)
			{
				if (m_FreeEvents[i].CompareName(name))
				{
					return m_FreeEvents[i];
				}
			}
			return null;
		}

		private ProgressEvent _GetEvent(Events name)
		{
			for (int i = 0; i < m_ProgressEventsRawList.Count; ++i)
			{
				if (m_ProgressEventsRawList[i].CompareName(name))
				{
					return m_ProgressEventsRawList[i];
				}
			}

			return null;
		}

		public void SetAsVerbose(bool value)
		{
			if (value)
			{
				Logger.Log("[ProgressManager] The ProgressManager is in verbose mode");
			}

			m_Verbose = value;
		}

		public void SetProgressLevel(ProgressLevel current)
		{
			m_CurrentProgressLevel = current;
		}

		private void _ForceCompleteState(States states)
		{
			// The state must be registered; an unknown one gives null and the next call throws.
			ProgressState state = _GetState(states);
			
			state.ForceComplete();
			
			if (m_Verbose)
			{
				Logger.Log("[ProgressManager]: State: [" + states + "] has been force to be completed (so it is now)");
			}
		}

		#endregion //Methods

		#region Serialize/Deserialize GameProgress

		public string SerializeData()
		{
			return _SerializeData();
		}

		public void DeserializeData(string data)
		{
			_DeserializeData(data);
		}	

		private string _SerializeData()
		{
			//Ask to all object to store in game_story its part
			_RequestProgressInGameSerialization();

			string storedData = "";

			//ProgressStates
			for (int i = 0; i < m_ProgressStates.Count; ++i)
			{
				if (m_ProgressStates[i].IsCompleted)
				{
					// In the first block an item separator goes only between entries, judged by
					// the string being non-empty.
					if (storedData.Length > 0)
					{
						storedData += m_SaveItemSeparator;
					}
					storedData += m_ProgressStates[i].Name.Value;
				}
			}

			storedData += m_SaveBlockSeparator;

			for (int i = 0; i < m_ProgressEventsRawList.Count; ++i)
			{
				if (m_ProgressEventsRawList[i].IsCompleted)
				{
					// A trailing block separator means this block is still empty. With the default
					// separators, states 3 and 5 and events 7 and 9, the string grows from 3,5¡ to
					// 3,5¡7 and then to 3,5¡7,9.
					if (storedData[(storedData.Length - 1)] != m_SaveBlockSeparator) storedData += m_SaveItemSeparator;
					storedData += m_ProgressEventsRawList[i].Name.Value;
				}
			}

			storedData += m_SaveBlockSeparator;

			for (int i = 0; i < m_FreeEvents.Count; ++i)
			{
				if (m_FreeEvents[i].IsCompleted)
				{
					if (storedData[(storedData.Length - 1)] != m_SaveBlockSeparator) storedData += m_SaveItemSeparator;
					storedData += m_FreeEvents[i].Name.Value;
				}
			}

			storedData += m_SaveBlockSeparator;

			// NONE's value is written when there is no current state, so this block is never empty
			// and parses on load.
			storedData += m_CurrentState != null ? m_CurrentState.Name.Value : States.NONE.Value;

			storedData += m_SaveBlockSeparator;

			// The blackboards use their own four separators. Their text must not contain the block
			// separator, or the split yields more than five blocks and the whole load is rejected.
			storedData += m_BlackBoards.Serialize(':', '¬', '@', '#');
			
			return storedData;
		}

		private void _DeserializeData(string data)
		{
			string[] dataSplitted = data.Split(m_SaveBlockSeparator);
			// Exactly five blocks are required; any other count changes nothing, and the warning
			// shows only in verbose mode. With the default separators, 3,5¡7¡¡5¡B splits into
			// states 3 and 5, event 7, no free events, current state 5 and blackboard text B.
			if (dataSplitted.Length == SERIALIZE_NUM_FIELDS)
			{
				// Resets first so that only completions listed in the string remain among states
				// and free events.
				_ResetProgressCompletion();

				string[] progressStatesStored = dataSplitted[SERIALIZE_STATES_INDEX].Split(m_SaveItemSeparator);
				string[] progressEventsStored = dataSplitted[SERIALIZE_EVENTS_INDEX].Split(m_SaveItemSeparator);
				string[] progressFEventsStored = dataSplitted[SERIALIZE_FREE_EVENTS_INDEX].Split(m_SaveItemSeparator);
				string progressCurrentStored = dataSplitted[SERIALIZE_CURRENT_INDEX];

				string blackBoardsData = dataSplitted[SERIALIZE_BLACKBOARDS_INDEX];

				for (int i = 0; i < progressFEventsStored.Length; ++i)
				{
					// Splitting an empty block gives one empty string, which this check skips.
					if (progressFEventsStored[i].Length > 0)
					{
						int feValue = int.Parse(progressFEventsStored[i]);
						// Every saved free event must be registered; an unknown value gives null
						// here and throws.
						_GetFreeEvent((Events)feValue).ForceComplete();
					}
				}

				for (int i = 0; i < progressEventsStored.Length; ++i)
				{
					if (progressEventsStored[i].Length > 0)
					{
						int eValue = int.Parse(progressEventsStored[i]);
						// Level events are force-completed by value through the raw list,
						// independent of any current state.
						ForceCompleteEvent((Events)eValue);
					}
				}
						
				for (int i = 0; i < progressStatesStored.Length; ++i)
				{
					if (progressStatesStored[i].Length > 0)
					{
						int stateValue = int.Parse(progressStatesStored[i]);
						_ForceCompleteState((States)stateValue);
					}
				}

				int currentValue = int.Parse(progressCurrentStored);
				// Goes through the name overload, so a found state is reported to the level. A
				// stored NONE with no registered NONE state logs a warning and leaves the current
				// state as it was.
				SetCurrentState((States)currentValue);

				m_BlackBoards.Deserialize(blackBoardsData, ':', '¬', '@', '#');
			}
			else
			{
				if (m_Verbose)
				{
					Logger.LogWarning("[ProgressManager] Wrong serialized data provided to deserialize. The state of the manager was no be set!");
				}
			}
		}

		private void _ResetProgressCompletion()
		{
			for (int i = 0; i < m_ProgressStates.Count; ++i)
			{
				m_ProgressStates[i].Reset();
			}

			for (int i = 0; i < m_FreeEvents.Count; ++i)
			{
				m_FreeEvents[i].Reset();
			}
		}

		private void _RequestProgressInGameSerialization()
		{
			// FindObjectsOfType returns the loaded active objects of this type, and each is asked
			// to store its progress.
			ProgressInGame[] pigs = Object.FindObjectsOfType(typeof(ProgressInGame)) as ProgressInGame[];
			
			foreach (ProgressInGame pig in pigs)
			{
				pig.OnStoreProgress();
			}
		}
		#endregion //Serialize/Deserialize GameProgress
	}
	#endregion//ProgressManager
}
