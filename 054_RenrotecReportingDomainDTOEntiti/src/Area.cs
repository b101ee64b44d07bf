/*
 * Describes an area with its flags, optional mode and kitchen display mode links, and the
 * locations it holds.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class Area
    {
        /// <summary>
        /// Locations starts empty, so callers can add to it without a null check.
        /// </summary>
        public Area()
        {
            this.Locations = new List<Location>();
        }
    
		public System.Guid AreaId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool AgeVerificationRequired { get; set; }
		public bool PreAuthRequired { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		/// <summary>
		/// These keys are nullable, and the Mode and KitchenDisplayMode properties below are set
		/// separately from them, with nothing keeping them in step.
		/// </summary>
		public Nullable<System.Guid> ModeId { get; set; }
		public Nullable<System.Guid> KitchenDisplayModeId { get; set; }
		public System.Guid AccountId { get; set; }
	
        public virtual ICollection<Location> Locations { get; set; }
        public virtual KitchenDisplayMode KitchenDisplayMode { get; set; }
        public virtual Mode Mode { get; set; }
    }
}
