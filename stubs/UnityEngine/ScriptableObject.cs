// Stand-in for the engine's ScriptableObject: a data object that gets OnEnable when created or
// loaded and OnDisable, OnDestroy when destroyed.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            obj.Send("OnEnable");
            return obj;
        }

        internal override void Dispose()
        {
            Send("OnDisable");
            Send("OnDestroy");
            base.Dispose();
        }
    }
}
