/*
 * Reversibly scrambles strings and attaches a checksum so that decoding can reject altered input.
 * AppendChecksum and UnwrapChecksum work on UTF-16 characters and return a string.
 * EncodeWithChecksum and ReadChecksummed work on UTF-8 bytes and carry them as hexadecimal text.
 * Each encoder picks a random seed, stores it in the final character or byte, and XORs every
 * earlier unit with the low five bits of the sequence e = (e*13+31) & 255 started from that seed.
 * Each decoder reads the seed back and replays the same sequence.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using MiveLin;

namespace HexCodec
{
    /// <summary>
    /// Scrambles strings and protects them with a checksum.
    /// </summary>
    partial class HexChecksumCodec {

        /// <summary>
        /// Appends a checksum to the string and scrambles the result.
        /// </summary>
        /// <param name="b">The string to scramble</param>
        /// <returns>The scrambled string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AppendChecksum(object b) {
            long e = 0;
            int m = 0;
            byte[] c = null;
            int o;
            byte[] r = null;

            if (IsTrue() || IsFalse())
            {
                // Random.Next excludes its upper bound, so the seed m is 32 to 126. It starts the
                // key sequence and is kept in the output so the decoder can replay it.
                m = HexChecksumCodec.NextInt(new System.Random(), 32, 127);
                e = m;

                Checksum checksum = new Checksum();
                HexChecksumCodec.ClearChecksum(checksum);
                // Hashes the UTF-16 bytes of the unmodified input, passing its character count as
                // the length. UnwrapChecksum repeats this exact call on the recovered text, so the
                // two values are comparable.
                HexChecksumCodec.AddToChecksum(checksum, HexChecksumCodec.ToByteArray(b), HexChecksumCodec.StringLength(b));
                ulong checksumhash = HexChecksumCodec.GetChecksum(checksum);
                string checksumstring = (string)HexChecksumCodec.FormatString(HexChecksumCodec.GetResourceString(26), checksumhash);
                b = HexChecksumCodec.ConcatStrings(b, checksumstring);
                b = HexChecksumCodec.ConcatStrings(b, HexChecksumCodec.GetResourceString(42));

                // Two separate arrays are built: c supplies the unscrambled bytes to read, while r
                // receives the output.
                c = (byte[])HexChecksumCodec.ToByteArray(b);
                r = (byte[])HexChecksumCodec.ToByteArray(b);
                // The low byte of the last character is overwritten with the seed. The loop below
                // stops before this character, so the seed stays readable.
                r[HexChecksumCodec.StringLength(b) * 2 - 2] = (byte)m;
                for (int i = 0; i < HexChecksumCodec.StringLength(b) - 1; i++)
                {
                    // Example with m = 32: e becomes (32*13+31)&255 = 191, so the first key is
                    // 191&31 = 31. The next step gives 2514&255 = 210, so the second key is 18.
                    e *= 13;
                    e += 31;
                    e &= 255;
                    // Only the low byte of each UTF-16 pair is changed. XOR with 0–31 touches only
                    // its low five bits, and the high byte is copied through unchanged.
                    o = c[i * 2];

                    int l = (int)(e & 31);
                    o ^= l;
                    r[i * 2] = (byte)o;
                }
            }
            // DecodeUtf16 rebuilds each char as the low byte plus the high byte shifted left
            // eight, the inverse of ToByteArray.
            return (string)HexChecksumCodec.DecodeUtf16(r);            
        }

        /// <summary>
        /// Unscrambles a string made by AppendChecksum and verifies its checksum.
        /// </summary>
        /// <param name="b">The scrambled string</param>
        /// <returns>The original string, or an empty string if the checksum does not match</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UnwrapChecksum(object b) {
            // decrypt becomes true only after the checksums match. Any exception in the try block
            // leaves the result empty.
            bool decrypt = false;
            string s = "";
            long e = 0;
            int m;
            byte[] r;

            if (IsTrue() || IsFalse())
            {
                try
                {
                    r = (byte[])HexChecksumCodec.ToByteArray(b);
                    // The seed is read from the low byte of the last character, where
                    // AppendChecksum placed it. An empty input makes this index -2, which throws
                    // and is caught.
                    e = (int)r[HexChecksumCodec.StringLength(b) * 2 - 2];
                    for (int i = 0; i < HexChecksumCodec.StringLength(b) - 1; i++)
                    {
                        // Replays the encoder's sequence from the same seed. XORing with the same
                        // key a second time restores each low byte.
                        e *= 13;
                        e += 31;
                        e &= 255;
                        m = r[i * 2];
                        m ^= (int)(e & 31);
                        r[i * 2] = (byte)m;
                    }
                    s = (string)HexChecksumCodec.DecodeUtf16(r);

                    // The last seven characters are taken as six hexadecimal checksum digits
                    // followed by the seed character. Inputs shorter than seven characters, or
                    // non-hex digits, throw and are caught, giving an empty result.
                    ulong checksum = HexChecksumCodec.ParseHexUInt(HexChecksumCodec.SubstringOf(s, HexChecksumCodec.StringLength(s) - 7, 6), 16);
                    s = (string)HexChecksumCodec.SubstringOf(s, 0, HexChecksumCodec.StringLength(s) - 7);
                    Checksum c1 = new Checksum();
                    HexChecksumCodec.ClearChecksum(c1);
                    // Rehashes the truncated text exactly as AppendChecksum hashed the original
                    // input.
                    HexChecksumCodec.AddToChecksum(c1, HexChecksumCodec.ToByteArray(s), HexChecksumCodec.StringLength(s));
                    ulong c1checksum = HexChecksumCodec.GetChecksum(c1);
                    if (c1checksum == checksum)
                    { decrypt = true; }
                }
                catch (Exception) { decrypt = false; }
                if (decrypt)
                {  return s; }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Scrambles the UTF-8 bytes of the string with a checksum and writes them as hexadecimal.
        /// </summary>
        /// <param name="b">The string to scramble</param>
        /// <returns>A hexadecimal string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodeWithChecksum(object b) {
            long e = 0;
            int m = 0;
            byte[] c = null;
            byte[] r;

            if (IsTrue() || IsFalse())
            {
                m = HexChecksumCodec.NextInt(new System.Random(), 32, 127);
                e = m;
                // Unlike AppendChecksum, this path works on the UTF-8 bytes of the input, so one
                // non-ASCII character can take several bytes.
                c = (byte[])HexChecksumCodec.GetUtf8Bytes(HexChecksumCodec.GetUtf8Encoding(), b);

                Checksum checksum = new Checksum();
                HexChecksumCodec.ClearChecksum(checksum);
                // The checksum covers every UTF-8 byte of the original text. ReadChecksummed
                // hashes the same range after dropping the seven-byte trailer.
                HexChecksumCodec.AddChecksumRange(checksum, (byte[])c, c.Length);
                ulong checksumhash = HexChecksumCodec.GetChecksum(checksum);
                string checksumstring = (string)HexChecksumCodec.FormatString(HexChecksumCodec.GetResourceString(26), checksumhash);

                // These are the UTF-8 bytes of the formatted checksum. Only r[0] to r[5] are used
                // below, so r must hold at least six bytes or the indexing throws, with no catch
                // in this method.
                r = (byte[])HexChecksumCodec.GetUtf8Bytes(HexChecksumCodec.GetUtf8Encoding(), checksumstring);
                b = HexChecksumCodec.ConcatStrings(b, checksumstring);
                b = HexChecksumCodec.ConcatStrings(b, HexChecksumCodec.GetResourceString(42));

                // Adds a seven-byte trailer: the six checksum bytes in order, then the seed last.
                // Example: a 3-byte input becomes 10 bytes, with the checksum at indexes 3–8 and
                // the seed at index 9.
                Array.Resize<byte>(ref c, (c.Length + 7));
                c[(c.Length - 1)] = (byte)(m);
                c[(c.Length - 2)] = (byte)(r[5]);
                c[(c.Length - 3)] = (byte)(r[4]);
                c[(c.Length - 4)] = (byte)(r[3]);
                c[(c.Length - 5)] = (byte)(r[2]);
                c[(c.Length - 6)] = (byte)(r[1]);
                c[(c.Length - 7)] = (byte)(r[0]);

                // Every byte except the final seed is XORed with the key, so the checksum bytes in
                // the trailer are scrambled as well.
                for (int i = 0; i < c.Length - 1; i++)
                {
                    e *= 13;
                    e += 31;
                    e &= 255;
                    int o = (int)(c[i]);
                    int l = (int)(e & 31);
                    o ^= l;
                    c[i] = (byte)o;
                }
            }
            // Each byte is written as text using a resource format string. ReadChecksummed reads
            // it back as two hexadecimal characters per byte.
            return (string)HexChecksumCodec.FormatHexString(c);
        }

        /// <summary>
        /// Decodes a hexadecimal string made by EncodeWithChecksum and verifies its checksum.
        /// </summary>
        /// <param name="b">The hexadecimal string to decode</param>
        /// <returns>The original string, or an empty string if the checksum does not match</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadChecksummed(object b) {
            bool decrypt = false;
            string s = "";
            long e = 0;
            byte[] r;

            if (IsTrue() || IsFalse())
            {
                try
                {
                    // Odd-length input throws inside HexToBytes and is caught below, which returns
                    // an empty string.
                    r = (byte[])ParseHexBytes(b);
                    // The seed is the final byte. An empty input makes this index -1, which throws
                    // and is caught.
                    e = (int)r[r.Length-1];

                    for (int i = 0; i < r.Length - 1; i++)
                    {
                        int o = r[i];

                        e *= 13;
                        e += 31;
                        e &= 255;

                        o ^= (int)(e & 31);

                        r[i] = (byte)o;
                    }
                    // The seed is a single ASCII byte in 32–126, so it decodes to one trailing
                    // character. The six characters before it are then parsed as the hexadecimal
                    // checksum.
                    s = (string)HexChecksumCodec.DecodeUtf8(HexChecksumCodec.GetUtf8Encoding(), r);
                    ulong checksum = HexChecksumCodec.ParseHexUInt(HexChecksumCodec.SubstringOf(s, HexChecksumCodec.StringLength(s) - 7, 6), 16);

                    s = (string)HexChecksumCodec.SubstringOf(s, 0, HexChecksumCodec.StringLength(s) - 7);

                    Checksum c1 = new Checksum();
                    HexChecksumCodec.ClearChecksum(c1);
                    // The checksum is recomputed over the unscrambled bytes minus the seven-byte
                    // trailer, not over a re-encoding of s. This matches the range
                    // EncodeWithChecksum hashed.
                    HexChecksumCodec.AddChecksumRange(c1, r, r.Length-7);
                    ulong c1checksum = HexChecksumCodec.GetChecksum(c1);
                    if (c1checksum == checksum)
                    { decrypt = true; }
                }
                catch (Exception) { decrypt = false; }
                if (decrypt)
                { return s; }
                else
                { return string.Empty; }

            }

            else
            {
                s = string.Empty;
                return s;
            }
      
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] StringToUtf16Bytes (object b) {
            // Writes each character little-endian, low byte first. For example, 'A' (0x0041) gives
            // 41 00, and U+20AC gives AC 20. A surrogate pair is written as two separate chars.
            byte[] a = new byte[(int)HexChecksumCodec.StringLength(b) * 2];
            int i = 0;

            if (IsTrue() || IsFalse())
            {
                for (i = 0; i < HexChecksumCodec.StringLength(b); i++)
                {
                    char n = CharAt(b, i);
                    a[i*2] = (byte)(n & 255);
                    a[i*2+1] = (byte)((n & 65280) >> 8);
                }
            }

            return (a);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string Utf16BytesToString(object b) {
            // Integer division drops a trailing odd byte. Each char is rebuilt as the low byte
            // plus the high byte shifted left eight, the inverse of StringToUtf16Bytes.
            char[] a = new char[((byte[])b).Length / 2];
            int i;

            if (IsTrue() || IsFalse())
            {
                for (i = 0; i < a.Length; 
                    i++)
                {
                    a[i] = (char)(((byte[])b)[i * 2] + (((byte[])b)[i * 2 + 1] << 8));
                }
            }
            return new string(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] HexToBytes(object b) {
            byte[] a;
            if (IsTrue() || IsFalse())
            {
                // Each byte needs two digits, so an odd-length string is rejected with an
                // exception whose message comes from the resources.
                if (HexChecksumCodec.StringLength(b) % 2 == 1)
                {
                    throw new Exception((string)HexChecksumCodec.GetResourceString(48));
                }

                a = new byte[HexChecksumCodec.StringLength(b) >> 1];

                for (int i = 0; i < ((string)b).Length >> 1; i++)
                {
                    // The first digit of each pair is the high nibble: "3F" gives (3 << 4) + 15 =
                    // 63.
                    a[i] = (byte)((HexChecksumCodec.HexNibbleValue(HexChecksumCodec.CharAt(b, i << 1)) << 4) + (HexChecksumCodec.HexNibbleValue(HexChecksumCodec.CharAt(b, (i << 1) + 1))));
                }
                return a;
            }
            else
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BytesToHex(object b) {
            // Capacity starts at one slot per byte and grows as AppendFormat adds text.
            var stringBuilder = new StringBuilder(((byte[])b).Length);

            byte[] bytes = (byte[])b;
            int index = 0;
            byte value;

            if (IsTrue() || IsFalse())
            {
                while (index < bytes.Length)
                {
                    value = bytes[index];
                    // Each byte is formatted with the same resource format string and appended in
                    // input order.
                    HexChecksumCodec.AppendFormat2(stringBuilder, HexChecksumCodec.GetResourceString(152), value);
                    index++;
                }
            }

            return stringBuilder.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int HexDigitValue(char b) {
            // Characters below ':' (the one after '9') subtract 48, so '0'–'9' give 0–9. Others
            // subtract 55, so uppercase 'A'–'F' give 10–15, and lowercase letters give 42 or more.
            return (int) b - (b < ':' ? 48 : 55);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int NextInt(object b, int e, int m) {

            // Returns a value from e up to, but not including, m.
            return ((System.Random)b).Next(e, m);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearChecksum(object b) {
            ((Checksum)b).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToByteArray(object b) {
            return HexChecksumCodec.StringToUtf16Bytes(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int StringLength(object b) {
            return ((string)b).Length;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddToChecksum(object b, object e, int length) {
            ((Checksum)b).Add((byte[])e, length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ulong GetChecksum(object b) {
            return ((Checksum)b).Get();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString(int b) {
            return ResourceLookup.StringResources.GetString(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object b, object e) {
            return string.Format((string)b, e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object b, object e) {
            return string.Concat((string)b, (string)e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeUtf16 (object b) {
            return HexChecksumCodec.Utf16BytesToString(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTrue() {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFalse() {
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object b, int e, int m) {
            return ((string)b).Substring(e, m);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ParseHexUInt(object b, int e) {
            // Convert.ToUInt32 with base 16 throws FormatException or OverflowException on bad
            // input, and both decoders catch these. The uint result is widened to ulong when
            // compared with GetChecksum.
            return Convert.ToUInt32((string)b, e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding() {
            return Encoding.UTF8;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Bytes(object b, object e) {
            return ((Encoding)b).GetBytes((string)e);
        }
        /// <summary>
        /// Forwards to Checksum.AddEx, which the UTF-8 pair uses in place of the Add call used by
        /// the UTF-16 pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddChecksumRange(object b, object e, int length) {
            ((Checksum)b).AddEx((byte[])e, length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatHexString(object b) {
            return HexChecksumCodec.BytesToHex(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseHexBytes(object b) {
            return HexChecksumCodec.HexToBytes(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeUtf8(object b, object e) {
            // Encoding.UTF8.GetString replaces invalid byte sequences with U+FFFD instead of
            // throwing. Damaged bytes therefore still decode, and the checksum comparison decides
            // the result.
            return ((Encoding)b).GetString((byte[])e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char CharAt(object b, int e) {
            return ((string)b)[e];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int HexNibbleValue(char b) {
            return HexChecksumCodec.HexDigitValue(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendFormat2(object b, object e, object m) {
            return ((StringBuilder)b).AppendFormat((string)e, m);
        }
    }
}
