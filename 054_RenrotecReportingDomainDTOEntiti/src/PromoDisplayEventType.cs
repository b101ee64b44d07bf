namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Promo display event type record.
	/// </summary>
	public class PromoDisplayEventType
    {
		public System.Guid PromoDisplayEventTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int EnumValue { get; set; }
    }
}
