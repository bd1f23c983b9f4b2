/*
 * Holds a named float that starts from a configuration entry's name and starting value and can
 * then change freely.
 */
using System;
using Midabex.Configuration;

namespace Midabex.Model
{
    [Serializable]
    public class FloatAttribute
    {
        public string Name;
        public float Value;

        public FloatAttribute(FloatAttributeConfiguration config)
        {
            Name = config.Name;
            Value = config.StartingValue;
        }
    }
}
