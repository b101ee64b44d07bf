/*
 * Converts cached PaymentDevices records into PaymentDevice DTOs, either the whole list or a
 * single device found by id. The single-device lookup also attaches the devices linked to it,
 * which it reads from the shared cache through CacheManager.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Payment Device Results Data
    /// </summary>
    public static class PaymentDeviceExtension
    {
        /// <summary>
        /// Captured once when the class is first used; CacheData is read through it on every
        /// lookup, so results follow whatever the cache holds at call time.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Convert all items into PaymentDevice

        public static List<PaymentDevice> GetAllItems(this List<PaymentDevices> paymentDevices)
        {
            // A null ComPort becomes 0, and Devices is left unset here, unlike in the by-id
            // lookup.
            return paymentDevices.Select(pd => new PaymentDevice()
            {
                ComPort = pd.ComPort ?? 0,
                Disabled = pd.Disabled,
                Host = pd.Host,
                Name = pd.Name,
                PaymentDeviceId = pd.PaymentDeviceId,
                PaymentDeviceType = pd.PaymentDeviceType,
                PortNumber = pd.PortNumber,
                GCTipOnDevice = pd.GCTipOnDevice
            }).ToList();
        }

        public static PaymentDevice GetItemByPaymentDeviceId(this List<PaymentDevices> paymentDevices, Guid paymentDeviceId)
        {
            // Select is lazy and FirstOrDefault stops at the first match, so the linked Devices
            // lookup runs at most once even if ids repeat; with no match the result is null and no
            // lookup happens.
            return paymentDevices.Where(pd => pd.PaymentDeviceId == paymentDeviceId)
                          .Select(pd => new PaymentDevice()
                          {
                              ComPort = pd.ComPort ?? 0,
                              Disabled = pd.Disabled,
                              GCTipOnDevice = pd.GCTipOnDevice,
                              Host = pd.Host,
                              Name = pd.Name,
                              PaymentDeviceId = pd.PaymentDeviceId,
                              PaymentDeviceType = pd.PaymentDeviceType,
                              PortNumber = pd.PortNumber,
                              Devices = _cacheManager.CALSAVOJson.CacheData.Devices.GetItemsByPaymentDeviceId(paymentDeviceId)
                          })
                          .FirstOrDefault();
        }

        #endregion
    }
}
