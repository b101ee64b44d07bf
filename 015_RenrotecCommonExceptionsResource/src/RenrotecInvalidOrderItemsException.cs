/*
 * Distinct exception type with the DataContract attribute; its constructor passes the message to
 * the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidOrderItemsException : RenrotecBaseException
    {
        public RenrotecInvalidOrderItemsException(string message) : base(message) { }
    }
}
