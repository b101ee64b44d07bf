/*
 * Declares a DataContract-marked exception type whose single constructor forwards the message text
 * to the base class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecMaxWebUserSessionCountExceeded : RenrotecBaseException
    {
        public RenrotecMaxWebUserSessionCountExceeded(string message) : base(message) { }
    }
}
