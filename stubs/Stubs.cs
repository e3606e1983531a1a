// Stand-ins for MelonLoader, the Il2Cpp bridge, Unity and the game (plain: nothing is drawn or
// played), and a small working ModThatIsNotMod (the modding library).
using System.Collections.Generic;
using System.IO;
using StressLevelZero.Data;
using UnhollowerBaseLib;
using UnityEngine;

namespace MelonLoader
{
    public class MelonMod
    {
        public virtual void OnApplicationStart() { }

        public virtual void OnSceneWasInitialized(int buildIndex, string sceneName) { }
    }

    public static class MelonLogger
    {
        public static void Msg(string text) => System.Console.WriteLine(text);
    }

    public static class MelonUtils
    {
        // The game folder's UserData
        public static string UserDataDirectory = "UserData";
    }
}

namespace UnhollowerBaseLib
{
    public class Il2CppObjectBase
    {
        public T Cast<T>() where T : Il2CppObjectBase => (T)this;
    }

    public class Il2CppReferenceArray<T> : List<T>
    {
        public Il2CppReferenceArray(T[] items) : base(items) { }
    }
}

namespace UnityEngine
{
    public class Object : Il2CppObjectBase
    {
        public string name;

        /// <summary>
        /// A shallow copy: the clone shares the original's component list, while Unity copies the
        /// object together with its components and children.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();
    }

    public class Component : Object { }

    public class GameObject : Object
    {
        List<Component> components = [];

        // Adds one where the prefab has none
        public T GetComponentInChildren<T>() where T : Component, new()
        {
            var component = (T)components.Find(c => c is T);
            // Unity returns null here instead of adding a component.
            if (component == null)
                components.Add(component = new T());
            return component;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Any existing file counts as a bundle, even an empty one; Unity gives null for a file
        /// that is not a valid bundle.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle() : null;

        // Each asset is a new empty GameObject
        public Object LoadAsset(string name) => new GameObject { name = name };
    }

    public class AudioClip : Object
    {
        public int channels;
        public float[] data;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, data = new float[lengthSamples * channels] };

        public void SetData(float[] data, int offsetSamples) => data.CopyTo(this.data, offsetSamples * channels);
    }
}

namespace StressLevelZero.SFX
{
    public class AmbientSFX : Component
    {
        public Il2CppReferenceArray<AudioClip> longPlay;
        public bool _fadeActive = true;
    }
}

namespace StressLevelZero.Data
{
    public enum CategoryFilters { None }

    public class SpawnableObject
    {
        public GameObject prefab;
        public string title;
    }
}

namespace StressLevelZero.Pool
{
    public enum PoolMode { Infinite }
}

namespace ModThatIsNotMod
{
    public static class AssetBundles
    {
        public static bool LoadFromUserData(string path, out AssetBundle bundle)
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(MelonLoader.MelonUtils.UserDataDirectory, path));
            return bundle != null;
        }
    }

    public static class CustomItems
    {
        public static SpawnableObject CreateSpawnableObject(GameObject prefab, string title, CategoryFilters category, StressLevelZero.Pool.PoolMode mode, int size, bool hidden, bool active) =>
            new SpawnableObject { prefab = prefab, title = title };

        // Shaders are the renderer's
        public static void FixObjectShaders(GameObject gameObject) { }
    }

    public static class SpawnMenu
    {
        public static List<SpawnableObject> items = [];

        public static void AddItem(SpawnableObject item) => items.Add(item);
    }
}
