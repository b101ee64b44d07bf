/*
 * Fault detail for an invalid check; its only data is the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidCheckException : RenrotecBaseException
    {
        public RenrotecInvalidCheckException(string message) : base(message) { }
    }
}
