/*
 * Key, name and description of a media type, with an optional owning account.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MediaType
    {	
		public System.Guid MediaTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
	}
}
