/*
 * Holds lists of sessions, pre-orders, paid-outs and device records, each starting empty so a new
 * instance can be filled at once.
 */
namespace Renrotec.SessionManagement
{
    using Renrotec.Common.Session;
    using Renrotec.DAL.DTO.Payments;

    using System;
    using System.Collections.Generic;

    internal class PersistentData
    {
        public class DeviceLocationAttachment
        {
            public Guid DeviceId { get; set; }

            public Guid LocationId { get; set; }
        }

        /// <summary>
        /// Pairs a device id with its IP address, kept as raw bytes.
        /// </summary>
        public class AttachedDevice
        {
            public Guid DeviceId { get; set; }

            public byte[] IPAddressData { get; set; }
        }

        public List<UserSession> UserSessions { get; set; }

        /// <summary>
        /// Pre-orders share the UserSession type, so only the list holding them separates them from
        /// UserSessions.
        /// </summary>
        public List<UserSession> PreOrders { get; set; }

        public List<PaidOut> PaidOuts { get; set; }

        public List<DeviceLocationAttachment> DeviceLocationAttachments { get; set; }

        public List<AttachedDevice> AttachedDevices { get; set; }

        /// <summary>
        /// Lists start empty, not null, though public setters can later replace one.
        /// </summary>
        public PersistentData()
        {
            this.UserSessions = new List<UserSession>();
            this.PreOrders = new List<UserSession>();
            this.PaidOuts = new List<PaidOut>();
            this.DeviceLocationAttachments = new List<DeviceLocationAttachment>();
            this.AttachedDevices = new List<AttachedDevice>();
        }
    }
}
