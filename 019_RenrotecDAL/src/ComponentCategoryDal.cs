using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Renrotec.DAL
{
    public class ComponentCategoryDal : GenericDal<ComponentCategory>
    {
        protected override Func<ComponentCategory, Guid> PrimaryKeyField
        {
            get { return Componentcategory => Componentcategory.ComponentCategoryId; }
        }

        public override List<ComponentCategory> SelectRecordAll()
        {
            return DataContext.ComponentCategories.Select(Componentcategory => Componentcategory).ToList();
        }

        public override ComponentCategory SelectRecordById(Guid id)
        {
            // Returns null when no category has this id.
            return DataContext.ComponentCategories.Where(Componentcategory => Componentcategory.ComponentCategoryId == id).FirstOrDefault();
        }

        /// <summary>
        /// The entity is added before OnPreInsert runs, and OnPostInsert runs only after
        /// SaveChanges succeeds. If the save throws, the post-insert hook is skipped.
        /// </summary>
        public override Guid InsertRecord(ComponentCategory entity, Guid currentUser)
        {
            DataContext.ComponentCategories.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            // Read after the save so the value reflects whatever the save assigned.
            return entity.ComponentCategoryId;
        }

        /// <summary>
        /// Exact, case-sensitive name match, made in memory because the database cannot compare
        /// ntext for equality. Returns the first match or null.
        /// </summary>
        public ComponentCategory GetComponentCategoryByComponentName(string ComponentcategoryName)
        {
            return DataContext.ComponentCategories.Where(Componentcategory => Componentcategory.Name.Contains(ComponentcategoryName)).AsEnumerable().FirstOrDefault(Componentcategory => Componentcategory.Name == ComponentcategoryName);
        }

    }
}
