/*
 * Distinct exception type whose single constructor forwards the given message to the base
 * exception, adding no fields.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockUserAlreadyClockedOutException : RenrotecBaseException
    {
        public RenrotecTimeClockUserAlreadyClockedOutException(string message) : base(message) { }
    }
}
