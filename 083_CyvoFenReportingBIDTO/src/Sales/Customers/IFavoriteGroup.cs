/*
 * Describes a named group of a customer's favorite menu items, keyed by FavoriteGroupId and owned
 * through CustomerId, with the items held as concrete FavoriteMenuItem objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    public interface IFavoriteGroup
    {
        [DataMember]
        Guid FavoriteGroupId { get; set; }

        [DataMember]
        Guid CustomerId { get; set; }

        [DataMember]
        string Name { get; set; }

        [DataMember]
        string Description { get; set; }

        [DataMember]
        DateTimeOffset LastModifiedOn { get; set; }
        byte[] Timestamp { get; set; }

        [DataMember]
        List<FavoriteMenuItem> FavoriteMenuItems { get; set; }

    }
}
