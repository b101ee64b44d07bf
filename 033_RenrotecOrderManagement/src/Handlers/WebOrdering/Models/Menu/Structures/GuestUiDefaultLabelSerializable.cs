/*
 * Pairs default label text with an int view id.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class GuestUiDefaultLabelSerializable
    {
        public string DefaultLabel { get; set; }
        public int ViewId { get; set; }
    }
}
