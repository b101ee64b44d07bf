/*
 * Reply envelope with the same correlation id, type, reference, success and service bus fields as
 * the request, adding an error message and a timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    [Serializable]
    [DataContract]
    public sealed class WebOrderingResponse
    {
        [DataMember]
        public Guid CorrelationId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int? TransactionReference { get; set; }

        [DataMember]
        public bool Success { get; set; }

        /// <summary>
        /// Typed as object, so DataContractSerializer needs the runtime type as a known type to
        /// write it.
        /// </summary>
        [DataMember]
        public object Data { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
        
        [DataMember]
        public DateTimeOffset TimeStamp { get; set; }

        [DataMember]
        public bool IsServiceBusBound { get; set; }
    }
}
