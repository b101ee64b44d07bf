/*
 * Serializable record placing one menu in one area for one day part, with MenuDisplayOrder giving
 * its position among that area's menus.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Menu an area offers during a day part, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaDayPartMenu : XMLSerializationBase
    {
        [DataMember]
        public Guid AreaDayPartMenuId { get; set; }

        [DataMember]
        public Guid DayPartId { get; set; }

        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public int MenuDisplayOrder { get; set; }

        /// <summary>
        /// DayPart and Menu carry the full objects behind DayPartId and MenuId in the same message.
        /// </summary>
        [DataMember]
        public DayPart DayPart { get; set; }

        [DataMember]
        public Menu Menu { get; set; }
    }
}
