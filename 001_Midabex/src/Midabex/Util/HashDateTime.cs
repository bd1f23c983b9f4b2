using System;

namespace Midabex.Util
{
	/// <summary>
	/// Fecha que forma parte de un hash: se guardan sus ticks, así se serializa siempre igual
	/// </summary>
	[Serializable]
	public class HashDateTime
	{
		private long _ticks;

		[field: NonSerialized]
		public event EventHandler DateTimeChanged;

		public static implicit operator HashDateTime(DateTime dateTime)
		{
			return new HashDateTime { _ticks = dateTime.Ticks };
		}
	}
}
