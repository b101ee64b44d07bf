/*
 * Join row linking one Location to one OrderType through two required Guid foreign keys, so a
 * location can offer many order types and an order type can apply to many locations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class LocationOrderType
    {
        public LocationOrderType()
        {
        }
        public System.Guid LocationOrderTypeId { get; set; }
        public System.Guid LocationId { get; set; }
        public System.Guid OrderTypeId { get; set; }
        public virtual Location Location { get; set; }
        public virtual OrderType OrderType { get; set; }
    }
}
