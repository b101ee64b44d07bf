/*
 * Stores one text message with a lookup code, a locale, a full and a short form of the text, and
 * the key of a MessageType row.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class ApplicationMessage : Entity
    {
        public ApplicationMessage()
        {
        }

        public Guid ApplicationMessageId { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string Locale { get; set; }
        public string Description { get; set; }
        public string ShortMessage { get; set; }
        public Guid MessageTypeId { get; set; }
    }
}
