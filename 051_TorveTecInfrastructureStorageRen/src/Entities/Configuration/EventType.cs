/*
 * Names and describes one event type, with a further Guid key held in Topic_TopicId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class EventType : Entity
    {
        public Guid EventTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid Topic_TopicId { get; set; }
    }
}
