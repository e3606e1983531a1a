// Stand-ins for what can't be had here: the MelonLoader mod loader, UnhollowerBaseLib (the bridge to
// Il2Cpp objects), the Unity engine and the game's own classes (plain, nothing is drawn or played),
// and ModThatIsNotMod, the modding library (a small working replacement).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelonLoader;
using StressLevelZero.Data;
using StressLevelZero.Pool;
using UnhollowerBaseLib;
using UnityEngine;

namespace MelonLoader
{
    public abstract class MelonMod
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
        public static string UserDataDirectory = Path.GetFullPath("UserData");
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

        // A copy of the original; a GameObject gets copies of its components
        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = (T)original.MemberwiseClone();
            if (copy is GameObject gameObject)
                gameObject.components = gameObject.components.ConvertAll(Instantiate<Component>);
            return copy;
        }
    }

    public class Component : Object { }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        // The placeholder prefab has no components, so a missing one is added
        public T GetComponentInChildren<T>() where T : Component, new()
        {
            var component = components.OfType<T>().FirstOrDefault();
            if (component == null)
                components.Add(component = new T());
            return component;
        }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle() : null;

        // The bundle is a placeholder: each asset is an empty GameObject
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
            bundle = AssetBundle.LoadFromFile(Path.Combine(MelonUtils.UserDataDirectory, path));
            return bundle != null;
        }
    }

    public static class CustomItems
    {
        public static SpawnableObject CreateSpawnableObject(GameObject prefab, string title, CategoryFilters category, PoolMode poolMode, int poolSize, bool hidden, bool active) =>
            new SpawnableObject { prefab = prefab, title = title };

        // Shaders are the renderer's: nothing to fix
        public static void FixObjectShaders(GameObject gameObject) { }
    }

    public static class SpawnMenu
    {
        public static List<SpawnableObject> items = new List<SpawnableObject>();

        public static void AddItem(SpawnableObject item) => items.Add(item);
    }
}
