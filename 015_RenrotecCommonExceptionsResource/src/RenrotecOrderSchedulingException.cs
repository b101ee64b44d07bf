/*
 * Distinct exception type with the DataContract attribute; the message goes unchanged to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecOrderSchedulingException : RenrotecBaseException
    {
        public RenrotecOrderSchedulingException(string message) : base(message) { }
    }
}
