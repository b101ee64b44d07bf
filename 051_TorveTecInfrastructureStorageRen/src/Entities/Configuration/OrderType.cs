using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Lookup row naming an order type; EnumName and EnumValue tie it to the value in code.
    /// </summary>
    public class OrderType : Entity
    {
        public Guid OrderTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
        public int EnumValue { get; set; }
    }
}
