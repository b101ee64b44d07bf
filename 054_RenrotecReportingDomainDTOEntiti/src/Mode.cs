namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Operating mode record.
	/// </summary>
	public class Mode
    {
		public System.Guid ModeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int ExternalCode { get; set; }
    }
}
