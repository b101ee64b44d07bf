/*
 * Distinct, DataContract-marked exception type; the constructor hands its message straight to the
 * base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidParentPaymentException : RenrotecBaseException
    {
        public RenrotecInvalidParentPaymentException(string message) : base(message) { }
    }
}
