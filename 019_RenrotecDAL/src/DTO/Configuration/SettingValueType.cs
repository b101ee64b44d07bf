/*
 * Type tags for setting values, 0 to 7 for scalar kinds. Lookup is 0xFFF (4095), so tags 8 to 4094
 * remain free.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
  
  [DataContract]
  public enum SettingValueType
  {
    [EnumMember]
    String = 0,
    [EnumMember]
    Integer = 1,
    [EnumMember]
    Float = 2,
    [EnumMember]
    Boolean = 3,
    [EnumMember]
    DateTime = 4,
    [EnumMember]
    Time = 5,
    [EnumMember]
    Guid =6,
    [EnumMember]
    Utc = 7,
    [EnumMember]
    Lookup = 0xFFF
  }
}
