/*
 * Turns .wav files from a user-data folder into Unity audio clips at startup. Then, each time a
 * scene initializes, it builds one spawnable radio per clip from a prefab in an asset bundle and
 * adds it to the spawn menu. The clip list is filled once by OnApplicationStart and read by
 * LoadSongs on every scene. If the bundle fails to load, no clips are read, so LoadSongs loops
 * zero times and never touches the missing bundle.
 */
using MelonLoader;
using System.IO;
using System.Collections.Generic;
using StressLevelZero.SFX;
using StressLevelZero.Data;
using StressLevelZero.Pool;
using ModThatIsNotMod;
using System.Linq;
using UnityEngine;
using System.Globalization;
using UnhollowerBaseLib;

namespace CustomRadios
{
    public class CustomRadios : MelonMod
    {
        // Variables
        AssetBundle bundle;
        string musicFolder = "CustomRadios";
        private string radioBundleName = "AssetBundles/customradios.melon";
        private string radioPrefabName = "Radio.prefab";

        private List<AudioClip> audioClips = new List<AudioClip>();

        // Loading
        public override void OnApplicationStart()
        {
            if (AssetBundles.LoadFromUserData(radioBundleName, out bundle))
            {
                // Music Radios
                string musicFolderPath = Path.Combine(MelonLoader.MelonUtils.UserDataDirectory, musicFolder);
                // CreateDirectory does nothing if the folder already exists, so this only makes
                // sure there is a place for users to drop files.
                Directory.CreateDirectory(musicFolderPath);
                var files = Directory.GetFiles(musicFolderPath).ToList();
                // The loop walks backwards so RemoveAt never shifts an entry that has not been
                // checked yet.
                for (int i = files.Count - 1; i >= 0; i--)
                    // Only wav files
                    if (!files[i].ToLowerInvariant().Contains(".wav"))
                        files.RemoveAt(i);
                
                for (int i = 0; i < files.Count; i++)
                {
                    // Load Clip
                    string soundName = Path.GetFileNameWithoutExtension(files[i]);
                    // For example, "my song.wav" becomes "My Song" here and "My Song Radio" after
                    // the suffix.
                    soundName = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(soundName);
                    soundName += " Radio";
                    byte[] bytes = File.ReadAllBytes(files[i]);
                    WAV wav = new WAV(bytes);
                    // A file the WAV parser rejects is logged and skipped, so one bad file does
                    // not stop the others.
                    if (wav.failedContructor)
                    {
                        MelonLogger.Msg("Could not read " + files[i]);
                        continue;
                    }
                    // Streaming is off, so the samples are held in the clip through the SetData
                    // call at offset 0.
                    var clip = AudioClip.Create(soundName, wav.SampleCount, wav.ChannelCount, wav.Frequency, false);
                    clip.SetData(wav.Samples, 0);
                    
                    // Add Clip
                    if (clip != null)
                    {
                        audioClips.Add(clip);
                        MelonLogger.Msg("Added " + files[i]);
                    }
                    else
                    {
                        MelonLogger.Msg("Could not read " + files[i]);
                    }
                }
            }
            else
            {
                MelonLogger.Msg("No asset bundle found.");
                MelonLogger.Msg("Make sure " + radioBundleName + " is in " + Path.Combine(MelonUtils.UserDataDirectory, "AssetBundles"));
            }
        }

        /// <summary>
        /// This runs on every scene initialization, so the radios are created and added to the
        /// spawn menu again for each scene.
        /// </summary>
        public override void OnSceneWasInitialized(int buildIndex, string sceneName)
        {
            LoadSongs();
        }

        private void LoadSongs()
        {
            for (int i = 0; i < audioClips.Count; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(bundle.LoadAsset(radioPrefabName).Cast<GameObject>());
                AmbientSFX sfx = gameObject.GetComponentInChildren<AmbientSFX>();
                CustomItems.FixObjectShaders(gameObject);
                // This swaps the prefab's long-play list for an array holding only this clip.
                sfx.longPlay = new Il2CppReferenceArray<AudioClip>(new AudioClip[] { audioClips[i] });
                sfx._fadeActive = false;

                // The clip's title, such as "My Song Radio", becomes the spawn menu entry name.
                SpawnableObject spawnableObject = CustomItems.CreateSpawnableObject(gameObject, audioClips[i].name, CategoryFilters.None, PoolMode.Infinite, 10, false, true);
                SpawnMenu.AddItem(spawnableObject);
            }
        }
    }
}
