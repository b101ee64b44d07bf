using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Lookup row naming a messaging topic.
    /// </summary>
    public class Topic : Entity
    {
        public Guid TopicId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
