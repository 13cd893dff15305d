/*
 * Scrambles strings with a seeded keystream and guards them with a checksum, in two forms: Protect
 * and Unprotect work on the UTF-16 chars of a string, and ProtectToHex and UnprotectFromHex work
 * on UTF-8 bytes carried as hex. Each protect call picks a random seed, appends a checksum suffix,
 * stores the seed in the last position and XORs every earlier position with a keystream derived
 * from it. The matching unprotect call reads the seed back, repeats the XOR to undo it, splits off
 * the suffix and returns the text only when a fresh checksum matches; otherwise it returns an
 * empty string.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

using MiveLin;

namespace ChecksumCodec
{
    class PayloadCodec
    {
        #region Encryption/Decryption methods ----------------------

        // scrambles a given string; the random seed is stored in the last character,
        // a checksum of the original text is appended before it.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Protect(string s)
        {
            // The upper bound of Next is exclusive, so the seed is 32 to 126 and fits in one byte.
            int seed = new Random().Next(32, 127);

            long x = seed;

            var checksum = new Checksum();
            checksum.Clear();
            checksum.Add(ToByteArray(s), s.Length);
            ulong sum = checksum.Get();

            // The checksum covers the text before this suffix; Unprotect parses the six chars
            // before the final one as hex and treats the final char as the seed slot, so this
            // suffix must keep that layout.
            s += string.Format(GetResourceString(26), sum);
            s += GetResourceString(42);

            var bs = ToByteArray(s);
            // bs keeps the plain bytes read by the loop, while result receives the scrambled ones.
            var result = ToByteArray(s);

            // Only the low byte of the last char becomes the seed; its high byte stays as
            // appended.
            result[s.Length * 2 - 2] = (byte)seed;

            // The last char is skipped so the seed survives, and only low bytes are XORed, by
            // values 0 to 31. With seed 32, x becomes (32*13+31)&255 = 191, and 191&31 = 31, so
            // the first low byte is XORed with 31.
            for (int i = 0; i < s.Length - 1; ++i)
            {
                x *= 13;
                x += 31;
                x &= 0xff;

                int y = bs[i * 2];
                y ^= (int)(x & 31);

                result[i * 2] = (byte)y;
            }

            return fromByteArray(result);
        }

        /// <summary>
        /// Restores a string scrambled by Protect; returns an empty string if the checksum does not match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Unprotect(string s)
        {
            // Any exception, such as input too short for the suffix or a non-hex checksum field,
            // falls through to the empty-string return.
            try
            {
                var bs = ToByteArray(s);

                // XOR undoes itself, so replaying the same keystream from the stored seed restores
                // the original low bytes.
                long x = bs[s.Length * 2 - 2];

                for (int i = 0; i < s.Length - 1; ++i)
                {
                    x *= 13;
                    x += 31;
                    x &= 0xff;

                    int y = bs[i * 2];
                    y ^= (int)(x & 31);

                    bs[i * 2] = (byte)y;
                }

                string text = fromByteArray(bs);

                ulong checkSum = Convert.ToUInt32(text.Substring(text.Length - 7, 6), 16);

                text = text.Substring(0, text.Length - 7);

                var checksum = new Checksum();
                checksum.Clear();
                // Recomputed with the same Add call Protect used on the text before the suffix.
                checksum.Add(ToByteArray(text), text.Length);

                if (checksum.Get() == checkSum)
                {
                    return text;
                }
            }
            catch (Exception)
            {
            }

            return "";
        }

        // same scrambling on the UTF-8 bytes of the string, returned as a hex string.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ProtectToHex(string s)
        {
            int seed = new Random().Next(32, 127);

            long x = seed;

            var bs = Encoding.UTF8.GetBytes(s);

            var checksum = new Checksum();
            checksum.Clear();
            checksum.AddEx(bs, bs.Length);
            ulong sum = checksum.Get();

            string suffix = string.Format(GetResourceString(26), sum);

            var suffixBytes = Encoding.UTF8.GetBytes(suffix);

            // Seven bytes are appended: the first six bytes of the suffix and one seed byte.
            Array.Resize(ref bs, bs.Length + 7);

            bs[bs.Length - 7] = suffixBytes[0];
            bs[bs.Length - 6] = suffixBytes[1];
            bs[bs.Length - 5] = suffixBytes[2];
            bs[bs.Length - 4] = suffixBytes[3];
            bs[bs.Length - 3] = suffixBytes[4];
            bs[bs.Length - 2] = suffixBytes[5];
            bs[bs.Length - 1] = (byte)seed;

            // Each element here is a whole byte, so every byte except the seed is XORed.
            for (int i = 0; i < bs.Length - 1; ++i)
            {
                x *= 13;
                x += 31;
                x &= 0xff;

                int y = bs[i];
                y ^= (int)(x & 31);

                bs[i] = (byte)y;
            }

            return ToHexString(bs);
        }

        /// <summary>
        /// Undoes ProtectToHex: decodes the hex, replays the keystream from the final byte and
        /// returns the text only when the checksum matches; bad hex or short input yields an empty
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UnprotectFromHex(string s)
        {
            try
            {
                var bs = HexStringToBytes(s);

                long x = bs[bs.Length - 1];

                for (int i = 0; i < bs.Length - 1; ++i)
                {
                    x *= 13;
                    x += 31;
                    x &= 0xff;

                    int y = bs[i];
                    y ^= (int)(x & 31);

                    bs[i] = (byte)y;
                }

                string text = Encoding.UTF8.GetString(bs);

                ulong checkSum = Convert.ToUInt32(text.Substring(text.Length - 7, 6), 16);

                text = text.Substring(0, text.Length - 7);

                var checksum = new Checksum();
                checksum.Clear();
                // The sum is taken over the decoded bytes minus the seven-byte suffix, matching
                // the AddEx input in ProtectToHex.
                checksum.AddEx(bs, bs.Length - 7);

                if (checksum.Get() == checkSum)
                {
                    return text;
                }
            }
            catch (Exception)
            {
            }

            return "";
        }
        #endregion

        #region Conversion helpers ---------------------------------

        // NOTE: this algo translates strings from and to
        // byte arrays... the low byte of every char is at the
        // beginning of the pair and the high byte is at the end
        // of the pair.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] ToByteArray(string val)
        {
            // Low byte first: 'A' (0x41) becomes 0x41, 0x00.
            var b = new byte[val.Length * 2];

            for (int i = 0; i < val.Length; i++)
            {
                char c = val[i];
                b[i * 2] = (byte)(c & 0xff);
                b[i * 2 + 1] = (byte)((c & 0xff00) >> 8);
            }

            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string fromByteArray(byte[] val)
        {
            // Integer division drops a trailing odd byte.
            char[] b = new char[val.Length / 2];

            for (int i = 0; i < b.Length; i++)
            {
                b[i] = (char)(val[i * 2] + (val[i * 2 + 1] << 8));
            }

            return new string(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] HexStringToBytes(string val)
        {
            // Odd length throws, which the unprotect caller turns into an empty result.
            if (val.Length % 2 == 1)
                throw new Exception(GetResourceString(48));

            var b = new byte[val.Length >> 1];

            for (int i = 0; i < (val.Length >> 1); ++i)
                b[i] = (byte)((HexDigitValue(val[i << 1]) << 4) + HexDigitValue(val[(i << 1) + 1]));

            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToHexString(byte[] b)
        {
            // Each byte is appended with the format from resource 152; the capacity is only an
            // initial size.
            var sb = new StringBuilder(b.Length);

            foreach (byte bValue in b)
                sb.AppendFormat(GetResourceString(152), bValue);

            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int HexDigitValue(char b)
        {
            // Chars below ':' subtract 48, others 55, so 'A' (65) gives 10.
            return b - (b < ':' ? 48 : 55);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetResourceString(int index)
        {
            return (string)global::ResourceLookup.StringResources.GetString(index);
        }
        #endregion
    }
}
