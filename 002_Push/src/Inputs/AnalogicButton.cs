using UnityEngine;
using Push.App;

namespace Push.Inputs
{
    /// <summary>
    /// Class specialized in take an InputCode and convert it in a analog button.
    /// It only works with inputs on the range [-1f, 1f]
    /// </summary>
    public sealed class AnalogicButton : IGameUpdateable
    {
        /// <summary>
        /// The value limit to call the IsPressed events. For negative values, the value should be smaller that
        /// this value, for positive value, the value should be greater than this value.
        /// </summary>
        public float PressZone { get; set; }

        /// <summary>
        /// The input code that will drive us to configure if the button is been pressed.
        /// </summary>
        public InputCode InputCode { get { return m_InputCode; } }

        public AnalogicButton(InputCode inputCode, float pressZone)
        {
            m_InputCode = inputCode;
            PressZone = pressZone;
        }

        public void GameUpdate(float deltaTime)
        {
        }

        public void GameLateUpdate(float deltaTime)
        {
            m_PreviousValue = InputManager.Singleton.GetAxisRaw(m_InputCode);
        }

        internal bool IsButtonDown()
        {
            float value = InputManager.Singleton.GetAxisRaw(m_InputCode);
            if ( PressZone >= 0f )
            {
                return m_PreviousValue < PressZone && value >= PressZone;
            }
            else
            {
                return m_PreviousValue > PressZone && value <= PressZone;
            }
        }

        internal bool IsButtonUp()
        {
            float value = InputManager.Singleton.GetAxisRaw(m_InputCode);
            if ( PressZone >= 0f )
            {
                return m_PreviousValue >= PressZone && value < PressZone;
            }
            else
            {
                return m_PreviousValue <= PressZone && value > PressZone;
            }
        }
        #region Class members

        private InputCode m_InputCode;
        private float m_PreviousValue;

        #endregion
    }
}
