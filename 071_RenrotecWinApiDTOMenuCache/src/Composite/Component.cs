/*
 * Holds a full component as a serializable data contract, with display and kitchen order, active
 * flag, category reference, pricing levels, optional overrides, media items and serving options.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
	public class Component
	{
        [DataMember]
		public Guid ComponentId { get; set; }
        [DataMember]
		public string Name { get; set; }
        [DataMember]
		public string Description { get; set; }
		/// <summary>
		/// The start and end times are nullable and have no DataMember, so they never appear in the
		/// data contract output.
		/// </summary>
		public DateTime? StartDateTime { get; set; }
		public DateTime? EndDateTime { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public int KitchenDisplayOrder { get; set; }
        [DataMember]
        public CollapsedComponentCategory ComponentCategory { get; set; }
        [DataMember]
		public CollapsedPricingLevels PricingLevels { get; set; }
        /// <summary>
        /// When PricingOverrides is null it is left out of the output entirely.
        /// </summary>
        [DataMember(IsRequired=false,EmitDefaultValue=false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
        [DataMember]
        public ComponentMediaItems ComponentMediaItems { get; set; }
        /// <summary>
        /// This list has no initializer, so it stays null until a caller sets it.
        /// </summary>
        [DataMember]
        public List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
	}
}
