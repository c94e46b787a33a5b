using System.Security.Cryptography;
using System.Text;

namespace GarleVik.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Lower-case hex SHA-256 of the UTF-8 text; null hashes as "".
        /// </summary>
        public static string Sha256Hash(string value)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(value ?? "")));
        }
    }
}
