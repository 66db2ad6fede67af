using System;
using System.Security.Cryptography;

namespace LoadMaster.Identity
{
    /// <summary>
    /// Salted password hashes (PBKDF2 with HMAC-SHA1, 1000 rounds): one version byte, 16 bytes of
    /// salt and 32 bytes of key, as base64.
    /// </summary>
    public static class Crypto
    {
        private const int SaltSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 1000;

        public static string HashPassword(string password)
        {
            if (password == null)
                throw new ArgumentNullException(nameof(password));
            using (var derive = new Rfc2898DeriveBytes(password, SaltSize, Iterations))
            {
                // 49 bytes: byte 0 is the version and stays 0, bytes 1 to 16 hold the salt and
                // bytes 17 to 48 the key. As base64 that is 68 characters.
                var output = new byte[1 + SaltSize + KeySize];
                Buffer.BlockCopy(derive.Salt, 0, output, 1, SaltSize);
                Buffer.BlockCopy(derive.GetBytes(KeySize), 0, output, 1 + SaltSize, KeySize);
                return Convert.ToBase64String(output);
            }
        }

        public static bool VerifyHashedPassword(string hashedPassword, string password)
        {
            if (hashedPassword == null || password == null)
                return false;
            byte[] stored;
            try
            {
                stored = Convert.FromBase64String(hashedPassword);
            }
            catch (FormatException)
            {
                return false;
            }
            // Only version 0 with exactly 49 bytes is accepted; any other stored value returns
            // false rather than throwing.
            if (stored.Length != 1 + SaltSize + KeySize || stored[0] != 0)
                return false;
            var salt = new byte[SaltSize];
            Buffer.BlockCopy(stored, 1, salt, 0, SaltSize);
            using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                byte[] key = derive.GetBytes(KeySize);
                // Every byte is compared without an early exit, so the time taken does not show
                // where a mismatch lies.
                int difference = 0;
                for (int i = 0; i < KeySize; i++)
                    difference |= key[i] ^ stored[1 + SaltSize + i];
                return difference == 0;
            }
        }
    }
}
