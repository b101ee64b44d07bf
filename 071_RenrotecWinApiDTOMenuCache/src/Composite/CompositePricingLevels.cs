/*
 * Defines pricing levels as full records and as id-only references, each with a list wrapper
 * filled through SetList. Because PricingLevel derives from CollapsedPricingLevel, a full level
 * with its Layer and Price can be placed in a CollapsedPricingLevels list or any
 * List<CollapsedPricingLevel>. Both wrappers expose their list under the same PricingLevel
 * property name.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class PricingLevels : ICompositeEntity<PricingLevel>
    {
        #region ICompositeEntity<PricingLevel> Members


        public PricingLevels()
        {
            this.PricingLevel = new List<PricingLevel>();
        }

        public void SetList(List<PricingLevel> list)
        {
            this.PricingLevel = list;
        }

        public List<PricingLevel> PricingLevel { get; set; }
        #endregion
    }

    public class PricingLevel : CollapsedPricingLevel {
        public PricingLevel()
        {
        }

        public short Layer { get; set; }
        public double Price { get; set; }
    }

    public class CollapsedPricingLevels : ICompositeEntity<CollapsedPricingLevel>
    {
        #region ICompositeEntity<CollapsedPricingLevel> Members


        public CollapsedPricingLevels()
        {
            this.PricingLevel = new List<CollapsedPricingLevel>();
        }

        public void SetList(List<CollapsedPricingLevel> l)
        {
            this.PricingLevel = l;
        }

        public List<CollapsedPricingLevel> PricingLevel { get; set; }
        #endregion
    }

    public class CollapsedPricingLevel
    {
        public System.Guid PricingLevelId { get; set; }
    }
}
