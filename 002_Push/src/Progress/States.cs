/*
 * Extensible enum-like type for progress states, where each member is an instance holding an
 * integer. Subclasses create members either with an explicit value or with the next number from a
 * static counter they all share. Comparisons, the hash and the int conversion all depend only on
 * m_Value, and ToString finds a state's name through the m_States registry kept by AddStateString,
 * RemoveStateString and GetStateByName.
 */
using System.Collections.Generic;

namespace Push.Progress
{
    public class States
    {
        #region C'tor

        /// <summary>
        /// Setting an explicit value moves the counter to it, so new States(20) followed by a
        /// parameterless instance gives 21.
        /// </summary>
        protected States(int v) { m_Cont = m_Value = v; }
        /// <summary>
        /// Advances the shared counter and uses the new number; starting from NONE at 0, later
        /// parameterless states get 1, 2, 3 in creation order.
        /// </summary>
        protected States() { m_Value = m_Cont = ++m_Cont; }

        #endregion

        #region Operators

        public static bool operator !=(States c1, States c2) { return !(c1 == c2); }
        /// <summary>
        /// Null equals only null, and distinct non-null instances with the same value compare
        /// equal.
        /// </summary>
        public static bool operator ==(States c1, States c2) { return ReferenceEquals(c1, c2) || (!ReferenceEquals(c1, null) && !ReferenceEquals(c2, null) && c1.m_Value == c2.m_Value); }

        /// <summary>
        /// Restores m_Cont after constructing, so a cast such as (States)7 leaves the automatic
        /// numbering unchanged.
        /// </summary>
        public static explicit operator States(int a) { int cont = m_Cont; States cast = new States(a); m_Cont = cont; return cast; }
        public static implicit operator int(States c) { return c.m_Value; }

        #endregion

        #region Object standard implementations

        public override bool Equals(object obj) { return obj is States && ((States)obj).m_Value == m_Value; }
        public override int GetHashCode() { return m_Value; }
        public override string ToString()
        {
            // Matches entries by value with the == operator and returns the first name found; an
            // unregistered value gives the fallback text containing its number.
            foreach (var keyVal in m_States)
            {
                if (keyVal.Value == this)
                {
                    return keyVal.Key;
                }
            }
            return "States string not found [" + Value + "]";
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Adds the state string.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="s">The s.</param>
        public static bool AddStateString(string name, States s)
        {
            bool result = false;
            // Names are unique and a repeat returns false, but one state may appear under several
            // names.
            result = !m_States.ContainsKey(name);
            if (result)
                m_States.Add(name, s);
            return result;
        }

        /// <summary>
        /// Removes the state string.
        /// </summary>
        /// <param name="name">The name.</param>
        public static bool RemoveStateString(string name) 
        {
            return m_States.Remove(name);
        }

        /// <summary>
        /// Gets the state by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static States GetStateByName(string name)
        {
            // A missing name falls back to NONE, never null.
            if (m_States.ContainsKey(name))
                return m_States[name];
            
            // Else
            return States.NONE;
        }

        #endregion

        #region Members

        public int Value { get { return m_Value; } }
        protected int m_Value;
        protected static int m_Cont;
        /// <summary>
        /// Placed before m_States so that NONE is set when the dictionary initializer below runs.
        /// </summary>
        public static readonly States NONE = new States(0);

        /// <summary>
        /// Unlike the registry in Events, this field is not readonly, so the dictionary itself can
        /// also be replaced.
        /// </summary>
        public static Dictionary<string, States> m_States = new Dictionary<string, States>() 
        {
	        { "NONE", NONE}
        };

        #endregion
    }
}
