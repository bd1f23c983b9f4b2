using UnityEngine;
using System.Collections.Generic;
using Push.Log;

namespace Push.Inputs
{
    public sealed class InputManager
    {
        #region SINGLETON

        /// <summary>
        /// Singleton implementation.
        /// </summary>
        /// <returns>The singleton instance</returns>
        public static InputManager Singleton
        {
            get { return m_Instance; }
        }

        // Explicit static constructor to tell C# compiler not to mark type as beforefieldinit
        static InputManager()
        {
        }

        private static readonly InputManager m_Instance = new InputManager();

        #endregion

        #region INTERNAL_VARS

        // The stack of states.
        private Stack<InputState> m_InputStatesStack = new Stack<InputState>();

        // Container that'll hold the relationship between name and state
        private Dictionary<string, InputState> m_InputStatesDictionary =
            new Dictionary<string, InputState>();

        private bool m_IsVerbose;

        private bool m_Initialized;

		// Internal flag that guess when we can redefine the controls
		private bool m_AllowInputRedefinition;

        #endregion

        #region INTERNAL_ACCESSORS

        private InputState CurrentState
        {
            get { return m_InputStatesStack.Peek(); }
        }

        public bool IsVerbose
        {
            get { return m_IsVerbose; }
            set { m_IsVerbose = value; }
        }

        #endregion

        #region PUBLIC_ACCESSORS

        /// <summary>
        /// Tells if any button at all is being pressed or not. Useful for checking if 
        /// any press to start functionality should be done.
        /// </summary>
        /// <returns>True if any button is being pressed, false if not.</returns>
        public bool AnyButtonDown
        {
            get { return CurrentState.GetAnyButtonDown(); }
        }

		/// <summary>
		/// Tells which is the current InputState active
		/// </summary>
		/// <returns>The name of the InputState or "none" if there is no InputState active</returns>
		public string CurrentInputState
		{
			get { return CurrentState.m_Name; }
		}

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Initializes the InputManager. It should be called when the game is launched; preferributly in the GameApplicationClass.
        /// </summary>
        /// <param name="isVerbose">Lets us see internal input staff on the Debug</param>        
        public void Init(bool isVerbose)
        {
			if (m_Initialized)
			{
				Release();
			}

            m_IsVerbose = isVerbose;

            // We add the first two states
            m_InputStatesDictionary.Add("none", new InputState("none", InputCode.NONE, null));
            m_InputStatesDictionary.Add("default", new InputState("default", InputCode.ALL, null));
            SetState("default");

			m_Initialized = true;
        }

		/// <summary>
		/// Releases the resources created by the InputManager.
		/// </summary>
		public void Release()
		{
			m_InputStatesDictionary.Clear();
			m_InputStatesStack.Clear();
            if (m_IsVerbose)
            {
				Logger.Log("[InputManager] The manager has been released");
            }
		}

        /// <summary>
        /// Add a new input state, without changing the CurrentState.
        /// </summary>
        /// <param name="name">Input state name</param>
        /// <param name="inputsBitMask">BitMask for InputCode</param>
        /// <param name="analogicBitMask">Optional BitMask for Analogic Devices. If none is given, all will be allowed</param>
        /// <returns>True if the state was added sucessfully</returns>
        public bool AddState(string name, InputCode inputsBitMask, AnalogicInputCode analogicBitMask = null)
        {
            // If we can add the state to the dictionary
            bool added = !m_InputStatesDictionary.ContainsKey(name);
            if (added)
            {
                m_InputStatesDictionary.Add(name, new InputState(name, inputsBitMask, analogicBitMask));
            }

            return added;
        }

        /// <summary>
        /// Remove a state from the dictionary of available states. It does not check stack. 
        /// </summary>
        /// <param name="name">Input State name</param>
        /// <returns>True if the state was removed sucessfully</returns>
        public bool RemoveState(string name)
        {
            return m_InputStatesDictionary.Remove(name);
        }

