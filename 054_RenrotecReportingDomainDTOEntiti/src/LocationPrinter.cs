/*
 * Join row assigning a printer to a location with a nullable PreferenceOrder, exposing the Printer
 * object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class LocationPrinter
    {
		public System.Guid LocationPrinterId { get; set; }
		public System.Guid LocationId { get; set; }
		public System.Guid PrinterId { get; set; }
		public Nullable<int> PreferenceOrder { get; set; }

        public virtual Printer Printer { get; set; }
    }
}
