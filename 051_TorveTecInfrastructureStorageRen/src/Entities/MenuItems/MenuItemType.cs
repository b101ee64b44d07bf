using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    /// <summary>
    /// Lookup row naming a menu item type; EnumName ties it to the value in code.
    /// </summary>
    public class MenuItemType : Entity
    {
        public Guid MenuItemTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int? ExternalCode { get; set; }
        public int? DisplayOrder { get; set; }
    }
}
