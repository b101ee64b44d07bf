/*
 * Fault detail for an invalid combo operation; its only data is the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidComboOperationException : RenrotecBaseException
    {
        public RenrotecInvalidComboOperationException(string message) : base(message) { }
    }
}
