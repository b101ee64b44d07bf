/*
 * Data access for Component built on GenericDal, reading through the base class's DataContext.
 * Each lookup runs at once and returns either a list or one entity, with null for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL
{
    public class ComponentDal : GenericDal<Component>, IComponentDal
    {
        protected override Func<Component, Guid> PrimaryKeyField
        {
            get { return c => c.ComponentId; }
        }

        public override List<Component> SelectRecordAll()
        {
            return DataContext.Components.ToList();
        }

        public List<Component> SelectRecordByMenuItem(Guid menuItemId, bool isDefault)
        {
            // Takes the menu-item-to-component link rows that match both the item and the default
            // flag and returns their components. When nothing matches, the result is an empty
            // list.
            return DataContext.MenuItemComponents.Where(mic => mic.MenuItemId == menuItemId && mic.IsDefault == isDefault).Select(mic => mic.Component).ToList();
        }

        public override Component SelectRecordById(Guid id)
        {
            return DataContext.Components.Where(x => x.ComponentId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(Component entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
