/*
 * Plain data for a pricing level: an id, a short Layer number, name and description, and a double
 * Price.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    using System;

    public class PricingLevel
    {
        public PricingLevel() { }

        public Guid PricingLevelId { get; set; }
        public short Layer { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Price { get; set; }
    }
}
