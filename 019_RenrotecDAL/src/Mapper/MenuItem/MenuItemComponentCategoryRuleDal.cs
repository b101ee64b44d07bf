/*
 * Reads MenuItemComponentCategoryRule link rows through the GenericDal base. Besides listing every
 * row or fetching one by key, it resolves the Rule entities attached to one component category
 * within one menu item by joining the link rows to the Rules set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Renrotec.DAL.ObjectRelationalMapper;

namespace Renrotec.DAL.Mapper.MenuItem
{
    public class MenuItemComponentCategoryRuleDal : GenericDal<MenuItemComponentCategoryRule>
    {
        protected override Func<MenuItemComponentCategoryRule, Guid> PrimaryKeyField
        {
            get { return cr => cr.MenuItemComponentCategoryRuleId; }
        }
        public override List<MenuItemComponentCategoryRule> SelectRecordAll()
        {
            return
                DataContext.MenuItemComponentCategoryRules.Select(cr => cr)
                    .ToList();
        }

        public List<Rule> SelectComponentRules(Guid componentCategoryId, Guid menuItemId)
        {
            // An inner join on RuleRuleId returns Rule entities, not link rows. A link whose rule
            // is missing yields nothing, and a rule linked twice for the same pair appears twice.
            // Both ids must match.
            return (from cr in DataContext.MenuItemComponentCategoryRules
                join r in DataContext.Rules on cr.RuleRuleId equals r.RuleId
                where cr.ComponentCategoryId == componentCategoryId && cr.MenuItemId == menuItemId
                select r).ToList();
        }

        public override MenuItemComponentCategoryRule SelectRecordById(Guid id)
        {
            // Returns null when no row has this id.
            return DataContext.MenuItemComponentCategoryRules
                .Where(cr => cr.MenuItemComponentCategoryRuleId == id)
                .FirstOrDefault();
        }


        public override Guid InsertRecord(MenuItemComponentCategoryRule entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
