// Stand-in for the Unity engine (not rebuilt): Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject go;
        /// <summary>
        /// Nothing here checks destroyed, so a destroyed component still returns its object and
        /// passes every call on to it. Unity throws MissingReferenceException on such access.
        /// </summary>
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        /// <summary>
        /// Any string is compared as it is. Unity reports a tag that is not defined in the tag
        /// manager.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);

        internal override void DestroyNow()
        {
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            if (this is Behaviour b && b.enabled && b.awoken && go.activeInHierarchy) b.Disabled();
            Destroyed();
            go.components.Remove(this);
        }
        // Last step of a destruction: OnDestroy for a woken behaviour, then Unity's null.
        internal void Destroyed()
        {
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (this is Behaviour b && b.awoken) Messages.Call(this, "OnDestroy");
            destroyed = true;
        }
    }

    public partial class Behaviour : Component
    {
        internal bool enabledField = true, awoken, started;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (awoken && go.activeInHierarchy) { if (value) Messages.Call(this, "OnEnable"); else Disabled(); }
            }
        }
        public bool isActiveAndEnabled => enabledField && go.activeInHierarchy;

        // The object became active in the hierarchy: Awake once, then OnEnable when enabled; Start waits for the next frame.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
                EngineLoop.pendingStarts.Add(this);
            }
            if (enabledField) Messages.Call(this, "OnEnable");
        }
        internal void Disabled() => Messages.Call(this, "OnDisable");
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Messages.Call(this, methodName, value, out var r);
            if (r is IEnumerator e) return EngineLoop.StartRoutine(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopRoutines(c => c.owner == this && c.root == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopRoutines(c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopRoutines(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => EngineLoop.StopRoutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

    }
}
