/*
 * Fault detail for an invalid favorite; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidFavoriteException : RenrotecBaseException
    {
        public RenrotecInvalidFavoriteException(string message) : base(message) { }
    }
}
