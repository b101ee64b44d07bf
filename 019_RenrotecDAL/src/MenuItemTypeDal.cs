/*
 * Selects MenuItemType rows through GenericDal's context and refuses inserts; update and delete
 * still come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class MenuItemTypeDal : GenericDal<MenuItemType>
    {
        #region GenericDal<MenuItemType> access members declaration

        protected override Func<MenuItemType, Guid> PrimaryKeyField
        { get { return t => t.MenuItemTypeId; } }

        #endregion

        #region Public Interface implementation

        public override List<MenuItemType> SelectRecordAll()
        {
            var menuitemtypes = from mit in DataContext.MenuItemTypes
                                select mit;

            return menuitemtypes.ToList();
        }

        /// <summary>
        /// Gives null when no type has the id.
        /// </summary>
        public override MenuItemType SelectRecordById(Guid id)
        {
            var record = from mit in DataContext.MenuItemTypes
                         where mit.MenuItemTypeId == id
                         select mit;

            return record.FirstOrDefault();
        }

        /// <summary>
        /// Throws NotSupportedException on every call, so no insert hooks run and nothing is added
        /// to the context.
        /// </summary>
        public override Guid InsertRecord(MenuItemType entity, Guid currentUser)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
