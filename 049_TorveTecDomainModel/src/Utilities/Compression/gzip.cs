using System.IO;
using System.IO.Compression;
using System.Text;

namespace TorveTec.Infrastructure.Utilities.Compression
{
    /// <summary>
    /// Gzip of the JSON caches sent to the POS server, which reads them back as UTF-8.
    /// </summary>
    public static class gzip
    {
        public static byte[] CompressString(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (var output = new MemoryStream())
            {
                using (var gzipStream = new GZipStream(output, CompressionMode.Compress))
                {
                    gzipStream.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
