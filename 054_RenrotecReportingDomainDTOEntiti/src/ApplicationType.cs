/*
 * Key, name and description of an application type, which ApplicationConfiguration references.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class ApplicationType
    {
		public System.Guid ApplicationTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
