/*
 * Key holder derived from Keys that starts with fixed IV and Key strings and can replace the key
 * with one derived from a password.
 */
using System.Security.Cryptography;
using System.Text;
using Dorrinex.Security.Cryptography;

namespace Common.Business.Anl.Inventur
{
    class InventurKey : Keys
    {
        public InventurKey()
        {
            IV = "<IV-PLACEHOLDER>";
            Key = "<KEY-PLACEHOLDER-32-CHARACTERS->";
        }

        public void SetPassword(string password)
        {
            Key = CreateAESKeyFromPassword(password);
        }

        /// <summary>
        /// Runs PBKDF2 through Rfc2898DeriveBytes with a fixed salt and 300 iterations and takes 32
        /// bytes; ISO-8859-1 maps each byte to one character, so the key string has exactly 32
        /// characters.
        /// </summary>
        private static string CreateAESKeyFromPassword(string password)
        {
            // we need some salt in bytes
            byte[] salt = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            // now derive bytes from the string
            var pwdBytes = new Rfc2898DeriveBytes(password, salt, 300);
            // derive a key in bytes
            byte[] key = pwdBytes.GetBytes(32);

            return GetDefaultEncoding().GetString(key);
        }

        internal static Encoding GetDefaultEncoding()
        {
            return Encoding.GetEncoding("ISO-8859-1");
        }
    }
}
