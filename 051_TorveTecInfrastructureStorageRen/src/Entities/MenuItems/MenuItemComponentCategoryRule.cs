/*
 * Ties a rule, by RuleRuleId, to a pair made of one menu item and one component category.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemComponentCategoryRule : Entity
    {
        public Guid MenuItemComponentCategoryRuleId { get; set; }
        public Guid RuleRuleId { get; set; }
        public Guid ComponentCategoryId { get; set; }
        public Guid MenuItemId { get; set; }
    }
}
