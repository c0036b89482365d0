/*
 * Encrypt and Decrypt share one key. Encrypt puts a fresh IV in front of the cipher text, and
 * Decrypt splits the decoded bytes again at the cipher's block size.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace LansaTra.Helpers
{
    /// <summary>
    /// Encrypts saved passwords with Triple DES. The text is Base64 of a random IV followed by the
    /// cipher text. Empty text stays empty both ways.
    /// </summary>
    public static class TripleDES
    {
        /// <summary>
        /// The same 16-byte key, the MD5 hash of a fixed text, is built on every run, which lets
        /// Decrypt read what an earlier run saved.
        /// </summary>
        private static readonly byte[] Key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes("LansaTra.Helpers.TripleDES"));

        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            using (var des = new TripleDESCryptoServiceProvider { Key = Key })
            {
                des.GenerateIV();
                var data = Encoding.UTF8.GetBytes(plainText);
                var cipher = des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                // With an 8-byte IV, a 5-byte password pads to 8 cipher bytes, giving 16 bytes,
                // which Base64 turns into 24 characters.
                var result = new byte[des.IV.Length + cipher.Length];
                des.IV.CopyTo(result, 0);
                cipher.CopyTo(result, des.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            var data = Convert.FromBase64String(cipherText);
            using (var des = new TripleDESCryptoServiceProvider { Key = Key })
            {
                // BlockSize is 64 bits, so this takes the 8 IV bytes that Encrypt wrote first.
                var iv = new byte[des.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                des.IV = iv;
                var plain = des.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
