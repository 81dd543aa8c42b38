using System;
using System.Security.Cryptography;
using System.Text;

namespace AESWithJava.Con
{
    /// <summary>
    /// Save-file format: AES-256-CBC with a key from SHA-256 of the key text, a random IV written in
    /// front of the cipher text, all as Base64.
    /// </summary>
    public class Program
    {
        public static string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] output = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(output, 0);
                data.CopyTo(output, aes.IV.Length);
                return Convert.ToBase64String(output);
            }
        }

        public static string Decrypt(string text, string key)
        {
            byte[] input = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                byte[] iv = input.AsSpan(0, 16).ToArray();
                return Encoding.UTF8.GetString(aes.DecryptCbc(input.AsSpan(16), iv));
            }
        }
    }
}
