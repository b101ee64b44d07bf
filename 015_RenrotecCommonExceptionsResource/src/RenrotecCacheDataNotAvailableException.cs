/*
 * Fault detail for cache data that is not available; it carries only the message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecCacheDataNotAvailableException : RenrotecBaseException
    {
        public RenrotecCacheDataNotAvailableException(string message) : base(message) { }
    }
}
