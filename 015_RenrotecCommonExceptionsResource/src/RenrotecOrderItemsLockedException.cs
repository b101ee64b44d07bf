/*
 * Declares a catchable exception type that only forwards its message to the base exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecOrderItemsLockedException : RenrotecBaseException
    {
        public RenrotecOrderItemsLockedException(string message) : base(message) { }
    }
}
