/*
 * Names where a component is placed on an item: the whole, a half or a quarter, with each quarter
 * reachable under two alias names.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    [DataContract]
    public enum PlacementLocationTag
    {
        [EnumMember]
        All = 0,

        [EnumMember]
        Left = 1 << 0,

        [EnumMember]
        Right = 1 << 1,

        /// <summary>
        /// Quarters use plain numbers 3 to 6 with no Flags attribute; Left | Right also gives 3,
        /// the value of TopLeft.
        /// </summary>
        [EnumMember]
        TopLeft = 3,

        [EnumMember]
        BottomLeft = 4,

        [EnumMember]
        BottomRight = 5,

        [EnumMember]
        TopRight = 6,
        Whole = All,
        LeftHalf = Left,
        RightHalf = Right,
        TopLeftQuarter = TopLeft,
        LeftTopQuarter = TopLeft,
        BottomLeftQuarter = BottomLeft,
        LeftQuarter = BottomLeft,
        BottomRightQuarter = BottomRight,
        RightBottomQuarter = BottomRight,
        TopRightQuarter = TopRight,
        RightQuarter = TopRight,
    }
}
