namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A serving option category tag.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServingOptionCategoryTag : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the serving option category tag id.
        /// </summary>
        /// <value>
        /// The serving option category tag id.
        /// </value>
        [ScriptIgnore]
        [DataMember]
        public Guid ServingOptionCategoryTagId { get; set; }

        /// <summary>
        /// Gets or sets the name of the tag.
        /// </summary>
        /// <value>
        /// The name of the tag.
        /// </value>
        [DataMember]
        public string TagName { get; set; }

        /// <summary>
        /// Boolean indicates if the tagName is specified.
        /// </summary>
        /// <returns>
        /// True if the specified, false if not.
        /// </returns>
        [XmlIgnore]
        public bool TagNameSpecified { get { return tagNameSpecified; } set { tagNameSpecified = value; } }
        #endregion
        

        #region Private Members

        /// <summary>
        /// Starts true, so TagName is written by default. A null TagName is still omitted by
        /// XmlSerializer.
        /// </summary>
        private bool tagNameSpecified = true;

        #endregion
    }
}
