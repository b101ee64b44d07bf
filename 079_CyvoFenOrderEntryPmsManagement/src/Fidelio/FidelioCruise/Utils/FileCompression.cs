/*
 * Compresses a byte array to GZip format in memory and returns the compressed bytes.
 */
using System.IO;
using System.IO.Compression;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.Utils
{
    public static class FileCompression
    {
        public static byte[] GZipCompress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                // Read only after the GZip stream is disposed, because disposing writes out the
                // remaining compressed data and trailer.
                return output.ToArray();
            }
        }
    }
}
