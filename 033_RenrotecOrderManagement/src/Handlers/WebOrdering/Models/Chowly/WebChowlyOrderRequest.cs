/*
 * Plain request holding a Uuid string and an integer VolumeTime, without data-contract attributes.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    public class WebChowlyOrderRequest
    {
        public string Uuid { get; set; }

        public int VolumeTime { get; set; }
    }
}
