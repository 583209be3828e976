/*
 * Decrypts Base64-encoded Rijndael ciphertext into a string, using one fixed key and IV shared by
 * every call. Blank or null input returns an empty string before any cryptographic work is done.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Events.Logging;
using Events.EVResource;

namespace Events
{
    public class DecryptionHelper
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("12345678901234561234567890123456");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("1234567890123456");

        public static string Decrypt(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            using (var rijn = Rijndael.Create())
            {
                rijn.Key = Key;
                rijn.IV = IV;
                // With zero padding, the decryptor does not strip the trailing zero bytes of the
                // last block, so they stay in the output.
                rijn.Padding = PaddingMode.Zeros;
                var decryptor = rijn.CreateDecryptor(rijn.Key, rijn.IV);
                // Convert.FromBase64String throws a FormatException on input that is not Base64,
                // and nothing here catches it.
                using (var msDecrypt = new MemoryStream(Convert.FromBase64String(value)))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // The decrypted bytes are read as ASCII before being converted to UTF-8,
                        // so any byte above 127 becomes '?'.
                        string result = Encoding.UTF8.GetString(Encoding.Convert(Encoding.ASCII,Encoding.UTF8,
                            csDecrypt.ReadFully()));
                        return result;
                    }
                }
            }
        }
    }
}
