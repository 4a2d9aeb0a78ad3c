// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the messages Awake, OnEnable,
// OnDisable and OnDestroy, Invoke and coroutines. Engine-owned state stays out of public fields.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override string GetName() => gameObject.name;

        internal override void SetName(string value) => gameObject.name = value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void Dispose()
        {
            if (this is Transform) return;
            gameObject.components.Remove(this);
            base.Dispose();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        bool awake;
        internal bool started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                // The message depends on the object's own active flag, whereas Unity checks
                // activeInHierarchy, so an inactive parent does not hold it back here.
                if (awake && gameObject.activeSelf) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>True while it gets the frame's messages: alive, awake, enabled, on an active object.</summary>
        internal bool Active => this && awake && _enabled && gameObject.activeSelf;

        /// <summary>Awake once, then OnEnable, for a behaviour of an active object in the scene.</summary>
        internal void Awaken()
        {
            if (!gameObject.InScene || !gameObject.activeSelf) return;
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (_enabled && this) Send("OnEnable");
        }

        internal void Deactivate()
        {
            if (awake && _enabled) Send("OnDisable");
        }

        internal override void Dispose()
        {
            if (awake)
            {
                if (_enabled && gameObject.activeSelf) Send("OnDisable");
                Send("OnDestroy");
            }
            base.Dispose();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
    }

    /// <summary>
    /// This stub's Coroutine does not derive from YieldInstruction, unlike Unity's, which does.
    /// </summary>
    public sealed class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
