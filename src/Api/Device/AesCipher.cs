using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BannerPresentation;

namespace Api.Device
{
    /// <summary>
    /// AES-256-CBC with a key hashed from the given text (SHA-256) and a random IV written before the cipher
    /// text, as Base64. SecondKey is the key shared with the store API (requests, book passwords).
    /// </summary>
    internal sealed class AesCipher : ITwoKeyEncryptor
    {
        public string SecondKey
        {
            get { return "elsaria-store-api"; }
        }

        public string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(text);
                        stream.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public string Decrypt(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.IV = data.AsSpan(0, 16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        public string Transform(string text, string key)
        {
            return Encrypt(text, key);
        }

        public string TransformBack(string text, string key)
        {
            return Decrypt(text, key);
        }
    }
}
