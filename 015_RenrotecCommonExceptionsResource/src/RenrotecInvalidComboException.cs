/*
 * Fault detail for an invalid combo; its only data is the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidComboException : RenrotecBaseException
    {
        public RenrotecInvalidComboException(string message) : base(message) { }
    }
}
