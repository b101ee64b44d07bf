/*
 * Describes one area with flags for age verification and pre-authorization, an optional external
 * code and optional mode keys, each of them null when unset.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class Area : Entity
    {
        public Area()
        {
        }

        public Guid AreaId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public bool PreAuthRequired { get; set; }
        public int? ExternalCode { get; set; }
        public Guid? ModeId { get; set; }
        public Guid? KitchenDisplayModeId { get; set; }
    }
}
