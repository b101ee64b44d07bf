/*
 * Fault detail for gift card transaction errors; the message is its only data.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecGiftCardTransactionException : RenrotecBaseException
    {
        public RenrotecGiftCardTransactionException(string message) : base(message) { }
    }
}
