/*
 * Helpers for turning received payloads into objects. DecompressToString gunzips bytes into UTF-8
 * text, Digest turns JSON text into a list through Deserialize, and PrettyJson reformats JSON for
 * display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;
using Renrotec.Common.Utilities;
using Renrotec.WinApi.Objects;
using JsonPrettyPrinterPlus;

namespace Renrotec.ManagementInspector
{
    public static class Utilities
    {
        public static string PrettyJson(string input)
        {
            return input.PrettyPrintJson();
        }

        public static string DecompressToString(byte[] data)
        {
            var decompressedBytes = new List<byte>();
            string str;
            using (var stream = new MemoryStream(data))
            {
                using (var gZip = new GZipStream(stream, CompressionMode.Decompress))
                {
                    // Reads one byte at a time until ReadByte returns -1 at end of stream, then
                    // decodes all bytes together so multi-byte UTF-8 characters stay whole.
                    int b = 0;
                    while (b >= 0)
                    {
                        b = gZip.ReadByte();
                        if (b != -1) decompressedBytes.Add((byte)b);
                    }

                    str = Encoding.UTF8.GetString(decompressedBytes.ToArray());
                }
            }
            return str;
        }


        public static List<TEntity> Digest<TEntity>(string jsonData)
        {
            var retVal = new List<TEntity>();
            // For example, "[{..},{..}]" is read whole as List<TEntity>, while "{..}" becomes one
            // TEntity wrapped in a single-item list.
            if (jsonData.StartsWith("["))
            {
                retVal = Deserialize<List<TEntity>>(jsonData);
            }
            else
            {
                var item = Deserialize<TEntity>(jsonData);
                retVal.Add(item);
            }

            
            return retVal;
        }

        public static T Deserialize<T>(string packet)
        {
            T result;
            // DataContractJsonSerializer reads from a stream, so the text is re-encoded as UTF-8
            // bytes first.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(packet)))
            {
                result = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream); 
            }
            return result;
        }
    }
}
