/*
 * Order transaction kinds. Unlike CheckTransactionType, Refund is 1 here, and Return (3) is a
 * separate value.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  public enum OrderTransactionType
  {
    [EnumMember]
    Sale = 0,
    [EnumMember]
    Refund = 1,
    [EnumMember]
    Deletion = 2,
    [EnumMember]
    Return = 3,
    [EnumMember]
    Credit = 4
  }
}
