/*
 * Event data that carries a property's name together with its old and new values of type T.
 */
using System;

namespace Midabex.Util
{
	public class PropertyChangedEventArgs<T> : EventArgs
	{
		public string Name;
		public T OldValue;
		public T NewValue;

		public PropertyChangedEventArgs(string name, T oldValue, T newValue)
		{
			Name = name;
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
