using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Hardware model of a device: maker, screen size and gesture support.
    /// </summary>
    public class DeviceConfiguration
    {
        public DeviceConfiguration()
        {
            // Starts empty so devices can be added without a null check.
            this.Devices = new HashSet<Device>();
        }

        public System.Guid DeviceConfigurationId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        [Column(TypeName = "ntext")]
        public string Manufacture { get; set; }
        [Column(TypeName = "ntext")]
        public string Model { get; set; }
        /// <summary>
        /// Nullable, so callers must treat null apart from false.
        /// </summary>
        public Nullable<bool> MultiGestureSupport { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public bool PreAuthRequired { get; set; }
        public bool AutoAttach { get; set; }
        /// <summary>
        /// The other side of Device.DeviceConfiguration; devices are linked through
        /// Device.DeviceConfigurationId.
        /// </summary>
        public virtual ICollection<Device> Devices { get; set; }
    }
}
