/*
 * Describes a payment device reached by host name and port number, as an implementation of
 * IPaymentDevice, with EMV and GCTipOnDevice flags.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Interface;


namespace Renrotec.DAL.DTO.Configuration
{
    public class PaymentHTTPDevice : IPaymentDevice
    {
        public Guid PaymentDeviceId { get; set; }
        public string Name { get; set; }
        public string Host { get; set; }
        public int PortNumber { get; set; }
        public bool Disabled { get; set; }
        public bool GCTipOnDevice {get;set;}
        public bool SupportsEMV { get; set; }

        public override string ToString()
        {
            // Example: Name "Terminal", Host "hostA" and PortNumber 8080 give "Terminal
            // (hostA:8080)"; null parts format as empty text.
            return String.Format("{0} ({1}:{2})", Name, Host, PortNumber);
        }
        public int DeviceType { get; set; }
        public List<Renrotec.DAL.Device> Devices { get; set; }
    }
}
