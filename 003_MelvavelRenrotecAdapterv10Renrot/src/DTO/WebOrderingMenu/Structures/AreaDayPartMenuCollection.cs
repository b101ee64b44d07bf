/*
 * Data contract shapes for a link that ties a menu to an area and a day part by Guid keys, with a
 * menu display order, plus the wrapper that carries a list of these links and is the type
 * DataDefinitions.AreaDayPartMenus holds.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class AreaDayPartMenu
    {
        [System.Runtime.Serialization.DataMember]
        public Guid AreaDayPartMenuId { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public Guid DayPartId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Guid MenuId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        /// Plain int, so an absent value reads as 0 and cannot be told apart from an explicit 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int MenuDisplayOrder { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class AreaDayPartMenus
    {
        [System.Runtime.Serialization.DataMember]
        public List<AreaDayPartMenu> AreaDayPartMenu { get; set; }
    }
}
