/*
 * Separate exception type that stores nothing itself and forwards the given message to the base
 * exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidOrderOperationException : RenrotecBaseException
    {
        public RenrotecInvalidOrderOperationException(string message) : base(message) { }
    }
}
