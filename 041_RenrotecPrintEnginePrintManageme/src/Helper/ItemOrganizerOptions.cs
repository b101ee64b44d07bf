using System;
using Renrotec.DAL.DTO.Payments;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.PrintEngine.PrintManagement.Helper
{
    /// <summary>
    /// Options for organizing order items.
    /// </summary>
    [Flags]
    public enum ItemOrganizerOptions
    {
        /// <summary>
        /// No options.
        /// </summary>
        None = 0,
        /// <summary>
        /// Import line items that are the same type, and have the same unit price, serving options, etc. 
        /// </summary>
        ConsolidateLikeItems = 1 << 1,
        /// <summary>
        /// Appends seat number to the item name, for displaying to the user which guest an item comes from, if
        /// you are doing "by-seat" order items.
        /// </summary>
        GroupBySeatNumber = 1 << 2,
        /// <summary>
        /// Checks for matching name, and unit price to unique-ify items by serving options, modifiers, etc.
        /// </summary>
        UniqueByPrice = 1 << 3,
        ConsolidateSimilarItems = ConsolidateLikeItems,
        consolidateItems = ConsolidateLikeItems,
        GroupBySeat = GroupBySeatNumber,
        SortBySeat = GroupBySeatNumber,
        useKitchenSeatNumbers = GroupBySeatNumber
    }
}
