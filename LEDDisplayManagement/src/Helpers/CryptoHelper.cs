/*
 * Turns a string into Base64 TripleDES ciphertext and back, with the key taken as the MD5 hash of
 * PwdConst.PWD_PHRASE. Encrypt and Decrypt build the same key, ECB mode and PKCS7 padding. Text
 * from Encrypt therefore round-trips through Decrypt only while those settings and the phrase stay
 * unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace LEDDisplayManagement.Helpers
{
    public static class CryptoHelper
    {
        public static string Encrypt(string message)
        {
            byte[] results = null;
            UTF8Encoding utf8 = new UTF8Encoding();

            using (MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider())
            {
                using (TripleDESCryptoServiceProvider tDESAlgorithm = new TripleDESCryptoServiceProvider())
                {
                    try
                    {
                        // MD5 yields 16 bytes, a key length TripleDES accepts.
                        byte[] tDESKey = hashProvider.ComputeHash(utf8.GetBytes(PwdConst.PWD_PHRASE));
                        tDESAlgorithm.Key = tDESKey;
                        tDESAlgorithm.Mode = CipherMode.ECB;
                        tDESAlgorithm.Padding = PaddingMode.PKCS7;
                        byte[] dataToEncrypt = utf8.GetBytes(message);
                        // PKCS7 always pads up to the 8-byte block. A 5-byte UTF-8 message becomes
                        // 8 bytes of ciphertext (12 Base64 characters), and an 8-byte message
                        // becomes 16 bytes (24 characters).
                        results = tDESAlgorithm.CreateEncryptor().TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
                    }
                    finally
                    {
                        // Clear runs even when encryption throws; the exception then propagates
                        // and no string is returned.
                        tDESAlgorithm.Clear();
                        hashProvider.Clear();

                    }
                }
            }
            return Convert.ToBase64String(results);
        }

        public static string Decrypt(string message)
        {
            byte[] results = null;
            UTF8Encoding utf8 = new UTF8Encoding();

            using (MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider())
            {
                using (TripleDESCryptoServiceProvider tDESAlgorithm = new TripleDESCryptoServiceProvider())
                {
                    try
                    {
                        byte[] tDESKey = hashProvider.ComputeHash(utf8.GetBytes(PwdConst.PWD_PHRASE));
                        tDESAlgorithm.Key = tDESKey;
                        tDESAlgorithm.Mode = CipherMode.ECB;
                        tDESAlgorithm.Padding = PaddingMode.PKCS7;
                        // Text that is not valid Base64 throws FormatException here. Ciphertext
                        // made with another key or other settings usually fails the padding check
                        // with a CryptographicException.
                        byte[] dataToDecrypt = Convert.FromBase64String(message);
                        results = tDESAlgorithm.CreateDecryptor().TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);
                    }
                    finally
                    {
                        tDESAlgorithm.Clear();
                        hashProvider.Clear();
                    }
                }
            }
            return utf8.GetString(results);
        }
    }
}
