/*
 * Serializes gender as the data contract letters M or F.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum Gender
    {
        [EnumMember(Value = "M")] Male,
        [EnumMember(Value = "F")] Female,
    }
}
