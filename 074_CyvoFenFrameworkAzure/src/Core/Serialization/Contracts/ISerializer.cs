using System.IO;

namespace CyvoFen.Framework.Core.Serialization.Contracts
{
    public interface ISerializer
    {
        /// <summary>
        /// Returns a new stream positioned at its start.
        /// </summary>
        Stream Serialize<T>(T value);

        /// <summary>
        /// Reads from the stream's current position.
        /// </summary>
        T Deserialize<T>(Stream stream);

        T Deserialize<T>(string serializedValue);
    }
}
