namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The serving option interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FavoriteServingOption : IFavoriteServingOption
    {
        /// <summary>
        /// Gets or sets the unique id of the serving option.
        /// </summary>
        [DataMember]
        public virtual Guid FavoriteServingOptionId { get; set; }

        /// <summary>
        /// Gets or sets the favorite component id. 
        /// </summary>
        [DataMember]
        public virtual Guid? FavoriteComponentId { get; set; }

        /// <summary>
        /// Gets or sets the favorite menu item id. 
        /// </summary>
        [DataMember]
        public virtual Guid? FavoriteMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the real serving option id.
        /// </summary>
        [DataMember]
        public virtual Guid ServingOptionId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public virtual byte[] Timestamp { get; set; }
    }
}
