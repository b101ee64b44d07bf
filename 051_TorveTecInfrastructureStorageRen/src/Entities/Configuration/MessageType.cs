/*
 * Names one message type through its Type string and its Guid key.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class MessageType : Entity
    {
        public Guid MessageTypeId { get; set; }
        public string Type { get; set; }
    }
}
