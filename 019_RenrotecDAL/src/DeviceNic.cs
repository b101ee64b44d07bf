using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Network card of a device, found by its MAC address.
    /// </summary>
    public class DeviceNic
    {
        public System.Guid DeviceNicId { get; set; }
        /// <summary>
        /// Stored as ntext, so a MAC lookup in SQL Server needs a cast before an = comparison.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string MacAddress { get; set; }
        [Column(TypeName = "ntext")]
        public string IpAddress { get; set; }
        /// <summary>
        /// Both flags are nullable; callers must handle null apart from true and false.
        /// </summary>
        public Nullable<bool> Assigned { get; set; }
        public Nullable<bool> Disabled { get; set; }
        public System.Guid DeviceId { get; set; }
        public Nullable<System.DateTime> LastCheckIn { get; set; }
        public virtual Device Device { get; set; }
    }
}
