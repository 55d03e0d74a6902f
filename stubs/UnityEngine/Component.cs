// Engine stand-in: UnityEngine.Component, Behaviour and MonoBehaviour. MonoBehaviour messages
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy...) are found by
// name, private ones included, and called by EngineHost as Unity's player loop calls them.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Component queries, tag and name go through the owning GameObject. Setting enabled makes
    /// EngineHost send OnEnable or OnDisable only after the component has awoken on a live object.
    /// Coroutines, including those started by method name, are run and stopped by EngineHost.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef.transform;

        public new string name
        {
            get => gameObjectRef != null ? gameObjectRef.name : base.name;
            set
            {
                if (gameObjectRef != null)
                {
                    gameObjectRef.name = value;
                }
                base.name = value;
            }
        }

        public string tag
        {
            get => gameObjectRef.tag;
            set => gameObjectRef.tag = value;
        }

        public bool CompareTag(string other) => gameObjectRef.CompareTag(other);

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);

        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();

        public override string ToString() => $"{name} ({GetType().FullName})";
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (gameObjectRef != null && gameObjectRef.IsLive && awoken)
                {
                    if (value)
                    {
                        EngineHost.CallEnable(this);
                    }
                    else
                    {
                        EngineHost.CallDisable(this);
                    }
                }
            }
        }

        internal void SetEnabledSilently(bool value) => enabledValue = value;

        public bool isActiveAndEnabled => enabled && gameObjectRef != null && gameObjectRef.IsLive;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = EngineHost.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutine(routine);

        public void StopAllCoroutines() => EngineHost.StopAllCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }
}
