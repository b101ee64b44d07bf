/*
 * Kitchen display modes. The last three members lack EnumMember and alias TableNumber (0) and
 * CheckNumber (1) rather than adding new values.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [DataContract]
  public enum KitchenDisplayMode
  {
    [EnumMember]
    TableNumber = 0,
    [EnumMember]
    CheckNumber = 1,
    [EnumMember]
    SelectionScreen = 2,
    TableNumberKitchenDisplayMode = TableNumber,
    CheckNumberKitchenDisplayMode = CheckNumber,
    Table = TableNumber

  }
}
