using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MelonLoader;
using ModThatIsNotMod;
using StressLevelZero.SFX;
using Xunit;

public class Tests
{
    // A stereo file at 8000 Hz with a LIST chunk of odd size before fmt and data
    static byte[] Wav(short bits, params short[] samples)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write("RIFF\0\0\0\0WAVELIST\u0003\0\0\0abc\0fmt \u0010\0\0\0\u0001\0\u0002\0".ToCharArray());
        writer.Write(8000);
        writer.Write(32000);
        writer.Write((short)4);
        writer.Write(bits);
        writer.Write("data".ToCharArray());
        writer.Write(samples.Length * 2);
        foreach (short sample in samples)
            writer.Write(sample);
        return stream.ToArray();
    }

    static string StartAndLoadLevel()
    {
        SpawnMenu.items.Clear();
        var log = new StringWriter();
        Console.SetOut(log);
        var mod = new CustomRadios.CustomRadios();
        mod.OnApplicationStart();
        mod.OnSceneWasInitialized(1, "level");
        return log.ToString();
    }

    [Fact]
    public void SongsBecomeRadios()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        MelonUtils.UserDataDirectory = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(MelonUtils.UserDataDirectory, "AssetBundles"));
        File.WriteAllBytes(Path.Combine(MelonUtils.UserDataDirectory, "AssetBundles/customradios.melon"), []);
        string songs = Directory.CreateDirectory(Path.Combine(MelonUtils.UserDataDirectory, "CustomRadios")).FullName;
        File.WriteAllBytes(Path.Combine(songs, "indie song.wav"), Wav(16, 16384, -32768));
        File.WriteAllBytes(Path.Combine(songs, "broken.wav"), Wav(16, 1, 2)[..^2]);
        File.WriteAllText(Path.Combine(songs, "notes.txt"), "not a song");

        string log = StartAndLoadLevel();
        CultureInfo.CurrentCulture = culture;

        var item = Assert.Single(SpawnMenu.items);
        Assert.Equal("Indie Song Radio", item.title);
        var sfx = item.prefab.GetComponentInChildren<AmbientSFX>();
        var clip = Assert.Single(sfx.longPlay);
        Assert.Equal(2, clip.channels);
        Assert.Equal([0.5f, -1f], clip.data);
        Assert.False(sfx._fadeActive);
        Assert.Contains("Could not read " + Path.Combine(songs, "broken.wav"), log);
    }

    [Fact]
    public void MissingBundleGivesNoRadios()
    {
        MelonUtils.UserDataDirectory = Directory.CreateTempSubdirectory().FullName;
        Assert.Contains("No asset bundle found.", StartAndLoadLevel());
        Assert.Empty(SpawnMenu.items);
    }

    [Fact]
    public void WavReading()
    {
        var wav = new CustomRadios.WAV(Wav(16, 16384, -32768, 0, 32767));
        Assert.False(wav.failedContructor);
        Assert.Equal(8000, wav.Frequency);
        Assert.Equal(2, wav.SampleCount);
        Assert.Equal([0.5f, -1f, 0f, 32767 / 32768f], wav.Samples);
        Assert.True(new CustomRadios.WAV(Wav(8, 0)).failedContructor);
        Assert.True(new CustomRadios.WAV(Encoding.ASCII.GetBytes("not a wav file")).failedContructor);
    }
}
