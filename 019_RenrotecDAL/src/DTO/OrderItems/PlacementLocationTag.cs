/*
 * Placement positions for an order item, each with its own explicit value from 0 to 25 and
 * serialized by member name; the enum is marked DataContract but not Serializable.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    [DataContract]
    public enum PlacementLocationTag
    {
        /// <summary>
        /// All is 0, so it is the value of an unset field or a new instance, not None.
        /// </summary>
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
        TopRight = 6,
        [EnumMember]
        Base = 7,
        [EnumMember]
        Common = 8,
        [EnumMember]
        FarLowerLeft = 9,
        [EnumMember]
        FarLowerRight = 10,
        [EnumMember]
        FarUpperLeft = 11,
        [EnumMember]
        FarUpperRight = 12,
        [EnumMember]
        FirstHalf = 13,
        [EnumMember]
        FirstQuarter = 14,
        [EnumMember]
        FourthQuarter = 15,
        /// <summary>
        /// None is 16, so a check against None does not match an unset value, which reads as All.
        /// </summary>
        [EnumMember]
        None = 16,
        [EnumMember]
        SecondHalf = 17,
        [EnumMember]
        SecondQuarter = 18,
        [EnumMember]
        ThirdQuarter = 19,
        [EnumMember]
        Whole = 20,
        [EnumMember]
        WholeItem = 21,
        [EnumMember]
        FrontCenter = 22,
        [EnumMember]
        FrontLeft = 23,
        [EnumMember]
        FrontRight = 24,
        [EnumMember]
        Back = 25
    }
}
