using System.Collections.Generic;

namespace Push.Difficulty
{
    public class DifficultyManager
    {
        #region Singleton & C'tor

        public static DifficultyManager Singleton
        {
            get
            {
                return m_Instance;
            }
        }

        static DifficultyManager() { m_Instance = new DifficultyManager(); }

        #endregion

        #region MonoBehaviour Methods

        /// <summary>
        /// Initialization method. Call before any other method. If already initialized, instead of just "initializing", we will clear any data from
        /// the previous game session of course...
        /// </summary>
        /// <returns>The always returns true, temp.</returns>
        public bool Initialize()
        {
            if (m_Initialized)
            {
                this.Release();
            }
            m_Initialized = true;
            return true;
        }

        public void Release()
        {
            m_DifficultyData.Clear();
            m_Listeners.Clear();
            m_CurrentDifficulty = Difficulty.NORMAL;
        }
        #endregion

        #region Public Methods

        public Difficulty CurrentDifficulty
        {
            get
            {
                return m_CurrentDifficulty;
            }
            set
            {
                this.ChangeDifficulty(value);
            }

        }

        /// <summary>
        /// Changes the difficulty.
        /// </summary>
        /// <param name="difficulty">The difficulty.</param>
        public void ChangeDifficulty(Difficulty difficulty)
        {
            if (m_CurrentDifficulty != difficulty)
            {
                m_CurrentDifficulty = difficulty;
                IDifficultyListener[] listeners = m_Listeners.ToArray();
                int lc = listeners.Length;
                for (int i = 0; i < lc; i++)
                {
                    if (listeners[i] != null)
                        listeners[i].OnDifficultyChanged(difficulty);
                }
                Push.Log.Logger.Log("Difficulty changed to [" + difficulty + "]");
            }
        }

        /// <summary>
        /// Adds the listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        /// <returns>True if everything goes OK, false if listener not added.</returns>
        public bool AddListener(IDifficultyListener listener)
        {
            bool result = false;
            if (m_Listeners.Find((IDifficultyListener l) => { return l == listener; }) == null)
            {
                m_Listeners.Add(listener);
                result = true; 
            }

            return result;
        }

        /// <summary>
        /// Removes the listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public bool RemoveListener(IDifficultyListener listener)
        {
            return m_Listeners.Remove(listener);
        }

        /// <summary>
        /// Gets the difficulty data.
        /// </summary>
        /// <param name="difficulty">The difficulty.</param>
        /// <returns>Returns the data of the requested difficulty. It returns NULL if requested data was not found.</returns>
        public object GetDifficultyData(Difficulty difficulty)
        {
            int difficultyKey = (int)difficulty;
            if (!m_DifficultyData.ContainsKey(difficultyKey))
                return null;
                
            return m_DifficultyData[difficultyKey];
        }

        /// <summary>
        /// Adds the difficulty data.
        /// </summary>
        /// <param name="difficulty">The difficulty.</param>
        /// <param name="data">The data.</param>
        public bool AddDifficultyData(Difficulty difficulty, object data)
        {
            bool result = false;
            int difficultyKey = (int)difficulty;
            if (!m_DifficultyData.ContainsKey(difficultyKey))
            {
                m_DifficultyData.Add(difficultyKey, data);
                result = true;
            }
            return result;
        }
        #endregion

        #region Class members

        private static readonly DifficultyManager m_Instance;

        private bool m_Initialized = false;
        private Difficulty m_CurrentDifficulty = Difficulty.NORMAL;
        private List<IDifficultyListener> m_Listeners = new List<IDifficultyListener>();
        private Dictionary<int, object> m_DifficultyData = new Dictionary<int, object>();

        #endregion

    }
}
