namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Printer record; PrinterModelId is null when no model is set.
	/// </summary>
	public class Printer
    {
		public System.Guid PrinterId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool Disabled { get; set; }
		public Nullable<System.Guid> PrinterModelId { get; set; }
		public bool HasCashRegister { get; set; }
		public bool DualCashDrawer { get; set; }
		public bool GroupBySeatNumber { get; set; }
		public bool CompulsoryCashDrawer { get; set; }
		public Nullable<System.Guid> DuplicateReceiptPrinterId { get; set; }
	
        public virtual PrinterModel PrinterModel { get; set; }
    }
}
