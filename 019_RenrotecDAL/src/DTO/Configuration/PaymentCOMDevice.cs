/*
 * Describes a payment device reached over a serial COM port, as an implementation of
 * IPaymentDevice.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Interface;

namespace Renrotec.DAL.DTO.Configuration
{
    public class PaymentCOMDevice : IPaymentDevice
    {
        public Guid PaymentDeviceId { get; set; }
        public string Name { get; set; }
        public int ComPort { get; set; }
        public bool Disabled { get; set; }
        public bool SupportsEMV { get; set; }
        public override string ToString()
        {
            // Example: Name "Reader" with ComPort 3 gives "Reader (COM3)"; a null Name gives "
            // (COM3)".
            return String.Format("{0} (COM{1})", Name, ComPort);
        }
        public int DeviceType { get; set; }
        public List<Renrotec.DAL.Device> Devices { get; set; }
    }
}
