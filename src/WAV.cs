using System;
using System.Text;

namespace CustomRadios
{
    // 16-bit PCM RIFF/WAVE; failedContructor stays set for anything else
    public class WAV
    {
        public bool failedContructor = true;
        // SampleCount is per channel; Samples are interleaved, scaled to -1..1
        public int Frequency, ChannelCount, SampleCount;
        public float[] Samples;

        public WAV(byte[] bytes)
        {
            if (bytes.Length < 12 || Id(bytes, 0) != "RIFF" || Id(bytes, 8) != "WAVE")
                return;
            // Walks the chunks, skipping all but fmt and data
            for (int position = 12; position + 8 <= bytes.Length;)
            {
                string id = Id(bytes, position);
                int size = BitConverter.ToInt32(bytes, position + 4);
                position += 8;
                if (size < 0 || size > bytes.Length - position)
                    return;
                if (id == "fmt ")
                {
                    // Format 1 is PCM
                    if (size < 16 || BitConverter.ToInt16(bytes, position) != 1 || BitConverter.ToInt16(bytes, position + 14) != 16)
                        return;
                    ChannelCount = BitConverter.ToInt16(bytes, position + 2);
                    Frequency = BitConverter.ToInt32(bytes, position + 4);
                }
                else if (id == "data" && ChannelCount > 0)
                {
                    SampleCount = size / 2 / ChannelCount;
                    Samples = new float[SampleCount * ChannelCount];
                    for (int i = 0; i < Samples.Length; i++)
                        Samples[i] = BitConverter.ToInt16(bytes, position + 2 * i) / 32768f;
                    failedContructor = false;
                    return;
                }
                // Chunks are padded to an even size
                position += size + size % 2;
            }
        }

        private static string Id(byte[] bytes, int index) => Encoding.ASCII.GetString(bytes, index, 4);
    }
}
