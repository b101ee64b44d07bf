/*
 * Wraps the area/day-part/menu links for ICompositeEntity. The constructor starts with an empty
 * list, and SetList swaps in the caller's list object itself.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class AreaDayPartMenus : ICompositeEntity<AreaDayPartMenu>
    {
        public AreaDayPartMenus()
        {
            AreaDayPartMenu = new List<AreaDayPartMenu>();
        }

        public void SetList(List<AreaDayPartMenu> list)
        {
            AreaDayPartMenu = list;
        }

        public List<AreaDayPartMenu> AreaDayPartMenu { get; set; }

    }
}
