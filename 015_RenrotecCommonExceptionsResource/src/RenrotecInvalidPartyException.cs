/*
 * Exception type with no members beyond a constructor that passes the message to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPartyException : RenrotecBaseException
    {
        public RenrotecInvalidPartyException(string message) : base(message) { }
    }
}
