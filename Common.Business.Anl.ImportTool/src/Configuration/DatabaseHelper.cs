/*
 * Encrypts a string to bytes and decrypts bytes back to a string with TripleDES, using the key and
 * initialization vector held in the class for both directions. Text is ASCII-encoded, so
 * characters outside ASCII become '?' and do not survive a round trip. Cryptographic failures are
 * logged through TraceHelper and returned as null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class DatabaseHelper
    {
        // Placeholder key material, to be replaced by the real values.
        private static readonly Byte[] _key = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 };
        /// <summary>
        /// Decrypt needs the same key and IV as Encrypt, so changing either makes previously
        /// encrypted data unreadable.
        /// </summary>
        private static readonly Byte[] _initializationVector = { 1, 2, 3, 4, 5, 6, 7, 8 };

        public static Byte[] Encrypt(String plainText)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                TripleDESCryptoServiceProvider _cryptoProvider = new TripleDESCryptoServiceProvider();
                ICryptoTransform encryptor = _cryptoProvider.CreateEncryptor(_key, _initializationVector);
                CryptoStream cryptStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write);
                Byte[] encoded = new ASCIIEncoding().GetBytes(plainText);
                cryptStream.Write(encoded, 0, encoded.Length);
                // FlushFinalBlock writes the padded last block, so it has to run before the memory
                // stream is read.
                cryptStream.FlushFinalBlock();
                Byte[] cryptedTextData = memStream.ToArray();
                cryptStream.Close();
                memStream.Close();
                return cryptedTextData;
            }
            catch (CryptographicException ce)
            {
                TraceHelper.AddError("Fehler beim Verschlüsseln: " + ce.Message);
                return null;
            }
        }

        public static String Decrypt(Byte[] cryptedTextData)
        {
            try
            {
                // A null argument throws ArgumentNullException here, which the catch does not
                // handle.
                MemoryStream memStream = new MemoryStream(cryptedTextData);
                TripleDESCryptoServiceProvider _cryptoProvider = new TripleDESCryptoServiceProvider();
                ICryptoTransform decryptor = _cryptoProvider.CreateDecryptor(_key, _initializationVector);
                CryptoStream cryptStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);
                // Padding only adds bytes, so the plaintext is never longer than the ciphertext
                // and this buffer is large enough. total counts the bytes actually produced.
                Byte[] decoded = new Byte[cryptedTextData.Length];
                int total = 0;
                int read;
                // Read may return fewer bytes than requested, so the loop continues until it
                // returns 0.
                while ((read = cryptStream.Read(decoded, total, decoded.Length - total)) > 0)
                {
                    total += read;
                }
                return new ASCIIEncoding().GetString(decoded, 0, total);
            }
            catch (CryptographicException ce)
            {
                // Corrupt data or data whose padding does not check out raises
                // CryptographicException, which ends here as null.
                TraceHelper.AddError("Fehler beim Entschlüsseln: " + ce.Message);
                return null;
            }
        }
    }
}
