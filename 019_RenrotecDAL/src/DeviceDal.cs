/*
 * Looks up Device rows in several ways: by id, by registration id, by a network card's MAC
 * address, through a site joined on DeviceId, or through the device-to-event-type link rows. Some
 * of these lookups run between StartUncommittedReadScope and EndUncommittedReadScope(true), and
 * each query is executed before that scope ends. SetDeviceRegistrationId either updates a known
 * device or creates a new one with the first application and device configurations, the "location"
 * listener type and a link to every event type. The payment methods turn each PaymentDevice row
 * into a COM or HTTP DTO, chosen by its type code.
 */
namespace Renrotec.DAL
{
    using System;    
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Provides Data Access to the Devices entity
    /// </summary>
    public class DeviceDal : GenericDal<Device>, IDeviceDal
    {
        /// <summary>
        /// The key selector given to the base class is the device's DeviceId.
        /// </summary>
        protected override Func<Device, Guid> PrimaryKeyField
        {
            get { return dev => dev.DeviceId; }
        }

        public override List<Device> SelectRecordAll()
        {
            // Loads the whole Devices set without eager loading any related entity.
            return DataContext.Devices.ToList();
        }

        public Device SelectDeviceById(Guid id)
        {
            // The two Include calls eager load DeviceConfiguration and ApplicationConfiguration
            // with the device, unlike SelectRecordById, which loads only the device row. The
            // result is null when the id is unknown.
            return DataContext.Devices.Include("DeviceConfiguration").Include("ApplicationConfiguration").Where(device => device.DeviceId == id).FirstOrDefault();
            
        }
        public List<Device> SelectDevicesWithSpecificPrinter()
        {
            // Returns only devices whose EnableDrawerAssignment compares equal to true.
            return DataContext.Devices.Where(device => device.EnableDrawerAssignment == true).ToList();
        }

