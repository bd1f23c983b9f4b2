/*
 * Drives the StateMachine component with Screen states that write each callback into one shared
 * list. The tests check the order of those callbacks, the frame on which a queued change takes
 * effect, which state receives updates, and the calls the machine rejects. Changes are queued by
 * SetCurrentState, PushState and PopState and applied on the next EngineLoop step.
 */
using System.Collections.Generic;
using Push.StateMachine;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
    // A game state that writes down what the machine tells it.
    public class Screen : State
    {
        readonly string m_Name;
        readonly List<string> m_Calls;
        /// <summary>
        /// Summed from each OnUpdate delta, so a test can compare it with a number of frames.
        /// </summary>
        public float m_Time;
        public Screen(string name, List<string> calls) { m_Name = name; m_Calls = calls; }
        /// <summary>
        /// Returns true so that InitializeStates succeeds. OnDeinit writes nothing to the list.
        /// </summary>
        public bool OnInit() { m_Calls.Add(m_Name + ".Init"); return true; }
        public bool OnDeinit() { return true; }
        public void OnAttach() { m_Calls.Add(m_Name + ".Attach"); }
        public void OnDettach() { m_Calls.Add(m_Name + ".Dettach"); }
        public void OnEnter() { m_Calls.Add(m_Name + ".Enter"); }
        public void OnExit() { m_Calls.Add(m_Name + ".Exit"); }
        public void OnPause() { m_Calls.Add(m_Name + ".Pause"); }
        public void OnResume() { m_Calls.Add(m_Name + ".Resume"); }
        public void OnUpdate(float deltaTime) { m_Time += deltaTime; }
    }

    public class StateMachineTests
    {
        /// <summary>
        /// Every state added here shares the same calls list, so the list records the order of
        /// calls across states.
        /// </summary>
        static StateMachine.StateMachine Machine(List<string> calls, params string[] names)
        {
            EngineLoop.Reset();
            var fsm = new GameObject("Flow").AddComponent<StateMachine.StateMachine>();
            foreach (string n in names) { fsm.AddState(n, new Screen(n, calls)); }
            return fsm;
        }

        [Fact]
        public void StatesChangeStackAndUpdateOnTheNextFrames()
        {
            var calls = new List<string>();
            var fsm = Machine(calls, "Menu", "Pause");
            // The Attach entries were already logged by AddState in Machine, before any Init.
            Assert.True(fsm.InitializeStates());
            Assert.True(fsm.SetCurrentState("Menu"));
            EngineLoop.Step();
            Assert.True(fsm.PushState("Pause"));
            EngineLoop.Step();
            Assert.True(fsm.PopState());
            EngineLoop.Step();
            Assert.True(fsm.RemoveState("Pause"));
            // Pushing pauses Menu before Pause enters, and popping exits Pause before Menu
            // resumes. Removing a state detaches it.
            Assert.Equal(new[] { "Menu.Attach", "Pause.Attach", "Menu.Init", "Pause.Init", "Menu.Enter", "Menu.Pause", "Pause.Enter",
                "Pause.Exit", "Menu.Resume", "Pause.Dettach" }, calls);
        }

        [Fact]
        public void OnlyTheTopStateUpdatesAndSettingAStatePurgesTheStack()
        {
            var calls = new List<string>();
            var fsm = Machine(calls, "Menu");
            Screen game = new Screen("Game", calls), map = new Screen("Map", calls);
            fsm.AddState("Game", game);
            fsm.AddState("Map", map);
            fsm.SetCurrentState("Game");
            EngineLoop.Run(2);
            fsm.PushState("Map");
            EngineLoop.Run(3);
            // Each change is applied at the start of a step, and the new top updates in that same
            // step. Game gets 2 frames, and Map gets 3 while Game gets none.
            Assert.Equal(2 * EngineLoop.FrameTime, game.m_Time, 4);
            Assert.Equal(3 * EngineLoop.FrameTime, map.m_Time, 4);
            // Pushing a state that is already on the stack fails, and so does setting the state
            // that is already on top.
            Assert.False(fsm.PushState("Game"));
            Assert.False(fsm.SetCurrentState("Map"));
            calls.Clear();
            // An unknown name fails without any callback, as the emptied list shows below.
            Assert.False(fsm.SetCurrentState("Nowhere"));
            fsm.SetCurrentState("Menu");
            EngineLoop.Step();
            // Setting a state exits the whole stack from the top down, with no Resume in between.
            Assert.Equal(new[] { "Map.Exit", "Game.Exit", "Menu.Enter" }, calls);
        }

        [Fact]
        public void QueuedStateCannotBeRemovedAndEmptyStackCannotPop()
        {
            var calls = new List<string>();
            var fsm = Machine(calls, "Game", "GameOver");
            Assert.False(fsm.PopState());
            // A name that is already added is rejected.
            Assert.False(fsm.AddState("Game", new Screen("Game", calls)));
            fsm.PushState("GameOver");
            // The target of a pending push cannot be removed, while Game, which is not in use, can
            // be.
            Assert.False(fsm.RemoveState("GameOver"));
            Assert.True(fsm.RemoveState("Game"));
            fsm.InitializeStates();
            // Initializing a second time fails.
            Assert.False(fsm.InitializeStates());
        }

        [Fact]
        public void StatesInUseCannotBeRemovedAndSettingAStateDropsAPendingPushOrPop()
        {
            var calls = new List<string>();
            var fsm = Machine(calls, "Menu", "Game", "Pause");
            fsm.SetCurrentState("Menu");
            // The current state cannot be removed, whether its change is still pending or already
            // applied.
            Assert.False(fsm.RemoveState("Menu"));
            EngineLoop.Step();
            Assert.False(fsm.RemoveState("Menu"));
            calls.Clear();
            fsm.PushState("Pause");
            // The pending push of Pause is dropped, so Pause never enters.
            fsm.SetCurrentState("Game");
            EngineLoop.Run(2);
            // A pop is accepted even with a single state on the stack. Setting Menu next drops it,
            // so only Game's exit and Menu's entry follow.
            Assert.True(fsm.PopState());
            fsm.SetCurrentState("Menu");
            EngineLoop.Run(2);
            Assert.Equal(new[] { "Menu.Exit", "Game.Enter", "Game.Exit", "Menu.Enter" }, calls);
        }
    }
}
