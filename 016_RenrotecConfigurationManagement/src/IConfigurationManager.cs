/*
 * Declares the contract for fetching configuration and menu data as DAL DTO types.
 * UnityConfiguration maps it to ConfigurationManager, so callers resolve this interface instead of
 * the concrete class.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Utilities;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using System.ServiceModel;
using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
using Printer = Renrotec.DAL.DTO.Configuration.Printer;
using Scale = Renrotec.DAL.DTO.Configuration.Scale;
using MenuItemCategory = Renrotec.DAL.DTO.MenuItems.MenuItemCategory;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using Location = Renrotec.DAL.DTO.Configuration.Location;

namespace Renrotec.ConfigurationManagement
{
    public interface IConfigurationManager
    {
        List<Gratuity> GetGratuityReasons();
        Jukebox GetJukeboxConfiguration();
        Printer GetDevicePrinter(Guid deviceId);
        /// <summary>
        /// Follows the Try pattern: the bool result says whether a scale was found for the device,
        /// and the scale comes back through the out parameter.
        /// </summary>
        bool TryGetDeviceScale(Guid deviceId, out Scale scale);
        List<MenuItemCategory> GetAllMenuItemCategories();
        List<MenuItem> GetSystemGeneratedMenuItems();
        Location GetLocationById(Guid locationId);
    }
}
