/*
 * Links an area to a day part and a menu, with a display order, as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class AreaDayPartMenu
    {
        /// <summary>
        /// These three ids have no DataMember, so the data contract leaves them out; the day part
        /// and menu travel only as collapsed id references.
        /// </summary>
        public Guid AreaDayPartMenuId { get; set; }
        public Guid DayPartId { get; set; }
        public Guid MenuId { get; set; }
        [DataMember]
        public Guid AreaId { get; set; }
        [DataMember]
        public int MenuDisplayOrder { get; set; }
        [DataMember] 
        public CollapsedDayPart DayPart { get; set; }
        [DataMember] 
        public CollapsedMenu Menu { get; set; }
    }

}
