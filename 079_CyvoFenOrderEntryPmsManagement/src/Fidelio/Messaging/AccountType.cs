/*
 * Maps account kinds to one-letter data contract codes. The codes do not always match the
 * initials: SystemAccount is A, Staff is S and GiftCard is Z.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum AccountType
    {
        [EnumMember(Value = "P")] Passenger,
        [EnumMember(Value = "R")] Resident,
        [EnumMember(Value = "C")] CrewMember,
        [EnumMember(Value = "G")] Group,
        [EnumMember(Value = "V")] Visitor,
        [EnumMember(Value = "A")] SystemAccount,
        [EnumMember(Value = "S")] Staff,
        [EnumMember(Value = "Z")] GiftCard,
    }
}
