/*
 * DataContract-marked exception type; its single constructor passes the message to the base
 * exception unchanged.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPunchException : RenrotecBaseException
    {
        public RenrotecInvalidPunchException(string message) : base(message) { }
    }
}
