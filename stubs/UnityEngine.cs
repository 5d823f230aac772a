// Stand-in for Unity, the game's engine (not the real one): a game object's components, the game's assets
// by path, and its log on the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        private readonly object[] components;

        public GameObject(params object[] components)
        {
            this.components = components;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public static class Resources
    {
        // The game's assets by path, as the game lays them out.
        public static Dictionary<string, object> Assets { get; } = new Dictionary<string, object>();

        public static T Load<T>(string path)
        {
            // A missing path throws here, while Unity's Resources.Load gives null.
            return (T)Assets[path];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
