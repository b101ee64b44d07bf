/*
 * Key, name and description of a listener type, which Device may reference.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class ListenerType
    {
		public System.Guid ListenerTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
