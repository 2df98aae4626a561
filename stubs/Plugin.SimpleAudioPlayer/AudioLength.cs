// Part of the stand-in for Plugin.SimpleAudioPlayer: reads how long a WAV or MP3 (MPEG layer III)
// clip lasts from its headers; null for anything else.
using System;
using System.Buffers.Binary;
using System.Text;

namespace Plugin.SimpleAudioPlayer
{
    static class AudioLength
    {
        static readonly int[] Mpeg1Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        static readonly int[] Mpeg2Kbps = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
        static readonly int[] Mpeg1SampleRates = { 44100, 48000, 32000 };

        /// <summary>
        /// Only WAV and MPEG layer III clips give a length here, so the player stub's Load returns
        /// false for other formats that the plugin can play on a device.
        /// </summary>
        public static TimeSpan? Of(byte[] data)
        {
            return Wave(data) ?? Mpeg(data);
        }

        static TimeSpan? Wave(byte[] data)
        {
            if (data.Length < 12 || Text(data, 0, 4) != "RIFF" || Text(data, 8, 4) != "WAVE")
            {
                return null;
            }
            long bytesPerSecond = 0;
            long position = 12;
            while (position + 8 <= data.Length)
            {
                var id = Text(data, (int)position, 4);
                long size = BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan((int)position + 4, 4));
                if (id == "fmt " && size >= 12 && position + 20 <= data.Length)
                {
                    bytesPerSecond = BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan((int)position + 16, 4));
                }
                else if (id == "data" && bytesPerSecond > 0)
                {
                    // A clip cut short plays only the bytes that are there.
                    var bytes = Math.Min(size, data.Length - position - 8);
                    return TimeSpan.FromSeconds((double)bytes / bytesPerSecond);
                }
                position += 8 + size + (size & 1);
            }
            return null;
        }

        static TimeSpan? Mpeg(byte[] data)
        {
            var start = 0;
            if (data.Length >= 10 && Text(data, 0, 3) == "ID3")
            {
                start = 10 + ((data[6] & 0x7F) << 21 | (data[7] & 0x7F) << 14 | (data[8] & 0x7F) << 7 | (data[9] & 0x7F));
                if ((data[5] & 0x10) != 0)
                {
                    start += 10;
                }
            }
            // The first frame is taken when the frame after it starts where its header says.
            var end = Math.Min(data.Length - 4, start + 65536);
            for (var i = start; i <= end; i++)
            {
                var length = FrameLength(data, i, out var kbps);
                if (length > 0 && (i + length >= data.Length || FrameLength(data, i + length, out _) > 0))
                {
                    // Constant bit rate assumed.
                    return TimeSpan.FromSeconds((data.Length - i) * 8.0 / (kbps * 1000.0));
                }
            }
            return null;
        }

        static int FrameLength(byte[] data, int i, out int kbps)
        {
            kbps = 0;
            if (i < 0 || i + 4 > data.Length || data[i] != 0xFF || (data[i + 1] & 0xE0) != 0xE0)
            {
                return 0;
            }
            var version = (data[i + 1] >> 3) & 3; // 3 = MPEG-1, 2 = MPEG-2, 0 = MPEG-2.5, 1 reserved
            var layer = (data[i + 1] >> 1) & 3; // 1 = layer III
            var bitrateIndex = data[i + 2] >> 4;
            var rateIndex = (data[i + 2] >> 2) & 3;
            if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
            {
                return 0;
            }
            var padding = (data[i + 2] >> 1) & 1;
            var sampleRate = Mpeg1SampleRates[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
            kbps = (version == 3 ? Mpeg1Kbps : Mpeg2Kbps)[bitrateIndex];
            var samplesFactor = version == 3 ? 144 : 72;
            return samplesFactor * kbps * 1000 / sampleRate + padding;
        }

        static string Text(byte[] data, int offset, int count)
        {
            return Encoding.ASCII.GetString(data, offset, count);
        }
    }
}
