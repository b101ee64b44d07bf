using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Drawer;
using System.Reflection;
using System.Diagnostics;
using log4net;

using Renrotec.Common.Utilities;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cash drawer assignments per device, loaded from the compressed cache file and merged with
    /// the active drawers and devices from CALSAVO/Json.
    /// </summary>
    class DrawerAssignments : FileCacheData<Renrotec.DAL.DTO.Drawer.DrawerAssignments>, ICacheData, IUpdatableCacheEntry<Renrotec.DAL.DTO.Drawer.DrawerAssignments>
    {
        protected override FileCache.CacheType CacheType => FileCache.CacheType.JsonDrawerAssignmentData;
        protected override Renrotec.DAL.DTO.Drawer.DrawerAssignments DefaultValue => new Renrotec.DAL.DTO.Drawer.DrawerAssignments();
        protected static new readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public DrawerAssignments()
        {
            // Set in the constructor because this InitializeCache does not call the base, which
            // would otherwise reset the flag.
            ErrorsInitializingCache = false; // Empty DrawerAssignment is a valid value and is accepted
        }
        /// <summary>
        /// The input is Base64 of compressed JSON; on a parse error the previous CacheData is kept
        /// if there was one.
        /// </summary>
        public void UpdateJSONDrawerAssignments(string cachedJSONString, OrderEntryConfiguration config)
        {
            if (!string.IsNullOrEmpty(cachedJSONString))
            {
                try
                {
                    // The decompressed JSON is deserialized as stored.
                    string deviceDrawerJSONString = ObjUtils.DecompressString(Convert.FromBase64String(cachedJSONString));
                    CacheData = new DAL.DTO.Drawer.DrawerAssignments()
                    {
                        DeviceDrawers = Newtonsoft.Json.JsonConvert.DeserializeObject<DAL.DTO.Drawer.DrawerAssignments>(deviceDrawerJSONString)?.DeviceDrawers,
                        TimeStamp = Renrotec.CacheManagement.FileCache.ReadTimestamp(this.CacheType)
                    };
                    if (CacheData.DeviceDrawers == null || !CacheData.DeviceDrawers.Any())
                    {
						Log.Warn("No Device Drawers defined in the Cache file. Check if MELVAVEL has this configured.");
					}
					else
                    {
                        if (!CacheData.DeviceDrawers.Any(d => d.CashDrawers?.Any() == true))
                        {
							Log.Warn("No Cash Drawers defined in the Cache file. Check if MELVAVEL has this configured.");
						}
                    }
                }
                catch (Exception ex)
                {
                    if (CacheData == null)
                        CacheData = new DAL.DTO.Drawer.DrawerAssignments();

                    Log.DebugFormat("Loading {0} error={1} Base64String={2}", this.CacheType, ex.Message, cachedJSONString);
                }
            }
            else
            {
                Log.DebugFormat("Cached drawer assignments data is empty");
                // An empty file counts as an error, but the merge in InitializeCache still fills
                // drawers from CALSAVO/Json.
                ErrorsInitializingCache = true;
                CacheData = new DAL.DTO.Drawer.DrawerAssignments();
            }
        }

        
        /// <summary>
        /// Cached assignments come first; devices with drawer assignment enabled then add their
        /// drawers that are missing from the cache. Each device's drawers are sorted by drawer
        /// number.
        /// </summary>
        private List<DAL.DTO.Drawer.DeviceDrawer> UpdateDeviceDrawers(DAL.DTO.Drawer.DrawerAssignments cachedDeviceDrawers)
        {
            var deviceDrawers = new List<DAL.DTO.Drawer.DeviceDrawer>();
            var cashDrawers = new List<DAL.DTO.Drawer.CashDrawer>();
            var drawerUsers = new List<DAL.DTO.Drawer.DrawerUser>();

            var drawerDefinitions = _cacheManager.CALSAVOJson.CacheData.Drawers
                .GetActiveDrawers()
                .OrderBy(d => d.DrawerNumber).ToList();

            var receiptPrinters = _cacheManager.CALSAVOJson.CacheData.Devices.Where(d => d.EnableDrawerAssignment).ToList();

            Log.DebugFormat("Drawer Assignments - {0}, Drawers from CALSAVOJson - {1}, Devices from CALSAVOJson with Drawers enabled - {2}",
                cachedDeviceDrawers?.DeviceDrawers?.Count,
                drawerDefinitions.Count,
                receiptPrinters.Count);

            // Get drawers that are based in Cache File
            if (cachedDeviceDrawers != null
                && cachedDeviceDrawers.DeviceDrawers != null
                && cachedDeviceDrawers.DeviceDrawers.Any())
            {
                foreach (var cachedDeviceDrawer in cachedDeviceDrawers.DeviceDrawers)
                {
                    cashDrawers = new List<DAL.DTO.Drawer.CashDrawer>();

                    foreach (var cachedCashDrawer in cachedDeviceDrawer.CashDrawers ?? Enumerable.Empty<DAL.DTO.Drawer.CashDrawer>())
                    {
                        drawerUsers = new List<DAL.DTO.Drawer.DrawerUser>();

                        // Lets get only what we need from the drawer users so we cater va large number of users
                        foreach (var cachedDrawerUser in cachedCashDrawer.DrawerUsers ?? Enumerable.Empty<DAL.DTO.Drawer.DrawerUser>())
                        {
                            drawerUsers.Add(new DAL.DTO.Drawer.DrawerUser()
                            {
                                UserId = cachedDrawerUser.UserId,
                                UserFullName = cachedDrawerUser.UserFullName
                            });
                        }

                        // Do not add empty cash drawers, for the case that a user is un-assigned from a drawer
                        if (drawerUsers.Any())
                        {
                           cashDrawers.Add(new DAL.DTO.Drawer.CashDrawer()
                           {
                                DrawerId = cachedCashDrawer.DrawerId,
                                DrawerName = cachedCashDrawer.DrawerName,
                                DrawerNumber = cachedCashDrawer.DrawerNumber,
                                DrawerUsers = drawerUsers
                           });
                        }
                    }

                    // Do not add empty device drawers, wher there no cash drawers found in a device
                    if (cashDrawers.Any())
                    {
                        deviceDrawers.Add(new DAL.DTO.Drawer.DeviceDrawer()
                        {
                            DeviceId = cachedDeviceDrawer.DeviceId,
                            DeviceName = cachedDeviceDrawer.DeviceName,
                            CashDrawers = cashDrawers
                        });
                    }
                }
            }

 
            // At this point, the drawer assignments could already have some entries based on the cache.
            // The remaining devices from MELVAVEL / CALSAVO could be drawers that were ADDED to the MELVAVEL config, but not based on the
			// cached file.

			foreach (var device in receiptPrinters)
			{
                // Example: device D with drawers 1 and 2 in CALSAVO, and only drawer 2 in the cache,
                // gets drawer 1 added with no users.
                var dd = deviceDrawers != null ? deviceDrawers.Where(d => d.DeviceId == device.DeviceId)
                                                              .FirstOrDefault()
                                                            : null;

                // Fill with missing Drawers that are based on the MELVAVELJson 
                // Handle a case when the cache data was erased
                if (dd == null)
				{
					// Devices with no cached entry get every active drawer on their printer, with
					// no users assigned.
					deviceDrawers.Add(new DAL.DTO.Drawer.DeviceDrawer()
					{
						DeviceId = device.DeviceId,
						DeviceName = device.Description,
                        CashDrawers = drawerDefinitions.Where(d => d.PrinterId == device.PrinterId)
                                                       .Select(pd => new DAL.DTO.Drawer.CashDrawer()
                                                       {
                                                           DrawerId = pd.DrawerId,
                                                           DrawerName = pd.DrawerName,
                                                           DrawerNumber = pd.DrawerNumber
                                                       }).ToList()
					});
				}
				else
				{
					foreach (var pd in drawerDefinitions.Where(d => d.PrinterId == device.PrinterId))
					{
                        var cd = dd.CashDrawers?.Where(d => d.DrawerId == pd.DrawerId).FirstOrDefault();
                        if (cd == null)
                        {
                            // Throws if dd.CashDrawers is null; cached entries built above always
                            // have a list.
                            dd.CashDrawers.Add(new DAL.DTO.Drawer.CashDrawer()
                            {
                                DrawerId = pd.DrawerId,
                                DrawerName = pd.DrawerName,
                                DrawerNumber = pd.DrawerNumber
                            });
                        }
                    }
				}
			}

            // Sort those each Drawers in a device based on the drawer number definition in CALSAVO.
            // It will cater a case when drawer numbers were resequenced and there was a cache data
            foreach (var device in deviceDrawers)
            {
                // Sorting after the merge keeps the order correct when drawer numbers were
                // resequenced since the cache was written.
                device.CashDrawers = device.CashDrawers.OrderBy(d => d.DrawerNumber).ToList();
            }

            return deviceDrawers;
        }

        /// <summary>
        /// Skips base.InitializeCache, so the error flag and status keep their earlier values
        /// unless they are set here.
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            try
            {
                if (FileCache.CacheFileExists(this.CacheType))
                {
                    this.UpdateJSONDrawerAssignments(FileCache.Read(this.CacheType), config);
                    Timestamp = DateTime.Now;
                    status = CacheStatus.Ready;
                }
                else
                {
                    Log.DebugFormat("Drawer assignments Json file missing");
                    ErrorsInitializingCache = true;
                    CacheData = new DAL.DTO.Drawer.DrawerAssignments();

                    // Creates the missing file so later runs take the read path.
                    FileCache.CacheFileCreate(this.CacheType);
                }

                // Update the drawer assignments cache entry with Receipt Assignments
                var deviceDrawers = UpdateDeviceDrawers(this.CacheData);
                if (deviceDrawers is not null)
					{ this.CacheData.DeviceDrawers = deviceDrawers; }

                Log.DebugFormat("InitializeCache: deviceDrawers: {0}", Newtonsoft.Json.JsonConvert.SerializeObject(this.CacheData.DeviceDrawers));

                // Only a warning; an assignment with no cash drawers is still published.
                if (deviceDrawers.Any(dd => dd.CashDrawers.Any()) == false)
                {
					Log.WarnFormat("Empty cash drawer detected, check MELVAVEL and CALSAVO/Json if drawers are defined : {0}",
						Newtonsoft.Json.JsonConvert.SerializeObject(this.CacheData.DeviceDrawers));
				}

				// Publishes the merged assignments under an empty Guid.
				_cacheManager.UpdateDrawerAssignmentCache(new Guid(), this.CacheData);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
                CacheData = new DAL.DTO.Drawer.DrawerAssignments();

                if(Debugger.IsAttached)
				{
                    Debugger.Break();
				}
            }
        }
    }
}
