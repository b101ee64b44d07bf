/*
 * Fault detail for an invalid gift card parameter; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidGiftCardParameterException : RenrotecBaseException
    {
        public RenrotecInvalidGiftCardParameterException(string message) : base(message) { }
    }
}
