/*
 * Plain data for an adjustment type, carrying an id, display text and an EnumName string;
 * AdjustmentReason points to it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    using System;

    public class AdjustmentType
    {
        public AdjustmentType() { }

        public Guid AdjustmentTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
    }
}
