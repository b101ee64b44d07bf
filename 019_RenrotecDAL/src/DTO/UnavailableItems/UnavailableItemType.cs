/*
 * Kind of an unavailable item: MenuItem (0, the default), Component or ServingOption.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.UnavailableItems
{
    [DataContract]
    public enum UnavailableItemType
    {
        [EnumMember]
        MenuItem = 0,
        [EnumMember]
        Component = 1,
        [EnumMember]
        ServingOption = 2
    }
}
