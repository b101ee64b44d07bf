/*
 * Holds the shared fields of a device on a COM port: the site it belongs to, its name, its port
 * number and a flag that marks it disabled.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class BaseComPortDevice
    {
        public Guid SiteId { get; set; }

        public string Name { get; set; }

        public int ComPort { get; set; }

        public bool Disabled { get; set; }
    }
}
