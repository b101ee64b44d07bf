/*
 * Fault detail for check lock errors, carrying just the message passed to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecCheckLockException : RenrotecBaseException
    {
        public RenrotecCheckLockException(string message) : base(message) { }
    }
}
