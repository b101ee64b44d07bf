/*
 * Serializable data contract for a menu item type: a name, a description, an EnumName string and
 * an optional int ExternalCode. MenuItems refers to it through its nullable MenuItemTypeId.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItemTypes
    {
        [DataMember]
        public System.Guid MenuItemTypeId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string EnumName { get; set; }
        [DataMember]
        public Nullable<int> ExternalCode { get; set; }
    }
}
