/*
 * Fault detail for an invalid component; it holds nothing but the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidComponentException : RenrotecBaseException
    {
        public RenrotecInvalidComponentException(string message) : base(message) { }
    }
}
