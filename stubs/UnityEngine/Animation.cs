// Stand-in for the Unity engine (not rebuilt): Animator (keeps its parameters; runs no state machine), the state machine
// callbacks, which whoever plays a state calls, and the legacy Animation component.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        // Bools and triggers; a trigger stays set until ResetTrigger, as GetBool reads it.
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => m_Bools[name] = true;
        public void ResetTrigger(string name) => m_Bools[name] = false;
    }

    public partial struct AnimatorStateInfo { }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // Legacy animation: the clip played last keeps playing (no clip lengths are known).
    public partial class Animation : Behaviour
    {
        string m_Playing;

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => enabled && m_Playing == name;
    }
}
