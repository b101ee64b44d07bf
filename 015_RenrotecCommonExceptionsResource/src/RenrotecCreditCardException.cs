/*
 * Fault detail for credit card errors; the message is its only data.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecCreditCardException : RenrotecBaseException
    {
        public RenrotecCreditCardException(string message) : base(message) { }
    }
}
