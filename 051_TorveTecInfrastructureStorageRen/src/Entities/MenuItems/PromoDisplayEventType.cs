using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    /// <summary>
    /// Lookup row naming when a promo is displayed; EnumName and EnumValue tie it to the value in code.
    /// </summary>
    public class PromoDisplayEventType : Entity
    {
        public Guid PromoDisplayEventTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
    }
}
