using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    /// <summary>
    /// Common base of the fault details the services send inside FaultException&lt;T&gt;.
    /// </summary>
    [DataContract]
    public class RenrotecBaseException
    {
        public RenrotecBaseException(string message)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
