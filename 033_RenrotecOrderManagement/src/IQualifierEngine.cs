/*
 * Declares program qualification: finding programs available for order items, filtering items that
 * meet qualifiers, and listing program ids for a combo menu item.
 */
using System.Collections.Generic;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.OrderManagement.Data;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;

namespace Renrotec.OrderManagement
{
    public interface IQualifierEngine
    {
        List<AvailableProgram> GetAvailableProgramsForOrderItems(List<OrderItem> orderItems, List<AvailableCombo> availableCombos = null);
        List<OrderItem> GetQualifyingOrderItems(List<Qualifier> qualifiers, List<OrderItem> orderItems);
        List<System.Guid> GetAvailableProgramIdsForComboMenuItemId(System.Guid menuItemId);
    }
}
