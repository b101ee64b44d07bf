using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Terminal or other device of the site, with its configuration and listener type.
    /// </summary>
    public class Device : Entity
    {
        public Guid DeviceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Disabled { get; set; }
        public Guid DeviceConfigurationId { get; set; }
        public Guid ApplicationConfigurationId { get; set; }
        public Guid? ListenerTypeID { get; set; }
    }
}
