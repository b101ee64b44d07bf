/*
 * Links an area, a day part and a menu with a display order. Only AreaId and MenuDisplayOrder
 * carry DataMember, so a data-contract serializer writes just those two.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [DataContract]
    [Serializable]
    public class AreaDayPartMenu : Entity
    {
        public Guid AreaDayPartMenuId { get; set; }
        public Guid DayPartId { get; set; }
        public Guid MenuId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public int MenuDisplayOrder { get; set; }
    }
}
