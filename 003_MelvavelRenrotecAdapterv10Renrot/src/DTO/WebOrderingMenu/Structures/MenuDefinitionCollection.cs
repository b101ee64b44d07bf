/*
 * Data contracts pairing each menu id and optional external code with its menu categories, wrapped
 * in an array under the member name Menu.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MenuDefinitions
    {
        /// <summary>
        /// The member is named Menu but holds MenuInfo items, not Menu objects.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public MenuInfo[] Menu { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MenuInfo
    {
        [System.Runtime.Serialization.DataMember]
        public Guid MenuId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public MenuMenuCategories MenuMenuCategories { get; set; }
    }
}
