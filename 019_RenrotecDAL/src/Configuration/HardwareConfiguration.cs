using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.Configuration
{
    using Device = Renrotec.DAL.DTO.Configuration.Device;
    /// <summary>
    /// Encapsulates hardware configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class HardwareConfiguration
    {
        /// <summary>
        /// Both groups start empty so consumers never see null.
        /// </summary>
        public HardwareConfiguration()
        {
            Devices = new Dictionary<Guid, Device>();
            PaymentTerminals = new Dictionary<Guid, IPaymentDevice>();
        }

        /// <summary>
        /// Shares the template's dictionaries by reference.
        /// </summary>
        public HardwareConfiguration(HardwareConfiguration template)
        {
            Devices = template.Devices;
            PaymentTerminals = template.PaymentTerminals;
        }

        public IReadOnlyDictionary<Guid, Device> Devices { get; set; }

        public IReadOnlyDictionary<Guid, IPaymentDevice> PaymentTerminals { get; set; }
    }
}
