/*
 * Data contract for a menu with its receipt prefix and display order, the ids of the taxes its
 * items are eligible for, and its menu category links.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Menu with the taxes its items are eligible for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Menu : XMLSerializationBase
    {
        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ReceiptPrefix { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Only tax ids are carried, not tax objects.
        /// </summary>
        [DataMember]
        public List<Guid> EligibleTaxIds { get; set; }

        [DataMember]
        public List<MenuMenuCategory> MenuMenuCategories { get; set; }
    }
}
