using System;
using System.Security.Cryptography;
using System.Text;

namespace Renrotec.Common.Utilities
{
    /// <summary>
    /// One-way hash of a secret (a customer password) before it is stored: SHA-256 of the UTF-8
    /// text, as Base64.
    /// </summary>
    public static class Crypto
    {
        public static string ComputeHash(string value)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}
