/*
 * Links one area, one day part and one menu, with a display position, and holds both the three
 * Guid keys and collapsed copies of the day part and menu. The keys and the nested objects are
 * separate members, and nothing here keeps them in step, so whoever fills the object has to set
 * both sides consistently.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class AreaDayPartMenu
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AreaDayPartMenuId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DayPartId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid MenuId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AreaId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MenuDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedDayPart DayPart { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedMenu Menu { get; set; }
        
    }
}
