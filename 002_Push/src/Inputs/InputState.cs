/*
 * Filters Unity input per state. A state holds a bitmask of accepted InputCodes plus optional
 * analog codes, whose button wrappers are folded into that mask. Button and axis queries answer
 * only for codes in the mask and return false or 0 otherwise. Each query resolves the code's
 * CustomInputInfo and reads either a specific KeyCode or a named Unity input, while custom
 * key-pair axes supply their own values. ActivateState and DeactivateState register and unregister
 * the analog buttons and custom axes with GameApplication for updates, so they are meant to be
 * called as a pair.
 */
using UnityEngine;
using System.Collections.Generic;
using Push.App;

namespace Push.Inputs
{
	class InputState
	{
		/// <summary>
		/// Holds the cached GetAnyButtonDown result, which is valid only for the frame stored in
		/// m_CheckedAnyButtonThisTick.
		/// </summary>
		private bool m_AnyButtonDown = false;
		private int m_CheckedAnyButtonThisTick = 0;

		public string m_Name = "";

		/// <summary>
		/// An input is accepted when its bits overlap this combined mask.
		/// </summary>
		private InputCode m_InputBitMask = InputCode.NONE;
		private AnalogicInputCode m_AnalogInputBitMask = AnalogicInputCode.NONE;
        private List<CustomAxisKeyInfo> m_CustomAxes = new List<CustomAxisKeyInfo>();
		
		/// <summary>
		/// A null analog mask leaves AnalogicInputCode.NONE, so no analog buttons are attached.
		/// </summary>
		internal InputState(string name, InputCode inputBitMask, AnalogicInputCode analogicInputBitMask = null)
		{
			m_Name = name;

			m_InputBitMask = inputBitMask;
			if(analogicInputBitMask != null)
			{
				m_AnalogInputBitMask = analogicInputBitMask;
			}

			//PARSE ANALOG INPUTS IN INPUT BIT MASK AS IF THEY WHERE BUTTONS
			if(m_AnalogInputBitMask != AnalogicInputCode.NONE)
			{
				// The number of set codes sizes the array that GetAnalogicInputsFromCodes fills.
				int num = InputCode.GetNumInputsFromCodes(m_AnalogInputBitMask);

				AnalogicInputCode[] codes = new AnalogicInputCode[num];
				AnalogicInputCode.GetAnalogicInputsFromCodes(m_AnalogInputBitMask, ref codes);

				for(int i = 0; i < codes.Length; ++i)
				{
					AnalogicButton analogInputButton = AnalogicInputCode.GetAnalogicInputButton(codes[i]);
					if(analogInputButton != null)
					{
						// ORing in the analog button's own InputCode lets GetButton and the other
						// InputCode queries accept it like a digital button. Analog codes that
						// have no button are only logged.
						m_InputBitMask |= analogInputButton.InputCode;
					}
					else
					{
						Log.Logger.Log("No button created with the code ["+codes[i].BitMask+"]");
					}
				}
			}

            // Runs after the merge above, so the scan covers the analog buttons' codes as well as
            // the given ones.
            RetreiveCustomAxes();
		}

		/// <summary>
		/// Hands the analog buttons and custom axes to GameApplication for updates. DeactivateState
		/// removes the same set.
		/// </summary>
		internal void ActivateState()
		{
			if(m_AnalogInputBitMask != AnalogicInputCode.NONE)
			{
				int num = InputCode.GetNumInputsFromCodes(m_AnalogInputBitMask);
				
				AnalogicInputCode[] codes = new AnalogicInputCode[num];
				AnalogicInputCode.GetAnalogicInputsFromCodes(m_AnalogInputBitMask, ref codes);
				for(int i = 0; i < codes.Length; ++i)
				{
					AnalogicButton analogInputButton = AnalogicInputCode.GetAnalogicInputButton(codes[i]);
					if(analogInputButton != null)
					{
						GameApplication.Singleton.GiveMeUpdate(analogInputButton);
					}
				}
			}

            for(int i = 0; i < m_CustomAxes.Count; ++i)
            {
                GameApplication.Singleton.GiveMeUpdate(m_CustomAxes[i]);
            }
		}

