using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaDayPartMenus.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaDayPartMenus
    {

        /// <summary>
        ///   Field name: "AreaDayPartMenuId"
        /// </summary>
        [DataMember]
        public Guid AreaDayPartMenuId { get; set; }

        /// <summary>
        ///   Field name: "DayPartId"
        /// </summary>
        [DataMember]
        public Guid DayPartId { get; set; }

        /// <summary>
        ///   Field name: "MenuId"
        /// </summary>
        [DataMember]
        public Guid MenuId { get; set; }

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        /// Ordering value for menus within the same area and day part. It is an int with no stated
        /// range, and an absent member deserializes as 0.
        /// </summary>
        [DataMember]
        public int MenuDisplayOrder { get; set; }
    }
}
