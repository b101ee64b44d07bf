/*
 * Separate exception type whose constructor hands its message to the base and stores nothing else.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecMissingGiftCardDataException : RenrotecBaseException
    {
        public RenrotecMissingGiftCardDataException(string message) : base(message) { }
    }
}
