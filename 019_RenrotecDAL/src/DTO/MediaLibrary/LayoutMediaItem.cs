namespace Renrotec.DAL.DTO.MediaLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A media library DTO for Layout Site Media Item
    /// </summary>
    [Serializable]
    [DataContract]
    public class LayoutMediaItem : XMLSerializationBase
    {
        #region Constructor
        /// <summary>
        /// Empty public parameterless constructor, which XmlSerializer requires in order to create
        /// instances.
        /// </summary>
        public LayoutMediaItem() { }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets LayoutSiteMediaId
        /// </summary>
        [DataMember]
        public Guid LayoutSiteMediaItemId { get; set; }

        /// <summary>
        /// Gets or sets SiteId
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }
        
        /// <summary>
        /// Gets or sets MediaItemId
        /// </summary>
        [DataMember]
        public Guid MediaItemId { get; set; }

        /// <summary>
        /// Gets or sets DisplayOrder
        /// </summary>
        [DataMember]
        public int DisplayOrder { get; set; }
        #endregion

    }
}
