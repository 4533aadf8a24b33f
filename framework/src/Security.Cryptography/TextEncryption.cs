using System;
using System.Security.Cryptography;
using System.Text;

namespace Dorrinex.Security.Cryptography
{
    /// <summary>
    /// Schlüssel und Initialisierungsvektor (als ISO-8859-1-Zeichenfolgen) für TextEncryption.
    /// </summary>
    public abstract class Keys
    {
        public string Key { get; set; }
        public string IV { get; set; }
    }

    /// <summary>
    /// Ver- und entschlüsselt Texte mit AES (CBC); der verschlüsselte Text ist Base64.
    /// </summary>
    public class TextEncryption
    {
        private static readonly Encoding KeyEncoding = Encoding.GetEncoding("ISO-8859-1");
        private readonly Keys _keys;

        public TextEncryption(Keys keys)
        {
            _keys = keys;
        }

        public bool EncryptStringToString(string input, out string result)
        {
            return Transform(true, input, out result);
        }

        public bool DecryptStringToString(string input, out string result)
        {
            return Transform(false, input, out result);
        }

        private bool Transform(bool encrypt, string input, out string result)
        {
            result = null;
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = KeyEncoding.GetBytes(_keys.Key);
                    aes.IV = KeyEncoding.GetBytes(_keys.IV);
                    using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    {
                        byte[] data = encrypt ? Encoding.UTF8.GetBytes(input) : System.Convert.FromBase64String(input);
                        byte[] output = transform.TransformFinalBlock(data, 0, data.Length);
                        result = encrypt ? System.Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
