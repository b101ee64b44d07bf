/*
 * Gives the way an account is looked up, serialized as the letters C, A or N.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum AccountEntryType
    {
        [EnumMember(Value = "C")] CardNumber,
        [EnumMember(Value = "A")] CabinNumber,
        [EnumMember(Value = "N")] Name,
    }
}
