using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GMSMobile.Utilities
{
    /// <summary>
    /// AES (CBC, PKCS7) with a key of keySize bits hashed from the key text. The Base64 result starts with the
    /// IV, so Decrypt needs only the key and key size.
    /// </summary>
    public static class Encryption
    {
        /// <param name="randomIv">true: a fresh IV on each call; false: an IV derived from the key, so the same
        /// text always encrypts to the same result.</param>
        public static string Encrypt(string plainText, string key, int keySize, bool randomIv)
        {
            if (plainText == null)
                return null;

            using (var aes = CreateAes(key, keySize))
            {
                if (!randomIv)
                    aes.IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(plainText);
                    return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string key, int keySize)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(key, keySize))
            using (var decryptor = aes.CreateDecryptor(aes.Key, data.Take(16).ToArray()))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        private static Aes CreateAes(string key, int keySize)
        {
            var aes = Aes.Create();
            aes.KeySize = keySize;
            aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key)).Take(keySize / 8).ToArray();
            return aes;
        }
    }
}
