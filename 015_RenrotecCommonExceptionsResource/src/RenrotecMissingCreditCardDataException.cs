/*
 * Distinct exception type for catch blocks; its constructor passes the given message straight to
 * the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecMissingCreditCardDataException : RenrotecBaseException
    {
        public RenrotecMissingCreditCardDataException(string message) : base(message) { }
    }
}
