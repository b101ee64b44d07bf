/*
 * Declares an exception type that stores nothing itself and forwards its message to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPaymentTypeException : RenrotecBaseException
    {
        public RenrotecInvalidPaymentTypeException(string message) : base(message) { }
    }
}
