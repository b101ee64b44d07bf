/*
 * Wraps a RenrotecMenuConfiguration so that menu handlers can read their menu parts from one
 * cached object.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu
{
    public class CachedMenu
    {
        public RenrotecMenuConfiguration RenrotecMenuConfiguration { get; set; }
    }
}
