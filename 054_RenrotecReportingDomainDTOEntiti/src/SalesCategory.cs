namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Sales category record.
	/// </summary>
	public class SalesCategory
    {
		public System.Guid SalesCategoryId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		public bool TipShareCalcExcluded { get; set; }
    }
}
