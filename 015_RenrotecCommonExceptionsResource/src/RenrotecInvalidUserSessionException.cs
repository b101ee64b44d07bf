/*
 * DataContract-marked exception type that keeps no state and forwards its message to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidUserSessionException : RenrotecBaseException
    {
        public RenrotecInvalidUserSessionException(string message) : base(message) { }
    }
}
