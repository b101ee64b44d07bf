/*
 * Holds a price as a double, with a short Layer number, a name and a description.
 * PricingLevelJunction links it to menus and items.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class PricingLevel : Entity
    {
        public PricingLevel()
        {

        }

        public Guid PricingLevelId { get; set; }
        public short Layer { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Price { get; set; }
    }
}
