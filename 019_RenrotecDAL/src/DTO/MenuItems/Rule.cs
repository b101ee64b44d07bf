namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;
    
    /// <summary>
    /// A rule.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Rule : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the rule id.
        /// </summary>
        /// <value>
        /// The rule id.
        /// </value>
        [ScriptIgnore]
        [DataMember]
        public Guid RuleId { get; set; }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Boolean indicates if the name is specified.
        /// </summary>
        /// <value>
        /// True if the name is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool NameSpecified { get { return nameSpecified; } set { nameSpecified = value; } }
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Boolean indicates if the description is specified.
        /// </summary>
        /// <value>
        /// True if the description is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DescriptionSpecified { get { return descriptionSpecified; } set { descriptionSpecified = value; } }
        
        /// <summary>
        /// Gets or sets the minimum various entities required.
        /// </summary>
        /// <value>
        /// The minimum required.
        /// </value>
        [DataMember]
        public int MinRequired { get; set; }

        /// <summary>
        /// Boolean indicates if the minimum required is specified.
        /// </summary>
        /// <value>
        /// True if the minimum required is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MinRequiredSpecified { get { return minRequiredSpecified; } set { minRequiredSpecified = value; } }
        
        /// <summary>
        /// Gets or sets the maximum allowed.
        /// </summary>
        /// <value>
        /// The maximum allowed.
        /// </value>
        [DataMember]
        public int MaxAllowed { get; set; }

        /// <summary>
        /// Boolean indicates if the maximum allowed is specified.
        /// </summary>
        /// <value>
        /// True if the maximum allowed is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MaxAllowedSpecified { get { return maxAllowedSpecified; } set { maxAllowedSpecified = value; } }

        /// <summary>
        /// Gets or sets the maximum unique various entities.
        /// </summary>
        /// <value>
        /// The maximum unique.
        /// </value>
        [DataMember]
        public int MaxUnique { get; set; }

        /// <summary>
        /// Boolean indicates if the maximum unique is specified.
        /// </summary>
        /// <value>
        /// True if the  maximum unique is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MaxUniqueSpecified { get { return maxUniqueSpecified; } set { maxUniqueSpecified = value; } }
        #endregion

        #region Private Members

        /// <summary>
        /// Name and Description are XML-ignored, so their flags only matter to code that reads
        /// them.
        /// </summary>
        private bool nameSpecified = true;

        private bool descriptionSpecified = true;

        /// <summary>
        /// The three limits are ints written by default, so an unset limit goes out as 0. Nothing
        /// here checks MinRequired against MaxAllowed; that ordering is up to callers.
        /// </summary>
        private bool minRequiredSpecified = true;

        private bool maxAllowedSpecified = true;

        /// <summary>
        /// Clear this flag to leave MaxUnique out instead of sending 0.
        /// </summary>
        private bool maxUniqueSpecified = true;
        #endregion
    }
}
