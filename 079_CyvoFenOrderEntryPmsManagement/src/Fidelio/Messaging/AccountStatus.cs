/*
 * Lists account states as one-letter data contract values, so serialized messages carry R, C, A,
 * D, S or E instead of member names.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum AccountStatus
    {
        [EnumMember(Value = "R")] Reservations,
        [EnumMember(Value = "C")] CheckedIn,
        [EnumMember(Value = "A")] Active,
        [EnumMember(Value = "D")] Disembarked,
        [EnumMember(Value = "S")] DisembarkedResidents,
        [EnumMember(Value = "E")] CheckedInAllReservations,
    }
}
