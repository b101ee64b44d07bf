/*
 * Serializable data contract tying a menu item and a component category to RuleRuleId, with its
 * own identifier. All four Guids are required value types.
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
    public partial class MenuItemComponentCategoryRules
    {
        [DataMember]
        public System.Guid MenuItemComponentCategoryRuleId { get; set; }
        [DataMember]
        public System.Guid RuleRuleId { get; set; }
        [DataMember]
        public System.Guid ComponentCategoryId { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
    }
}
