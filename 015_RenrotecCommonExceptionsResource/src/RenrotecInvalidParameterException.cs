/*
 * Declares an exception type whose constructor passes only the message on; no other data is kept.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidParameterException : RenrotecBaseException
    {
        public RenrotecInvalidParameterException(string message) : base(message) { }
    }
}
