namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A modifier option.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModifierOption : XMLSerializationBase
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets the modifier ooption menu items.
        /// </summary>
        /// <value>
        /// The modifier option menu items.
        /// </value>
        [DataMember]
        public virtual List<ModifierOptionMenuItem> ModifierOptionMenuItems { get; set; }

        /// <summary>
        /// Boolean indicates if the modifier ooption menu items is specified.
        /// </summary>
        /// <value>
        /// True if the  ooption menu items is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool ModifierOptionMenuItemsSpecified { get { return modifierOptionMenuItemsSpecified; } set { modifierOptionMenuItemsSpecified = value; } }

        #endregion

        #region Private Members

        /// <summary>
        /// Starts true, so the list is emitted by default. XmlSerializer writes nothing for a null
        /// list either way.
        /// </summary>
        private bool modifierOptionMenuItemsSpecified = true;
        
        #endregion
    }
}
