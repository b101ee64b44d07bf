/*
 * Separate exception type; its constructor hands the message to the base exception and nothing
 * more.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecUnpaidBalanceException : RenrotecBaseException
    {
        public RenrotecUnpaidBalanceException(string message) : base(message) { }
    }
}
