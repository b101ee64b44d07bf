using System;
using System.Runtime.Serialization;

namespace CyvoFen.Device.Messages
{
    /// <summary>
    /// What a device reports about itself when it registers; passed on to the health hub.
    /// </summary>
    [DataContract]
    public class DeviceDiagnostics
    {
        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public string ApplicationVersion { get; set; }

        [DataMember]
        public string HardwareModel { get; set; }

        [DataMember]
        public string OperatingSystem { get; set; }

        [DataMember]
        public string PaymentDeviceSN { get; set; }
    }
}
