namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The implementation of the favorite group interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FavoriteGroup : IFavoriteGroup
    {
        /// <summary>
        /// Gets or sets the unique favorite group id.
        /// </summary>
        [DataMember]
        public virtual Guid FavoriteGroupId { get; set; }

        /// <summary>
        /// Gets or sets the customer id to which the group belongs.
        /// </summary>
        [DataMember]
        public virtual Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the group description.
        /// </summary>
        [DataMember]
        public virtual string Description { get; set; }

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
        /// Gets or sets the favorite menu items collection.
        /// </summary>
        [DataMember]
        public virtual List<FavoriteMenuItem> FavoriteMenuItems { get; set; }
    }
}
