/*
 * Check dispatch states as flags. Fired (9) and New (10) are not single bits, so a bit test for
 * Arrived (8) also matches both of them.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  [System.Flags]
  public enum CheckDispatchStatuses
  {
    [EnumMember]
    Ordered = 0x01,
    [EnumMember]
    Paid = 0x02,
    [EnumMember]
    Kitchen = 0x04,
    [EnumMember]
    Arrived = 0x08,
    [EnumMember]
    Fired = 9,
    [EnumMember]
    New = 10
  }
}
