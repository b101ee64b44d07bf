/*
 * Lookup row for a kitchen display mode, with an EnumName string and an integer ExternalCode; Area
 * references it.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class KitchenDisplayMode
    {
		public System.Guid KitchenDisplayModeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int ExternalCode { get; set; }
	}
}
