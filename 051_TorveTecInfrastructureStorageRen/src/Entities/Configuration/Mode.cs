using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Lookup row naming an area mode; EnumName ties it to the mode value in code.
    /// </summary>
    public class Mode : Entity
    {
        public Guid ModeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
    }
}
