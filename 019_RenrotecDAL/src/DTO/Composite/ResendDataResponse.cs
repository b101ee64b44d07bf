/*
 * Pairs an Id with an Int32 ModifiedCount as a two-member serializable data contract.
 */
using System;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Composite
{
    [Serializable]
    [DataContract]
    public class ResendDataResponse
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Int32 ModifiedCount { get; set; }
    }
}
