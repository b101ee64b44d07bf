using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.DAL;

namespace Renrotec.KitchenEngine.QSRAdapter
{
    /// <summary>
    /// Orders QSR item components for the kitchen screen, loading each component's record from the
    /// database and mapping it onto its menu reference.
    /// </summary>
    internal class QSRItemComponentSorter
    {
        private readonly List<QSRItemComponent> itemComponents = new List<QSRItemComponent>();
        private readonly ComponentDal repository = new ComponentDal();
        public QSRItemComponentSorter(IEnumerable<QSRItemComponent> list)
        {
            foreach (var c in list)
            {
                // One database read per component; the AutoMapper mapping from the DAL type must
                // be configured before this runs.
                var comp = repository.SelectRecordById(c.Component.ComponentId);
                c.Component.ComponentReference =
                    Mapper.Map<DAL.Component, DAL.DTO.MenuItems.Component>(comp);
                this.itemComponents.Add(c);
            }
        }

        public List<QSRItemComponent> GetListSortedByCategory()
        {
            var result = new List<QSRItemComponent>();   // final sorted list.
            var bumpSortedList = new List<QSRItemComponent>();
            var bumpList = new List<QSRItemComponent>();  // as sorted by category for current category.
            var menuList = new List<QSRItemComponent>();
            // Starts as an empty Guid, so the first component always counts as a category change
            // and the flush below adds nothing.
            System.Guid lastComponentCategoryId = new System.Guid();

            // already sorted by category, so get into subgroups for the category, and then sort in order of:  added components then vetoes.
            // also separate those with action == 'MENU' from those with action == 'Bump'
            // when once we hit a new category do the following steps with the current category:
            // 1) get all menu and bump components with the same currentCategoryId so they're sorted by category but not count/veto
            //   1a) add all menu to one list
            //   1b) add all bump to one list
            // 2) add all menu items to one list
            // 3) add all bump items to a seperate list
            // 4) add both bump and menu to a final list
            // 5) then once all categories are done:
            //  5a) group by component category and order the groups by category display order
            //  5b) Add to result those items per group in kitchendisplayorder order
            //  5c) add menu sort before bump sort since bump is overide for all menu items


            // Step #1
            foreach (var c in itemComponents)
            {
              
               // Relies on input already arriving grouped by category; if a category reappears
               // later it forms a second run, which the grouping step below merges again.
               if (lastComponentCategoryId != c.Component.ComponentReference.ComponentCategory.ComponentCategoryId)
               {
                    // Step #1 complete:  menu then bump added to bumpSortedList
                   if (menuList.Count > 0 )
                   {
                       bumpSortedList.AddRange(menuList);
                   }
                   if (bumpList.Count > 0)
                   {
                       bumpSortedList.AddRange(bumpList);
                   }
                   menuList.Clear();
                   bumpList.Clear();
                   lastComponentCategoryId = c.Component.ComponentReference.ComponentCategory.ComponentCategoryId;
               }

               // Anything that is not Menu is treated as a bump, so menu entries precede bump
               // entries within each run of a category.
               if (c.Action == CountVetoAction.Menu)
               {
                   // menuList items will already maintain the sort order from the sproc
                   menuList.Add(c); 
               }
               else
               {
                   // bumpList items will already maintain the sort order from the sproc
                   bumpList.Add(c); 
               }
            }
            // Step #1 conclusion - catch the last list of items otherwise we're left with the last category not added
            if (menuList.Count > 0)
            {
                // Flushes the final category, which the loop never reaches because no later
                // category change follows it.
                bumpSortedList.AddRange(menuList);
            }
            if (bumpList.Count > 0)
            {
                bumpSortedList.AddRange(bumpList);
            }
            menuList.Clear();
            bumpList.Clear();

            // Step #5
            foreach (var categoryGroup in bumpSortedList.GroupBy(c => c.Component.ComponentReference.ComponentCategory.ComponentCategoryId).Select(categoryGroup => new { categoryGroup.Key, SortKey = categoryGroup.First().Component.ComponentReference.ComponentCategory.DisplayOrder, Members = categoryGroup.ToList() }).OrderBy(g => g.SortKey))
            {
                // OrderBy is a stable sort, so components with equal kitchen display order keep
                // the menu-before-bump order built above.
                foreach (var c in categoryGroup.Members.OrderBy(c => c.Component.ComponentReference.KitchenDisplayOrder))
                {

                    result.Add(c);
                }
            }
            return result;
        }
    }
}
