/*
 * Fault detail for an invalid customer; it holds nothing but the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidCustomerException : RenrotecBaseException
    {
        public RenrotecInvalidCustomerException(string message) : base(message) { }
    }
}
