/*
 * A reduced reference to a component: its id, an optional external code, a default flag and its
 * category in collapsed form. It can also carry optional rules and pricing overrides.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CollapsedComponent
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ComponentId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ExternalCode { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDefault { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedComponentCategory ComponentCategory { get; set; }
        
        /// <summary>
        /// IsRequired false lets a payload without rules still deserialize. EmitDefaultValue false
        /// drops the member on write while it is null. So an absent element reads back as null, not
        /// as an empty list.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedRule> Rules { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
    }
}
