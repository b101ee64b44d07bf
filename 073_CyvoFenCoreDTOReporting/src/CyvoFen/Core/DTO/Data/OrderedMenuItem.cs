/*
 * A menu item line on a printed check, extending AdjustableOrderedItem with components, memos,
 * route metadata, kitchen timing, combo and take-away flags, order type and weight. Clone builds
 * on the memberwise copy from the base class and then replaces some of the reference-typed members
 * with copies.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// A menu item on a printed check, with its components, adjustments and serving options.
    /// </summary>
    [Serializable]
    public class OrderedMenuItem : AdjustableOrderedItem
    {
        /// <summary>
        /// Starts Components, Memos and Metadata as empty lists; GiftCardTransaction and Weight are
        /// not created and stay null.
        /// </summary>
        public OrderedMenuItem()
        {
            Components = new List<Component>();
            Memos = new List<string>();
            Metadata = new List<string>();
        }

        public List<Component> Components { get; set; }
        public List<OrderedItem> GiftCardTransaction { get; set; }
        public List<string> Memos { get; set; }
        /// <summary>
        /// Routes of the item (location id followed by location name).
        /// </summary>
        public List<string> Metadata { get; set; }
        public string GuestName { get; set; }
        public string ButtonLabel { get; set; }
        public int? ExternalCode { get; set; }
        public DateTime? SentForPrepOn { get; set; }
        public int SubmitToKitchenSequence { get; set; }
        public int CategoryDisplayOrder { get; set; }
        public bool IsComboItem { get; set; }
        public bool IsTakeAway { get; set; }
        public OrderType OrderType { get; set; }
        public Weight Weight { get; set; }
        public int RedemptionCount { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// Only Components, Memos and Metadata get new lists. GiftCardTransaction and Weight are
        /// still the same instances as in the original after the memberwise copy, so a change made
        /// through one object shows in the other.
        /// </summary>
        public override object Clone()
        {
            var toReturn = (OrderedMenuItem) base.Clone();
            // A null list stays null in the clone because the memberwise copy already carried the
            // null across.
            if (Components != null)
            {
                toReturn.Components = new List<Component>();
                // Each component is copied through its own Clone, so editing a component of the
                // clone leaves the original's component as it was.
                foreach (var component in Components)
                    toReturn.Components.Add((Component)component.Clone());
            }
            if (Memos != null)
                toReturn.Memos = new List<string>(Memos);
            if (Metadata != null)
                toReturn.Metadata = new List<string>(Metadata);
            return toReturn;
        }
    }
}
