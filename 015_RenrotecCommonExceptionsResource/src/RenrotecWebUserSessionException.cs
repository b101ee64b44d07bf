/*
 * Declares a DataContract-marked exception type whose one constructor forwards its message to the
 * base class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecWebUserSessionException : RenrotecBaseException
    {
        public RenrotecWebUserSessionException(string message) : base(message) { }
    }
}
