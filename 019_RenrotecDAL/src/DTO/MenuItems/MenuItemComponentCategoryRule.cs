/*
 * Data contract tying a menu item and a component category to one rule, carrying the Rule object
 * along with its id.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Rule a menu item applies to one component category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemComponentCategoryRule : XMLSerializationBase
    {
        [DataMember]
        public Guid MenuItemComponentCategoryRuleId { get; set; }

        /// <summary>
        /// RuleRuleId holds the id of the object carried in Rule.
        /// </summary>
        [DataMember]
        public Guid RuleRuleId { get; set; }

        [DataMember]
        public Guid ComponentCategoryId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public Rule Rule { get; set; }
    }
}
