/*
 * Pairs a collapsed serving option reference with a separate default flag.
 */
namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class MenuItemComponentServingOption
    {
        public bool IsDefault { get; set; }
        public CollapsedServingOption ServingOption { get; set; }
    }
}
