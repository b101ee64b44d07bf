/*
 * Exception type adding no data of its own; the message is forwarded to the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecLockRequestDeniedException : RenrotecBaseException
    {
        public RenrotecLockRequestDeniedException(string message) : base(message) { }
    }
}
