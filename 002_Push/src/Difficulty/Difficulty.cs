/*
 * Models difficulty as a small set of shared instances whose integer values come from a static
 * counter during static initialization: EASY is 0, NORMAL 1 and HARD 2. Instances compare, hash
 * and convert by that value, and ToString and Parse map it to and from its upper-case name.
 */
namespace Push.Difficulty
{
    public class Difficulty
    {

        /// <summary>
        /// Last value handed out; the parameterless constructor increments it, so reordering the
        /// static fields changes the values they get.
        /// </summary>
        static protected int m_Cont = 0;
        public static readonly Difficulty EASY = new Difficulty(0);
        public static readonly Difficulty NORMAL = new Difficulty();
        public static readonly Difficulty HARD = new Difficulty();

        protected int m_Value;
        public int Value {
            get { return m_Value; }
            }

        protected Difficulty(int v) { m_Cont = m_Value = v;}

        protected Difficulty() { m_Value = m_Cont = (++m_Cont); }

        public static bool operator !=(Difficulty c1, Difficulty c2) { return !(c1 == c2); }
        /// <summary>
        /// Two nulls are equal, one null never equals an instance, and otherwise only the values
        /// are compared.
        /// </summary>
        public static bool operator ==(Difficulty c1, Difficulty c2) { return ReferenceEquals(c1, c2) || (!ReferenceEquals(c1, null) && !ReferenceEquals(c2, null) && c1.m_Value == c2.m_Value); }
        /// <summary>
        /// Builds a new instance with any value, saving and restoring the counter so casting leaves
        /// it undisturbed. (Difficulty)1 == NORMAL is true.
        /// </summary>
        public static explicit operator Difficulty(int a) { int cont = m_Cont; Difficulty cast = new Difficulty(a); m_Cont = cont; return cast; }
        public static implicit operator int(Difficulty c) { return c.m_Value; }

        public override bool Equals(object obj)
        {
            return obj is Difficulty && ((Difficulty)obj).m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value;
        }

        public override string ToString()
        {
            string nomDif;
            switch (Value)
            {
                case 0:
                    nomDif = "EASY";
                    break;
                case 1:
                    nomDif = "NORMAL";
                    break;
                case 2:
                    nomDif = "HARD";
                    break;
                default:
                    // Values outside 0 to 2 give an empty string.
                    nomDif = "";
                    break;
            }
            return nomDif;
        }

        public static Difficulty Parse(string s)
        {
            Difficulty parsed;
            switch(s)
            {
                case "EASY":
                    parsed = EASY;
                    break;
                case "NORMAL":
                    parsed = NORMAL;
                    break;
                case "HARD":
                    parsed = HARD;
                    break;
                default:
                    // Unknown or differently cased names return null.
                    parsed = null;
                    break;
            }
            return parsed;
        }
    }
}
