/*
 * Declares a distinct exception type; its constructor only passes the message on to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidUserStateException : RenrotecBaseException
    {
        public RenrotecInvalidUserStateException(string message) : base(message) { }
    }
}
