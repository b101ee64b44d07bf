namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Pricing level record; Layer orders the levels.
	/// </summary>
	public class PricingLevel
    {
		public System.Guid PricingLevelId { get; set; }
		public short Layer { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public double Price { get; set; }
    }
}
