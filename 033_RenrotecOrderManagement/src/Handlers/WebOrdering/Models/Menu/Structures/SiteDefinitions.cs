/*
 * A site's opening hours, with the site id held as text.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class SiteDefinitions
    {
        public SiteHour[] SiteHours { get; set; }
        public string SiteId { get; set; }
    }
}
