/*
 * Gives catch blocks a distinct exception type; the message alone goes to the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidMenuItemException : RenrotecBaseException
    {
        public RenrotecInvalidMenuItemException(string message) : base(message) { }
    }
}
