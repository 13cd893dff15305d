/*
 * Encrypts and decrypts byte arrays with Rijndael, using a key and IV that the caller supplies;
 * both methods write the data through a CryptoStream into a MemoryStream and return its bytes.
 */
using System.Security.Cryptography;
using System.IO;
namespace MiveLin
{
    public class RijndaelMethod
    {
        public static readonly string ENCRYPTION_PASSWORD = "PrivivexIsAwesome";

        public static byte[] Encrypt(byte[] baData, byte[] baKey, byte[] baIV)
        {
            MemoryStream mStrm = new MemoryStream();
            using (Rijndael rij = Rijndael.Create())
            {
                // Key and IV must have lengths Rijndael accepts, or these setters throw.
                rij.Key = baKey;
                rij.IV = baIV;

                CryptoStream cStrm = new CryptoStream(mStrm,
                    rij.CreateEncryptor(), CryptoStreamMode.Write);
                cStrm.Write(baData,0, baData.Length);
                // Closing writes out the final padded block; ToArray still works on the closed
                // MemoryStream.
                cStrm.Close();
            }
            return mStrm.ToArray();
        }

        public static byte[] Decrypt(byte[] baCipherData, byte[] baKey, byte[] baIV)
        {
            MemoryStream mStrm = new MemoryStream();
            using (Rijndael rij = Rijndael.Create())
            {
                rij.Key = baKey;
                rij.IV = baIV;

                CryptoStream cStrm = new CryptoStream(mStrm,
                                rij.CreateDecryptor(), CryptoStreamMode.Write);
                cStrm.Write(baCipherData, 0, baCipherData.Length);
                // Closing removes the padding, so a wrong key or IV usually shows up here as an
                // exception.
                cStrm.Close();
            }
            return mStrm.ToArray();
        }
    }        
}
