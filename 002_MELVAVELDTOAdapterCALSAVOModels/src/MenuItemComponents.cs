/*
 * Serializable data contract listing a component within a menu item, with an int ComponentCount
 * and a default flag.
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
    public partial class MenuItemComponents
    {
        [DataMember]
        public System.Guid MenuItemComponentId { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public System.Guid ComponentId { get; set; }
        [DataMember]
        public int ComponentCount { get; set; }
        /// <summary>
        /// Nullable bool, so IsActive can be true, false or null. This differs from the plain bool
        /// IsActive used by MenuItems.
        /// </summary>
        [DataMember]
        public Nullable<bool> IsActive { get; set; }
    }
}
