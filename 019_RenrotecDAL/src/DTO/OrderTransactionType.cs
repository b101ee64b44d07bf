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
    Refund = 1
  }
}
