/*
 * DataContract-marked exception type with no fields; the constructor hands the message to the base
 * exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecSessionLockedException : RenrotecBaseException
    {
        public RenrotecSessionLockedException(string message) : base(message) { }
    }
}
