/*
 * Answers configuration queries for devices, printers, scales, locations, menus, adjustment
 * reasons and media from the cache manager's in-memory data, and writes changes through DAL
 * objects that each open and dispose their own data context. Reads go through CacheData, which
 * goes back to the cache manager on every access, so lookups see whatever the cache currently
 * holds; the write methods do not refresh the cache themselves, and only
 * ChangeConfigurationDatabase reloads every cache after switching files. Media files live under
 * the cache manager's media library root, with their paths built by MediaIOUtils from the item id
 * and media type name. Remote calls go through WCF channels or a generated client, and failures
 * there are logged and turned into a default result instead of being thrown.
 */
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
using Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService;
using Renrotec.ServiceAgent.TorveTec.TorveTecMELVAVELCommunicationService;
using Renrotec.DAL.Mapper.MediaLibrary;
using Renrotec.DAL.DTO.TimeClock;
using System.IO.Compression;
using System.ServiceModel;
using MediaLibrary = Renrotec.DAL.DTO.MediaLibrary;
using Area = Renrotec.DAL.DTO.Configuration.Area;
using Menu = Renrotec.DAL.DTO.MenuItems.Menu;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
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
        /// <summary>
        /// One static logger, shared by every instance.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ConfigurationManager));

        /// <summary>
        /// Source of every cached list used below; it is chosen once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly ICacheManager _cacheManager;

        public ConfigurationManager()
        {
            // An instance registered in UnityConfiguration wins; the shared singleton is used only
            // when that registration is null.
            _cacheManager = UnityConfiguration.CacheManager ?? CacheManagement.CacheManager.Instance;
        }

        /// <summary>
        /// Not kept in a field: each access asks the cache manager again, so a refresh that swaps
        /// the data is seen by the next lookup.
        /// </summary>
        private MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO CacheData
        {
            get { return _cacheManager.CALSAVOJson.CacheData; }
        }

        #region IConfigurationManager

        public List<Gratuity> GetGratuityReasons()
        {
            // A null definitions list yields an empty list; otherwise ToList returns a new list,
            // so callers can add or remove entries without changing the cache's own list.
            return (_cacheManager.GratuityDefinitions ?? new List<Gratuity>()).ToList();
        }

        /// <summary>
        /// The jukebox settings are site settings of the root subsystem.
        /// </summary>
        public Jukebox GetJukeboxConfiguration()
        {
            var settings = SystemSettings.Instance;
            // TryParse leaves isEnabled false when the setting is missing or is not a boolean
            // text, so the jukebox counts as disabled unless the setting says true.
            bool isEnabled;
            bool.TryParse(settings.GetSettingValue(string.Empty, "JukeboxIsEnabled"), out isEnabled);

            // URL settings that are not absolute URIs become null through ToUri rather than
            // throwing.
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
            // An unknown device and a device with no PrinterId both give null, and so does a
            // PrinterId that matches no cached printer.
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null || !device.PrinterId.HasValue)
                return null;

            return _cacheManager.Printers.FirstOrDefault(p => p.PrinterId == device.PrinterId.Value);
        }

        /// <summary>
        /// Returns false and leaves scale null when the device is unknown, has no ScaleId, or its
        /// ScaleId matches no cached scale row; on success only ScaleId, ComPort and
        /// UnitOfMeasureLabel are copied into a new Scale.
        /// </summary>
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
            // Each cached category is looked up again by its own id to get the returned form, so n
            // categories cost n lookups, and the order of the cached list is kept.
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
            // First location with a matching id, or null when there is none.
            return _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);
        }

        #endregion

        #region Locations

        public List<Location> GetAllLocations()
        {
            // A new list each call, so changes to it leave the cached locations untouched.
            return _cacheManager.Locations.ToList();
        }

        public List<Location> GetLocationsByOrderType(OrderType orderType)
        {
            // Locations whose AllowedOrderTypes is null are skipped instead of throwing.
            return _cacheManager.Locations
                .Where(l => l.AllowedOrderTypes != null && l.AllowedOrderTypes.Contains(orderType))
                .ToList();
        }

        /// <summary>
        /// The first enabled printer routed to the location, or null.
        /// </summary>
        public Printer GetPrimaryPrinterForLocation(Guid locationId)
        {
            // Printers are matched by name, not id, in LocationPrinters order: disabled routes are
            // skipped and a route whose name matches no cached printer is passed over, so with
            // routes A (disabled), B (no such printer) and C the result is printer C.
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
            // Null for a device that is not in the cache.
            var row = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (row == null)
                return null;

            // A failed scale lookup is not an error here: Scale simply stays null on the returned
            // device.
            Scale scale;
            TryGetDeviceScale(deviceId, out scale);

            // The device and application configurations are found by a linear search over all
            // cached items and mapped through AutoMapper's static Mapper, so a missing row hands
            // null to Map; jukebox settings and the shared-display device list are read again on
            // every call.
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
                DeviceConfiguration = AutoMapper.Mapper.Map<Renrotec.DAL.DeviceConfiguration, Renrotec.DAL.DTO.Configuration.DeviceConfiguration>(CacheData.DeviceConfigurations.GetAllItems().FirstOrDefault(c => c.DeviceConfigurationId == row.DeviceConfigurationId)),
                ApplicationConfiguration = AutoMapper.Mapper.Map<Renrotec.DAL.ApplicationConfiguration, Renrotec.DAL.DTO.Configuration.ApplicationConfiguration>(CacheData.ApplicationConfigurations.GetAllItems().FirstOrDefault(c => c.ApplicationConfigurationId == row.ApplicationConfigurationId)),
                JukeboxConfiguration = GetJukeboxConfiguration(),
                CustomerDisplayDeviceIds = GetCustomerDisplayDeviceIds(deviceId)
            };
        }

        /// <summary>
        /// The other devices that share this device's customer display.
        /// </summary>
        public List<Guid> GetCustomerDisplayDeviceIds(Guid deviceId)
        {
            // An unknown device or one without a customer display gives an empty list, never null.
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null || !device.CustomerDisplayId.HasValue)
                return new List<Guid>();

            // The asking device is left out, so when two devices share one display each gets only
            // the other's id.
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
            // One DeviceDal per call, disposed by the using block, so the lookup and the
            // registration id write share a single data context.
            using (var dal = new DeviceDal())
            {
#pragma warning disable 618
                var device = dal.GetDeviceByMACAddress(macAddress);
#pragma warning restore 618
                // An unmatched MAC address logs a warning and returns Invalid with an empty
                // registration id.
                if (device == null)
                {
                    Log.WarnFormat("RegisterDevice: no device for MAC address {0}", macAddress);
                    return new RegistrationInfo(Guid.Empty) { Status = RegistrationInfo.RegistrationStatus.Invalid };
                }

                // An existing registration id is reused, so repeated calls for the same address
                // return the same id; only the first call generates and stores a new one.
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
                // An unknown registration id is echoed back with Unknown status, unlike the MAC
                // overload, which answers Invalid with an empty id.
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
            // The lookup uses the cache, not the database, so a device that is only in the
            // database and not yet in the cached data gives false.
            var device = CacheData.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            Log.DebugFormat("Heartbeat from device {0} ({1})", deviceId, device == null ? "unknown" : device.Name);
            return device != null && !device.Disabled;
        }

        /// <summary>
        /// A disabled device maps to Offline and any other device to Online; the caller passes the
        /// registration id so both overloads report the id they used.
        /// </summary>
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
        /// Points the configuration database at the given file (a name is taken from the database
        /// directory, where TorveTec and uploads deliver it), brings its schema up to date, reloads
        /// every cache and reports the payload's outcome to TorveTec.
        /// </summary>
        public bool ChangeConfigurationDatabase(string databaseFileName, Guid notificationPayloadId)
        {
            try
            {
                // A relative name is resolved against the database directory and a rooted path is
                // used as is, e.g. config.db becomes DatabaseDirectory combined with config.db.
                var path = databaseFileName;
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(ApplicationSettings.DatabaseDirectory, databaseFileName);

                // Checked before the connection string changes, so a missing file leaves the
                // current database in use and the payload is reported Failed.
                if (!File.Exists(path))
                    throw new FileNotFoundException("Configuration database not found", path);

                // Order matters: the connection string is switched first, the schema update then
                // runs on the new file, and the cache reload comes last so it reads the updated
                // database. If Update or the reload throws, the catch below runs but the
                // connection string stays on the new file.
                ConfigurationDatabaseParameters.Instance.ConnectionString = path;
                DatastoreMaintenance.Update();
                _cacheManager.RefreshSingleCache(CacheMemberType.All);

                // The status is reported only for a non-empty payload id.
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
            // A name that matches no presentation type, compared without regard to case, leaves
            // presentationType null, and then links of every presentation type qualify below.
            var presentationType = CacheData.MediaItemPresentationTypes
                .FirstOrDefault(p => string.Equals(p.Name, presentationTypeName, StringComparison.OrdinalIgnoreCase));

            // The link with the lowest DisplayOrder wins; for links with orders 3 and 1, the media
            // of order 1 is used.
            var link = CacheData.MenuItemMediaItems
                .Where(m => m.MenuItemId == menuItemId && (presentationType == null || m.MediaItemPresentationTypeId == presentationType.MediaItemPresentationTypeId))
                .OrderBy(m => m.DisplayOrder)
                .FirstOrDefault();
            if (link == null)
                return string.Empty;

            // When the linked item is missing from the cache, item is null and the path is built
            // with a null type name.
            var item = CacheData.MediaItems.GetItemByMediaItemId2(link.MediaItemId);
            return new MediaIOUtils().MediaFilePath(_cacheManager.MediaLibraryRootDirectory, link.MediaItemId, item?.MediaType?.Name, true, true);
        }


        public byte[] GetMediaBinaryById(Guid mediaItemId)
        {
            // Null, not an empty array, when the file does not exist.
            var path = MediaFilePathOf(mediaItemId);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public List<MediaLibrary.MediaItem> GetAllMedia()
        {
            // Each cached item is fetched again by its id to get the media library form.
            return CacheData.MediaItems.Select(m => CacheData.MediaItems.GetItemByMediaItemId2(m.MediaItemId)).ToList();
        }

        public MediaLibrary.MediaItem GetMediaById(Guid mediaItemId)
        {
            return CacheData.MediaItems.GetItemByMediaItemId2(mediaItemId);
        }

        public List<MediaLibrary.MediaItem> GetMediaByMenuId(Guid menuId)
        {
            // Ids are taken in DisplayOrder, and MediaOf keeps that order while dropping ids with
            // no cached item.
            return MediaOf(CacheData.MenuMediaItems.Where(m => m.MenuId == menuId).OrderBy(m => m.DisplayOrder).Select(m => m.MediaItemId));
        }

        public List<MediaLibrary.MediaItem> GetMediaByMenuItemId(Guid menuItemId)
        {
            return MediaOf(CacheData.MenuItemMediaItems.Where(m => m.MenuItemId == menuItemId).OrderBy(m => m.DisplayOrder).Select(m => m.MediaItemId));
        }

        public List<MediaLibrary.MediaItem> GetMediaByComponentId(Guid componentId)
        {
            return MediaOf(CacheData.ComponentMediaItems.Where(m => m.ComponentId == componentId).OrderBy(m => m.DisplayOrder).Select(m => m.MediaItemId));
        }

        public List<MediaLibrary.MediaItem> GetMediaByTag(string tagText)
        {
            // The whole tag must match, ignoring case; an item tagged twice with the same text
            // appears twice in the result.
            return MediaOf(CacheData.MediaItemTags.Where(t => string.Equals(t.Tag, tagText, StringComparison.OrdinalIgnoreCase)).Select(t => t.MediaItemId));
        }

        public List<string> GetAllMediaTags()
        {
            // Distinct ignores case, so tags that differ only in case give one entry, the first
            // one met; OrderBy then sorts with the default string comparer, which follows the
            // current culture.
            return CacheData.MediaItemTags.Select(t => t.Tag).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(t => t).ToList();
        }

        public List<MediaLibrary.MediaItemTag> GetTagsContainingText(string tagText)
        {
            // Case-insensitive substring search over every tag; tags whose text is null are
            // skipped.
            return GetMediaItemTags().Where(t => t.Tag != null && t.Tag.IndexOf(tagText ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        public List<MediaLibrary.MediaItemTag> GetMediaItemTags()
        {
            // New DTO objects are built, so changing the results does not change the cached tag
            // rows.
            return CacheData.MediaItemTags
                .Select(t => new MediaLibrary.MediaItemTag { MediaItemTagId = t.MediaItemTagId, MediaItemId = t.MediaItemId, Tag = t.Tag })
                .ToList();
        }

        public List<MediaLibrary.MediaDisplayType> GetMediaDisplayTypes()
        {
            return CacheData.MediaDisplayTypes.Select(t => CacheData.MediaDisplayTypes.GetItemByMediaDisplayTypeId(t.MediaDisplayTypeId)).ToList();
        }

        public List<MediaLibrary.MediaType> GetMediaTypes()
        {
            return CacheData.MediaTypes.Select(t => CacheData.MediaTypes.GetItemByMediaTypeId(t.MediaTypeId)).ToList();
        }

        /// <summary>
        /// The media library folder zipped, one entry per file.
        /// </summary>
        public byte[] GetMediaPackage(Guid deviceId)
        {
            // The cast holds because GetMediaPackageStream returns a MemoryStream; ToArray copies
            // the bytes out, so disposing the stream afterwards loses nothing.
            using (var stream = (MemoryStream)GetMediaPackageStream(deviceId))
            {
                return stream.ToArray();
            }
        }

        /// <summary>
        /// deviceId only goes into the log, so every device receives the same package.
        /// </summary>
        public Stream GetMediaPackageStream(Guid deviceId)
        {
            var root = _cacheManager.MediaLibraryRootDirectory;
            var stream = new MemoryStream();
            // leaveOpen is true, so disposing the archive, which writes its central directory,
            // leaves the memory stream open for the caller.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                // A missing root folder gives a valid but empty archive rather than an error.
                if (Directory.Exists(root))
                {
                    foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    {
                        // Entry names are paths relative to the root, e.g. root\images\a.png
                        // becomes images\a.png; separators inside the name are kept as the file
                        // system returns them.
                        var entry = zip.CreateEntry(file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                        using (var entryStream = entry.Open())
                        using (var fileStream = File.OpenRead(file))
                        {
                            fileStream.CopyTo(entryStream);
                        }
                    }
                }
            }
            // Rewinds so the caller reads from the start; left at the end, a reader would get no
            // bytes.
            stream.Position = 0;
            Log.DebugFormat("Media package of {0} bytes for device {1}", stream.Length, deviceId);
            return stream;
        }

        /// <summary>
        /// The newest write time of the media library's files.
        /// </summary>
        public DateTime GetMediaPackageTimeStamp()
        {
            // A missing folder, or one with no files, gives DateTime.MinValue; the times are
            // local, as GetLastWriteTime returns them.
            var root = _cacheManager.MediaLibraryRootDirectory;
            if (!Directory.Exists(root))
                return DateTime.MinValue;

            return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .Select(File.GetLastWriteTime)
                .DefaultIfEmpty(DateTime.MinValue)
                .Max();
        }

        /// <summary>
        /// Writes the media item and its file into the media library.
        /// </summary>
        public bool SaveMedia(MediaLibrary.MediaItem mediaItem, byte[] imageData)
        {
            // An empty id means a new item: the id is set on the passed object itself, so the
            // caller sees it after the call.
            if (mediaItem.MediaItemId == Guid.Empty)
                mediaItem.MediaItemId = Guid.NewGuid();
            // The database row is saved before the file is written, so a failing write leaves the
            // row in place; with null imageData only the row changes and any existing file stays.
            Save(new MediaItemDal(), mediaItem, mediaItem.MediaItemId);

            if (imageData != null)
            {
                // The type name comes from the attached MediaType when present, else from the
                // cache by MediaTypeId; a type found in neither gives a null name.
                var typeName = mediaItem.MediaType != null ? mediaItem.MediaType.Name : CacheData.MediaTypes.GetItemByMediaTypeId(mediaItem.MediaTypeId)?.Name;
                var path = new MediaIOUtils().MediaFilePath(_cacheManager.MediaLibraryRootDirectory, mediaItem.MediaItemId, typeName, true, true);
                // Creates any missing folders on the path; folders that already exist are left as
                // they are.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, imageData);
            }
            return true;
        }

        public void DeleteMedia(Guid mediaItemId)
        {
            // The path is worked out first from the cached item; the file is deleted after the
            // row, and only if it exists.
            var path = MediaFilePathOf(mediaItemId);
            Remove(new MediaItemDal(), mediaItemId);
            if (File.Exists(path))
                File.Delete(path);
        }

        public void SaveMediaToMenu(MediaLibrary.MenuMediaItem item)
        {
            // Same pattern as SaveMedia for each link and type below: an empty id is replaced on
            // the passed object, then Save inserts or updates the row.
            if (item.MenuMediaItemId == Guid.Empty)
                item.MenuMediaItemId = Guid.NewGuid();
            Save(new MenuMediaItemDal(), item, item.MenuMediaItemId);
        }

        public void RemoveMediaFromMenu(Guid menuMediaItemId)
        {
            // Remove ignores an id that has no row.
            Remove(new MenuMediaItemDal(), menuMediaItemId);
        }

        public void SaveMediaToComponent(MediaLibrary.ComponentMediaItem item)
        {
            if (item.ComponentMediaItemId == Guid.Empty)
                item.ComponentMediaItemId = Guid.NewGuid();
            Save(new ComponentMediaItemDal(), item, item.ComponentMediaItemId);
        }

        public void RemoveMediaFromComponent(Guid componentMediaItemId)
        {
            Remove(new ComponentMediaItemDal(), componentMediaItemId);
        }

        public void SaveMediaToComponentCategory(MediaLibrary.ComponentCategoryMediaItem item)
        {
            if (item.ComponentCategoryMediaItemId == Guid.Empty)
                item.ComponentCategoryMediaItemId = Guid.NewGuid();
            Save(new ComponentCategoryMediaItemDal(), item, item.ComponentCategoryMediaItemId);
        }

        public void RemoveMediaFromComponentCategory(Guid componentCategoryMediaItemId)
        {
            Remove(new ComponentCategoryMediaItemDal(), componentCategoryMediaItemId);
        }

        public void SaveMediaToMenuItem(MediaLibrary.MenuItemMediaItem item)
        {
            if (item.MenuItemMediaItemId == Guid.Empty)
                item.MenuItemMediaItemId = Guid.NewGuid();
            Save(new MenuItemMediaItemDal(), item, item.MenuItemMediaItemId);
        }

        public void RemoveMediaFromMenuItem(Guid menuItemMediaItemId)
        {
            Remove(new MenuItemMediaItemDal(), menuItemMediaItemId);
        }

        public void SaveMediaToMenuItemCategory(MediaLibrary.MenuItemCategoryMediaItem item)
        {
            if (item.MenuItemCategoryMediaItemId == Guid.Empty)
                item.MenuItemCategoryMediaItemId = Guid.NewGuid();
            Save(new MenuItemCategoryMediaItemDal(), item, item.MenuItemCategoryMediaItemId);
        }

        public void RemoveMediaFromMenuItemCategory(Guid menuItemCategoryMediaItemId)
        {
            Remove(new MenuItemCategoryMediaItemDal(), menuItemCategoryMediaItemId);
        }

        public void SaveMediaItemTag(MediaLibrary.MediaItemTag tag)
        {
            if (tag.MediaItemTagId == Guid.Empty)
                tag.MediaItemTagId = Guid.NewGuid();
            Save(new MediaItemTagDal(), tag, tag.MediaItemTagId);
        }

        public void RemoveMediaItemTag(Guid mediaItemTagId)
        {
            Remove(new MediaItemTagDal(), mediaItemTagId);
        }

        public void SaveMediaDisplayType(MediaLibrary.MediaDisplayType displayType)
        {
            if (displayType.MediaDisplayTypeId == Guid.Empty)
                displayType.MediaDisplayTypeId = Guid.NewGuid();
            Save(new MediaDisplayTypeDal(), displayType, displayType.MediaDisplayTypeId);
        }

        public void RemoveMediaDisplayType(Guid mediaDisplayTypeId)
        {
            Remove(new MediaDisplayTypeDal(), mediaDisplayTypeId);
        }

        public void SaveMediaType(MediaLibrary.MediaType mediaType)
        {
            if (mediaType.MediaTypeId == Guid.Empty)
                mediaType.MediaTypeId = Guid.NewGuid();
            Save(new MediaTypeDal(), mediaType, mediaType.MediaTypeId);
        }

        public void RemoveMediaType(Guid mediaTypeId)
        {
            Remove(new MediaTypeDal(), mediaTypeId);
        }

        /// <summary>
        /// Keeps the input order and drops ids with no cached item, so the result can be shorter
        /// than the input.
        /// </summary>
        private List<MediaLibrary.MediaItem> MediaOf(IEnumerable<Guid> mediaItemIds)
        {
            return mediaItemIds.Select(id => CacheData.MediaItems.GetItemByMediaItemId2(id)).Where(m => m != null).ToList();
        }

        private string MediaFilePathOf(Guid mediaItemId)
        {
            // Null item or media type gives a null type name for the path.
            var item = CacheData.MediaItems.GetItemByMediaItemId2(mediaItemId);
            return new MediaIOUtils().MediaFilePath(_cacheManager.MediaLibraryRootDirectory, mediaItemId, item?.MediaType?.Name, true, true);
        }

        /// <summary>
        /// Inserts the row when its id is new, else updates it; the values are taken from the DTO
        /// by property name.
        /// </summary>
        private static bool Save<TEntity>(GenericDal<TEntity> dal, object values, Guid id) where TEntity : class
        {
            // Takes ownership of the DAL and disposes it, so each call needs a fresh instance, as
            // every caller here passes one.
            using (dal)
            {
                // No row with this id means insert; a found row is updated in place.
                var entity = dal.SelectRecordById(id);
                if (entity == null)
                {
                    // The entity is created through the set so the context can track it, and added
                    // before the values are set so SaveChanges inserts it.
                    entity = dal.DataContext.Set<TEntity>().Create();
                    dal.DataContext.Set<TEntity>().Add(entity);
                }
                // SetValues copies DTO properties onto entity properties of the same name; DTO
                // properties without a match are ignored, and entity properties the DTO lacks keep
                // their current values, or their defaults on a new row.
                dal.DataContext.Entry(entity).CurrentValues.SetValues(values);
                dal.DataContext.SaveChanges();
                // Always true when it returns; any failure comes out as an exception instead.
                return true;
            }
        }

        private static void Remove<TEntity>(GenericDal<TEntity> dal, Guid id) where TEntity : class
        {
            using (dal)
            {
                // A missing row is ignored; deletions are recorded under the system user id.
                var entity = dal.SelectRecordById(id);
                if (entity != null)
                    dal.DeleteRecord(entity, SystemSettings.RenrotecSystemUserId);
            }
        }
        #endregion

        #region Menus

        public List<Area> GetMenusForAllAreas()
        {
            return _cacheManager.Areas.ToList();
        }

        public Area GetMenusForArea(Guid areaId)
        {
            return _cacheManager.Areas.FirstOrDefault(a => a.AreaId == areaId);
        }

        public Menu GetMenu(Guid menuId)
        {
            return _cacheManager.Menus.FirstOrDefault(m => m.MenuId == menuId);
        }

        public List<MenuItem> GetMenuItemsByMenuItemCategoryId(Guid menuItemCategoryId)
        {
            // Links without a MenuItemId, and ids with no cached menu item, are skipped; the order
            // follows the cached link list.
            return CacheData.MenuItemCategoryItems
                .Where(c => c.MenuItemCategoryId == menuItemCategoryId && c.MenuItemId.HasValue)
                .Select(c => CacheData.MenuItems.GetItemByMenuItemId(c.MenuItemId.Value))
                .Where(m => m != null)
                .ToList();
        }

        public Renrotec.DAL.MenuItem CreateMenuItem(Renrotec.DAL.MenuItem menuItem)
        {
            using (var dal = new MenuItemDal())
            {
                // An empty id is replaced on the passed entity, which is returned carrying that
                // id.
                if (menuItem.MenuItemId == Guid.Empty)
                    menuItem.MenuItemId = Guid.NewGuid();
                dal.InsertRecord(menuItem, SystemSettings.RenrotecSystemUserId);
                return menuItem;
            }
        }

        public bool AddUpdateMenu(Menu menu)
        {
            // The result is Save's, so it is true or an exception.
            if (menu.MenuId == Guid.Empty)
                menu.MenuId = Guid.NewGuid();
            return Save(new MenuDal(), menu, menu.MenuId);
        }

        #endregion

        #region Adjustment reasons

        public List<AdjustmentReason> GetAdjustmentReasonsByTypeId(AdjustmentType adjustmentType)
        {
            // Two cache reads: the ids of the type's reasons, then the full reasons; the result
            // follows the order of AdjustmentReasons, not the id list.
            var ids = _cacheManager.GetAdjustmentReasonsByType(adjustmentType);
            return _cacheManager.AdjustmentReasons.Where(r => ids.Contains(r.AdjustmentReasonId)).ToList();
        }

        public AdjustmentReason GetAdjustmentReasonById(Guid adjustmentReasonId)
        {
            return _cacheManager.AdjustmentReasons.FirstOrDefault(r => r.AdjustmentReasonId == adjustmentReasonId);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Seconds before a device logs off, per operation mode, from the AutoLogOff site settings;
        /// modes without a setting of their own take the default.
        /// </summary>
        public AutoLogOff GetAutoLogOffConfiguration()
        {
            var settings = SystemSettings.Instance;
            // A missing or non-numeric setting parses to 0 through TryParse.
            Func<string, int> seconds = name =>
            {
                int value;
                int.TryParse(settings.GetSettingValue("AutoLogOff", name), out value);
                return value;
            };

            // Only counter service, drive-thru and table service have settings of their own; the
            // other four modes take the default, e.g. a default of 300 gives BarService 300.
            var defaultSeconds = seconds("DefaultAutoLogoffInSec");
            return new AutoLogOff
            {
                CounterService = seconds("CounterServiceModeAutoLogoffInSec"),
                DriveThru = seconds("DriveThruModeAutoLogoffInSec"),
                TableService = seconds("TableServiceModeAutoLogoffInSec"),
                BarService = defaultSeconds,
                GuestFacing = defaultSeconds,
                Kiosk = defaultSeconds,
                Unspecified = defaultSeconds
            };
        }

        public TimeClockConfiguration GetTimeclockConfiguration()
        {
            var configuration = new TimeClockConfiguration();
            configuration.OvertimeRules = Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance.SystemSettings.TimeClock.OvertimeRules.Unwrap(() => configuration.OvertimeRules);
            return configuration;
        }

        public PunchRoundingType GetPunchRoundingType()
        {
            return Renrotec.TimeClockManagement.TimeClockSettings.PunchRoundingType;
        }

        /// <summary>
        /// The configuration database and the menu cache files of the data cache folder.
        /// </summary>
        public static List<SystemFileInfo> GetSystemFiles()
        {
            var files = new List<SystemFileInfo>();
            // The connection string is used directly as a file path here, the same way
            // ChangeConfigurationDatabase sets it.
            var database = ConfigurationDatabaseParameters.Instance.ConnectionString;
            files.Add(FileInfoOf(database, FileType.ConfigDatabase));

            var cacheDirectory = ApplicationSettings.DataCacheDirectory;
            // Every file at the top level of the data cache folder is reported as a menu cache;
            // subfolders are not searched, and a missing folder adds nothing.
            if (Directory.Exists(cacheDirectory))
                files.AddRange(Directory.GetFiles(cacheDirectory).Select(f => FileInfoOf(f, FileType.MenuCache)));
            return files;
        }

        /// <summary>
        /// Status is 1 when the file exists, else 0; a missing file still gets an entry.
        /// </summary>
        private static SystemFileInfo FileInfoOf(string path, FileType type)
        {
            return new SystemFileInfo
            {
                FileName = Path.GetFileName(path),
                Location = Path.GetDirectoryName(path),
                Type = type,
                Status = File.Exists(path) ? 1 : 0
            };
        }

        #endregion

        #region TorveTec

        /// <summary>
        /// Registers a new device with TorveTec by its code; TorveTec answers the device id, or
        /// an empty id when the code is not known.
        /// </summary>
        public RegistrationInfo RegisterNewDevice(Guid registrationId, string deviceCode)
        {
            // The '*' name makes WCF take the client endpoint for this contract from the
            // configuration file.
            var factory = new ChannelFactory<IECMCommunicationService>("*");
            try
            {
                // Close runs only after a successful call; on any failure the factory is aborted
                // instead, since closing a faulted factory can itself throw.
                var deviceId = factory.CreateChannel().RegisterNewDevice(registrationId, deviceCode);
                factory.Close();
                // An empty id from the service means the code was refused: Invalid. A
                // communication failure gives Unknown instead, so callers can tell a refusal from
                // an outage.
                if (deviceId == Guid.Empty)
                    return new RegistrationInfo(registrationId) { Status = RegistrationInfo.RegistrationStatus.Invalid };

                return new RegistrationInfo(registrationId) { DeviceId = deviceId, Status = RegistrationInfo.RegistrationStatus.Online };
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                factory.Abort();
                return new RegistrationInfo(registrationId) { Status = RegistrationInfo.RegistrationStatus.Unknown };
            }
        }

        public string GetDispatchToken(Guid userId)
        {
            var factory = new ChannelFactory<IECMCommunicationService>("*");
            try
            {
                // Null is returned on any failure, so a failed call looks the same to callers as a
                // null token.
                var token = factory.CreateChannel().GetDispatchToken(userId);
                factory.Close();
                return token;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                factory.Abort();
                return null;
            }
        }

        public bool PendingUpdatesExist()
        {
            // On failure UsePackageService returns false, so a failed call reads as no pending
            // updates.
            return UsePackageService(c => c.PendingUpdatesExist());
        }

        public List<Update> GetPendingUpdates()
        {
            // A failed call gives null from UsePackageService, which becomes an empty list here.
            return UsePackageService(c => c.GetPendingUpdates().Select(UpdateOf).ToList()) ?? new List<Update>();
        }

        public List<Update> GetAppliedUpdates(DateTime startDate, DateTime? endDate)
        {
            return UsePackageService(c => c.GetAppliedUpdates(startDate, endDate).Select(UpdateOf).ToList()) ?? new List<Update>();
        }

        public bool ProcessSelectedUpdates(List<Guid> updateIds)
        {
            return UsePackageService(c =>
            {
                // A new Guid goes with each request; a failed call returns false.
                c.ProcessSelectedPackages(Guid.NewGuid(), updateIds);
                return true;
            });
        }

        /// <summary>
        /// Runs one call on a fresh client and closes it after success; any exception is logged,
        /// the client aborted and default(T) returned, which is null for lists and false for bool.
        /// </summary>
        private static T UsePackageService<T>(Func<DataPackageServiceClient, T> call)
        {
            var client = new DataPackageServiceClient();
            try
            {
                var result = call(client);
                client.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                client.Abort();
                return default(T);
            }
        }

        private static Update UpdateOf(DataPackage package)
        {
            // PublishType becomes PackageTypeId, Comments becomes Description and CreateDate
            // becomes ReceivedOn.
            return new Update
            {
                UpdateId = package.PackageId,
                Description = package.Comments,
                PackageTypeId = package.PublishType,
                Status = package.Status,
                ReceivedOn = package.CreateDate,
                AppliedOn = package.AppliedOn,
                CachedOn = package.CachedOn
            };
        }

        #endregion

        private static Uri ToUri(string value)
        {
            Uri uri;
            // Only absolute URIs are accepted; relative or null text gives null.
            return Uri.TryCreate(value, UriKind.Absolute, out uri) ? uri : null;
        }
    }
}
