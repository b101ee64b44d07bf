/*
 * Reservation state serialized as one letter: E for expected, C for checked in, D for departed.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum ReservationStatus
    {
        [EnumMember(Value = "E")] Expected,
        [EnumMember(Value = "C")] CheckedIn,
        [EnumMember(Value = "D")] Departed,
    }
}
