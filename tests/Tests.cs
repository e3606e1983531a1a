/*
 * xUnit tests that run the mod against the stubs. Each test points UserDataDirectory at a new temp
 * folder, empties the shared spawn menu and captures console output, then starts the mod and loads
 * one level. They check that a 16-bit WAV becomes a single radio with its samples and a
 * capitalised title, that a truncated WAV is logged, that a text file is passed over, and that a
 * missing bundle gives no radios. They also check that 8-bit or non-RIFF input leaves
 * failedContructor set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CustomRadios;
using MelonLoader;
using ModThatIsNotMod;
using StressLevelZero.SFX;
using Xunit;

public class Tests
{
    // Stereo, 8000 Hz, an odd-sized LIST chunk before fmt and data
    static byte[] Wav(byte bits, params short[] samples) =>
        [.. "RIFF\0\0\0\0WAVELIST\u0003\0\0\0abc\0fmt \u0010\0\0\0\u0001\0\u0002\0@\u001f\0\0\0}\0\0\u0004\0"u8,
         bits, 0, .. "data"u8, .. BitConverter.GetBytes(samples.Length * 2), .. samples.SelectMany(BitConverter.GetBytes)];

    static string StartAndLoadLevel(string userData)
    {
        MelonUtils.UserDataDirectory = userData;
        SpawnMenu.items.Clear();
        var log = new StringWriter();
        // The stub MelonLogger.Msg writes to Console, so this captures the mod's log.
        Console.SetOut(log);
        var mod = new CustomRadios.CustomRadios();
        mod.OnApplicationStart();
        mod.OnSceneWasInitialized(1, "level");
        return log.ToString();
    }

    [Fact]
    public void SongsBecomeRadios()
    {
        string userData = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(userData + "/AssetBundles");
        File.WriteAllBytes(userData + "/AssetBundles/customradios.melon", []);
        string songs = Directory.CreateDirectory(userData + "/CustomRadios").FullName;
        File.WriteAllBytes(songs + "/indie song.WAV", Wav(16, 16384, -32768));
        // Cutting the last two bytes leaves a data chunk that declares 4 bytes with only 2 left,
        // so WAV returns early.
        File.WriteAllBytes(songs + "/broken.wav", Wav(16, 1, 2)[..^2]);
        File.WriteAllText(songs + "/notes.txt", "");
        // Turkish culture upper-cases i to a dotted capital, so the expected "Indie" needs
        // culture-independent casing.
        CultureInfo.CurrentCulture = new CultureInfo("tr-TR");

        string log = StartAndLoadLevel(userData);

        var item = Assert.Single(SpawnMenu.items);
        Assert.Equal("Indie Song Radio", item.title);
        var sfx = item.prefab.GetComponentInChildren<AmbientSFX>();
        var clip = Assert.Single(sfx.longPlay);
        Assert.Equal(2, clip.channels);
        // 16384 / 32768 gives 0.5 and -32768 / 32768 gives -1.
        Assert.Equal([0.5f, -1f], clip.data);
        Assert.False(sfx._fadeActive);
        Assert.Contains("Could not read " + songs + "/broken.wav", log);
        Assert.DoesNotContain("notes", log);
    }

    [Fact]
    public void MissingBundleGivesNoRadios()
    {
        Assert.Contains("No asset bundle found.", StartAndLoadLevel(Directory.CreateTempSubdirectory().FullName));
        Assert.Empty(SpawnMenu.items);
    }

    [Fact]
    public void WavOfAnotherKindFails()
    {
        Assert.True(new WAV(Wav(8, 0)).failedContructor);
        Assert.True(new WAV("not a wav file"u8.ToArray()).failedContructor);
    }
}
