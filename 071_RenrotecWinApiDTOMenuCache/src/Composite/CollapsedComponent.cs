/*
 * Carries a slim component reference: its id, a default flag, an id-only category, and optional
 * rules and pricing overrides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
	public class CollapsedComponent
	{
        [DataMember]
		public Guid ComponentId { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public CollapsedComponentCategory ComponentCategory { get; set; }
        /// <summary>
        /// EmitDefaultValue=false leaves a null Rules list out of the output, and IsRequired=false
        /// lets input omit it.
        /// </summary>
        [DataMember(IsRequired=false,EmitDefaultValue=false)]
        public List<CollapsedRule> Rules { get; set; }
        [DataMember(IsRequired=false,EmitDefaultValue=false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
	}
}
