/*
 * Join row pairing one Location key with one order type key.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class LocationOrderType : Entity
    {
        public Guid LocationOrderTypeId { get; set; }
        public Guid LocationId { get; set; }
        public Guid OrderTypeId { get; set; }
    }
}
