/*
 * Checks the ProgressManager: a story graph of states and events read from Progress.xml, free
 * events with repeats and conditions, save strings, and per-object data kept in blackboards across
 * scene loads. Story and Deed name the states and events as static instances, and Boot registers
 * each under the string the XML uses before any scene is loaded. The Level1 scene builds a Level
 * whose progress file is Progress.xml, and the state in place when it comes up reaches
 * RestoreState; the Cellar scene builds a door carrying ProgressInGame and a Lock with a stored
 * field. Tests that need the graph without a scene parse the XML directly with ProgressParseFile.
 */
using System;
using System.IO;
using Push.Progress;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Push.Tests
{
    // The game's names for the graph in Data/Resources/Progress.xml
    public class Story : States
    {
        /// <summary>
        /// Each instance is a distinct value; it is tied to its name only through AddStateString in
        /// Boot.
        /// </summary>
        public static readonly Story INTRO = new Story(), LEVEL1 = new Story(), END = new Story();
    }

    public class Deed : Events
    {
        public static readonly Deed TALKED = new Deed(), DOOR_OPEN = new Deed(), BOSS_DEAD = new Deed(), SECRET_FOUND = new Deed(), ALARM = new Deed();
    }

    // A game's events made after a cast (loading a save casts)
    public class LateDeed : Events
    {
        /// <summary>
        /// A game event type made at test time rather than as a static field, used to check that a
        /// new instance stays unequal to existing events.
        /// </summary>
        public LateDeed() { }
    }

    public class Level : ProgressLevel
    {
        public States m_Restored, m_Changed;
        /// <summary>
        /// StateChanged keeps each new state; RestoreState keeps the state the manager had when the
        /// level came up, which the first test sees as INTRO.
        /// </summary>
        public override void StateChanged(States newState) { m_Changed = newState; }
        protected override void RestoreState(States currentState) { m_Restored = currentState; }
    }

    [WantStoreProgress]
    public class Lock : MonoBehaviour
    {
        /// <summary>
        /// Stored per object along with its transform, as the first test shows when Cellar is
        /// loaded again.
        /// </summary>
        [StoreField] public int m_Turns;
    }

    public class ProgressTests
    {
        static ProgressManager Pm { get { return ProgressManager.Singleton; } }
        static GameObject s_Door;

        // The game's bootstrap: manager, names of the XML, levels.
        static void Boot()
        {
            EngineLoop.Reset();
            Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
            Pm.Initialize();
            // Registered before any scene loads or ParseFile call, so the names in the XML can be
            // matched to these instances.
            States.AddStateString("INTRO", Story.INTRO);
            States.AddStateString("LEVEL1", Story.LEVEL1);
            States.AddStateString("END", Story.END);
            Events.AddEventString("TALKED", Deed.TALKED);
            Events.AddEventString("DOOR_OPEN", Deed.DOOR_OPEN);
            Events.AddEventString("BOSS_DEAD", Deed.BOSS_DEAD);
            Events.AddEventString("SECRET_FOUND", Deed.SECRET_FOUND);
            Events.AddEventString("ALARM", Deed.ALARM);
            // The function runs on every load, so each Cellar load makes a new door and s_Door
            // always holds the latest one.
            EngineLoop.Scenes["Level1"] = () => new GameObject("Level1").AddComponent<Level>().m_ProgressXmlFile = Resources.Load<TextAsset>("Progress");
            EngineLoop.Scenes["Cellar"] = () =>
            {
                s_Door = new GameObject("Door");
                // Inactive while components are added, so ProgressInGame wakes with Lock already
                // on the object.
                s_Door.SetActive(false);
                s_Door.AddComponent<ProgressInGame>();
                s_Door.AddComponent<Lock>();
                s_Door.SetActive(true);
            };
        }

        static void Load(string scene)
        {
            Application.LoadLevel(scene);
            EngineLoop.Run(2);
        }

        [Fact]
        public void StoryRunsFromXmlAndComesBackFromItsSaveString()
        {
            Boot();
            Load("Cellar");
            GameObject door = s_Door;
            // Changed before Cellar is left; the later Cellar load gives the new door back (1, 2,
            // 3) and 2.
            door.transform.position = new Vector3(1, 2, 3);
            door.GetComponent<Lock>().m_Turns = 2;
            Load("Level1");
            var level = Object.FindObjectOfType<Level>();
            Assert.Equal("INTRO", level.m_Restored.ToString());

            // Events complete by name or by instance; after DOOR_OPEN the level is told of LEVEL1.
            Assert.True(Pm.CompleteEvent("TALKED"));
            Assert.True(Pm.CompleteEvent(Deed.DOOR_OPEN));
            Assert.Equal("LEVEL1", level.m_Changed.ToString());
            // As a free event, SECRET_FOUND returns false on the first two calls and true on the
            // third.
            Assert.False(Pm.CompleteFreeEvent(Deed.SECRET_FOUND));
            Assert.False(Pm.CompleteFreeEvent(Deed.SECRET_FOUND));
            Assert.True(Pm.CompleteFreeEvent(Deed.SECRET_FOUND));
            Assert.True(Pm.CompleteEvent("BOSS_DEAD"));
            Assert.Equal("END", Pm.CurrentState.ToString());
            // Taken at END; after ResetGameProgress clears the progress, DeserializeData brings
            // back END, which the level is told of, plus completed states, events and free events.
            string save = Pm.SerializeData();

            Pm.ResetGameProgress();
            Assert.False(Pm.CheckEventCompleted(Deed.SECRET_FOUND));
            Pm.DeserializeData(save);
            Assert.Equal("END", level.m_Changed.ToString());
            Assert.True(Pm.CheckStateCompleted(Story.LEVEL1));
            Assert.True(Pm.CheckEventCompleted(Deed.TALKED));
            Assert.True(Pm.CheckEventCompleted(Deed.SECRET_FOUND));
            // Compared by Value, and only SECRET_FOUND was completed as a free event.
            Assert.Equal(new[] { Deed.SECRET_FOUND.Value }, Array.ConvertAll(Pm.GetCompletedFreeEvents(), e => e.Value));

            Load("Cellar");
            door = s_Door;
            // The door made by this load gets the stored position and m_Turns back, even with a
            // save, reset and load in between.
            Assert.Equal(new Vector3(1, 2, 3), door.transform.position);
            Assert.Equal(2, door.GetComponent<Lock>().m_Turns);
        }

        [Fact]
        public void ObjectSwitchedOffStaysOffWhenItsLevelComesBack()
        {
            Boot();
            Load("Cellar");
            GameObject first = s_Door;
            // Deactivated before leaving Cellar, so the new door made on the next Cellar load
            // starts inactive.
            first.SetActive(false);
            Load("Level1");
            Load("Cellar");
            Assert.NotSame(first, s_Door);
            Assert.False(s_Door.activeSelf);
        }

        [Fact]
        public void OnlyEventsOfTheCurrentStateCompleteAndOnlyOnce()
        {
            Boot();
            ProgressParseFile.ParseFile(Resources.Load<TextAsset>("Progress"));
            // BOSS_DEAD is not an event of the current state and NOBODY has no registered name, so
            // both fail; TALKED completes once only and leaves the state at INTRO, still not
            // completed.
            Assert.False(Pm.CompleteEvent("BOSS_DEAD"));
            Assert.False(Pm.CompleteEvent("NOBODY"));
            Assert.True(Pm.CompleteEvent("TALKED"));
            Assert.False(Pm.CompleteEvent("TALKED"));
            Assert.Equal("INTRO", Pm.CurrentState.ToString());
            Assert.False(Pm.CheckStateCompleted(Story.INTRO));
        }

        [Fact]
        public void PointsArePaidOnTheLastRepeatAndOnlyWhileTheConditionsHold()
        {
            Boot();
            ProgressParseFile.ParseFile(Resources.Load<TextAsset>("Progress"));
            // Worth 10 points, needing DOOR_OPEN completed and ALARM not, with 2 repeats. points
            // is set on every call: the first returns false with 0, the second true but 0 because
            // DOOR_OPEN is not done.
            var secret = new ProgressEvent(Deed.SECRET_FOUND, 10, "DOOR_OPEN;!ALARM", 2);
            int points = -1;
            Assert.False(secret.SetCompleted(ref points));
            Assert.Equal(0, points);
            Assert.True(secret.SetCompleted(ref points));
            Assert.Equal(0, points);

            Pm.CompleteEvent("DOOR_OPEN");
            // Reset starts the repeat count again, so the second SetCompleted below is again the
            // completing one, now paying 10.
            secret.Reset();
            secret.SetCompleted(ref points);
            Assert.True(secret.SetCompleted(ref points));
            Assert.Equal(10, points);

            Pm.CompleteFreeEvent(Deed.ALARM);
            secret.Reset();
            secret.SetCompleted(ref points);
            secret.SetCompleted(ref points);
            // ALARM now completed breaks the !ALARM condition, so the completing call pays 0.
            Assert.Equal(0, points);
        }

        [Fact]
        public void AResetProgressWithAnEmptyBlackboardEntrySavesAndLoads()
        {
            Boot();
            ProgressParseFile.ParseFile(Resources.Load<TextAsset>("Progress"));
            Pm.CompleteEvent("TALKED");
            Pm.ResetGameProgress();
            // An empty byte array must come back from the round trip as an empty entry, not a
            // missing one.
            Pm.BlackBoards.InsertData("Cellar", "Door", new byte[0]);
            string save = Pm.SerializeData();
            Pm.DeserializeData(save);
            Assert.Empty(Pm.BlackBoards.RetrieveData("Cellar", "Door"));
            // ResetGameProgress ran before saving, so the loaded progress has nothing completed.
            Assert.False(Pm.CheckStateCompleted(Story.INTRO));
        }

        [Fact]
        public void EventsNamedAfterACastKeepTheirOwnValues()
        {
            Boot();
            // Casting an event's Value back to Events gives an object equal to TALKED under the ==
            // overload.
            Events talked = (Events)Deed.TALKED.Value;
            Assert.True(talked == Deed.TALKED);
            Assert.True(new LateDeed() != Deed.DOOR_OPEN);
        }

        [Fact]
        public void ANewSessionForgetsTheLastAndBadSaveDataChangesNothing()
        {
            Boot();
            ProgressParseFile.ParseFile(Resources.Load<TextAsset>("Progress"));
            Pm.CompleteEvent("TALKED");
            // Initialize starts a new session: the graph has to be parsed again and TALKED is no
            // longer completed.
            Pm.Initialize();
            ProgressParseFile.ParseFile(Resources.Load<TextAsset>("Progress"));
            Assert.False(Pm.CheckEventCompleted(Deed.TALKED));

            Pm.CompleteEvent("TALKED");
            // Unusable save data leaves the progress as it was: TALKED stays completed and the
            // state stays INTRO.
            Pm.DeserializeData("1¡2");
            Assert.True(Pm.CheckEventCompleted(Deed.TALKED));
            Assert.Equal("INTRO", Pm.CurrentState.ToString());
        }
    }
}
