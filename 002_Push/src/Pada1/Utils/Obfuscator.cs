using System;

namespace Pada1.Utils
{
	/// <summary>
	/// Pair of functions that hide data and bring it back.
	/// </summary>
	public class Obfuscator<TIn, TOut>
	{
		private Func<TIn, TOut> m_Obfuscate;
		private Func<TOut, TIn> m_DeObfuscate;

		public Obfuscator(Func<TIn, TOut> obfuscate, Func<TOut, TIn> deObfuscate)
		{
			m_Obfuscate = obfuscate;
			m_DeObfuscate = deObfuscate;
		}

		public TOut Obfuscate(TIn data)
		{
			return m_Obfuscate(data);
		}

		public TIn DeObfuscate(TOut data)
		{
			return m_DeObfuscate(data);
		}
	}

	public static class ObfuscateFunctions
	{
		/// <summary>
		/// Leaves the data as it is.
		/// </summary>
		public static T Nothing<T>(T data)
		{
			return data;
		}
	}
}
