namespace Renrotec.DAL.DTO.MediaLibrary
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Menu item Category Media Item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemCategoryMediaItem
    {
        /// <summary>
        /// Gets or sets the menu item Category media item id.
        /// </summary>
        /// <value>
        /// The menu item Category media item id.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual Guid MenuItemCategoryMediaItemId { get; set; }

        /// <summary>
        /// Gets or sets the menu item Category id.
        /// </summary>
        /// <value>
        /// The menu item Category id.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the media item id.
        /// </summary>
        /// <value>
        /// The media item id.
        /// </value>
        [DataMember]
        public virtual Guid MediaItemId { get; set; }

        /// <summary>
        /// Gets or sets the media display type id.
        /// </summary>
        /// <value>
        /// The media display type id.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual Guid MediaDisplayTypeId { get; set; }

        /// <summary>
        /// Gets or sets the media display type.
        /// </summary>
        /// <value>
        /// The media display type.
        /// </value>
        [XmlElement]
        public string MediaDisplayType { get; set; }

        /// <summary>
        /// Gets or sets the display order of the menu item category Media Item.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual int DisplayOrder { get; set; }



        /// <summary>
        /// Initializes a new <see cref="MenuItemCategoryMediaItem"/> instance.
        /// </summary>
        public MenuItemCategoryMediaItem()
        {

        }
    }
}
