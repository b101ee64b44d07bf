/*
 * Adds no state of its own: the constructor forwards the message to the base exception unchanged.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidMenuItemReferenceException : RenrotecBaseException
    {
        public RenrotecInvalidMenuItemReferenceException(string message) : base(message) { }
    }
}
