/*
 * Extends the ordered-item base with an adjusted price and two lists of attached items, and makes
 * cloning deep for those lists so a copy can be edited without touching the original's lists.
 */
using System.Collections.Generic;

namespace CyvoFen.Core.DTO.Data
{
    public abstract class AdjustableOrderedItem : OrderedItem
    {
        public decimal AdjustedPrice { get; set; }
        public List<GenericOrderedItem> Adjustments
        {
            get { return adjustments; }
            set { adjustments = value; }
        }
        public List<GenericOrderedItem> ServingOptions
        {
            get { return servingOptions; }
            set { servingOptions = value; }
        }

        /// <summary>
        /// Starts from base.Clone(), cast back to this type, then swaps each non-null list for a
        /// fresh list of cloned elements; a null list is left as base.Clone() produced it, and the
        /// casts throw InvalidCastException if a Clone returns another type.
        /// </summary>
        public override object Clone()
        {
            var toReturn = (AdjustableOrderedItem) base.Clone();
            if (Adjustments != null)
            {
                toReturn.Adjustments = new List<GenericOrderedItem>();
                foreach (var adjustment in Adjustments)
                    toReturn.Adjustments.Add((GenericOrderedItem)adjustment.Clone());
            }
            if (ServingOptions != null)
            {
                toReturn.ServingOptions = new List<GenericOrderedItem>();
                foreach (var option in ServingOptions)
                    toReturn.ServingOptions.Add((GenericOrderedItem)option.Clone());
            }

            return toReturn;
        }

        #region Member Variables

        private List<GenericOrderedItem> adjustments = new List<GenericOrderedItem>();
        private List<GenericOrderedItem> servingOptions = new List<GenericOrderedItem>();

        #endregion
    }
}
