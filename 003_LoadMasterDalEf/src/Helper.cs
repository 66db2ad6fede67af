/*
 * Makes random salts and salted password hashes for user records.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace LoadMaster.DalEf
{
    public class Helper
    {
        internal static string GenerateSalt()
        {
            // 16 random bytes become a 24-character Base64 string.
            var buf = new byte[16];
            (new RNGCryptoServiceProvider()).GetBytes(buf);
            return Convert.ToBase64String(buf);
        }

        internal static string EncodePassword(string pass, string salt)
        {
            var bytes = Encoding.Unicode.GetBytes(pass);
            var saltBytes = Convert.FromBase64String(salt);
            // Salt bytes come first, then the UTF-16 password bytes; a 16-byte salt and "ab" give
            // 20 bytes, which are hashed with the platform's default algorithm.
            var hashBytes = new byte[saltBytes.Length + bytes.Length];
            Buffer.BlockCopy(saltBytes, 0, hashBytes, 0, saltBytes.Length);
            Buffer.BlockCopy(bytes, 0, hashBytes, saltBytes.Length, bytes.Length);
            var sha1 = HashAlgorithm.Create();
            return Convert.ToBase64String(sha1.ComputeHash(hashBytes));
        }
    }
}
