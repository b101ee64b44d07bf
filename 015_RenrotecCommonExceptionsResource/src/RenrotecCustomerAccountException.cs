/*
 * Fault detail for customer account errors; the message is its only data.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecCustomerAccountException : RenrotecBaseException
    {
        public RenrotecCustomerAccountException(string message) : base(message) { }
    }
}
