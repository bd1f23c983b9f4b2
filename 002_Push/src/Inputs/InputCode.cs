using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

namespace Push.Inputs
{
	/// <summary>
	/// Bit mask code of the game inputs. The game declares its own codes (one bit each) in a child class and maps every
	/// code to its Unity input (or key) with AddInput. Codes are compared by value.
	/// </summary>
	public class InputCode
	{
		private long m_BitMask;

		public long BitMask
		{
			get { return m_BitMask; }
		}

		protected InputCode(long bitmask)
		{
			m_BitMask = bitmask;
		}

		public static InputCode operator |(InputCode a, InputCode b) { return new InputCode(a.m_BitMask | b.m_BitMask); }
		public static InputCode operator &(InputCode a, InputCode b) { return new InputCode(a.m_BitMask & b.m_BitMask); }
		public static bool operator ==(InputCode a, InputCode b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : !ReferenceEquals(b, null) && a.m_BitMask == b.m_BitMask; }
		public static bool operator !=(InputCode a, InputCode b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is InputCode && ((InputCode)obj).m_BitMask == m_BitMask; }
		public override int GetHashCode() { return m_BitMask.GetHashCode(); }

		/// <summary>
		/// Maps a single input code to its Unity input. It should be called before any attempt was made to read the input.
		/// </summary>
		/// <returns>True if the code was not configured before. False if it was already configured.</returns>
		public static bool AddInput(InputCode code, CustomInputInfo info)
		{
			bool result = !m_InputData.ContainsKey(code.m_BitMask);
			if (result)
			{
				m_InputData.Add(code.m_BitMask, info);
			}
			return result;
		}

		/// <returns>The input info mapped to the code or null if it is not mapped</returns>
		public static CustomInputInfo GetInputInfo(InputCode code)
		{
			CustomInputInfo info;
			m_InputData.TryGetValue(code.m_BitMask, out info);
			return info;
		}

		/// <returns>The name of the Unity input (axis or button) mapped to the code</returns>
		public static string GetInputCodeName(InputCode code)
		{
			return GetInputInfo(code).m_InputName;
		}

		public static int GetNumInputsFromCodes(InputCode inputBitMask)
		{
			return BitOperations.PopCount((ulong)inputBitMask.m_BitMask);
		}

		public static void GetInputsFromCodes(InputCode inputBitMask, ref InputCode[] codes)
		{
			for (int i = 0, j = 0; i < 64 && j < codes.Length; ++i)
			{
				if ((inputBitMask.m_BitMask & (1L << i)) != 0)
				{
					codes[j] = new InputCode(1L << i);
					j++;
				}
			}
		}

		/// <summary>
		/// Maps a configured code to a key, keeping its input name.
		/// </summary>
		/// <returns>True if the control was redefined, false if the code is not configured</returns>
		public static bool RedefineControl(InputCode code, KeyCode kc)
		{
			CustomInputInfo info = GetInputInfo(code);
			if (info == null)
			{
				return false;
			}
			m_InputData[code.m_BitMask] = new CustomInputInfo(info.m_InputName, kc);
			return true;
		}

		/// <summary>
		/// Maps a configured code to an axis driven by two keys, keeping its input name.
		/// </summary>
		/// <returns>True if the control was redefined, false if the code is not configured</returns>
		public static bool RedefineControl(InputCode code, KeyCode kc, KeyCode negativeKc, float gravity, float sensitivity, bool snap)
		{
			CustomInputInfo info = GetInputInfo(code);
			if (info == null)
			{
				return false;
			}
			m_InputData[code.m_BitMask] = new CustomAxisKeyInfo(info.m_InputName, kc, negativeKc, gravity, sensitivity, snap);
			return true;
		}

		public static readonly InputCode NONE = new InputCode(0);
		public static readonly InputCode ALL = new InputCode(~0L);
		public static readonly InputCode PAUSE = new InputCode(1L << 0);

		private static Dictionary<long, CustomInputInfo> m_InputData = new Dictionary<long, CustomInputInfo>();
	}
}
