/*
 * What a kitchen destination display shows: area name, order type or server name.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [DataContract]
  public enum KitchenDestinationDisplayMode
  {
    [EnumMember]
    AreaName = 0,
    [EnumMember]
    OrderType =1,
    [EnumMember]
    ServerName = 2
  }
}
