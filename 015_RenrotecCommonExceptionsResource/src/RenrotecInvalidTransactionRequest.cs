/*
 * Exception type with the DataContract attribute and one constructor that forwards the message to
 * the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidTransactionRequest : RenrotecBaseException
    {
        public RenrotecInvalidTransactionRequest(string message) : base(message) { }
    }
}
