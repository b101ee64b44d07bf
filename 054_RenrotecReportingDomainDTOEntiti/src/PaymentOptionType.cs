namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Payment option type record.
	/// </summary>
	public class PaymentOptionType
    {
		public System.Guid PaymentOptionTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int EnumValue { get; set; }
		public int ExternalCode { get; set; }
    }
}
