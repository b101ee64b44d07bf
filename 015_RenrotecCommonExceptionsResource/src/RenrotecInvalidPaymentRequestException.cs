/*
 * Separate exception type, DataContract-marked, whose sole constructor forwards the message to the
 * base exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPaymentRequestException : RenrotecBaseException
    {
        public RenrotecInvalidPaymentRequestException(string message) : base(message) { }
    }
}
