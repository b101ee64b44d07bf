/*
 * AreaDayPartMenu links an area, held by a string id rather than a Guid, to a day part, a menu and
 * a display order. AreaDayPartMenus wraps an array of these links.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class AreaDayPartMenu
    {
        public string AreaId { get; set; }
        public DayPart DayPart { get; set; }
        public MenuInfo Menu { get; set; }
        public int MenuDisplayOrder { get; set; }
    }

    public class AreaDayPartMenus
    {
        public AreaDayPartMenu[] AreaDayPartMenu { get; set; }
    }
}
