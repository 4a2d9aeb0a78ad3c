// Stand-in for the engine's GameObject: components, tag, layer, its own active state, the scene it
// lives in, and the scene's search. A game object loaded from Resources (a prefab) is in no scene and
// gets no messages. The active state of parents is not applied to their children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The live game objects of the active scene, in creation order.</summary>
        static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        readonly bool inScene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            AddComponentInternal(typeof(Transform));
            if (inScene) sceneObjects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// An inactive object's behaviours get no messages; activating it wakes those that are not
        /// awake yet, as the engine does for an object built inactive and then activated.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (var behaviour in components.OfType<Behaviour>().ToArray())
                if (value) behaviour.Awaken();
                else behaviour.Deactivate();
        }

        public Scene scene => inScene ? new Scene(Scene.ActiveSceneName) : default;

        public Transform transform => (Transform)components[0];

        internal bool InScene => inScene && !destroyed;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = AddComponentInternal(componentType);
            if (component is Behaviour behaviour) behaviour.Awaken();
            return component;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            Serializer.SetDefaults(component);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => sceneObjects.Where(go => go.activeSelf && go.tag == tag).ToArray();

        /// <summary>The active game objects of the scene, or their components, of the given type.</summary>
        internal static IEnumerable<Object> SceneObjects(Type type)
        {
            var active = sceneObjects.Where(go => go.activeSelf).ToArray();
            return type.IsAssignableFrom(typeof(GameObject)) ? active : active.SelectMany(go => go.components.ToArray()).Where(type.IsInstanceOfType);
        }

        internal override Object Clone()
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (var component in components.Skip(1))
            {
                var clone = copy.AddComponentInternal(component.GetType());
                foreach (var field in Serializer.Fields(component.GetType())) field.SetValue(clone, field.GetValue(component));
            }
            foreach (var behaviour in copy.components.OfType<Behaviour>().ToArray()) behaviour.Awaken();
            return copy;
        }

        internal override void Dispose()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.Dispose();
            foreach (var component in components.Skip(1).ToArray()) component.Dispose();
            transform.parent = null;
            transform.destroyed = true;
            sceneObjects.Remove(this);
            base.Dispose();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal const string ActiveSceneName = "Untitled";

        internal Scene(string name) => this.name = name;

        /// <summary>Null for an object that is in no scene, such as a prefab.</summary>
        public string name { get; }
    }
}
