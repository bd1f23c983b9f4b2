using System.Collections.Generic;
using UnityEngine;

namespace Push.StateMachine
{
	/// <summary>
	/// Class that represents a state machine.<para/>
	/// This is self contained, meaning that calling update will get all the states attached in the machine running.
	/// </summary>
	public class StateMachine : MonoBehaviour 
	{
	#region Variables
		/* Map of states */
		private Dictionary<string, State> m_States	= new Dictionary<string, State>();

		/* Stack of states */
		private Stack<string>	m_CurrentStates		= new Stack<string>();

		/* Next state transitions */
		private string			m_NextState;
		private string			m_QueueState;
		private bool			m_PopState;

		/* Flag to know if the state machine has been initialized */
		private bool			m_Initialized;
	#endregion

	#region Methods
		/// <summary>
		/// Constructor of the state machine
		/// </summary>
		public StateMachine()
		{
			m_NextState		= "";
			m_QueueState	= "";
			m_PopState		= false;
			m_Initialized	= false;
		}

		/// <summary>
		/// Adds the state to the FSM
		/// </summary>
		/// <param name="name">Name of the state</param>
		/// <param name="state">State object</param>
		/// <returns>True if successfully added, False if there was already a state with the given name</returns>
		public bool AddState(string name, State state)
		{
			if (m_States.ContainsKey(name) == false)
			{
				m_States.Add(name, state);
				state.OnAttach();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the state from the FSM
		/// </summary>
		/// <param name="name">Name of the state to remove</param>
		/// <returns>True if the state was found and removed, False if it wasn't found or is queued or on the stack</returns>
		public bool RemoveState(string name)
		{
			bool result = false;
			if (m_QueueState != name && m_NextState != name && !m_CurrentStates.Contains(name) && m_States.ContainsKey(name))
			{
				m_States[name].OnDettach();
				m_States.Remove(name);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Pushes the state with the given name on the top of the state stack, overwriting everything on top of it.
		/// </summary>
		/// <param name="name">Name of the state to push</param>
		/// <returns>True the name was found and the state is on top of stack, False otherwise (like if it was already in the stack)</returns>
		public bool PushState(string name)
		{
			if (m_States.ContainsKey(name) && !m_CurrentStates.Contains(name))
			{
				m_QueueState	= name;
				m_NextState		= ""; // Clear next state, so we don't do anything there...
				return true;
			}
			return false;
		}

		/// <summary>
		/// Pops the state on top of the stack, resuming the previous one.
		/// </summary>
		/// <returns>True if the current state was popped out, False if the stack was empty</returns>
		public bool PopState()
		{
			if (m_CurrentStates.Count > 0)
			{
				m_QueueState	= "";
				m_NextState		= "";
				m_PopState		= true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the given state as the current one (don't stack the other one).
		/// </summary>
		/// <param name="name">Name of the state</param>
		/// <returns>Returns True if the next state was the given state, False otherwise (if the name wasn't found)</returns>
		public bool SetCurrentState(string name)
		{
			if (m_States.ContainsKey(name) && !m_CurrentStates.Contains(name))
			{
				m_NextState = name;
				m_QueueState = ""; // Clear pending push/pop, the stack is rebuilt with this state
				m_PopState = false;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Method that handles the evaluation of transitions
		/// </summary>
		public void Update()
		{
			/** THIS IS WHERE TRANSITIONS HAPEN **/
			if (m_NextState.Length>0 || (m_QueueState.Length>0 || m_PopState))
			{
				DoTransitions();
			}
			/** END OF TRANSITIONS **/

			/* Execute the state update */
			if (m_CurrentStates.Count > 0)
			{
				m_States[m_CurrentStates.Peek()].OnUpdate(Time.deltaTime);
			}
		}

		/// <summary>
		/// Method that does the transitions
		/// </summary>
		private void DoTransitions()
		{
			/****************** MODIFY SET CURRENT STATE **********************/
			if (m_NextState.Length > 0)
			{
				/* Construct the state stack with only the given state */
				// Purge
				while (m_CurrentStates.Count > 0)
				{
					string currState = m_CurrentStates.Pop();
					m_States[currState].OnExit();
				}
				// Set Next
				m_CurrentStates.Push(m_NextState);
				m_States[m_NextState].OnEnter();
				// Stop Setting Current State
				m_NextState = "";
				return;
			}

			/*********** PUSH/POP STATE TRANSITIONS ***************/
			// Pop
			if (m_PopState)
			{
				string prevState = m_CurrentStates.Pop();
				m_States[prevState].OnExit();
				
				if (m_CurrentStates.Count > 0)
				{
					m_States[m_CurrentStates.Peek()].OnResume();
				}
				// Stop Poping State
				m_PopState = false;
			}

			// Push
			if (m_QueueState.Length > 0)
			{
				if (m_CurrentStates.Count > 0)
				{
					m_States[m_CurrentStates.Peek()].OnPause();
				}
				m_CurrentStates.Push(m_QueueState);
				m_States[m_QueueState].OnEnter();

				// Stop Pushing State
				m_QueueState = "";
			}
		}

		/// <summary>
		/// Intialize the states that are inside the state machine at a given point, instead of when adding a them.
		/// </summary>
		/// <returns>True if this is the first time it was called and there were states to be initialized</returns>
		public bool InitializeStates()
		{
			bool result = false;
			if (!m_Initialized)
			{
				m_Initialized = true;
				result = true;
				foreach (State st in m_States.Values)
				{
					result = st.OnInit() && result;
				}
			}
			return result;
		}
		#endregion
	}
}
