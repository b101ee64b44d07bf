/*
 * Wrapper holding the array of serving option category tags under a singular name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ServingOptionCategoryTags
    {
        public ServingOptionCategoryTag[] ServingOptionCategoryTag { get; set; }
    }
}
