/*
 * Posting option serialized as Y or N. Normal is set to zero, so it is the enum's default value.
 */
using System.Runtime.Serialization;
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public enum PostingFlag
    {
        [EnumMember(Value = "Y")] AllowPostingBeyondCreditLimit = 1,
        [EnumMember(Value = "N")] Normal = 0,
    }
}
