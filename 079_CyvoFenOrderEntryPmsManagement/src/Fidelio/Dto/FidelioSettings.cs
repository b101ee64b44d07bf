/*
 * Holds the host and port settings for Fidelio and the web service login, and turns the web
 * service password into an MD5 hash.
 */
using System.Security.Cryptography;
using System.Text;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto
{
    public class FidelioSettings
    {
        public string FidelioHostName { get; set; }
        public int FidelioPort { get; set; }
        public bool FidelioUseAltName { get; set; }

        public string FidelioWSHostName { get; set; }
        public string FidelioWSUserName { get; set; }
        public string FidelioWSPassword { get; set; }

        /// <summary>
        /// Encodes the password with the platform default encoding and hashes it. Each of the 16
        /// hash bytes becomes two hex digits, so the result is a 32-character uppercase string.
        /// </summary>
        public string GetHashedPassword()
        {
            var md5 = new MD5CryptoServiceProvider();
            // displaying the hashed pw to string
            var sb = new StringBuilder();

            var passwordBytes = Encoding.Default.GetBytes(FidelioWSPassword);
            var hashedbytes = md5.ComputeHash(passwordBytes);
            for (var i = 0; i < hashedbytes.Length; i++)
            {
                sb.Append(hashedbytes[i].ToString("x2"));
            }

            return sb.ToString().ToUpper();
        }
    }
}
