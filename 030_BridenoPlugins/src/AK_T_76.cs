/*
 * Deinterleaves two consecutive two-channel sample blocks from incoming register data into fixed
 * regions of a 6000-value buffer, then swaps that buffer in for the original data. Each block's
 * raw 1024 values are also kept per key. The results go to 3000–4023 and 4024–5047.
 */
using Brideno;
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class AK_T_76 : BasePlugin
    {
        private Dictionary<int, ushort[]> _blocks;

        private ushort[] _buffer;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // 2080 is 32 header values plus two 1024-value blocks, so shorter data is left
            // untouched.
            if (raw.DataB.Length < 2080)
            {
                return;
            }

            // A new buffer is made on each call, and anything past the copied input stays zero.
            _buffer = new ushort[6000];
            int count = Math.Min(_buffer.Length, raw.DataB.Length);
            for (int i = 0; i < count; i++)
            {
                _buffer[i] = raw.DataB[i];
            }

            int position = 32;
            // The first block spans 32–1055, and the second starts at the returned 1056.
            position = ExtractBlock(raw.DataB, 0, position, 1, 2, 512, true);
            ExtractBlock(raw.DataB, 2, position, 1, 2, 512, true);
            raw.DataB = _buffer;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ExtractBlock(ushort[] source, int key, int start, int blockCount, int channels, int samples, bool enabled)
        {
            ushort[] block = new ushort[blockCount * 1024];
            int position = start;

            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                for (int n = 0; n < 1024; n++)
                {
                    // 8192 fills any slot that lies beyond the end of the source.
                    ushort value = 8192;
                    if (position < source.Length)
                    {
                        value = source[position];
                    }
                    block[n + 1024 * blockIndex] = value;
                    position++;
                }
            }

            // A repeated key replaces the block stored earlier.
            _blocks[key] = block;

            for (int channel = 0; channel < channels; channel++)
            {
                for (int sample = 0; sample < samples; sample++)
                {
                    // Keys leave room for two channels each, so key 2 starts at 4024. For key 0,
                    // sample 3 of channel 1 reads block[7] and writes to 3515.
                    int target = 3000 + 512 * (key + channel) + sample;
                    int sourceIndex = sample * channels + channel;
                    if (target < _buffer.Length && sourceIndex < source.Length)
                    {
                        _buffer[target] = block[sourceIndex];
                    }
                }
            }

            // This is the index just past the last value consumed, whether or not it was padded.
            return position;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AK_T_76()
        {
            _blocks = new Dictionary<int, ushort[]>();
        }
    }
}
