/*
 * Wrapper holding the array of promo items under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PromoItems
    {
        public PromoItem[] PromoItem { get; set; }
    }
}
