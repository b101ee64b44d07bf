/*
 * Data access for Layout rows through the base class's DataContext, stamping creation and
 * modification times and calling the base class's pre and post hooks around each save. Deleting a
 * layout first detaches every location layout that points at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class LayoutDal : DataAccessBase<Layout>
    {
        public LayoutDal()
        {
        }

        public override List<Layout> SelectRecordAll()
        {
            return DataContext.Layouts.ToList();
        }

        public override Layout SelectRecordById(Guid id)
        {
            return DataContext.Layouts.Where(l => l.LayoutId.Equals(id)).FirstOrDefault();
        }

        /// <summary>
        /// ModifiedOn copies CreatedOn so a new row starts with both times equal; OnPreInsert runs
        /// after Add and before SaveChanges.
        /// </summary>
        public override Guid InsertRecord(Layout entity, Guid currentUser)
        {
            entity.CreatedOn = DateTime.Now;
            entity.ModifiedOn = entity.CreatedOn;

            DataContext.Layouts.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.LayoutId;
        }

        public override void UpdateRecord(Layout entity, Guid currentUser)
        {
            entity.ModifiedOn = DateTime.Now;

            OnPreUpdate(entity, currentUser);
            DataContext.SaveChanges();
            OnPostUpdate(entity, currentUser);
        }

        /// <summary>
        /// Each linked location layout is reset to no layout, hidden, placed at 50,50 and saved,
        /// all before the layout itself is deleted.
        /// </summary>
        public override void DeleteRecord(Layout entity, Guid currentUser)
        {
            var locationLayoutDal = new LocationLayoutDal();
            var locationLayouts =
                locationLayoutDal.SelectRecordAll().Where(o => o.LayoutId == entity.LayoutId);
            foreach (var l in locationLayouts)
            {
                l.LayoutId = Guid.Empty;
                l.IsDisplayedGraphically = false;
                l.XPosition = 50;
                l.YPosition = 50;
                locationLayoutDal.UpdateRecord(l, currentUser);
            }
            base.DeleteRecord(entity, currentUser);
        }
    }
}
