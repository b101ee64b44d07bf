/*
 * Stores one expedite reason as a Guid key and a description text.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class ExpediteReason : Entity
    {
        public Guid ExpediteReasonId { get; set; }
        public string Description { get; set; }
    }
}
