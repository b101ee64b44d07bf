/*
 * Join row applying a Rule to one component category of one menu item; all three keys are required
 * Guids, each paired with its navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemComponentCategoryRule
    {
        public MenuItemComponentCategoryRule()
        {
        }
        public System.Guid MenuItemComponentCategoryRuleId { get; set; }
        public System.Guid RuleRuleId { get; set; }
        public System.Guid ComponentCategoryId { get; set; }
        public System.Guid MenuItemId { get; set; }
        public virtual ComponentCategory ComponentCategory { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual Rule Rule { get; set; }
    }
}
