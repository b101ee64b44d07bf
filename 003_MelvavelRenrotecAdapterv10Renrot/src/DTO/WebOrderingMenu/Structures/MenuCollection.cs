/*
 * Data contracts for a menu in full and semi-compressed form; both carry the same id, description,
 * external code and name, and differ only in whether MenuMediaItems nests the full or the
 * compressed media wrapper.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Menu 
    {
        /// <summary>
        /// The same key name appears on AreaDayPartMenu and MenuInfo.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid MenuId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Null when no external code was sent.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public MenuMediaItems MenuMediaItems { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MenuSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid MenuId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public MenuMediaItemsCompressed MenuMediaItems { get; set; }
    }
}
