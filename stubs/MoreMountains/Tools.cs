// Stand-in for the MoreMountains tools library: singleton access and the poolable base.
using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>The T of the scene, else a new game object with a T.</summary>
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = (T)Object.FindObjectOfType(typeof(T)) ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }

    public class PersistentSingleton<T> : Singleton<T> where T : Component { }

    public class PoolableObject : MonoBehaviour { }
}
