using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.WinApi.Clients
{
    /// <summary>
    /// The menu from the server's ConfigurationService.
    /// </summary>
    public class ConfigurationClient : BaseClient
    {
        /// <summary>
        /// The part of the server's ConfigurationService contract that the inspector calls.
        /// </summary>
        [ServiceContract]
        public interface IConfigurationService
        {
            [OperationContract]
            List<MenuItemCategory> GetAllMenuItemCategories();
        }

        /// <summary>
        /// The names of the menu items in the server's menu item categories, by menu item id.
        /// </summary>
        public Dictionary<Guid, string> GetMenuItemNames()
        {
            using (var channelFactory = new ChannelFactory<IConfigurationService>(ServiceBinding(), ServiceAddress("ConfigurationService")))
            {
                var service = channelFactory.CreateChannel();
                return Call(() => service.GetAllMenuItemCategories()
                    .SelectMany(c => c.MenuItemCategoryItems ?? new List<MenuItemCategoryItem>())
                    .Where(i => i.MenuItem != null)
                    .GroupBy(i => i.MenuItem.MenuItemId)
                    .ToDictionary(g => g.Key, g => g.First().MenuItem.Name));
            }
        }
    }
}
