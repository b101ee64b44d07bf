using System;
using System.Linq;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;

namespace Renrotec.WebServices.ValidationHandlers
{
    /// <summary>
    /// A weight can only be read for a menu item that is sold by weight.
    /// </summary>
    public class WeightedMenuItemValidator : IApiValidator
    {
        public void Validate(object value)
        {
            var menuItemId = (Guid)value;
            var menuItem = CacheManager.Instance.MenuItems.FirstOrDefault(m => m.MenuItemId == menuItemId);

            if (menuItem == null || !menuItem.IsSoldByWeight)
                throw new FaultException<RenrotecInvalidMenuItemException>(new RenrotecInvalidMenuItemException(CommonResource.menuitem_invalid_menuitem));
        }
    }
}
