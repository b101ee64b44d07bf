namespace Renrotec.DAL.DTO.MediaLibrary
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Component Category Media Item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategoryMediaItem
    {
        /// <summary>
        /// Gets or sets the component category media item id.
        /// </summary>
        /// <value>
        /// The component category media item id.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual Guid ComponentCategoryMediaItemId { get; set; }

        /// <summary>
        /// Gets or sets the component category id.
        /// </summary>
        /// <value>
        /// The component category id.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual Guid ComponentCategoryId { get; set; }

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
        /// Gets or sets the display order of the Component Category Media Item.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public virtual int DisplayOrder { get; set; }



        /// <summary>
        /// Initializes a new <see cref="ComponentCategoryMediaItem"/> instance.
        /// </summary>
        public ComponentCategoryMediaItem()
        {

        }
    }
}
