// Stand-in for the engine's UnityEngine.Object: names, the engine's null rules, destruction,
// copies and scene searches. Not the engine; only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        public static implicit operator bool(Object obj) => !IsNull(obj);

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// The engine defers Destroy to the end of the current frame, leaving the object non-null
        /// until then; this stub destroys at once.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.Dispose();
        }

        internal virtual void Dispose() => destroyed = true;

        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

        internal virtual Object Clone() => throw new NotSupportedException("Only game objects can be instantiated.");

        public static Object FindObjectOfType(Type type) => GameObject.SceneObjects(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type) => GameObject.SceneObjects(type).ToArray();

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls a parameterless method by name, whatever its access, as the engine calls its messages.
        /// </summary>
        internal object Send(string method)
        {
            var type = GetType();
            if (!methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; info == null && t != null && t != typeof(Object); t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            try
            {
                return info?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
