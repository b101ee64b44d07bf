/*
 * Applies a Rule to one component category within one menu item; only the rule has a navigation,
 * reached through RuleRuleId, while the other two ids are bare.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemComponentCategoryRule
    {
        public Guid MenuItemComponentCategoryRuleId { get; set; }
        public Guid RuleRuleId { get; set; }
        public Guid ComponentCategoryId { get; set; }
        public Guid MenuItemId { get; set; }

        public virtual Rule Rule { get; set; }
    }
}
