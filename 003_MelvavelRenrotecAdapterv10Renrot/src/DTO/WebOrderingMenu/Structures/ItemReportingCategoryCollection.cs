/*
 * Data contracts for a reporting category and the menu items listed under it, each entry carrying
 * its Guid and an optional external code.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ItemReportingCategory
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ItemReportingCategoryId { get; set; }

        /// <summary>
        /// The lowercase property name is used as the element or key name, so the wire field is
        /// name, not Name; renaming the property changes the contract.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<ItemReportingCategoryMenuItem> MenuItems { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ItemReportingCategoryMenuItem
    {
        [System.Runtime.Serialization.DataMember]
        public Guid MenuItemId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
    }
}