		internal void DeactivateState()
		{
			if(m_AnalogInputBitMask != AnalogicInputCode.NONE)
			{
				int num = InputCode.GetNumInputsFromCodes(m_AnalogInputBitMask);
				
				AnalogicInputCode[] codes = new AnalogicInputCode[num];
				AnalogicInputCode.GetAnalogicInputsFromCodes(m_AnalogInputBitMask, ref codes);
				for(int i = 0; i < codes.Length; ++i)
				{
					GameApplication.Singleton.DontGiveMeMoreUpdate(AnalogicInputCode.GetAnalogicInputButton(codes[i]));
				}
			}

            for(int i = 0; i < m_CustomAxes.Count; ++i)
            {
                GameApplication.Singleton.DontGiveMeMoreUpdate(m_CustomAxes[i]);
            }
		}

        /// <summary>
        /// Rebuilds the custom-axis list from the current mask. The exact-type comparison skips
        /// subclasses of CustomAxisKeyInfo.
        /// </summary>
        internal void RetreiveCustomAxes()
        {
            m_CustomAxes.Clear();
            int num = InputCode.GetNumInputsFromCodes(m_InputBitMask);

            InputCode[] codes = new InputCode[num];
            InputCode.GetInputsFromCodes(m_InputBitMask, ref codes);

            CustomInputInfo info = null;
            for (int i = 0; i < codes.Length; ++i)
            {
                info = InputCode.GetInputInfo(codes[i]);
                if (info != null && info.GetType() == typeof(CustomAxisKeyInfo))
                {
                    m_CustomAxes.Add(info as CustomAxisKeyInfo);
                }
            }
        }

		/// <summary>
		/// True when the two masks share at least one bit. For example, a code that combines two
		/// inputs passes if either of them is accepted.
		/// </summary>
		private bool _CheckIfAccepted(InputCode code, InputCode bitmask)
		{
			return (!((bitmask & code) == InputCode.NONE));
		}
		
		internal bool InputAvailable(InputCode code)
		{
			return _CheckIfAccepted(code, m_InputBitMask);
		}

