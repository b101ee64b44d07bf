/*
 * Account-scoped text reason with its own Guid key; nothing else is stored.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class ExpediteReason
    {
		public System.Guid ExpediteReasonId { get; set; }
		public string Description { get; set; }
		public System.Guid AccountId { get; set; }
	}
}
