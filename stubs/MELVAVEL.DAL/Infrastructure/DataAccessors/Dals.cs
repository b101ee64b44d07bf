// Stand-in for the MELVAVEL cloud back office: its data accessors (DALs). Each reads the host's
// tables through DataContext, its own MelvavelContext unless a caller hands it a shared one.
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Infrastructure.DataAccessors.Interfaces;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.AppSettings;
using MELVAVEL.DAL.ViewModels;

namespace MELVAVEL.DAL.Infrastructure.DataAccessors
{
    /// <summary>
    /// Most accessors filter one table of DataContext by an id list, an account, a site or a
    /// concept, and return it as a list or as the first match. ConceptDal instead gathers its font,
    /// color and media settings into one container. Dispose does nothing here.
    /// </summary>
    public abstract class BaseDal : IDisposable
    {
        public MelvavelContext DataContext { get; set; } = new MelvavelContext();

        public void Dispose()
        {
        }
    }

    public class SiteDal : BaseDal, IDeployAccess<Site>
    {
        public List<Site> GetAllDeployableEntities(List<Guid> ids)
        {
            return DataContext.Sites.Where(s => ids.Contains(s.SiteId)).ToList();
        }
    }

    public class UserDal : BaseDal, IDeployAccess<User>
    {
        public List<User> GetAllDeployableEntities(List<Guid> ids)
        {
            return DataContext.Users.Where(u => ids.Contains(u.UserId)).ToList();
        }
    }

    public class MenuDal : BaseDal, IDeployAccess<Menu>
    {
        public List<Menu> GetAllDeployableEntities(List<Guid> ids)
        {
            return DataContext.Menus.Where(m => ids.Contains(m.MenuId)).ToList();
        }
    }

    public class DeviceDal : BaseDal, IDeployAccess<Device>
    {
        public List<Device> GetAllDeployableEntities(List<Guid> ids)
        {
            return DataContext.Devices.Where(d => ids.Contains(d.DeviceId)).ToList();
        }
    }

    public class PaymentOptionDal : BaseDal
    {
        public List<PaymentOption> GetAllDeployableEntitiesForAccount(Guid accountId)
        {
            return DataContext.PaymentOptions.Where(p => p.AccountId == accountId).ToList();
        }
    }

    public class ConvenienceCenterCategoryDal : BaseDal
    {
        public List<ConvenienceCenterCategory> GetAllDeployableEntitiesForAccount(Guid accountId)
        {
            return DataContext.ConvenienceCenterCategories.Where(c => c.AccountId == accountId).ToList();
        }
    }

    public class PrinterDal : BaseDal
    {
        public List<Printer> GetAllDeployableEntitiesForAccount(Guid accountId)
        {
            return DataContext.Printers.Where(p => p.AccountId == accountId).ToList();
        }
    }

    public class ProgramDal : BaseDal
    {
        public List<Program> GetAllDeployableEntitiesForAccount(Guid accountId)
        {
            return DataContext.Programs.Where(p => p.AccountId == accountId).ToList();
        }
    }

    public class PromoItemDal : BaseDal
    {
    }

    public class PromoMenuItemTriggersDal : BaseDal
    {
    }

    public class AreaDal : BaseDal
    {
    }

    public class LocationTypeDal : BaseDal
    {
        public List<LocationType> SelectRecordAll()
        {
            return DataContext.LocationTypes.ToList();
        }
    }

    public class MenuItemDal : BaseDal
    {
        public List<MenuItem> SelectRecordAll()
        {
            return DataContext.MenuItems.ToList();
        }
    }

    public class PermissionDal : BaseDal
    {
        public List<Permission> SelectRecordAll()
        {
            return DataContext.Permissions.ToList();
        }
    }

    public class LocationDal : BaseDal
    {
        public List<OperationMode> GetOperationModes()
        {
            return DataContext.OperationModes.ToList();
        }
    }

    public class OrderTypeDal : BaseDal
    {
        public OrderType SelectRecordById(Guid id)
        {
            return DataContext.OrderTypes.FirstOrDefault(o => o.OrderTypeId == id);
        }
    }

    public class MediaItemDal : BaseDal
    {
        public MediaItem SelectRecordByMediaId(Guid mediaId)
        {
            return DataContext.MediaItems.FirstOrDefault(m => m.MediaId == mediaId);
        }
    }

    public class SystemSettingDal : BaseDal
    {
        public List<SystemSettingDeployViewModel> GetAllSiteDeployableEntities(Guid siteId)
        {
            return DataContext.SystemSettings.Where(s => s.SiteId == siteId)
                .Select(s => new SystemSettingDeployViewModel { SystemSettingId = s.SystemSettingId, Name = s.Name, Value = s.Value })
                .ToList();
        }
    }

    public class ConceptDal : BaseDal
    {
        public CustomWebUIContainer GetCustomWebUIEntities(Guid conceptId)
        {
            return new CustomWebUIContainer
            {
                Fonts = DataContext.UIFontSettings.Where(s => s.ConceptId == conceptId).ToList(),
                Colors = DataContext.UIColorSettings.Where(s => s.ConceptId == conceptId).ToList(),
                Medias = DataContext.UIMediaSettings.Where(s => s.ConceptId == conceptId).ToList()
            };
        }
    }

    public class UIFontSettingDal : BaseDal
    {
        public List<UIFontSettingViewModel> SelectAllSettingsByConcept(Guid? conceptId)
        {
            return DataContext.UIFontSettings.Where(s => s.ConceptId == conceptId)
                .Select(s => new UIFontSettingViewModel { InterfaceFontId = s.UIFontSettingId, Name = s.DisplayName, Description = s.Description, EnumValue = s.EnumValue, Font = s.Font })
                .ToList();
        }
    }

    public class UIColorSettingDal : BaseDal
    {
        public List<UIColorSettingViewModel> SelectAllSettingsByConceptAndType(Guid? conceptId, int type)
        {
            return DataContext.UIColorSettings.Where(s => s.ConceptId == conceptId && s.UIType == type)
                .Select(s => new UIColorSettingViewModel { InterfaceColorId = s.UIColorSettingId, Name = s.DisplayName, Description = s.Description, EnumValue = s.EnumValue, Color = s.Color })
                .ToList();
        }
    }

    public class UIMarginSettingDal : BaseDal
    {
        public List<UIMarginSettingViewModel> SelectAllSettingsByConcept(Guid? conceptId)
        {
            return DataContext.UIMarginSettings.Where(s => s.ConceptId == conceptId)
                .Select(s => new UIMarginSettingViewModel { InterfaceMarginId = s.UIMarginSettingId, Name = s.DisplayName, Description = s.Description, EnumValue = s.EnumValue, Margin = s.Margin })
                .ToList();
        }
    }

    public class UIDimensionSettingDal : BaseDal
    {
        public List<UIDimensionSettingViewModel> SelectAllSettingsByConcept(Guid? conceptId)
        {
            return DataContext.UIDimensionSettings.Where(s => s.ConceptId == conceptId)
                .Select(s => new UIDimensionSettingViewModel { InterfaceDimensionId = s.UIDimensionSettingId, Name = s.DisplayName, Description = s.Description, EnumValue = s.EnumValue, Dimension = s.Dimension })
                .ToList();
        }
    }
}
