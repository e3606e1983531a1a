using System;
using System.Text;

namespace CustomRadios
{
    // A RIFF/WAVE file of 16-bit PCM; failedContructor is set for anything else
    public class WAV
    {
        public bool failedContructor;
        public int Frequency;
        public int ChannelCount;
        // Frames, per channel
        public int SampleCount;
        // All channels, interleaved as in the file, scaled to -1..1
        public float[] Samples;

        public WAV(byte[] bytes)
        {
            failedContructor = !Read(bytes);
        }

        // Walks the chunks, skipping all but fmt and data
        private bool Read(byte[] bytes)
        {
            if (bytes.Length < 12 || Id(bytes, 0) != "RIFF" || Id(bytes, 8) != "WAVE")
                return false;
            for (int position = 12; position + 8 <= bytes.Length;)
            {
                string id = Id(bytes, position);
                int size = BitConverter.ToInt32(bytes, position + 4);
                position += 8;
                if (size < 0 || size > bytes.Length - position)
                    return false;
                if (id == "fmt ")
                {
                    // Format 1 is PCM
                    if (size < 16 || BitConverter.ToInt16(bytes, position) != 1 || BitConverter.ToInt16(bytes, position + 14) != 16)
                        return false;
                    ChannelCount = BitConverter.ToInt16(bytes, position + 2);
                    Frequency = BitConverter.ToInt32(bytes, position + 4);
                }
                else if (id == "data")
                {
                    if (ChannelCount < 1)
                        return false;
                    SampleCount = size / 2 / ChannelCount;
                    Samples = new float[SampleCount * ChannelCount];
                    for (int i = 0; i < Samples.Length; i++)
                        Samples[i] = BitConverter.ToInt16(bytes, position + 2 * i) / 32768f;
                    return true;
                }
                // Chunks are padded to an even size
                position += size + size % 2;
            }
            return false;
        }

        private static string Id(byte[] bytes, int index) => Encoding.ASCII.GetString(bytes, index, 4);
    }
}
