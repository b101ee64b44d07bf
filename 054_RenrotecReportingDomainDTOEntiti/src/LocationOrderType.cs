/*
 * Join row allowing one order type at one location, exposing the OrderType object alongside its
 * key.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class LocationOrderType
    {
		public System.Guid LocationOrderTypeId { get; set; }
		public System.Guid LocationId { get; set; }
		public System.Guid OrderTypeId { get; set; }

        public virtual OrderType OrderType { get; set; }
    }
}
