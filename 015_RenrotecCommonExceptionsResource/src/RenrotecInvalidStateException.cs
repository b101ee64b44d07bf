/*
 * Declares a separate exception type whose constructor forwards its message to the base exception
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidStateException : RenrotecBaseException
    {
        public RenrotecInvalidStateException(string message) : base(message) { }
    }
}
