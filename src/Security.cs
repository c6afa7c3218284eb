using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WaveAnalytics
{
    //AES encryption of the SQL password kept in WA_SQL_Settings.INI; the cipher text is hex, so it holds no '=' or '['
    class Security
    {
        /// <summary>
        /// The salt is fixed, so one shared secret always derives the same key. Changing it leaves
        /// values already in the INI undecryptable.
        /// </summary>
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("WaveAnalyticsSalt");

        //Encrypt the plain text with a key derived from the shared secret
        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(sharedSecret);
                aes.GenerateIV();
                using (MemoryStream stream = new MemoryStream())
                {
                    // The random IV is written in front of the cipher text so DecryptStringAES can
                    // read it back from the first block.
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(plainBytes, 0, plainBytes.Length);
                    }
                    // This runs after the CryptoStream is disposed, which writes the final padded
                    // block. A 5-byte password gives 16 IV bytes plus 16 cipher bytes, which is 64
                    // hex characters.
                    return Convert.ToHexString(stream.ToArray());
                }
            }
        }

        //Decrypt cipher text made by EncryptStringAES with the same shared secret
        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            byte[] cipherBytes = Convert.FromHexString(cipherText.Trim());
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(sharedSecret);
                // The AES block is 128 bits, so the IV is the first 16 bytes of the input.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(cipherBytes, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plainBytes = decryptor.TransformFinalBlock(cipherBytes, iv.Length, cipherBytes.Length - iv.Length);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
        }

        private static byte[] DeriveKey(string sharedSecret)
        {
            // 32 bytes gives an AES-256 key. The salt, iteration count and hash must match between
            // encrypt and decrypt.
            return Rfc2898DeriveBytes.Pbkdf2(sharedSecret, salt, 10000, HashAlgorithmName.SHA256, 32);
        }
    }
}
