/*
 * Key, name and description of a media display type, which MediaItemPresentationType references.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class MediaDisplayType
    {	
		public System.Guid MediaDisplayTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
