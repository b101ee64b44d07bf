/*
 * Location kinds for data contracts, where Unknown is the zero default.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
  [DataContract]
  public enum LocationType
  {
    [EnumMember]
    Unknown = 0,
    [EnumMember]
    Table = 1
  }
}
