using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Location a device serves.
    /// </summary>
    public class DeviceLocation
    {
        public System.Guid DeviceLocationId { get; set; }
        /// <summary>
        /// These ids are the keys behind Device and Location below; keep each id in step with its
        /// object.
        /// </summary>
        public System.Guid DeviceId { get; set; }
        public System.Guid LocationId { get; set; }
        public virtual Device Device { get; set; }
        public virtual Location Location { get; set; }
    }
}
