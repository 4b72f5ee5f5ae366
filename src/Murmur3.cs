/*
 * Computes a 32-bit MurmurHash3 (x86_32) of the first length bytes of an array with a seed, and
 * self-checks it against a fixed expected result. Four-byte blocks are mixed into the running
 * hash, the remaining one to three bytes are folded in, then the length is mixed in and the final
 * avalanche step is applied.
 */
using System;

public class Murmur3
{
    public static uint MurmurHash3_x86_32(byte[] key, uint length, uint seed)
    {
        // key must hold at least length bytes. Example: length 7 gives one block at offset 0, and
        // after the shift below the tail starts at byte 4 with three bytes.
        uint nblocks = length >> 2;
        uint num = seed;
        int num2 = 0;
        for (uint remaining = nblocks; remaining > 0U; remaining -= 1U)
        {
            // BitConverter reads the block in the platform's byte order.
            uint num3 = BitConverter.ToUInt32(key, num2);
            num3 *= 3432918353U;
            num3 = ModifiedRotateLeft(num3, 15);
            num3 *= 461845907U;
            num ^= num3;
            num = ModifiedRotateLeft(num, 13);
            num = num * 5U + 3864292196U;
            num2 += 4;
        }
        // Turns the block count into the byte offset where the tail starts.
        nblocks <<= 2;
        uint num4 = 0U;
        uint num5 = length & 3U;
        if (num5 == 3U)
        {
            num4 ^= (uint)((uint)key[2U + nblocks] << 16);
        }
        if (num5 >= 2U)
        {
            num4 ^= (uint)((uint)key[1U + nblocks] << 8);
        }
        // The tail cases fall through like a switch, so a three-byte tail folds in bytes 2, 1 and
        // 0.
        if (num5 >= 1U)
        {
            num4 ^= (uint)key[nblocks];
            num4 *= 3432918353U;
            num4 = ModifiedRotateLeft(num4, 15);
            num4 *= 461845907U;
            num ^= num4;
        }
        // With length 0 no blocks or tail run, so the result is the final mix of the seed alone.
        num ^= length;
        num = ModifiedFinalMix(num);
        return num;
    }

    private static uint ModifiedFinalMix(uint hash)
    {
        hash ^= hash >> 16;
        hash *= 2246822507U;
        hash ^= hash >> 13;
        hash *= 3266489909U;
        hash ^= hash >> 16;
        return hash;
    }

    private static uint ModifiedRotateLeft(uint x, byte r)
    {
        return x << (int)r | x >> 32 - (int)r;
    }

    public static bool VerificationTest()
    {
        // Hashes each prefix of 0..255 bytes with seed 256 minus its length and stores the
        // results. It then hashes the 1024 bytes of results with seed 0 and compares the result to
        // the expected constant.
        byte[] array = new byte[256];
        byte[] array2 = new byte[1024];
        for (uint num = 0U; num < 256U; num += 1U)
        {
            array[(int)num] = (byte)num;
            uint num2 = Murmur3.MurmurHash3_x86_32(array, num, 256U - num);
            Buffer.BlockCopy(BitConverter.GetBytes(num2), 0, array2, (int)num * 4, 4);
        }
        uint num3 = Murmur3.MurmurHash3_x86_32(array2, 1024U, 0U);
        if (2968878819U != num3)
        {
            return false;
        }
        return true;
    }
}
