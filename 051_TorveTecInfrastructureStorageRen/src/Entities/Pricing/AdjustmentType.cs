/*
 * Names an adjustment type with a description and an EnumName string. AdjustmentReason refers to
 * it by id.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class AdjustmentType : Entity
    {
        public Guid AdjustmentTypeID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
    }
}
