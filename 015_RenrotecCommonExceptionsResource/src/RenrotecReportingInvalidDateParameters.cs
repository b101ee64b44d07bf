/*
 * Declares a DataContract-marked exception type; its single constructor forwards the message text
 * to the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecReportingInvalidDateParameters : RenrotecBaseException
    {
        public RenrotecReportingInvalidDateParameters(string message) : base(message) { }
    }
}
