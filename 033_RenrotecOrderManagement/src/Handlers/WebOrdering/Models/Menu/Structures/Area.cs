/*
 * Plain settings record for one area. It holds the area's Guid id, an integer external code, a
 * name and description, text service and kitchen display modes, and flags for age verification,
 * seat numbers, party size and pre-authorisation.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Area
    {
        public bool AgeVerificationRequired { get; set; }
        public Guid AreaId { get; set; }
        public string Description { get; set; }
        public bool EnableSeatNumber { get; set; }
        public bool IsNumberInPartyRequired { get; set; }
        public int ExternalCode { get; set; }
        public string KitchenDisplayMode { get; set; }
        public string Name { get; set; }
        public bool PreAuthRequired { get; set; }
        public string ServiceMode { get; set; }
    }
}
