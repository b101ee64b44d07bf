/*
 * Defines serving options as full records and as data-contract references. ServingOption carries
 * display data, an optional percentage change to the item's total price and its category by id;
 * ServingOptions wraps a list of them for SetList. CollapsedServingOption is the serialized
 * reference used in menu items. It marks whether the option is the default and may list pricing
 * levels and overrides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    #region ServingOption
    public class ServingOptions : ICompositeEntity<ServingOption>
    {
        public ServingOptions()
        {
            this.ServingOption = new List<ServingOption>();
        }
        #region ICompositeEntity<ServingOption> Members

        public void SetList(List<ServingOption> list)
        {
            this.ServingOption = list;
        }

        public List<ServingOption> ServingOption { get; set; }
        #endregion
    }

    public class ServingOption
    {
        public System.Guid ServingOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public Nullable<double> ChangeMenuItemTotalPriceByPct { get; set; }
        public bool IsActive { get; set; }

        public CollapsedServingOptionCategory ServingOptionCategory { get; set; }
    }

    [DataContract]
    public class CollapsedServingOption 
    {
        public CollapsedServingOption()
        {
        }

        [DataMember]
        public System.Guid ServingOptionId { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }
        /// <summary>
        /// EmitDefaultValue false omits these lists from the output when they are null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedPricingLevel> PricingLevels { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedPricingOverride> PricingOverrides { get; set; }
    }
    #endregion
}
