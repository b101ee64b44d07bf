/*
 * Produces a net weight for an order item. It finds the scale configured for the device, reads the
 * gross weight through the injected IScaleCommunicator, and subtracts the menu item's tare weight
 * taken from the cache. A missing or disabled scale, a zero reading and a non-positive net weight
 * are each reported as a FaultException carrying a RenrotecScaleException. Any other exception is
 * logged and becomes an internal-error fault.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.Common.Exceptions;
using Renrotec.ConfigurationManagement;
using log4net;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    internal class ScaleManager : IScaleManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IConfigurationManager _configurationManager;
        private readonly IScaleCommunicator _scaleCommunicator;
        private readonly ICacheManager _cacheManager;

        public ScaleManager(IConfigurationManager configurationManager, IScaleCommunicator scaleCommunicator, ICacheManager cacheManager)
        {
            // All three collaborators are required, so a null one fails at construction rather
            // than at first use.
            if (configurationManager == null) throw new ArgumentNullException("configurationManager");
            if (scaleCommunicator == null) throw new ArgumentNullException("scaleCommunicator");
            if (cacheManager == null) throw new ArgumentNullException("cacheManager");

            _configurationManager = configurationManager;
            _scaleCommunicator = scaleCommunicator;
            _cacheManager = cacheManager;
        }

        public Weight GetNetWeight(Guid deviceId, Guid menuItemId)
        {
            Scale deviceScale;
            if (!_configurationManager.TryGetDeviceScale(deviceId, out deviceScale))
            {
                throw new FaultException<RenrotecScaleException>(new RenrotecScaleException(CommonResource.scale_invalid_scale), CommonResource.faultreason_scale_device_does_not_have_scale);
            }

            if (deviceScale.Disabled)
            {
                throw new FaultException<RenrotecScaleException>(new RenrotecScaleException(CommonResource.scale_invalid_scale), CommonResource.faultreason_scale_disabled);
            }

            try
            {
                // The menu item is looked up before the scale is read. An unknown or duplicated id
                // therefore fails in Single without touching the serial port, and it ends as an
                // internal-error fault.
                var menuItem = _cacheManager.MenuItems.Single(m => m.MenuItemId == menuItemId);
                
                var grossWeight = _scaleCommunicator.GetWeight(deviceScale);
                var tareWeight = menuItem.TareWeight;
                // A zero gross reading is rejected before tare is applied. This also catches a
                // status-only frame with no capacity or motion flags, because the communicator
                // returns 0 for it.
                if (grossWeight == decimal.Zero)
                {
                    Log.Error("Scale weight is 0.");
                    throw new FaultException<RenrotecScaleException>(new RenrotecScaleException(CommonResource.scale_invalid_scale), CommonResource.faultreason_scale_weight_zero);
                }
                // For example, gross 12.50 minus tare 0.50 gives 12.00, while gross 0.40 with tare
                // 0.50 gives -0.10 and is rejected below.
                var netWeight = grossWeight - tareWeight;

                // This should never be the case.
                if (netWeight <= decimal.Zero)
                {
                    Log.ErrorFormat("Tare weight is more than the scale weight. Scale: {0} | Tare: {1}", grossWeight, tareWeight);
                    throw new FaultException<RenrotecScaleException>(new RenrotecScaleException(CommonResource.scale_invalid_weight), CommonResource.faultreason_scale_invalid_weight);
                }

                Log.InfoFormat("Read: GrossWeight = {0}, NetWeight = {1}, UOM = {2}, COM port = {3}", grossWeight, netWeight, deviceScale.UnitOfMeasureLabel, deviceScale.ComPort);

                return new Weight
                           {
                               Value = netWeight,
                               UnitOfMeasure = deviceScale.UnitOfMeasureLabel,
                           };
            }
            catch (FaultException)
            {
                // Faults built above or by the communicator pass through unchanged; without this
                // catch, the general handler below would replace them with an internal-error
                // fault.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw new FaultException<RenrotecScaleException>(new RenrotecScaleException(CommonResource.internal_error), CommonResource.faultreason_internal_error);
            }
        }
    }
}