        /// <summary>
        /// Change the whole stack and set a new state with the given name. 
        /// </summary>
        /// <param name="newStateName">The state to put on the stack</param>
        public void SetState(string newStateName)
        {
            if (m_InputStatesDictionary.ContainsKey(newStateName))
            {
                if (m_InputStatesStack.Count > 0)
                {
                    m_InputStatesStack.Peek().DeactivateState();
                }
                m_InputStatesStack.Clear();

                if (m_IsVerbose)
                {
                    Logger.Log("[InputManager] The manager has changed its state. The new state is: [" + newStateName + "]. The stack has been emptied");
                }

                PushState(newStateName);
            }
            else
            {
                if (m_IsVerbose)
                {
                    Logger.LogWarning("[InputManager] The manager has tried to change its state, but the new state doesn´t exist. The new state was: [" + newStateName + "]");
                }
            }
        }

        /// <summary>
        /// Push a state on the stack, it effectively changes the use of the Input. 
        /// </summary>
        /// <param name="newStateName">State name to push to the stack</param>
        public void PushState(string newStateName)
        {
            if (m_InputStatesDictionary.ContainsKey(newStateName))
            {
                if (m_InputStatesStack.Count > 0)
                {
                    m_InputStatesStack.Peek().DeactivateState();
                }

                // Push the new state into the stack and activate it
                m_InputStatesStack.Push(m_InputStatesDictionary[newStateName]);
                CurrentState.ActivateState();

                if (m_IsVerbose)
                {
                    Logger.Log("[InputManager] The manager has pushed a new state onto the stack. The new state is: [" + newStateName + "]");
                }
            }
            else
            {
                if (m_IsVerbose)
                {
                    Logger.LogWarning("[InputManager] The manager has tried to push a new state that doesn´t exist. The new state was: [" + newStateName + "]");
                }
            }
        }

        /// <summary>
        /// Pop the last state on top of the stack. If the stack is left empty it will push the "none" state
        /// to avoid pop an empty stack.
        /// </summary>
        public void PopState()
        {
            if (m_InputStatesStack.Count > 0)
            {
                m_InputStatesStack.Peek().DeactivateState();
            }

            m_InputStatesStack.Pop();

            if (m_InputStatesStack.Count > 0)
            {
                m_InputStatesStack.Peek().ActivateState();
            }

            if (m_IsVerbose)
            {
                Logger.Log("[InputManager] The manager has pop an InputState from the stack. The peek has changed.");
            }

			if (m_InputStatesStack.Count == 0)
			{
				PushState("none");
				Logger.LogWarning("[InputManager] InputStates stack empty! This should not occur");
			}
        }

        /// <summary>
        /// Check if the given input is present on the current input control state. 
        /// </summary>
        /// <param name="code">The input code we want to check if it's available or not</param>
        public bool InputAvailable(InputCode code)
        {
            return CurrentState.InputAvailable(code);          
        }

		/// <summary>
		/// Gets the axis input value of the given axis code.
		/// </summary>
		/// <param name="code">The code of requested axis</param>
		/// <returns>The Axis value ranging from -1 to 1</returns>
		public float GetAxis(InputCode code)
		{
			return CurrentState.GetAxis(code);
		}

		/// <summary>
		/// Gets the axis input value of the given axis code ignoring any sensitivity/gravity settings.
		/// </summary>
		/// <param name="code">The code of requested axis</param>
		/// <returns>The Axis value ranging from -1 to 1</returns>
		public float GetAxisRaw(InputCode code)
		{
			return CurrentState.GetAxisRaw(code);
		}

		/// <summary>
		/// Check if the given input code it´s being pressed.
		/// </summary>
		/// <param name="code">The InputCode we want to check if it's being pressed.</param>
		/// <returns>True if the respective button it´s being pressed, false if not.</returns>
		public bool GetButton(InputCode code)
		{
			return CurrentState.GetButton(code);
		}

