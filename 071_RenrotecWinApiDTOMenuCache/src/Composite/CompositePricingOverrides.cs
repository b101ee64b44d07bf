/*
 * Defines pricing overrides as full records and as id-only references. PricingOverride carries
 * three nullable adjustment kinds: a percentage, a dollar amount and a fixed price, any of which
 * may be absent. PricingOverrides wraps full records for SetList, while CollapsedPricingOverrides
 * is the data-contract form held by CollapsedMenuItem.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class PricingOverrides : ICompositeEntity<PricingOverride>
    {
        #region ICompositeEntity<PricingOverride> Members


        public PricingOverrides()
        {
            this.PricingOverride = new List<PricingOverride>();
        }

        public void SetList(List<PricingOverride> list)
        {
            this.PricingOverride = list;
        }

        public List<PricingOverride> PricingOverride { get; set; }
        #endregion
    }

    public class PricingOverride 
    { 
        public System.Guid PricingOverrideId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Nullable<double> PercentAdjustment { get; set; }
        public Nullable<double> DollarAmountAdjustment { get; set; }
        public Nullable<double> FixedPrice { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedPricingOverrides
    {
        /// <summary>
        /// Not set by the constructor, so the PricingOverride getter returns null until a value is
        /// assigned.
        /// </summary>
        private List<CollapsedPricingOverride> _pricingOverrides;
        public CollapsedPricingOverrides()
        { 

        }

        
        /// <summary>
        /// IsRequired false lets the member be absent on read; EmitDefaultValue keeps its default,
        /// so a null list is still written out.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<CollapsedPricingOverride> PricingOverride
        {
            get
            {
                return _pricingOverrides;
            }
            set
            {                
                if (_pricingOverrides == null)
                {
                    _pricingOverrides = new List<CollapsedPricingOverride>();
                }                
                _pricingOverrides = value;                
            }
        }
    }

    public class CollapsedPricingOverride
    {
        public System.Guid PricingOverrideId { get; set; }
    }
}
