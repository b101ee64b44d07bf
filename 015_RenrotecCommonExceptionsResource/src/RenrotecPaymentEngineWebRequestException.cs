/*
 * Separate exception type whose only constructor passes the message text to the base exception,
 * adding no fields.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecPaymentEngineWebRequestException : RenrotecBaseException
    {
        public RenrotecPaymentEngineWebRequestException(string message) : base(message) { }
    }
}
