using UnityEngine;
using Push.App;

namespace Push.Inputs
{
    public class CustomInputInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomInputInfo"/> class.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="keyCode">The key code.</param>
        public CustomInputInfo(string input, KeyCode keyCode = KeyCode.None)
        {
            m_InputName = input;
            m_KeyCode = keyCode;
        }

        /// <summary>
        /// The m_ input name
        /// </summary>
        public string m_InputName;
        /// <summary>
        /// The m_ key code
        /// </summary>
        public KeyCode m_KeyCode;
    }

    public class CustomAxisKeyInfo : CustomInputInfo, IGameUpdateable
    {
        /// <summary>
        /// Gets the axis.
        /// </summary>
        /// <value>
        /// The axis.
        /// </value>
        public float GetAxis { get { return m_CurrentValue; } }

        /// <summary>
        /// Gets the axis raw.
        /// </summary>
        /// <value>
        /// The axis raw.
        /// </value>
        public float GetAxisRaw { get { return m_CurrentRawValue; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAxisKeyInfo"/> class.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="keyCode">The key code.</param>
        /// <param name="negativeKeyCode">The negative key code.</param>
        /// <param name="gravity">The gravity.</param>
        /// <param name="sensitivity">The sensitivity.</param>
        /// <param name="snap">if set to <c>true</c> [snap].</param>
        public CustomAxisKeyInfo(string input, KeyCode keyCode, KeyCode negativeKeyCode, float gravity, float sensitivity, bool snap)
            : base(input, keyCode)
        {
            m_NegativeKeyCode = negativeKeyCode;
            m_Gravity = gravity;
            m_Sensitivity = sensitivity;
            m_Snap = snap;
        }

        /// <summary>
        /// The m_ negative key code
        /// </summary>
        public KeyCode m_NegativeKeyCode;
        /// <summary>
        /// The m_ gravity
        /// </summary>
        public float m_Gravity;
        /// <summary>
        /// The m_ sensitivity
        /// </summary>
        public float m_Sensitivity;
        /// <summary>
        /// The m_ snap
        /// </summary>
        public bool m_Snap;

        /// <summary>
        /// The m_ current value
        /// </summary>
        private float m_CurrentValue = 0f;
        private float m_CurrentRawValue = 0f;

        #region IGameUpdateable implementables

        public void GameUpdate(float deltaTime)
        {
            if (Input.GetKey(m_KeyCode))
            {
                if (m_CurrentValue < 1f)
                {
                    if (m_CurrentValue < 0f && m_Snap) 
                    {
                        m_CurrentValue = 0f;
                    }
                    m_CurrentValue += m_Sensitivity * deltaTime;
                    if (m_CurrentValue > 1f)
                        m_CurrentValue = 1f;

                    m_CurrentRawValue = 1f;
                }
            }
            else if (Input.GetKey(m_NegativeKeyCode))
            {
                if (m_CurrentValue > -1f)
                {
                    if (m_CurrentValue > 0f && m_Snap)
                    {
                        m_CurrentValue = 0f;
                    }
                    m_CurrentValue -= m_Sensitivity * deltaTime;
                    if (m_CurrentValue < -1f)
                        m_CurrentValue = -1f;

                    m_CurrentRawValue = -1f;
                }
            }
            else
            {
                if (m_CurrentValue != 0f)
                {
                    float aux = m_Gravity * deltaTime;
                    if (m_CurrentValue < 0f)
                    {
                        m_CurrentValue += aux;
                        if (m_CurrentValue > 0f)
                            m_CurrentValue = 0f;
                    }
                    else
                    {
                        m_CurrentValue -= aux;
                        if (m_CurrentValue < 0f)
                            m_CurrentValue = 0f;
                    }
                    m_CurrentRawValue = 0f;
                }
            }
        }

        public void GameLateUpdate(float deltaTime)
        {
            
        }

        #endregion
    }
}
