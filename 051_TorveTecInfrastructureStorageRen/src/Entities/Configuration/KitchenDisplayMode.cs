using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Lookup row naming a kitchen display mode; EnumName ties it to the mode value in code.
    /// </summary>
    public class KitchenDisplayMode : Entity
    {
        public Guid KitchenDisplayModeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
    }
}
