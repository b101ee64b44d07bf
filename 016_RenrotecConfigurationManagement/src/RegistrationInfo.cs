/*
 * Carries a device's registration state as a data contract. Only DeviceId and Status are
 * serialized, and RegistrationId comes from the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.ConfigurationManagement
{
    [DataContract]
    public class RegistrationInfo
    {
        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public RegistrationStatus Status { get; set; }

        public Guid RegistrationId { get; set; }

        Guid LocationId { get; set; }

        public enum RegistrationStatus
        {
            /// <summary>
            /// Because Online is zero, a new instance reports Online until Status is set.
            /// </summary>
            Online = 0,
            Invalid,
            Offline,
            Unknown
        }

        public RegistrationInfo(Guid registrationId)
        {
            RegistrationId = registrationId;
        }
    }
}
