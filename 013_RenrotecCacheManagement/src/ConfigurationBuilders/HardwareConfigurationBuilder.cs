/*
 * Fills a HardwareConfiguration from the shared CacheManager. Cached devices become configuration
 * Device entries keyed by DeviceId. Cached payment devices are turned into COM or HTTP terminal
 * objects keyed by PaymentDeviceId. The siteId argument is not used in the body, so every cached
 * device is included whatever site is passed.
 */
using System;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using log4net;
using System.Reflection;

namespace Renrotec.CacheManagement.ConfigurationBuilders
{
    internal class HardwareConfigurationBuilder
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// The numeric values are compared with the integer PaymentDeviceType stored on each cached
        /// payment device, so they must not be renumbered.
        /// </summary>
        public enum PaymentDeviceType
        {
            // ReSharper disable InconsistentNaming
            VX805WithoutEMV = 0,

            VX805WithEMV = 1,

            PAXTerminal = 2,

            PAXTerminalWithCustomerDisplayPX7 = 3,

            PAXTerminalWithCustomerDisplayAries8 = 4
            // ReSharper restore InconsistentNaming
        }
        public void Configure(Guid siteId, HardwareConfiguration config)
        {
            // ToDictionary throws if two cached devices share a DeviceId, and that would abort
            // Configure before the payment terminals are set.
            config.Devices =
                _cacheManager.CALSAVOJson.CacheData.Devices.GetAllItems().Select(
                    d => new DAL.DTO.Configuration.Device
                    {
                        DeviceId = d.DeviceId,
                        Name = d.Name,
                        Disabled = d.Disabled,
                        PaymentDeviceId = d.PaymentDeviceId
                    }).ToDictionary(d => d.DeviceId);


            config.PaymentTerminals =
                    _cacheManager.CALSAVOJson.CacheData.PaymentDevices.GetAllItems().Select<DAL.PaymentDevice, DAL.DTO.Interface.IPaymentDevice>(pd =>
                        {
                            // The cast does no range check. A stored value outside 0 to 4 reaches
                            // the default branch below.
                            var type = (PaymentDeviceType)pd.PaymentDeviceType;
                            switch (type)
                            {
                                // Both VX805 kinds are COM-port devices that differ only in the
                                // SupportsEMV flag.
                                case PaymentDeviceType.VX805WithoutEMV:
                                    return
                                        new DAL.DTO.Configuration.PaymentCOMDevice
                                        {
                                            PaymentDeviceId = pd.PaymentDeviceId,
                                            ComPort = pd.ComPort,
                                            Disabled = pd.Disabled,
                                            Name = pd.Name,
                                            SupportsEMV = false
                                        };
                                case PaymentDeviceType.VX805WithEMV:
                                    return
                                        new DAL.DTO.Configuration.PaymentCOMDevice
                                        {
                                            PaymentDeviceId = pd.PaymentDeviceId,
                                            ComPort = pd.ComPort,
                                            Disabled = pd.Disabled,
                                            Name = pd.Name,
                                            SupportsEMV = true
                                        };
                                // All three PAX kinds produce the same HTTP device. The customer
                                // display variant is not recorded on the result.
                                case PaymentDeviceType.PAXTerminal:
                                case PaymentDeviceType.PAXTerminalWithCustomerDisplayPX7:
                                case PaymentDeviceType.PAXTerminalWithCustomerDisplayAries8:
                                    // When no port is stored, PortNumber falls back to 10009.
                                    return
                                        new DAL.DTO.Configuration.PaymentHTTPDevice
                                        {
                                            PaymentDeviceId = pd.PaymentDeviceId,
                                            Disabled = pd.Disabled,
                                            Name = pd.Name,
                                            SupportsEMV = true,
                                            Host = pd.Host,
                                            PortNumber = pd.PortNumber ?? 10009,
                                            GCTipOnDevice = pd.GCTipOnDevice
                                        };
                                default:
                                    
                                    // An unknown type yields null, and the Where that follows
                                    // drops it. Such devices are missing from PaymentTerminals and
                                    // do not break the keying.
                                    return null;
                            }
                        }).Where(pd => pd != null).ToDictionary(pd => pd.PaymentDeviceId);
        }


    }
}
