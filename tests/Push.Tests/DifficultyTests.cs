/*
 * Checks the DifficultyManager singleton: data kept per difficulty, listeners told of a change,
 * and Initialize forgetting everything. Boot resets the engine, calls Initialize, registers lives
 * 5, 3 and 1 for EASY, NORMAL and HARD, and adds a Hud as listener. Hud reads the data for the new
 * difficulty back from the singleton inside its callback, and Quitter removes itself from inside
 * its callback, so the manager must cope with its listener list changing during a notification.
 */
using Push.Difficulty;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
    /// <summary>
    /// Counts notifications and keeps the data the manager holds for the difficulty it was told of;
    /// with HARD that is 1.
    /// </summary>
    public class Hud : MonoBehaviour, IDifficultyListener
    {
        public int m_Calls;
        public object m_Lives;
        public void OnDifficultyChanged(Difficulty.Difficulty difficulty)
        {
            m_Calls++;
            m_Lives = DifficultyManager.Singleton.GetDifficultyData(difficulty);
        }
    }

    public class Quitter : IDifficultyListener
    {
        public int m_Calls;
        /// <summary>
        /// Removes itself while being notified; the third test checks that another listener in the
        /// same notification is still called.
        /// </summary>
        public void OnDifficultyChanged(Difficulty.Difficulty difficulty) { m_Calls++; DifficultyManager.Singleton.RemoveListener(this); }
    }

    public class DifficultyTests
    {
        static DifficultyManager Dm { get { return DifficultyManager.Singleton; } }

        // The game's bootstrap: lives per difficulty, the HUD listens.
        static Hud Boot()
        {
            EngineLoop.Reset();
            Dm.Initialize();
            Dm.AddDifficultyData(Difficulty.Difficulty.EASY, 5);
            Dm.AddDifficultyData(Difficulty.Difficulty.NORMAL, 3);
            Dm.AddDifficultyData(Difficulty.Difficulty.HARD, 1);
            Hud hud = new GameObject("Hud").AddComponent<Hud>();
            Dm.AddListener(hud);
            return hud;
        }

        [Fact]
        public void ChosenDifficultyReachesTheListenersWithItsData()
        {
            Hud hud = Boot();
            // Setting the property notifies listeners just as ChangeDifficulty does, and HARD's
            // data is 1.
            Dm.CurrentDifficulty = Difficulty.Difficulty.Parse("HARD");
            Assert.Equal(1, hud.m_Calls);
            Assert.Equal(1, hud.m_Lives);
            Assert.Equal("HARD", Dm.CurrentDifficulty.ToString());
        }

        [Fact]
        public void SameDifficultyDuplicateDataAndRemovedListenerAreNoNews()
        {
            Hud hud = Boot();
            // Adding a listener already present, or data for a difficulty that already has some,
            // returns false.
            Assert.False(Dm.AddListener(hud));
            Assert.False(Dm.AddDifficultyData(Difficulty.Difficulty.HARD, 9));
            // NORMAL is the choice after Initialize, as the last test shows, so this is no change
            // and hud is not called; once removed, hud misses the EASY change too, leaving m_Calls
            // at 0.
            Dm.ChangeDifficulty(Difficulty.Difficulty.NORMAL);
            Assert.True(Dm.RemoveListener(hud));
            Dm.ChangeDifficulty(Difficulty.Difficulty.EASY);
            Assert.Equal(0, hud.m_Calls);
            // Parse returns null for a name with no difficulty.
            Assert.Null(Difficulty.Difficulty.Parse("INSANE"));
        }

        [Fact]
        public void UnknownNameComparesWithNullAndAListenerMayLeaveInItsCallback()
        {
            Hud hud = Boot();
            Difficulty.Difficulty insane = Difficulty.Difficulty.Parse("INSANE");
            // The == and != overloads take the null from Parse as equal to null and unequal to a
            // real difficulty, without throwing.
            Assert.True(insane == null);
            Assert.False(insane == Difficulty.Difficulty.EASY);
            Assert.True(Difficulty.Difficulty.EASY != insane);

            var quitter = new Quitter();
            // hud is removed and added again after quitter; the test expects hud to get its one
            // call even though quitter leaves during the same notification.
            Dm.RemoveListener(hud);
            Dm.AddListener(quitter);
            Dm.AddListener(hud);
            Dm.ChangeDifficulty(Difficulty.Difficulty.HARD);
            Assert.Equal(1, quitter.m_Calls);
            Assert.Equal(1, hud.m_Calls);
            // quitter already removed itself, so a second removal returns false.
            Assert.False(Dm.RemoveListener(quitter));
        }

        [Fact]
        public void InitializeAgainForgetsDataListenersAndChoice()
        {
            Hud hud = Boot();
            Dm.ChangeDifficulty(Difficulty.Difficulty.EASY);
            // Initialize drops data and listeners and resets the choice to NORMAL; the HARD change
            // below therefore leaves hud at the one call it got for EASY.
            Dm.Initialize();
            Assert.Equal("NORMAL", Dm.CurrentDifficulty.ToString());
            Assert.Null(Dm.GetDifficultyData(Difficulty.Difficulty.EASY));
            Dm.ChangeDifficulty(Difficulty.Difficulty.HARD);
            Assert.Equal(1, hud.m_Calls);
        }
    }
}
