/*
 * Join row applying a Rule, through RuleRuleId, to a component category on a menu item.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemComponentCategoryRule
    {
		public System.Guid MenuItemComponentCategoryRuleId { get; set; }
		public System.Guid RuleRuleId { get; set; }
		public System.Guid ComponentCategoryId { get; set; }
		public System.Guid MenuItemId { get; set; }

        public virtual Rule Rule { get; set; }
    }
}
