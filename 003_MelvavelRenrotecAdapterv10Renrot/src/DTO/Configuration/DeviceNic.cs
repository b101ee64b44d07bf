/*
 * Network interface record for a device, keyed by DeviceNicId. It carries the MAC and IP address,
 * nullable assigned and disabled flags and the time of its last check-in.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    public class DeviceNic
    {
        [Key]
        public Guid DeviceNicId { get; set; }

        /// <summary>
        /// [Required] makes MacAddress mandatory under data-annotation validation; IpAddress has no
        /// such rule.
        /// </summary>
        [Required]
        public string MacAddress { get; set; }

        public string IpAddress { get; set; }

        public bool? Assigned { get; set; }

        public bool? Disabled { get; set; }

        [ForeignKey("Device")]
        public Guid DeviceId { get; set; }

        public DateTime? LastCheckIn { get; set; }
    }
}
