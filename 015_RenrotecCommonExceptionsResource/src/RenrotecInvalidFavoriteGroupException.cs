/*
 * Fault detail for an invalid favorite group; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidFavoriteGroupException : RenrotecBaseException
    {
        public RenrotecInvalidFavoriteGroupException(string message) : base(message) { }
    }
}
