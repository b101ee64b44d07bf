/*
 * Describes a menu item a customer saved as a favorite, tied to the real menu item by MenuItemId
 * and MenuItemCategoryId, with the chosen components and serving options nested beneath it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    public interface IFavoriteMenuItem
    {
        [DataMember]
        Guid FavoriteMenuItemId { get; set; }

        [DataMember]
        string Name { get; set; }

        [DataMember]
        string Description { get; set; }

        [DataMember]
        Guid MenuItemId { get; set; }

        [DataMember]
        Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// Nullable, so a favorite need not record an original menu item.
        /// </summary>
        [DataMember]
        Guid? OriginalMenuItemId { get; set; }

        [DataMember]
        Guid CustomerId { get; set; }

        [DataMember]
        DateTimeOffset LastModifiedOn { get; set; }
        byte[] Timestamp { get; set; }

        [DataMember]
        List<FavoriteComponent> FavoriteComponents { get; set; }

        [DataMember]
        List<FavoriteServingOption> FavoriteServingOptions { get; set; }

    }
}
