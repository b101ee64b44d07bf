namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The implementation of the favorite component interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FavoriteComponent : IFavoriteComponent
    {
        /// <summary>
        /// Gets or sets the unique favorite component id.
        /// </summary>
        [DataMember]
        public virtual Guid FavoriteComponentId { get; set; }

        /// <summary>
        /// Gets or sets the favorite menu item id.
        /// </summary>
        [DataMember]
        public virtual Guid FavoriteMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the real component id.
        /// </summary>
        [DataMember]
        public virtual Guid ComponentId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the component's serving options.
        /// </summary>
        [DataMember]
        public virtual List<FavoriteServingOption> FavoriteServingOptions { get; set; }
    }
}
