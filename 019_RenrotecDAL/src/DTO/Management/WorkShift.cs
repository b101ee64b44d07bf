/*
 * Work shift selectors. First and Second (0, 1) are values separate from FirstShift and
 * SecondShift (4, 5), so comparing against one pair never matches the other.
 */
using System.Runtime.Serialization;


namespace Renrotec.DAL.DTO.Management
{
  public enum WorkShift
  {
    [EnumMember]
    First = 0,

    [EnumMember]
    Second = 1,

    [EnumMember]
    Day = 2,
    [EnumMember]
    All = 3,
    [EnumMember]
    FirstShift = 4,
    [EnumMember]
    SecondShift = 5
  }
}
