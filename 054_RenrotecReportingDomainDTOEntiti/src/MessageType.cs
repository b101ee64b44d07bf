/*
 * Holds a message type as a Guid key and a free-text Type string. The empty constructor sets
 * nothing.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class MessageType
    {
        public MessageType()
        {
        }
    
        public System.Guid MessageTypeId { get; set; }
        public string Type { get; set; }
    }

}