		/// <summary>
		/// Check if the given input code was pressed this frame. 
		/// </summary>
		/// <param name="code">The InputCode we want to check.</param>
		/// <returns>True if the respective button was pressed this frame, false if not.</returns>
		public bool GetButtonDown(InputCode code)
		{
			return CurrentState.GetButtonDown(code);
		}

		/// <summary>
		/// Check if the given input code was released this frame. 
		/// </summary>
		/// <param name="code">The InputCode we want to check.</param>
		/// <returns>True if the respective button was released this frame, false if not.</returns>
		public bool GetButtonUp(InputCode code)
		{
			return CurrentState.GetButtonUp(code);
		}

		/// <summary>
		/// Check if the given analogic input code (trigger) was pressed this frame. 
		/// </summary>
		/// <param name="code">The AnalogicInputCode we want to check.</param>
		/// <returns>True if the respective button was pressed this frame, false if not.</returns>
		public bool GetButtonDown(AnalogicInputCode code)
		{
			return CurrentState.GetButtonDown(code);
		}

		/// <summary>
		/// Check if the given analogic input code (trigger) was released this frame. 
		/// </summary>
		/// <param name="code">The AnalogicInputCode we want to check.</param>
		/// <returns>True if the respective button was released this frame, false if not.</returns>
		public bool GetButtonUp(AnalogicInputCode code)
		{
			return CurrentState.GetButtonUp(code);
		}

		/// <summary>
		/// Indicates that you are now going to redefine an InputControl so you 
		/// have to call this method always before call to RedefineControl() 
		/// </summary>
		public void ControlRedefinitionBegin()
		{
			m_AllowInputRedefinition = true;
		}

		/// <summary>
		/// Redefine an input control using Raw mode.
		/// </summary>
		/// <param name="ic">The InputControl to be redefined</param>
		/// <param name="kc">The new control key to be assigned</param>
		/// <returns>True if the control was redefined</returns>
		public bool RedefineControl(InputCode ic, KeyCode kc)
		{
			if (m_AllowInputRedefinition)
			{
				return InputCode.RedefineControl(ic, kc);
			}
			else
			{
				Logger.LogWarning("You're trying to redefine a control but this is not allowed yet! Have you call to the ControlRedefinitionStart()?");
			}
			return false;
		}

		/// <summary>
		/// Redefine an Axis control. Note that Axis are a different kind of InputControl
		/// </summary>
		/// <param name="ic">The AxisInputControl to be redefined</param>
		/// <param name="kc">The X+ Key</param>
		/// <param name="negativeKc">The X- Key</param>
		/// <param name="gravity">The gravity to be applied</param>
		/// <param name="sensitivity">The sensitivity (speed) to be applied</param>
		/// <param name="snap">True if the axis must be snapped (right after a direction change the old movement be restarted)</param>
		/// <returns>True if the control was redefined</returns>
		public bool RedefineControl(InputCode ic, KeyCode kc, KeyCode negativeKc, float gravity, float sensitivity, bool snap)
		{
			if (m_AllowInputRedefinition)
			{
				return InputCode.RedefineControl(ic, kc, negativeKc, gravity, sensitivity, snap);
			}
			else
			{
				Logger.LogWarning("You're trying to redefine a control but this is not allowed yet! Have you call to the ControlRedefinitionStart()?");
			}
			return false;
		}

		/// <summary>
		/// Call this method when you've finished your InputCode assignation to notice to the InputManager new codes
		/// </summary>
		public void ControlRedefinitionEnd()
		{
			CurrentState.DeactivateState();
			foreach (var @is in m_InputStatesDictionary.Values)
			{
				@is.RetreiveCustomAxes();
			}
			CurrentState.ActivateState();

			m_AllowInputRedefinition = false;
		}

        #endregion
    }
}
