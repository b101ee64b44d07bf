/*
 * Reads prep categories on behalf of GenericDal and finds a menu item's category through the
 * MenuItemPrepCategories link rows.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PrepCategoryDal : GenericDal<PrepCategory>
    {

        protected override Func<PrepCategory, System.Guid> PrimaryKeyField
        {
            get { return pc => pc.PrepCategoryId; }
        }

        public override List<PrepCategory> SelectRecordAll()
        {
            return DataContext.PrepCategories.Select(pc => pc).ToList();
        }

        public override PrepCategory SelectRecordById(Guid id)
        {
            return DataContext.PrepCategories.Where(pc => pc.PrepCategoryId == id).FirstOrDefault();
        }

        public PrepCategory SelectFirstRecordForMenuItem(Guid menuItemId)
        {
            // Inner-joins link rows to categories on PrepCategoryId and keeps only this menu item.
            // If several categories are linked, the one taken first is not ordered. If none are
            // linked, the result is null.
            return DataContext.MenuItemPrepCategories
                .Join(DataContext.PrepCategories, mipc => mipc.PrepCategoryId, pc => pc.PrepCategoryId,
                    (mipc, pc) => new {mipc, pc})
                .Where(h => h.mipc.MenuItemId == menuItemId).Select(h => h.pc).FirstOrDefault();
        }
    }
}
