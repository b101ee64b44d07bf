/*
 * Describes a location in an area: table number, availability, pre-auth and print flags, and an
 * optional default order type. Its collections of allowed order types and printers both start
 * empty in the constructor.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class Location
    {
        public Location()
        {
            this.LocationOrderTypes = new List<LocationOrderType>();
            this.LocationPrinters = new List<LocationPrinter>();
        }
    
		public System.Guid LocationId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string TableNumber { get; set; }
		public bool Available { get; set; }
		public System.Guid AreaId { get; set; }
		public bool IsPreAuthorizationRequired { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		/// <summary>
		/// DefaultOrderTypeId may be null, and the OrderType property is set separately, with
		/// nothing keeping the two in step.
		/// </summary>
		public Nullable<System.Guid> DefaultOrderTypeId { get; set; }
		public bool IsCashPreAuthorizationRequired { get; set; }
		public bool PrintAfterSend { get; set; }
		public bool PrintAfterPay { get; set; }
		public bool IsActive { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
	
        public virtual ICollection<LocationOrderType> LocationOrderTypes { get; set; }
        public virtual ICollection<LocationPrinter> LocationPrinters { get; set; }
        public virtual OrderType OrderType { get; set; }
    }
}
