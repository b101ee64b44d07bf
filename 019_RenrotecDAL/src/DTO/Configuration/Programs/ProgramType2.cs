/*
 * Program kinds for data contracts, from Undefined (0) as the default through Points (4).
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration.Programs
{
  [DataContract]
  public enum ProgramType2
  {
    [EnumMember]
    Undefined = 0,
    [EnumMember]
    GiftCard = 1,
    [EnumMember]
    Accrue = 2,
    [EnumMember]
    Redeem = 3,
    [EnumMember]
    Points = 4,
  }
}
