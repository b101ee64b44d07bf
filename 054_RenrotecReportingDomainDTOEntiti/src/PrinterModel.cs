namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Printer model record with its escape sequences.
	/// </summary>
	public class PrinterModel
    {
		public System.Guid PrinterModelId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Manufacturer { get; set; }
		public string EscapeSequence { get; set; }
		public string EscapeSequence2 { get; set; }
    }
}
