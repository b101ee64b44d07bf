/*
 * Fault detail for an invalid check operation; its only data is the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidCheckOperationException : RenrotecBaseException
    {
        public RenrotecInvalidCheckOperationException(string message) : base(message) { }
    }
}
