/*
 * Two serializable shapes of an area. Area carries the full record: ordering flags, kitchen
 * display modes, day-part menus and locations. AreaLocAonly is a lighter contract with an optional
 * external code and LocationShort entries.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    using Renrotec.DAL.DTO.MenuItems;

    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    
    /// <summary>
    /// XmlType and XmlRoot put the element and its type under the same urn namespace, so XML
    /// readers must use it. XmlSerializer writes all public read/write properties, not only
    /// DataMember ones. Serializable also permits binary formatting.
    /// </summary>
    [XmlType(Namespace = "urn:Renrotec.DAL.DTO.Configuration"),
    XmlRoot(Namespace = "urn:Renrotec.DAL.DTO.Configuration"),
    Serializable,
    DataContract]
    public class Area : XMLSerializationBase
    {
        [DataMember] public System.Guid AreaId { get; set; }
        [DataMember] public virtual string Name { get; set; }
        [DataMember] public virtual string Description { get; set; }
        [DataMember] public virtual bool AgeVerificationRequired { get; set; }
        [DataMember] public virtual bool PreAuthRequired { get; set; }
        [DataMember] public virtual bool FinalizeOnSendToKitchen  { get; set; }
        [DataMember] public virtual KitchenDisplayMode KitchenDisplayMode { get; set; }
        [DataMember] public virtual KitchenDestinationDisplayMode KitchenDestinationDisplayMode { get; set; }
        [DataMember] public virtual List<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        [DataMember] public virtual List<Location> Locations {  get; set; }

    }


    [DataContract,Serializable]
    public class AreaLocAonly
    {
        [DataMember]
        public System.Guid AreaId { get; set; }
        [DataMember]
        public virtual string Name { get; set; }
        [DataMember]
        public virtual Int32? ExternalCode { get; set; }
        [DataMember]
        public virtual string Description { get; set; }
        [DataMember]
        public virtual List<LocationShort> Locations { get; set; }
    }

}