        public override Device SelectRecordById(Guid id)
        {
            return DataContext.Devices.Where(device => device.DeviceId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(Device entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        public Device GetDeviceByRegistrationId(Guid registrationId)
        {
            // FirstOrDefault runs the query immediately, so it executes between the Start and End
            // scope calls rather than after the scope is closed.
            StartUncommittedReadScope();
            var output = DataContext.Devices.Where(device => device.RegistrationId == registrationId).FirstOrDefault();

            EndUncommittedReadScope(true);

            return output;
        }

        [Obsolete("iOS 6 support. Deprecate when iOS 6 support is removed.")]
        public Device GetDeviceByMACAddress(string macAddress)
        {
            StartUncommittedReadScope();
            // Finds the NIC rows with this exact MAC string and projects each one's owning Device.
            // When several NICs match, the first device is returned; when none match, the result
            // is null.
            var output = DataContext.DeviceNics.Where(dn => dn.MacAddress == macAddress).Select(dn => dn.Device).FirstOrDefault();
            EndUncommittedReadScope(true);

            return output;
        }

        public void SetDeviceRegistrationId(Guid deviceId, Guid registrationId)
        {
            // A device that already exists is changed in place as a tracked entity. The single
            // SaveChanges at the end stores either that update or the new device.
            var device = DataContext.Devices.FirstOrDefault(d => d.DeviceId == deviceId);

            if (device != null)
            {
                device.RegistrationId = registrationId;
            }
            else
            {
                // If this device ID does not appear in the device table, it needs to be inserted as a new device, ready for configuration.

                // Retrieve the 'default' application configuration
                var applicationConfigurationId = DataContext.ApplicationConfigurations.FirstOrDefault().ApplicationConfigurationId;
                // ListenerTypes.ToList() pulls every listener type into memory so that the
                // case-insensitive string.Compare runs on the client. A name such as "Location" or
                // "LOCATION" matches. First throws InvalidOperationException when no listener has
                // that name in any casing.
                var locationListenerId = (from l in DataContext.ListenerTypes.ToList() where string.Compare(l.Name, "location", true) == 0 select l).First().ListenerTypeId;

                // Retrieve the 'default' device configuration
                var deviceConfigurationId = DataContext.DeviceConfigurations.FirstOrDefault().DeviceConfigurationId;
                // Name and Description both embed DateTime.Now, formatted with the current
                // culture. The new device starts enabled, with no printer, and with the location
                // listener type.
                device = new Device()
                             {
                                 DeviceId = deviceId,
                                 RegistrationId = registrationId,
                                 Name = string.Format("Registered In-Store {0}", DateTime.Now),
                                 Description = string.Format("Registered In-Store {0}", DateTime.Now),
                                 ApplicationConfigurationId = applicationConfigurationId,
                                 DeviceConfigurationId = deviceConfigurationId,
                                 Disabled = false,
                                 PrinterId = null,
                                 ListenerTypeID = locationListenerId

                             };

                // Configure the system event types that this device will receive.
                foreach (var eventType in DataContext.EventTypes)
                {
                    // Adds one link row, with a fresh Guid, for each EventType present. A new
                    // device is therefore subscribed to every event type that exists when it
                    // registers.
                    device.DeviceEventTypes.Add(new DeviceEventType() { DeviceEventTypeId = Guid.NewGuid(), EventTypeEventTypeId = eventType.EventTypeId, DeviceDeviceId = device.DeviceId });
                }

                // The new device and the DeviceEventType rows in its collection are queued for
                // insert together. They are written by the SaveChanges call below.
                DataContext.Devices.Add(device);
            }

            // Both branches meet here, so an update and an insert are committed the same way.
            DataContext.SaveChanges();
        }

        public List<Device> GetDevicesByEventId(Guid eventId)
        {
            // Moves through the link rows' EventType and Device navigation properties. The result
            // holds one Device per DeviceEventType row whose event type id equals eventId.
            var devices = from deviceEventType in DataContext.DeviceEventTypes
                          where deviceEventType.EventType.EventTypeId.Equals(eventId)
                          select deviceEventType.Device;
            return devices.ToList();
        }

        public Device GetDeviceBySiteId(Guid siteId)
        {
            StartUncommittedReadScope();

            // The inner join keeps only devices referenced by a Site's DeviceId. The result is
            // null when the site is missing or has no device.
            var device = (from d in DataContext.Devices
                         join s in DataContext.Sites on d.DeviceId equals s.DeviceId
                         where s.SiteId == siteId
                         select d).FirstOrDefault();

            EndUncommittedReadScope(true);

            return device;
        }

        public DTO.Interface.IPaymentDevice GetPaymentDevice(Guid deviceId)
        {
            var device = DataContext.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            // An unknown device id throws, whereas a known device with no payment device assigned
            // returns null.
            if (device == null) throw new InvalidOperationException("Device not found.");
                

            if (device.PaymentDeviceId == null) return null;

            // Single throws unless exactly one PaymentDevices row has the referenced id.
            var paymentDevice = DataContext.PaymentDevices.Single(p => p.PaymentDeviceId == device.PaymentDeviceId.Value);

            DTO.Interface.IPaymentDevice retVal;

            

            // Type codes of 1 or less map to a COM device, and only code 1 sets SupportsEMV.
            // Tracing through: code 0 gives COM without EMV, code 1 gives COM with EMV, and code 2
            // or higher gives HTTP with EMV set to true.
            if (paymentDevice.PaymentDeviceType <= 1)
            {
                retVal = new Renrotec.DAL.DTO.Configuration.PaymentCOMDevice()
                {
                    PaymentDeviceId = paymentDevice.PaymentDeviceId,
                    ComPort = paymentDevice.ComPort,
                    SupportsEMV = paymentDevice.PaymentDeviceType == 1,
                    DeviceType = paymentDevice.PaymentDeviceType,
                    Name = paymentDevice.Name,
                    Disabled = paymentDevice.Disabled,
                    Devices = paymentDevice.Devices.ToList()
                };
            }
            else
            {
                // PortNumber.Value throws InvalidOperationException when the row has no port,
                // unlike GetPaymentDevices, which substitutes 0.
                retVal = new Renrotec.DAL.DTO.Configuration.PaymentHTTPDevice()
                {
                    PaymentDeviceId = paymentDevice.PaymentDeviceId,
                    Host = paymentDevice.Host,
                    PortNumber = paymentDevice.PortNumber.Value,
                    SupportsEMV = true,
                    DeviceType = paymentDevice.PaymentDeviceType,
                    Name = paymentDevice.Name,
                    Disabled = paymentDevice.Disabled,
                    GCTipOnDevice = paymentDevice.GCTipOnDevice,
                    Devices = paymentDevice.Devices.ToList()
                };
            }
            
            retVal.Name = paymentDevice.Name;
            retVal.PaymentDeviceId = paymentDevice.PaymentDeviceId;
            return retVal;
        }

        public List<DTO.Interface.IPaymentDevice> GetPaymentDevices()
        {
            var resultList = new List<DTO.Interface.IPaymentDevice>();

            // Only enabled payment devices are mapped, and each one uses the same type-code split
            // as GetPaymentDevice. A null Devices collection is passed through as null instead of
            // being listed.
            foreach (var paymentDevice in DataContext.PaymentDevices.Where(o => o.Disabled == false))
            {
                DTO.Interface.IPaymentDevice retVal;

                if (paymentDevice.PaymentDeviceType <= 1)
                {
                    retVal = new Renrotec.DAL.DTO.Configuration.PaymentCOMDevice()
                    {
                        PaymentDeviceId = paymentDevice.PaymentDeviceId,
                        ComPort = paymentDevice.ComPort,
                        SupportsEMV = paymentDevice.PaymentDeviceType == 1,
                        DeviceType = paymentDevice.PaymentDeviceType,
                        Name = paymentDevice.Name,
                        Disabled = paymentDevice.Disabled,
                        Devices = (paymentDevice.Devices != null) ? paymentDevice.Devices.ToList() : null
                    };
                }
                else
                {
                    retVal = new Renrotec.DAL.DTO.Configuration.PaymentHTTPDevice()
                    {
                        PaymentDeviceId = paymentDevice.PaymentDeviceId,
                        Host = paymentDevice.Host,
                        PortNumber = paymentDevice?.PortNumber ?? 0,
                        SupportsEMV = true,
                        DeviceType = paymentDevice.PaymentDeviceType,
                        Name = paymentDevice.Name,
                        Disabled = paymentDevice.Disabled,
                        GCTipOnDevice = paymentDevice.GCTipOnDevice,
                        Devices = (paymentDevice.Devices != null) ? paymentDevice.Devices.ToList() : null
                    };
                }
                
                retVal.Name = paymentDevice.Name;
                retVal.PaymentDeviceId = paymentDevice.PaymentDeviceId;
                resultList.Add(retVal);
            }

            return resultList;
        }

        public DTO.Interface.IPaymentDevice GetPaymentDeviceById(Guid? PaymentDeviceId)
        {
            // The result is null both for an unknown id and for a disabled payment device.
            var result = DataContext.PaymentDevices.Where(o => o.Disabled == false && o.PaymentDeviceId == PaymentDeviceId).FirstOrDefault();

            if (result != null)
            {
                DTO.Interface.IPaymentDevice retVal = null;

                if (result.PaymentDeviceType <= 1)
                {
                    // This mapping fills only the id, connection fields, SupportsEMV,
                    // GCTipOnDevice and Name. DeviceType, Disabled and Devices keep their DTO
                    // defaults, unlike in GetPaymentDevice.
                    retVal = new Renrotec.DAL.DTO.Configuration.PaymentCOMDevice()
                    {
                        PaymentDeviceId = result.PaymentDeviceId,
                        ComPort = result.ComPort,
                        SupportsEMV = result.PaymentDeviceType == 1,
                    };
                }
                else
                {
                    retVal = new Renrotec.DAL.DTO.Configuration.PaymentHTTPDevice()
                    {
                        PaymentDeviceId = result.PaymentDeviceId,
                        Host = result.Host,
                        PortNumber = result.PortNumber.Value,
                        SupportsEMV = true,
                        GCTipOnDevice = result.GCTipOnDevice,
                    };
                }

                retVal.Name = result.Name;
                retVal.PaymentDeviceId = result.PaymentDeviceId;
                return retVal;
            }
            return null;
      }            
    }
}
