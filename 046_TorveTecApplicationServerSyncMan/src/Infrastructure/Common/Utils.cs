using System.IO;
using System.Security.Cryptography;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Common
{
    public static class Utils
    {
        /// <summary>
        /// MD5 of the file's content; the file is opened for reading only and may be in use.
        /// </summary>
        public static byte[] GetCheckSum(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return md5.ComputeHash(stream);
            }
        }
    }
}
