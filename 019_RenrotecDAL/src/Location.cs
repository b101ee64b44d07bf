/*
 * Describes a location within an area. It holds a required ntext name, description and table
 * number, the owning AreaId, and an optional default order type and operation mode. Flags cover
 * pre-authorization, printing after send or pay, activity, availability and training-only use. Six
 * child collections, each started empty, link it to devices, order types, printers, users, and
 * item or component routes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    public class Location
    {
        public Location()
        {
            // These HashSets compare by reference unless the element type overrides Equals, so
            // adding the same object twice keeps one entry, while two separate objects carrying
            // the same key are both kept.
            this.DeviceLocations = new HashSet<DeviceLocation>();
            this.LocationOrderTypes = new HashSet<LocationOrderType>();
            this.LocationPrinters = new HashSet<LocationPrinter>();
            this.LocationUsers = new HashSet<LocationUser>();
            this.SiteMenuItemLocationRoutes = new HashSet<SiteMenuItemLocationRoute>();
            this.ComponentSiteLocationRoutes = new HashSet<ComponentSiteLocationRoute>();
        }
    
        public System.Guid LocationId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string TableNumber { get; set; }
        /// <summary>
        /// Non-nullable, so every location must belong to an area; Area below is its navigation
        /// property.
        /// </summary>
        public System.Guid AreaId { get; set; }
        public bool IsPreAuthorizationRequired { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public Nullable<System.Guid> DefaultOrderTypeId { get; set; }
        public bool IsCashPreAuthorizationRequired { get; set; }
        public bool PrintAfterSend { get; set; }
        public bool PrintAfterPay { get; set; }
        public bool IsActive { get; set; }
        public bool Available { get; set; }
        public Nullable<System.Guid> DefaultOperationModeId { get; set; }
        public Nullable<int> OutputType { get; set; }
        public bool TrainingOnly { get; set; }
    
        public virtual Area Area { get; set; }
        public virtual ICollection<DeviceLocation> DeviceLocations { get; set; }
        public virtual ICollection<LocationOrderType> LocationOrderTypes { get; set; }
        public virtual ICollection<LocationPrinter> LocationPrinters { get; set; }
        public virtual OrderType OrderType { get; set; }
        public virtual ICollection<LocationUser> LocationUsers { get; set; }
        public virtual ICollection<SiteMenuItemLocationRoute> SiteMenuItemLocationRoutes { get; set; }
        public virtual ICollection<ComponentSiteLocationRoute> ComponentSiteLocationRoutes { get; set; }
    }
}
