using System;
using System.Text;

namespace BririTra
{
    /// <summary>
    /// Hex encoding of the licence service fields: the UTF-8 bytes of a string as upper-case hex
    /// pairs, and back.
    /// </summary>
    public static class HexConverter
    {
        public static string toHexadecimal(string value)
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }

        public static string fromHexadecimal(string value)
        {
            byte[] bytes = new byte[value.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
