/*
 * Gives a catchable type of its own; the message is handed unchanged to the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidUserException : RenrotecBaseException
    {
        public RenrotecInvalidUserException(string message) : base(message) { }
    }
}
