using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    /// <summary>
    /// Lookup row naming a promo type; EnumName and EnumValue tie it to the value in code.
    /// </summary>
    public class PromoType : Entity
    {
        public Guid PromoTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
    }
}
