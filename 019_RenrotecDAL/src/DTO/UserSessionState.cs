/*
 * Session states. Active through Parked take implicit values 0 to 3, Closed and Open alias
 * Archived (1) and Active (0), and 5 and 6 are unused.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [DataContract]
  public enum UserSessionState
  {
    [EnumMember]
    Active =0   ,
    [EnumMember]
    Archived,
    [EnumMember]
    Scheduled,
    [EnumMember]
    Parked,
    [EnumMember]
    Deactive = 4,
    [EnumMember]
    Closed = Archived,
    [EnumMember]
    Open = Active,
    [EnumMember]
    Finalized = 7,
    [EnumMember]
    OnHold = 8
  }
}
