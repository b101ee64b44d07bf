namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Promo type record.
	/// </summary>
	public class PromoType
    {
		public System.Guid PromoTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public int EnumValue { get; set; }
    }
}
