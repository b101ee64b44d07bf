/*
 * Operating modes serialized as a data contract. GuestFacing is zero, so an unset field reads as
 * GuestFacing.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [DataContract]
  public enum OperationMode
  {
    [EnumMember]
    GuestFacing = 0,
    [EnumMember]
    TableService = 1,
    [EnumMember]
    CounterService =2,
    [EnumMember]
    DriveThru =3,
    [EnumMember]
    KioskService =4,
    [EnumMember]
    Training = 5
  }
}
