/*
 * Builds a Rijndael cipher from a password and wraps files in encrypting or decrypting
 * CryptoStreams. The key and IV are derived with PBKDF2 from the password and a fixed salt, so a
 * cipher built from the same password decrypts what another one encrypted. Both stream helpers
 * return null if opening the file or creating the stream throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Encryption
{
    public static class AesEncryption
    {
        static readonly byte[] SALT = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07 };

        public static RijndaelManaged RijndaelManaged(string pw)
        {
            var pw2 = Encoding.UTF8.GetBytes(pw);
            var am = new RijndaelManaged
            {
                KeySize = 256,
                BlockSize = 128,
            };
            var key = new Rfc2898DeriveBytes(pw2, SALT, 10000);
            // Key and IV come in sequence from one PBKDF2 stream: 256/8 = 32 bytes for the key,
            // then the next 128/8 = 16 bytes for the IV. Swapping these two calls would change
            // both values.
            am.Key = key.GetBytes(am.KeySize / 8);
            am.IV = key.GetBytes(am.BlockSize / 8);
            am.Padding = PaddingMode.PKCS7;
            am.Mode = CipherMode.CFB;

            return am;
        }

        public static CryptoStream EncryptStream(string newFileName, RijndaelManaged aes)
        {
            CryptoStream encryptor = null;
            try
            {
                encryptor = new CryptoStream(new FileStream(newFileName, FileMode.Create), aes.CreateEncryptor(), CryptoStreamMode.Write);
            }
            catch (Exception)
            {
            }
            return encryptor;
        }

        public static CryptoStream DecryptStream(string inputFile, RijndaelManaged aes)
        {
            CryptoStream decryptor = null;
            try
            {
                decryptor = new CryptoStream(new FileStream(inputFile, FileMode.Open, FileAccess.Read), aes.CreateDecryptor(), CryptoStreamMode.Read);
            }
            catch (Exception)
            {
            }
            return decryptor;
        }
    }
}
