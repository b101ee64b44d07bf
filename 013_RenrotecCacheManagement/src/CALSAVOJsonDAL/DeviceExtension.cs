/*
 * Turns cached Devices JSON models into Renrotec.DAL Device objects: all of them, the ones tied to
 * one payment device, or the ones tied to one customer display. It also resolves a device's
 * payment device into an IPaymentDevice. For that, GetPaymentDevice finds the device, looks its
 * payment device up in the shared CacheManager's PaymentDevices list, and picks a COM or HTTP
 * implementation by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using Device = Renrotec.DAL.Device;
    public static class DeviceExtension
    {
        /// <summary>
        /// The shared cache singleton; only GetPaymentDevice reads it, to reach the cached payment
        /// devices.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// The three list methods copy the same fifteen fields, and nullable ids such as
        /// PaymentDeviceId pass through unchanged.
        /// </summary>
        public static List<Device> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Devices> devices)
        {
            return devices.Select(d => new Device()
            {
                ApplicationConfigurationId = d.ApplicationConfigurationId,
                CoinDispenserId = d.CoinDispenserId,
                CustomerDisplayId = d.CustomerDisplayId,
                Description = d.Description,
                DeviceConfigurationId = d.DeviceConfigurationId,
                DeviceId = d.DeviceId,
                Disabled = d.Disabled,
                ListenerTypeID = d.ListenerTypeID,
                Name = d.Name,
                PaymentDeviceId = d.PaymentDeviceId,
                PrinterId = d.PrinterId,
                RegistrationId = d.RegistrationId,
                ScaleId = d.ScaleId,
                ScannerId = d.ScannerId,
                EnableDrawerAssignment = d.EnableDrawerAssignment
            }).ToList();
        }
        public static List<Device> GetItemsByPaymentDeviceId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Devices> devices, Guid paymentDeviceId)
        {
            // A device whose PaymentDeviceId is null never matches, because null compares unequal
            // to any Guid.
            return devices.Where(d => d.PaymentDeviceId == paymentDeviceId).Select(d => new Device()
            {
                ApplicationConfigurationId = d.ApplicationConfigurationId,
                CoinDispenserId = d.CoinDispenserId,
                CustomerDisplayId = d.CustomerDisplayId,
                Description = d.Description,
                DeviceConfigurationId = d.DeviceConfigurationId,
                DeviceId = d.DeviceId,
                Disabled = d.Disabled,
                ListenerTypeID = d.ListenerTypeID,
                Name = d.Name,
                PaymentDeviceId = d.PaymentDeviceId,
                PrinterId = d.PrinterId,
                RegistrationId = d.RegistrationId,
                ScaleId = d.ScaleId,
                ScannerId = d.ScannerId,
                EnableDrawerAssignment = d.EnableDrawerAssignment
            }).ToList();
        }

        /// <summary>
        /// Throws InvalidOperationException when deviceId is not in the list, and returns null when
        /// the device has no payment device.
        /// </summary>
        public static IPaymentDevice GetPaymentDevice(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Devices> devices, Guid deviceId)
        {
            // FirstOrDefault takes the first match, so a repeated DeviceId resolves to its
            // earliest entry.
            MELVAVEL.DTOAdapter.CALSAVOModels.Devices device = devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null)
            {
                throw new InvalidOperationException("Device not found.");
            }
            if (!device.PaymentDeviceId.HasValue)
            {
                return null;
            }

            // A cache miss leaves paymentDevice null. The null-conditional reads below then supply
            // Guid.Empty, 0, false or null instead of throwing.
            PaymentDevice paymentDevice = _cacheManager.CALSAVOJson.CacheData.PaymentDevices.GetItemByPaymentDeviceId(device.PaymentDeviceId.Value);

            IPaymentDevice paymentDeviceResult;
            // When paymentDevice is null this lifted comparison is false, so a cache miss lands in
            // the HTTP branch. By type: 0 gives a COM device without EMV, 1 gives a COM device
            // with EMV, and 2 or higher gives an HTTP device.
            if (paymentDevice?.PaymentDeviceType <= 1)
            {
                paymentDeviceResult = new PaymentCOMDevice()
                {
                    PaymentDeviceId = paymentDevice?.PaymentDeviceId ?? Guid.Empty,
                    ComPort = paymentDevice?.ComPort ?? 0,
                    SupportsEMV = paymentDevice?.PaymentDeviceType == 1,
                    DeviceType = paymentDevice?.PaymentDeviceType ?? 0,
                    Name = paymentDevice?.Name,
                    Disabled = paymentDevice?.Disabled ?? false,
                    Devices = paymentDevice?.Devices?.ToList()
                };
            }
            else
            {
                // HTTP devices always report SupportsEMV as true. They also carry Host, PortNumber
                // and GCTipOnDevice, which the COM branch leaves unset.
                paymentDeviceResult = new PaymentHTTPDevice()
                {
                    PaymentDeviceId = paymentDevice?.PaymentDeviceId ?? Guid.Empty,
                    Host = paymentDevice?.Host,
                    PortNumber = paymentDevice?.PortNumber ?? 0,
                    SupportsEMV = true,
                    DeviceType = paymentDevice?.PaymentDeviceType ?? 0,
                    Name = paymentDevice?.Name,
                    Disabled = paymentDevice?.Disabled ?? false,
                    GCTipOnDevice = paymentDevice?.GCTipOnDevice ?? false,
                    Devices = paymentDevice?.Devices?.ToList()
                };
            }

            // Name and PaymentDeviceId are assigned again through the interface, using the same
            // expressions as the initializers.
            paymentDeviceResult.Name = paymentDevice?.Name;
            paymentDeviceResult.PaymentDeviceId = paymentDevice?.PaymentDeviceId ?? Guid.Empty;

            return paymentDeviceResult;
        }

        /// <summary>
        /// CustomerDisplayExtension calls this for each display, and a display with no linked
        /// devices gets an empty list.
        /// </summary>
        public static List<Device> GetDevicesByCustomerDisplayId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Devices> devices, Guid customerDisplayId)
        {
            return devices.Where(d => d.CustomerDisplayId == customerDisplayId).Select(d => new Device()
            {
                ApplicationConfigurationId = d.ApplicationConfigurationId,
                CoinDispenserId = d.CoinDispenserId,
                CustomerDisplayId = d.CustomerDisplayId,
                Description = d.Description,
                DeviceConfigurationId = d.DeviceConfigurationId,
                DeviceId = d.DeviceId,
                Disabled = d.Disabled,
                ListenerTypeID = d.ListenerTypeID,
                Name = d.Name,
                PaymentDeviceId = d.PaymentDeviceId,
                PrinterId = d.PrinterId,
                RegistrationId = d.RegistrationId,
                ScaleId = d.ScaleId,
                ScannerId = d.ScannerId,
                EnableDrawerAssignment = d.EnableDrawerAssignment
            }).ToList();
        }
    }
}
