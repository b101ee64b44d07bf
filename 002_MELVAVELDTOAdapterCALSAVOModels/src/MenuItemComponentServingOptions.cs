/*
 * Serializable data contract offering a serving option for a menu item component, with a default
 * flag.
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
    public partial class MenuItemComponentServingOptions
    {
        [DataMember]
        public System.Guid MenuItemComponentServingOptionId { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public System.Guid ServingOptionId { get; set; }
        /// <summary>
        /// ComponentId and MenuItemId are nullable, so either may be absent on a row.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> ComponentId { get; set; }
        [DataMember]
        public Nullable<System.Guid> MenuItemId { get; set; }
        /// <summary>
        /// Nullable bool with three states: true, false, or null. Handle null explicitly rather
        /// than treating it as false.
        /// </summary>
        [DataMember]
        public Nullable<bool> IsActive { get; set; }
    }
}
