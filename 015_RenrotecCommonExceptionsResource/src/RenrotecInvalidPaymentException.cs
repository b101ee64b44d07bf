/*
 * Gives callers a type to catch by; the message is the only thing passed to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPaymentException : RenrotecBaseException
    {
        public RenrotecInvalidPaymentException(string message) : base(message) { }
    }
}
