/*
 * Defines a separate exception type, DataContract-marked, that only passes its message to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidOrderItemComponentException : RenrotecBaseException
    {
        public RenrotecInvalidOrderItemComponentException(string message) : base(message) { }
    }
}
