using UnityEngine;
using System.Collections.Generic;

namespace Push.Inputs
{
    /// <summary>
    /// This class is a child class of InputCode specialized in analog inputs
    /// </summary>
    public class AnalogicInputCode : InputCode
    {
        protected AnalogicInputCode(long bitmask) : base(bitmask) { }
        public static explicit operator AnalogicInputCode(long l) { return new AnalogicInputCode(l); }
        public static implicit operator long(AnalogicInputCode c) { return c.BitMask; }

        /// <summary>
        /// Adds a new analog button configuration to the InputManager. This method should be call before any attempt was made to read 
        /// an analog button. InputManager is not checking these values, so it will fail with unknown errors if it is not configured properly.
        /// </summary>
        /// <param name="ic">The ic that represents the AnalogicInputCode that this button represents. This InputCode must be convert into an a compound
        /// of AnalogicInputCode that it knows.</param>
        /// <param name="analogButton">The analog button.</param>
        /// <returns>True if InputCode was not configured before. False if it was already configured.</returns>
        public static bool AddAnalogicInput(AnalogicInputCode ic, AnalogicButton analogButton)
        {
            bool result = false;
            result = !m_AnalogicInputData.ContainsKey(ic.BitMask);
            if (result)
                m_AnalogicInputData.Add(ic.BitMask, analogButton);

            return result;
        }

        /// <summary>
        /// Removes the analogic input if it exists on the configuration of InputManager.
        /// </summary>
        /// <param name="ic">The ic.</param>
        /// <returns>True if it existed and it was removed. False if behaves like NOP.</returns>
        public static bool RemoveAnalogicInput(AnalogicInputCode ic)
        {
            return m_AnalogicInputData.Remove(ic.BitMask);
        }

        /// <summary>
        /// Gets the analogic input button.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        internal static AnalogicButton GetAnalogicInputButton(AnalogicInputCode code)
        {
            if (m_AnalogicInputData.ContainsKey(code.BitMask))
            {
                return m_AnalogicInputData[code.BitMask];
            }
            else
            {
                Log.Logger.Log(m_AnalogicInputData.Count);
                foreach (long l in m_AnalogicInputData.Keys)
                {
                    AnalogicInputCode key = (AnalogicInputCode)l;
                    Log.Logger.Log(key + "//" + m_AnalogicInputData[key].InputCode.BitMask);
                }
            }
            Push.Log.Logger.LogWarning("Somebody wants an AnalogButton that is not supported. Do you forgot to configure the inputs?");
            return null;
        }

        /// <summary>
        /// Gets the analogic input codes from analogic code.
        /// </summary>
        /// <param name="inputBitMask">The input bit mask.</param>
        /// <param name="codes">The codes.</param>
        internal static void GetAnalogicInputsFromCodes(AnalogicInputCode inputBitMask, ref AnalogicInputCode[] codes)
        {
            for (int i = 0, j = 0; i < 64 && j < codes.Length; ++i)
            {
                if ((inputBitMask.BitMask & (1L<<i)) != 0)
                {
                    codes[j] = (AnalogicInputCode)(1L << i);
                    j++;
                }
            }
        }

        public static readonly AnalogicInputCode NONE = new AnalogicInputCode(0);
        public static readonly AnalogicInputCode LS_LEFT = new AnalogicInputCode(1 << 1);
        public static readonly AnalogicInputCode LS_RIGHT = new AnalogicInputCode(1 << 2);
        public static readonly AnalogicInputCode LS_UP = new AnalogicInputCode(1 << 3);
        public static readonly AnalogicInputCode LS_DOWN = new AnalogicInputCode(1 << 4);
        public static readonly AnalogicInputCode RS_LEFT = new AnalogicInputCode(1 << 5);
        public static readonly AnalogicInputCode RS_RIGHT = new AnalogicInputCode(1 << 6);
        public static readonly AnalogicInputCode RS_UP = new AnalogicInputCode(1 << 7);
        public static readonly AnalogicInputCode RS_DOWN = new AnalogicInputCode(1 << 8);

        protected static Dictionary<long, AnalogicButton> m_AnalogicInputData = new Dictionary<long,AnalogicButton>();
    };
}
