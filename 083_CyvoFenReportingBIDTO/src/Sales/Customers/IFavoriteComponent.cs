/*
 * Describes one component saved in a customer's favorite menu item, pointing back to that item by
 * FavoriteMenuItemId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    public interface IFavoriteComponent
    {
        [DataMember]
        Guid FavoriteComponentId { get; set; }

        [DataMember]
        Guid FavoriteMenuItemId { get; set; }

        [DataMember]
        Guid ComponentId { get; set; }
        /// <summary>
        /// Timestamp is the only member here without a DataMember attribute.
        /// </summary>
        byte[] Timestamp { get; set; }

        [DataMember]
        List<FavoriteServingOption> FavoriteServingOptions { get; set; }

    }
}
