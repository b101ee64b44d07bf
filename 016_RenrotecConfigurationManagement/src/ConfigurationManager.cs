using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.ServiceAgent.TorveTec;
using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
using Printer = Renrotec.DAL.DTO.Configuration.Printer;
using Scale = Renrotec.DAL.DTO.Configuration.Scale;
using MenuItemCategory = Renrotec.DAL.DTO.MenuItems.MenuItemCategory;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using Device = Renrotec.DAL.DTO.Configuration.Device;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.ConfigurationManagement
{
    /// <summary>
    /// Serves the site configuration to the services: devices, printers, scales, locations, menus
    /// and media come from the cache (013); device registration reads and writes the configuration
    /// database through the DAL.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ConfigurationManager));

        private readonly ICacheManager _cacheManager;

        public ConfigurationManager()
        {
            _cacheManager = UnityConfiguration.CacheManager ?? CacheManagement.CacheManager.Instance;
        }

        private MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO CacheData
        {
            get { return _cacheManager.CALSAVOJson.CacheData; }
        }

        #region IConfigurationManager

        public List<Gratuity> GetGratuityReasons()
        {
            return (_cacheManager.GratuityDefinitions ?? new List<Gratuity>()).ToList();
        }

        /// <summary>
        /// The jukebox settings are site settings of the root subsystem.
        /// </summary>
        public Jukebox GetJukeboxConfiguration()
        {
            var settings = SystemSettings.Instance;
            bool isEnabled;
            bool.TryParse(settings.GetSettingValue(string.Empty, "JukeboxIsEnabled"), out isEnabled);

            return new Jukebox
            {
                IsEnabled = isEnabled,
                iJukeboxHostId = settings.GetSettingValue(string.Empty, "iJukeboxHostId"),
                iJukeboxApiKey = settings.GetSettingValue(string.Empty, "iJukeboxApiKey"),
                iJukeboxHostUrl = ToUri(settings.GetSettingValue(string.Empty, "iJukeboxHostUrl")),
                iJukeboxPlayerUrl = ToUri(settings.GetSettingValue(string.Empty, "iJukeboxPlayerUrl"))
            };
        }

        /// <summary>
        /// The printer assigned to the device, or null when it has none.
        /// </summary>
        public Printer GetDevicePrinter(Guid deviceId)
        {
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null || !device.PrinterId.HasValue)
                return null;

            return _cacheManager.Printers.FirstOrDefault(p => p.PrinterId == device.PrinterId.Value);
        }

        public bool TryGetDeviceScale(Guid deviceId, out Scale scale)
        {
            scale = null;
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null || !device.ScaleId.HasValue)
                return false;

            var row = CacheData.Scales.FirstOrDefault(s => s.ScaleId == device.ScaleId.Value);
            if (row == null)
                return false;

            scale = new Scale { ScaleId = row.ScaleId, ComPort = row.ComPort, UnitOfMeasureLabel = row.UnitOfMeasureLabel };
            return true;
        }

        public List<MenuItemCategory> GetAllMenuItemCategories()
        {
            return CacheData.MenuItemCategories
                .Select(c => CacheData.MenuItemCategories.GetItemByMenuItemCategoryId2(c.MenuItemCategoryId))
                .ToList();
        }

        /// <summary>
        /// System-generated items that carry no tax.
        /// </summary>
        public List<MenuItem> GetSystemGeneratedMenuItems()
        {
            return CacheData.MenuItems.GetSystemGeneratedItems(new List<Guid>());
        }

        public Location GetLocationById(Guid locationId)
        {
            return _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);
        }

        #endregion

        #region Locations

        public List<Location> GetAllLocations()
        {
            return _cacheManager.Locations.ToList();
        }

        public List<Location> GetLocationsByOrderType(OrderType orderType)
        {
            return _cacheManager.Locations
                .Where(l => l.AllowedOrderTypes != null && l.AllowedOrderTypes.Contains(orderType))
                .ToList();
        }

        /// <summary>
        /// The first enabled printer routed to the location, or null.
        /// </summary>
        public Printer GetPrimaryPrinterForLocation(Guid locationId)
        {
            var location = GetLocationById(locationId);
            if (location == null || location.LocationPrinters == null)
                return null;

            return location.LocationPrinters
                .Where(lp => !lp.Disabled)
                .Select(lp => _cacheManager.Printers.FirstOrDefault(p => p.Name == lp.PrinterName))
                .FirstOrDefault(p => p != null);
        }

        #endregion

        #region Devices

        public Device GetDeviceConfigurationByDeviceId(Guid deviceId)
        {
            var row = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (row == null)
                return null;

            Scale scale;
            TryGetDeviceScale(deviceId, out scale);

            return new Device
            {
                DeviceId = row.DeviceId,
                Name = row.Name,
                Description = row.Description,
                Disabled = row.Disabled,
                PaymentDeviceId = row.PaymentDeviceId,
                CustomerDisplayId = row.CustomerDisplayId,
                PrinterId = row.PrinterId,
                EnableDrawerAssignment = row.EnableDrawerAssignment,
                Scale = scale,
                JukeboxConfiguration = GetJukeboxConfiguration(),
                CustomerDisplayDeviceIds = GetCustomerDisplayDeviceIds(deviceId)
            };
        }

        /// <summary>
        /// The other devices that share this device's customer display.
        /// </summary>
        public List<Guid> GetCustomerDisplayDeviceIds(Guid deviceId)
        {
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null || !device.CustomerDisplayId.HasValue)
                return new List<Guid>();

            return CacheData.Devices.GetDevicesByCustomerDisplayId(device.CustomerDisplayId.Value)
                .Where(d => d.DeviceId != deviceId)
                .Select(d => d.DeviceId)
                .ToList();
        }

        /// <summary>
        /// Registers the device that owns the network card; a device seen for the first time gets
        /// a registration id.
        /// </summary>
        public RegistrationInfo RegisterDevice(string macAddress)
        {
            using (var dal = new DeviceDal())
            {
#pragma warning disable 618
                var device = dal.GetDeviceByMACAddress(macAddress);
#pragma warning restore 618
                if (device == null)
                {
                    Log.WarnFormat("RegisterDevice: no device for MAC address {0}", macAddress);
                    return new RegistrationInfo(Guid.Empty) { Status = RegistrationInfo.RegistrationStatus.Invalid };
                }

                var registrationId = device.RegistrationId ?? Guid.NewGuid();
                if (!device.RegistrationId.HasValue)
                    dal.SetDeviceRegistrationId(device.DeviceId, registrationId);

                return RegistrationOf(device, registrationId);
            }
        }

        public RegistrationInfo RegisterDevice(Guid registrationId)
        {
            using (var dal = new DeviceDal())
            {
                var device = dal.GetDeviceByRegistrationId(registrationId);
                if (device == null)
                    return new RegistrationInfo(registrationId) { Status = RegistrationInfo.RegistrationStatus.Unknown };

                return RegistrationOf(device, registrationId);
            }
        }

        /// <summary>
        /// True when the device is a known, enabled device of this site.
        /// </summary>
        public bool LogHeartBeat(Guid deviceId)
        {
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            Log.DebugFormat("Heartbeat from device {0} ({1})", deviceId, device == null ? "unknown" : device.Name);
            return device != null && !device.Disabled;
        }

        private static RegistrationInfo RegistrationOf(Renrotec.DAL.Device device, Guid registrationId)
        {
            return new RegistrationInfo(registrationId)
            {
                DeviceId = device.DeviceId,
                Status = device.Disabled ? RegistrationInfo.RegistrationStatus.Offline : RegistrationInfo.RegistrationStatus.Online
            };
        }

        #endregion

        #region Configuration database

        /// <summary>
        /// Points the configuration database at the given file (a name is taken from the folder
        /// of the current one), brings its schema up to date, reloads every cache and reports
        /// the payload's outcome to TorveTec.
        /// </summary>
        public bool ChangeConfigurationDatabase(string databaseFileName, Guid notificationPayloadId)
        {
            try
            {
                var path = databaseFileName;
                if (!Path.IsPathRooted(path))
                {
                    var folder = Path.GetDirectoryName(ConfigurationDatabaseParameters.Instance.ConnectionString);
                    path = Path.Combine(folder ?? string.Empty, databaseFileName);
                }

                if (!File.Exists(path))
                    throw new FileNotFoundException("Configuration database not found", path);

                ConfigurationDatabaseParameters.Instance.ConnectionString = path;
                DatastoreMaintenance.Update();
                _cacheManager.RefreshSingleCache(CacheMemberType.All);

                if (notificationPayloadId != Guid.Empty)
                    ClientProxy.UpdateNotificationPayloadStatus(notificationPayloadId, ClientProxy.PayloadStatus.Complete);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                if (notificationPayloadId != Guid.Empty)
                    ClientProxy.UpdateNotificationPayloadStatus(notificationPayloadId, ClientProxy.PayloadStatus.Failed);
                return false;
            }
        }

        #endregion

        #region Media

        /// <summary>
        /// The file of the menu item's media of the given presentation type (by name), or an
        /// empty string when it has none.
        /// </summary>
        public string GetMediaFilePathByMenuItemId(Guid menuItemId, string presentationTypeName)
        {
            var presentationType = CacheData.MediaItemPresentationTypes
                .FirstOrDefault(p => string.Equals(p.Name, presentationTypeName, StringComparison.OrdinalIgnoreCase));

            var link = CacheData.MenuItemMediaItems
                .Where(m => m.MenuItemId == menuItemId && (presentationType == null || m.MediaItemPresentationTypeId == presentationType.MediaItemPresentationTypeId))
                .OrderBy(m => m.DisplayOrder)
                .FirstOrDefault();
            if (link == null)
                return string.Empty;

            var item = CacheData.MediaItems.GetItemByMediaItemId2(link.MediaItemId);
            return new MediaIOUtils().MediaFilePath(_cacheManager.MediaLibraryRootDirectory, link.MediaItemId, item?.MediaType?.Name, true, true);
        }

        #endregion

        private static Uri ToUri(string value)
        {
            Uri uri;
            return Uri.TryCreate(value, UriKind.Absolute, out uri) ? uri : null;
        }
    }
}
