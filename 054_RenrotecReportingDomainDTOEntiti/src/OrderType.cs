namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Order type record (dine-in, take-out...).
	/// </summary>
	public class OrderType
    {
		public System.Guid OrderTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int ExternalCode { get; set; }
		public int EnumValue { get; set; }
    }
}
