/*
 * Join row adding a Component to a MenuItem with a count and an IsDefault flag. It holds the
 * pricing level junctions for that pairing in a collection the constructor starts empty.
 */
using System;
using System.Collections.Generic;
namespace Renrotec.DAL
{
    public class MenuItemComponent
    {
        public MenuItemComponent()
        {
            this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();
        }
        public System.Guid MenuItemComponentId { get; set; }
        public bool IsDefault { get; set; }
        public System.Guid MenuItemId { get; set; }
        public System.Guid ComponentId { get; set; }
        public int ComponentCount { get; set; }
        public virtual Component Component { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
