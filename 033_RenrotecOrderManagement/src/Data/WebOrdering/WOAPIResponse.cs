/*
 * A generic API result: a success flag and a message, with data either as a JSON string or as an
 * untyped records object.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    [Serializable]
    [DataContract]
    public class WOAPIResponse
    {
        [DataMember]
        public string JsonData { get; set; }
        [DataMember]
        public object Records { get; set; }
        [DataMember]
        public bool isSuccess { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
