using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Each value names a placement area; All is the default zero value.
    /// </summary>
    [DataContract]
    public enum PlacementLocationTag
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Left = 1,
        [EnumMember]
        Right = 2,
        [EnumMember]
        TopLeft = 3,
        [EnumMember]
        BottomLeft = 4,
        [EnumMember]
        BottomRight = 5,
        [EnumMember]
        TopRight = 6
    }
}
