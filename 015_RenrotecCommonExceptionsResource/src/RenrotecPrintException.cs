/*
 * Distinct exception type whose constructor passes the message to the base and adds nothing.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecPrintException : RenrotecBaseException
    {
        public RenrotecPrintException(string message) : base(message) { }
    }
}
