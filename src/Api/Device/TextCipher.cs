using System;
using System.Text;
using App.Configuration;

namespace Api.Device
{
    /// <summary>
    /// Reversible text transform: UTF-8 bytes XORed with the key's bytes, as Base64.
    /// </summary>
    internal sealed class TextCipher : ITextCipher
    {
        public string Transform(string text, string key)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
        }

        public string TransformBack(string text, string key)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), key));
        }

        private static byte[] Xor(byte[] data, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length && keyBytes.Length > 0; i++)
                data[i] ^= keyBytes[i % keyBytes.Length];
            return data;
        }
    }
}
