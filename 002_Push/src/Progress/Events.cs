using System.Collections.Generic;

namespace Push.Progress
{
    /// <summary>
    /// Extensible enum-like type whose members are instances carrying an integer value. Subclasses
    /// can create members either with an explicit value or with the next number from a shared
    /// static counter. Equality, the hash and the int conversion all use only m_Value, and ToString
    /// finds a name by scanning the m_Events registry, which AddEventString, RemoveEventString and
    /// GetEventByName maintain.
    /// </summary>
    public class Events
    {
        #region C'tor

        /// <summary>
        /// An explicit value also resets the counter, so after new Events(10) the next
        /// parameterless instance gets 11.
        /// </summary>
        protected Events(int v) { m_Cont = m_Value = v; }
        /// <summary>
        /// Increments the shared counter and takes the result; after NONE sets the counter to 0,
        /// the next two parameterless instances get 1 and 2.
        /// </summary>
        protected Events() { m_Value = m_Cont = ++m_Cont; }

        #endregion

        #region Operators

        public static bool operator !=(Events c1, Events c2) { return !(c1 == c2); }
        /// <summary>
        /// Two nulls are equal, a single null is unequal, and two non-null instances are equal when
        /// their values match, even if they are different objects.
        /// </summary>
        public static bool operator ==(Events c1, Events c2) { return ReferenceEquals(c1, c2) || (!ReferenceEquals(c1, null) && !ReferenceEquals(c2, null) && c1.m_Value == c2.m_Value); }

        /// <summary>
        /// Saves and restores m_Cont around the protected constructor, so casting an int such as
        /// (Events)5 does not shift the automatic numbering.
        /// </summary>
        public static explicit operator Events(int a) { int cont = m_Cont; Events cast = new Events(a); m_Cont = cont; return cast; }
        public static implicit operator int(Events c) { return c.m_Value; }

        #endregion

        #region Object standard implementations

        public override bool Equals(object obj) { return obj is Events && ((Events)obj).m_Value == m_Value; }
        public override int GetHashCode() { return m_Value; }
        public override string ToString()
        {
            // Compares by value with the == operator, so an instance created by casting still
            // finds the name registered for its number; without a match, the value is shown in the
            // fallback text.
            foreach (var keyVal in m_Events)
            {
                if (keyVal.Value == this)
                {
                    return keyVal.Key;
                }
            }
            return "Events string not found [" + Value + "]";
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Adds the Event string.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="s">The Events</param>
        public static bool AddEventString(string name, Events s)
        {
            bool result = false;
            // A name already in use is rejected with false, while one instance may be registered
            // under several names.
            result = !m_Events.ContainsKey(name);
            if (result)
                m_Events.Add(name, s);
            return result;
        }

        /// <summary>
        /// Removes the Event string.
        /// </summary>
        /// <param name="name">The name.</param>
        public static bool RemoveEventString(string name) 
        {
            return m_Events.Remove(name);
        }

        /// <summary>
        /// Gets the Event by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static Events GetEventByName(string name)
        {
            // An unknown name returns NONE rather than null.
            if (m_Events.ContainsKey(name))
                return m_Events[name];
            
            // Else
            return Events.NONE;
        }

        #endregion

        #region Members

        public int Value { get { return m_Value; } }
        protected int m_Value;
        protected static int m_Cont;
        /// <summary>
        /// Declared before m_Events, and static fields are initialized in textual order, so NONE is
        /// already set when the dictionary initializer adds it.
        /// </summary>
        public static readonly Events NONE = new Events(0);

        /// <summary>
        /// The readonly modifier fixes only the reference; entries can still be added and removed.
        /// </summary>
        public static readonly Dictionary<string, Events> m_Events = new Dictionary<string, Events>() 
        {
	        { "NONE", NONE}
        };

        #endregion
    }
}
