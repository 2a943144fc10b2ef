using System;
using System.Security.Cryptography;
using System.Text;

namespace BrariVan.Utility.Encryption
{
    /// <summary>
    /// Passwords with which components sign themselves in.
    /// </summary>
    public static class ComponentEncryption
    {
        /// <summary>
        /// The password of a component: a SHA-256 hash of its name.
        /// </summary>
        public static string CreateComponentPassword(string name)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(name)));
        }
    }
}
