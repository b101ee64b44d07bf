/*
 * Data contract linking a menu item to one component, with how many of that component come with
 * the item and the pricing level junctions that apply.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Component offered with a menu item; IsDefault marks the ones added without asking.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemComponent : XMLSerializationBase
    {
        [DataMember]
        public Guid MenuItemComponentId { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public Guid ComponentId { get; set; }

        /// <summary>
        /// ComponentCount is a plain int, so it reads 0 when it is not set.
        /// </summary>
        [DataMember]
        public int ComponentCount { get; set; }

        [DataMember]
        public Component Component { get; set; }

        [DataMember]
        public List<PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
