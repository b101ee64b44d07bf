/*
 * Session states: Active (0), Archived, Scheduled and Parked (3). The default value is Active.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    [DataContract]
    public enum UserSessionState
    {
        [EnumMember]
        Active,
        [EnumMember]
        Archived,
        [EnumMember]
        Scheduled,
        [EnumMember]
        Parked
    }
}
