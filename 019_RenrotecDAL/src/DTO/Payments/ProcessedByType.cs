/*
 * Who processed a payment: Guest, Staff or Web, with None (0) as the default.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract]
    public enum ProcessedByType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Guest = 1,
        [EnumMember]
        Staff = 2,
        [EnumMember]
        Web = 3
    }
}
