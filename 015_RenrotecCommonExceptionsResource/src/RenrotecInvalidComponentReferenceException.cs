/*
 * Fault detail for an invalid component reference; it holds nothing but the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidComponentReferenceException : RenrotecBaseException
    {
        public RenrotecInvalidComponentReferenceException(string message) : base(message) { }
    }
}
