/*
 * Converts message objects to and from a framed ASCII wire format. A frame is STX, the
 * DataContract name, then a US separator and a name=value pair for each value, then ETX and a
 * one-byte XOR checksum. Serialize gets the values from the object's GetObjectData. Deserialize
 * looks the name up in a table built once in the constructor, then rebuilds the object through its
 * serialization constructor. The same Context is passed in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    public class FidelioFormatter : IFormatter
    {
        /// <summary>
        /// ASCII control bytes: STX opens a frame, ETX closes it and US separates the fields.
        /// </summary>
        public const byte STX = (byte)'\x2';
        public const byte ETX = (byte)'\x3';
        public const byte US = (byte)'\x1f';
        public const byte FS = (byte)'\x1c';

        public static string STX_STRING = Encoding.ASCII.GetString(new[] { STX });
        public static string ETX_STRING = Encoding.ASCII.GetString(new[] { ETX });
        public static string US_STRING = Encoding.ASCII.GetString(new[] { US });
        public static string FS_STRING = Encoding.ASCII.GetString(new[] { FS });

        /// <summary>
        /// Maps a DataContract name, as it appears right after STX, to the type to build. It is
        /// filled only by RegisterSupportedTypes.
        /// </summary>
        private readonly Dictionary<string, Type> supportedTypes;

        public FidelioFormatter()
        {
            this.supportedTypes = new Dictionary<string, Type>();

            this.Context = new StreamingContext(StreamingContextStates.All);
            this.RegisterSupportedTypes();
        }

        public SerializationBinder Binder { get; set; }

        public ISurrogateSelector SurrogateSelector { get; set; }

        public StreamingContext Context { get; set; }

        public object Deserialize(Stream serializationStream)
        {
            string msg;
            // Disposing the reader also closes the stream that was passed in, so the caller can't
            // reuse it afterwards.
            using (var reader = new StreamReader(serializationStream, Encoding.ASCII))
            {
                msg = reader.ReadToEnd();
            }
            // Character 0 is taken as STX without being checked, and anything after ETX, such as
            // the checksum byte, is not examined. An etxIdx below 1 means there is no ETX or that
            // ETX comes first.
            int etxIdx = msg.IndexOf((char)ETX);
            if (etxIdx < 1)
                throw new SerializationException("Message frame is malformed.");
            // Searches indices 1 to etxIdx-1 for the first US. With no values, the name runs up to
            // ETX. For STX,A,B,US,X,=,1,ETX, etxIdx is 7, fsIdx is 3 and the name is "AB".
            int fsIdx = msg.IndexOf((char)US, 1, etxIdx - 1);
            if (fsIdx < 0)
                fsIdx = etxIdx;
            string typeName = msg.Substring(1, fsIdx - 1);
            if (!this.supportedTypes.ContainsKey(typeName))
                throw new NotSupportedException("Unsupported message type: " + typeName);
            // The slice starts at the first US, so RemoveEmptyEntries drops the leading empty
            // piece and any empty fields. In the example above this leaves just "X=1".
            string[] propPairs = msg.Substring(fsIdx, etxIdx - fsIdx).Split(new[] { (char)US }, StringSplitOptions.RemoveEmptyEntries);
            Type type = this.supportedTypes[typeName];
            SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
            foreach (string propPair in propPairs)
            {
                string[] split = propPair.Split('=');
                // A piece that doesn't split into exactly two parts is skipped, so a value
                // containing '=' is dropped. Every value is stored as a string, and typed reads go
                // through FormatterConverter.
                if (split.Length == 2)
                    info.AddValue(split[0], split[1]);
            }
            // No field initializers or ordinary constructor run. The type must declare a
            // (SerializationInfo, StreamingContext) constructor, otherwise GetConstructor returns
            // null and the Invoke call throws.
            object obj = FormatterServices.GetUninitializedObject(type);
            obj.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null)
                .Invoke(obj, new object[] { info, this.Context });
            return obj;
        }

        public void Serialize(Stream serializationStream, object graph)
        {
            // The object needs both ISerializable and a named DataContract. That name is written
            // as the message type, and Deserialize accepts the frame only if
            // RegisterSupportedTypes stored the same name.
            if (!(graph is ISerializable))
                throw new SerializationException("Object must implement ISerializable.");
            Type type = graph.GetType();
            var dataCA = type.GetCustomAttribute<DataContractAttribute>();
            if (dataCA == null)
                throw new InvalidDataContractException("Object must be decorated with DataContract with Name.");
            if (string.IsNullOrEmpty(dataCA.Name))
                throw new InvalidDataContractException("DataContract name can't be blank.");
            string typeName = dataCA.Name;
            SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
            // Running XOR of every byte from STX through ETX inclusive, written as the trailing
            // byte. For example, STX,'A',ETX gives 0x02^0x41^0x03 = 0x40.
            byte checksum = 0;
            ((ISerializable)graph).GetObjectData(info, this.Context);
            var infoEnumerator = info.GetEnumerator();
            checksum ^= this.WriteToStream(serializationStream, STX);
            checksum ^= this.WriteToStream(serializationStream, typeName);
            while (infoEnumerator.MoveNext())
            {
                checksum ^= this.WriteToStream(serializationStream, US);
                // Each value is written as its ToString text. The ASCII encoder turns any
                // non-ASCII character into '?', and that '?' is also what goes into the checksum.
                var keyValuePair = string.Format("{0}={1}", infoEnumerator.Name, infoEnumerator.Value);
                checksum ^= this.WriteToStream(serializationStream, keyValuePair);
            }
            checksum ^= this.WriteToStream(serializationStream, ETX);
            // The checksum byte is written without being folded into the checksum itself.
            this.WriteToStream(serializationStream, checksum);
            serializationStream.Flush();
        }

        /// <summary>
        /// Returns the XOR of the encoded bytes so the caller can add them to the frame checksum.
        /// </summary>
        private byte WriteToStream(Stream stream, string value)
        {
            byte checksum = 0;
            var bytes = Encoding.ASCII.GetBytes(value);
            foreach (var b in bytes)
                checksum ^= b;
            stream.Write(bytes, 0, bytes.Length);
            return checksum;
        }

        /// <summary>
        /// A single byte's contribution to the XOR is the byte itself.
        /// </summary>
        private byte WriteToStream(Stream stream, byte value)
        {
            stream.WriteByte(value);
            return value;
        }

        /// <summary>
        /// A type without DataContract stops construction. Dictionary.Add also throws on a repeated
        /// or null name, so each registered name must be unique.
        /// </summary>
        private void RegisterSupportedTypes()
        {
            var toscan = new List<Type>
            {
                typeof (InquireMessage),
                typeof (InquireResponseMessage),
                typeof (PostingMessage),
                typeof (PostingResponseMessage),
                typeof (FailureResponseMessage)
            };
            foreach (var type in toscan)
            {
                var dataCA = type.GetCustomAttribute<DataContractAttribute>();
                if (dataCA == null)
                    throw new InvalidOperationException("Type is not decorated with DataContract: " + type);
                this.supportedTypes.Add(dataCA.Name, type);
            }
        }
    }
}
