/*
 * Presentation setting for media items, with a string ExternalCode, nullable account, application,
 * Assignments and display-type values, and the MediaDisplayType object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MediaItemPresentationType
    {
		public System.Guid MediaItemPresentationTypeId { get; set; }
		public string Name { get; set; }
		public string ExternalCode { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
		public Nullable<System.Guid> ApplicationId { get; set; }
		public Nullable<short> Assignments { get; set; }
		public Nullable<System.Guid> MediaDisplayTypeId { get; set; }
	
        public virtual MediaDisplayType MediaDisplayType { get; set; }
    }
}
