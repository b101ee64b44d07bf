/*
 * Describes a serving option saved in a favorite, identified by ServingOptionId.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    public interface IFavoriteServingOption
    {
        [DataMember]
        Guid FavoriteServingOptionId { get; set; }

        /// <summary>
        /// Both parent ids are nullable, and nothing here requires exactly one of them to be set.
        /// </summary>
        [DataMember]
        Guid? FavoriteComponentId { get; set; }

        [DataMember]
        Guid? FavoriteMenuItemId { get; set; }

        [DataMember]
        Guid ServingOptionId { get; set; }
        byte[] Timestamp { get; set; }

    }
}
