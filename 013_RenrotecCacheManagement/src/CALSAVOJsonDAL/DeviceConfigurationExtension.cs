/*
 * Maps cached DeviceConfigurations models one for one to DeviceConfiguration objects, copying the
 * name, description, manufacturer, model, screen width and height, and the auto-attach,
 * multi-gesture and pre-auth flags.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DeviceConfigurationExtension
    {
        public static List<DeviceConfiguration> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.DeviceConfigurations> deviceConfigurations)
        {
            // The output keeps input order, and an empty list maps to an empty list.
            return deviceConfigurations.Select(dc => new DeviceConfiguration() { AutoAttach = dc.AutoAttach, Description = dc.Description, DeviceConfigurationId = dc.DeviceConfigurationId, Manufacture = dc.Manufacture, Model = dc.Model, MultiGestureSupport = dc.MultiGestureSupport, Name = dc.Name, PreAuthRequired = dc.PreAuthRequired, ScreenHeight = dc.ScreenHeight, ScreenWidth = dc.ScreenWidth }).ToList();
        }
    }
}
