/*
 * Each writer here has a matching reader, and data must go back through the reader of the same
 * pair. The compressed JSON and XML pairs share the private Compress and Decompress helpers.
 * DeepClone is built on Serialize and Deserialize with the binary formatter.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;

namespace Renrotec.Common.Utilities
{
    /// <summary>
    /// Object helpers: binary/XML serialization, deep copies, data contract JSON and XML, and the
    /// GZip-compressed forms of them that are stored and sent as Base64.
    /// </summary>
    public static class ObjUtils
    {
        public static bool IsEmpty(Guid id)
        {
            return id == Guid.Empty;
        }

        public static byte[] Serialize(object obj, FormatterType formatterType = FormatterType.Binary)
        {
            // Null input returns null rather than an empty array; Deserialize turns null or empty
            // input back into null.
            if (obj == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                // Any value other than Xml, including an undefined enum value, takes the
                // BinaryFormatter branch.
                if (formatterType == FormatterType.Xml)
                {
                    // NetDataContractSerializer writes .NET type names into the XML, so reading it
                    // back needs those same types to be loadable.
                    new NetDataContractSerializer().Serialize(stream, obj);
                }
                else
                {
                    // BinaryFormatter throws unless the object and every type reachable from it
                    // are marked serializable.
                    new BinaryFormatter().Serialize(stream, obj);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The caller must pass the same formatter type that produced the bytes; nothing here
        /// detects which one was used.
        /// </summary>
        public static object Deserialize(byte[] data, FormatterType formatterType = FormatterType.Binary)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            using (var stream = new MemoryStream(data))
            {
                if (formatterType == FormatterType.Xml)
                {
                    return new NetDataContractSerializer().Deserialize(stream);
                }
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// Copies through a binary round trip, so the whole reachable object graph is duplicated
        /// and every type in it must be serializable; null returns default(T) without serializing.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            if (obj == null)
            {
                return default(T);
            }
            return (T)Deserialize(Serialize(obj));
        }

        /// <summary>
        /// Serializes by the runtime type, not the declared one, and decodes the serializer's UTF-8
        /// output into a string; null gives null.
        /// </summary>
        public static string GetJSONString(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(obj.GetType()).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Gives exactly the output of GetJSONString.
        /// </summary>
        public static string JSONSerializeObject(object obj)
        {
            return GetJSONString(obj);
        }

        /// <summary>
        /// The result is typed object, so callers cast it to T; json must not be null, since
        /// GetBytes throws on null.
        /// </summary>
        public static object GetObjectFromJson<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Serializes as the declared type T, whereas GetJSONString uses the runtime type.
        /// </summary>
        public static string GetXmlString<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The data contract JSON bytes, which are UTF-8, are gzipped as they are; read them back
        /// with DecompressAndConvertFromJson of the same T.
        /// </summary>
        public static byte[] ConvertToJsonAndCompress<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, obj);
                return Compress(stream.ToArray());
            }
        }

        public static T DecompressAndConvertFromJson<T>(byte[] data)
        {
            using (var stream = new MemoryStream(Decompress(data)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Json.NET text is encoded as UTF-8 and then compressed; read it back with
        /// DecompressAndConvertFromJsonNewtonsoft, because the data contract reader may not parse
        /// Json.NET output the same way.
        /// </summary>
        public static byte[] ConvertToJsonAndCompressNewtonsoft(object obj)
        {
            return Compress(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj)));
        }

        public static T DecompressAndConvertFromJsonNewtonsoft<T>(byte[] data)
        {
            // Inflates to UTF-8 text, then Json.NET parses that text into T.
            return JsonConvert.DeserializeObject<T>(DecompressString(data));
        }

        /// <summary>
        /// Pairs with DecompressAndConvertFromXml of the same T.
        /// </summary>
        public static byte[] ConvertToXmlAndCompress<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, obj);
                return Compress(stream.ToArray());
            }
        }

        public static T DecompressAndConvertFromXml<T>(byte[] data)
        {
            using (var stream = new MemoryStream(Decompress(data)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Treats the inflated bytes as UTF-8, which matches what the JSON writers here produce.
        /// </summary>
        public static string DecompressString(byte[] data)
        {
            return Encoding.UTF8.GetString(Decompress(data));
        }

        private static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // The GZip stream must be disposed before ToArray so its final block and trailer
                // reach output; reading output inside this inner block would give incomplete data.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        private static byte[] Decompress(byte[] data)
        {
            // data must be a complete GZip stream or reading throws; disposing the GZip stream
            // also disposes the MemoryStream it wraps.
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // CopyTo reads until the end of the stream, collecting the whole inflated content.
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
