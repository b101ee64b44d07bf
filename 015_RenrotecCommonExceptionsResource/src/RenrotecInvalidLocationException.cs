/*
 * Fault detail for an invalid location; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidLocationException : RenrotecBaseException
    {
        public RenrotecInvalidLocationException(string message) : base(message) { }
    }
}
