// Stand-in for the Unity engine (not to be had here): only what VBBuild and the other stand-ins call.
// As in Unity, a component added to an active GameObject, or the components of a GameObject that is
// activated, get their Awake then Start message, sent by reflection so that Harmony patches on them apply.
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            if (_active) Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => _components.Find(c => c is T) as T;

        public void SetActive(bool value)
        {
            bool wasActive = _active;
            _active = value;
            if (value && !wasActive) _components.ForEach(Wake);
        }

        private static void Wake(Component component)
        {
            if (component.awake) return;
            component.awake = true;
            Send(component, "Awake");
            Send(component, "Start");
        }

        private static void Send(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake;
    }

    public class MonoBehaviour : Component
    {
    }

    // An asset bundle: the art is not in the repository, so each asset is a blank GameObject of its name.
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromStream(Stream stream)
        {
            stream.CopyTo(Stream.Null);
            return new AssetBundle();
        }

        public T LoadAsset<T>(string name) where T : Object => new GameObject(name) as T;
    }

    public class Logger
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}

namespace UnityEngine.UI
{
    public class Image
    {
    }
}
