/*
 * Wrapper holding the array of serving option categories under a singular name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ServingOptionCategories
    {
        public ServingOptionCategory[] ServingOptionCategory { get; set; }
    }
}
