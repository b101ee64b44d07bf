/*
 * Join record pairing a location with an order type by Guid, with the OrderType navigation
 * property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class LocationOrderType
    {
        public Guid LocationOrderTypeId { get; set; }

        public Guid LocationId { get; set; }

        public Guid OrderTypeId { get; set; }

        public virtual OrderType OrderType { get; set; }
    }
}
