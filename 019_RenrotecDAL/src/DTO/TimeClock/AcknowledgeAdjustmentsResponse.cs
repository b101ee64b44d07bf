/*
 * Data-contract reply that carries one Success flag and nothing else.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract, Serializable]
    public class AcknowledgeAdjustmentsResponse
    {
        [DataMember]
        public bool Success { get; set; }
    }
}