		/// <summary>
		/// The custom key-pair axis is used only when both its positive and negative KeyCode are
		/// set. Otherwise the code's name is read as a Unity axis, and a code with no info returns
		/// 0.
		/// </summary>
		internal float GetAxis(InputCode code)
		{
			float ret = 0.0f;

			if(_CheckIfAccepted(code, m_InputBitMask))
			{
				CustomInputInfo info = InputCode.GetInputInfo(code);
				if(info != null)
				{
                    CustomAxisKeyInfo customAxis = info as CustomAxisKeyInfo;
                    if (customAxis != null && customAxis.m_KeyCode != KeyCode.None && customAxis.m_NegativeKeyCode != KeyCode.None)
                    {
                        ret = customAxis.GetAxis;
                    }
                    else
                    {
					    ret = Input.GetAxis(InputCode.GetInputCodeName(code));
                    }
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Uses the same selection as GetAxis but reads raw values from either source.
		/// </summary>
		internal float GetAxisRaw(InputCode code)
		{
			float ret = 0.0f;
			
			if(_CheckIfAccepted(code, m_InputBitMask))
			{
				CustomInputInfo info = InputCode.GetInputInfo(code);
				if(info != null)
				{
                    CustomAxisKeyInfo customAxis = info as CustomAxisKeyInfo;
                    if (customAxis != null && customAxis.m_KeyCode != KeyCode.None && customAxis.m_NegativeKeyCode != KeyCode.None)
                    {
                        ret = customAxis.GetAxisRaw;
                    }
                    else
                    {
                        ret = Input.GetAxisRaw(InputCode.GetInputCodeName(code));
                    }
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// A set KeyCode takes priority over the named Unity button. GetButtonDown and GetButtonUp
		/// follow the same pattern.
		/// </summary>
		internal bool GetButton(InputCode code)
		{
			bool ret = false;
			
			if(_CheckIfAccepted(code, m_InputBitMask))
			{
				CustomInputInfo info = InputCode.GetInputInfo(code);
				if(info != null)
				{
                    if (info.m_KeyCode != KeyCode.None)
                    {
                        ret = Input.GetKey(info.m_KeyCode);
                    }
                    else
                    {
					    ret = Input.GetButton(info.m_InputName);
                    }
				}
			}
			
			return ret;
		}

		internal bool GetButtonDown(InputCode code)
		{
			bool ret = false;
			
			if(_CheckIfAccepted(code, m_InputBitMask))
			{
				CustomInputInfo info = InputCode.GetInputInfo(code);
				if(info != null)
				{
                    if (info.m_KeyCode != KeyCode.None)
                    {
                        ret = Input.GetKeyDown(info.m_KeyCode);
                    }
                    else
                    {
					    ret = Input.GetButtonDown(info.m_InputName);
                    }
				}
			}
			
			return ret;
		}

		internal bool GetButtonUp(InputCode code)
		{
			bool ret = false;
			
			if(_CheckIfAccepted(code, m_InputBitMask))
			{
				CustomInputInfo info = InputCode.GetInputInfo(code);
				if(info != null)
				{
                    if (info.m_KeyCode != KeyCode.None)
                    {
                        ret = Input.GetKeyUp(info.m_KeyCode);
                    }
                    else
                    {
					    ret = Input.GetButtonUp(info.m_InputName);
                    }
				}
			}
			
			return ret;
		}

		/// <summary>
		/// These analog overloads skip the state's mask and ask the analog button directly. A
		/// missing button reads as false.
		/// </summary>
		internal bool GetButtonDown(AnalogicInputCode code)
		{
			AnalogicButton analog = AnalogicInputCode.GetAnalogicInputButton(code);
			if(analog == null)
			{
				return false;
			}
			
			return analog.IsButtonDown();
		}
		
		internal bool GetButtonUp(AnalogicInputCode code)
		{
			AnalogicButton analog = AnalogicInputCode.GetAnalogicInputButton(code);
			if(analog == null)
			{
				return false;
			}
			
			return analog.IsButtonUp();
		}

		/// <summary>
		/// Computed at most once per rendered frame, and later calls in that frame return the
		/// cached value. It scans the digital codes, then the analog buttons, and stops at the
		/// first press.
		/// </summary>
		internal bool GetAnyButtonDown()
		{
			if(m_CheckedAnyButtonThisTick != Time.renderedFrameCount)
			{
				m_CheckedAnyButtonThisTick = Time.renderedFrameCount;
				m_AnyButtonDown = false;
				
				int num = InputCode.GetNumInputsFromCodes(m_InputBitMask);
				
				InputCode[] codes = new InputCode[num];
				InputCode.GetInputsFromCodes(m_InputBitMask, ref codes);
				
				for(int i = 0; i < num && !m_AnyButtonDown; ++i)
				{
					// Uses the mask-checked GetButtonDown, so each code still goes through the
					// KeyCode-or-name lookup.
					m_AnyButtonDown |= GetButtonDown(codes[i]);
				}
				
				if(m_AnalogInputBitMask != AnalogicInputCode.NONE)
				{
					int numAnalogCodes = InputCode.GetNumInputsFromCodes(m_AnalogInputBitMask);
					
					AnalogicInputCode[] analogCodes = new AnalogicInputCode[numAnalogCodes];
					AnalogicInputCode.GetAnalogicInputsFromCodes(m_AnalogInputBitMask, ref analogCodes);
					for(int i = 0; i < numAnalogCodes && !m_AnyButtonDown; ++i)
					{
						AnalogicButton analog = AnalogicInputCode.GetAnalogicInputButton(analogCodes[i]);
						m_AnyButtonDown |= analog != null && analog.IsButtonDown();
					}
				}
			}
			
			return m_AnyButtonDown;
		}
	}
}
