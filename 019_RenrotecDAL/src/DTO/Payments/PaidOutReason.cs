/*
 * Paid-out reason holding a name, an integer and a string external code, and a system-generated
 * flag, all five as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    public class PaidOutReason
    {
        [DataMember()]
        public Guid PaidOutReasonId { get; set; }

        [DataMember()]
        public string Name { get; set; }
        
        [DataMember()]
        public int ExternalCode { get; set; }
        
        [DataMember()]
        public string ExternalCode2 { get; set; }
        
        [DataMember()]
        public bool IsSystemGenerated { get; set; }
    }
}
