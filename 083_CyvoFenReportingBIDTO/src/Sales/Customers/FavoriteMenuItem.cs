namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The implementation of the favorite menu item interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FavoriteMenuItem : IFavoriteMenuItem
    {
        /// <summary>
        /// Gets or sets the unique favorite id.
        /// </summary>
        [DataMember]
        public virtual Guid FavoriteMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the favorite name.
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the favorite description.
        /// </summary>
        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets or sets the real menu item id.
        /// </summary>
        [DataMember]
        public virtual Guid MenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the real menu item category id.
        /// </summary>
        [DataMember]
        public virtual Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the original menu item id.
        /// </summary>
        [DataMember]
        public virtual Guid? OriginalMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the customer unique ID for the customer to whom this favorite
        /// belongs.
        /// </summary>
        [DataMember]
        public virtual Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp that represents the last time the group was 
        /// modified or accessed.
        /// </summary>
        [DataMember]
        public virtual DateTimeOffset LastModifiedOn { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// The collection of favorite menu components.
        /// </summary>
        [DataMember]
        public virtual List<FavoriteComponent> FavoriteComponents { get; set; }

        /// <summary>
        /// The collection of favorite menu item serving options.
        /// </summary>
        [DataMember]
        public virtual List<FavoriteServingOption> FavoriteServingOptions { get; set; }
    }
}
