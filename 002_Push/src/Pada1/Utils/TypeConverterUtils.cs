using System;

namespace Pada1.Utils
{
	public static class TypeConverterUtils
	{
		/// <returns>The value, or the default value of the Unity type (a boxed struct such as Vector3) when the value is null</returns>
		public static object ToUnityType(object value, Type unityType)
		{
			return (value == null && unityType.IsValueType) ? Activator.CreateInstance(unityType) : value;
		}
	}
}
