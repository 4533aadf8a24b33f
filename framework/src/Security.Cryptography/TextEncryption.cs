/*
 * Encrypts and decrypts strings with AES using the Key and IV of the Keys object. Encryption turns
 * UTF-8 text into the marker followed by Base64. Decryption first drops the marker if it is there,
 * then reverses the same steps. Each call builds a new Aes object from the current Keys values, so
 * changing Key or IV takes effect on the next call. Every failure comes back as false instead of
 * an exception.
 */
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
        /// <summary>
        /// A null Key or IV makes every Transform call return false, because GetBytes throws inside
        /// its try block.
        /// </summary>
        public string Key { get; set; }
        public string IV { get; set; }
    }

    /// <summary>
    /// Ver- und entschlüsselt Texte mit AES (CBC); der verschlüsselte Text ist "Lck" und Base64 (so steht er auch
    /// hinter ";" am Ende einer ACF-Datei). Schlüssel und IV anderer Länge als AES sie nimmt gehen durch SHA-256.
    /// </summary>
    public class TextEncryption
    {
        private const string Marker = "Lck";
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
            // Marked input is first decrypted without the marker. If that fails, or there is no
            // marker, the whole input is tried as Base64, so unmarked ciphertext still decrypts.
            // Null input skips to the second Transform, which fails and returns false.
            return input != null && input.StartsWith(Marker, StringComparison.Ordinal) && Transform(false, input.Substring(Marker.Length), out result)
                   || Transform(false, input, out result);
        }

        private bool Transform(bool encrypt, string input, out string result)
        {
            result = null;
            try
            {
                using (Aes aes = Aes.Create())
                {
                    // Fit passes 16- and 24-byte keys through unchanged, so those give AES-128 or
                    // AES-192. A 20-character key, for example, is hashed with SHA-256 to 32
                    // bytes.
                    aes.Key = Fit(KeyEncoding.GetBytes(_keys.Key), 32);
                    // The IV must be exactly 16 bytes; any other length is replaced by the first
                    // 16 bytes of its SHA-256 hash.
                    aes.IV = Fit(KeyEncoding.GetBytes(_keys.IV), 16);
                    using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    {
                        byte[] data = encrypt ? Encoding.UTF8.GetBytes(input) : System.Convert.FromBase64String(input);
                        // A padding error from a wrong key or damaged ciphertext throws here and
                        // becomes a false return.
                        byte[] output = transform.TransformFinalBlock(data, 0, data.Length);
                        result = encrypt ? Marker + System.Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // result stays null whenever false is returned.
                return false;
            }
        }

        private static byte[] Fit(byte[] bytes, int length)
        {
            // The 16/24 exception applies only when fitting the 32-byte key; an IV of 24 bytes is
            // still hashed.
            if (bytes.Length == length || length == 32 && (bytes.Length == 16 || bytes.Length == 24))
                return bytes;
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(bytes);
                // Cuts the 32-byte hash to 16 bytes for the IV; for the key the resize keeps all
                // 32 bytes.
                Array.Resize(ref hash, length);
                return hash;
            }
        }
    }
}
