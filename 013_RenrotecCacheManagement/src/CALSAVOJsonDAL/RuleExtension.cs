/*
 * Converts cached adapter rules into data-layer rule objects in three ways: all rules, one rule by
 * id, or the rules linked to a component category. The last path takes the rule ids from the
 * cached menu-item component-category rule links and keeps only rules whose id appears among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class RuleExtension
	{
		public static List<Renrotec.DAL.Rule> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Rules> rules)
		{
			return rules.Select(r => new Renrotec.DAL.Rule()
			{	Description = r.Description,
				MaxAllowed = r.MaxAllowed,
				MaxUnique = r.MaxUnique,
				MinRequired = r.MinRequired,
				Name = r.Name,
				RuleId = r.RuleId
			}).ToList();
		}

		public static Renrotec.DAL.DTO.MenuItems.Rule GetItemByRuleId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Rules> rules, Guid ruleId)
		{
			// Returns null when no rule has the id.
			return rules.Where(r => r.RuleId == ruleId).Select(r => new Renrotec.DAL.DTO.MenuItems.Rule()
			{	Description = r.Description,
				MaxAllowed = r.MaxAllowed,
				MaxUnique = r.MaxUnique,
				MinRequired = r.MinRequired,
				Name = r.Name,
				RuleId = r.RuleId
			}).FirstOrDefault();
		}

		public static List<Renrotec.DAL.DTO.MenuItems.Rule> GetItemsByComponentCategoryId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Rules> rules, Guid componentCategoryId)
		{
			// This id sequence is deferred, so Contains runs the link lookup again for every rule
			// it tests; links without a Rule add null ids, which match no rule.
			var menuItemComponentCategoryRules = _cacheManager.CALSAVOJson.CacheData.MenuItemComponentCategoryRules.GetItemsByComponentCategoryId(componentCategoryId).Select(miccr => miccr.Rule?.RuleId);
			return rules.Where(r => menuItemComponentCategoryRules.Contains(r.RuleId)).Select(r => new Renrotec.DAL.DTO.MenuItems.Rule()
			{	Description = r.Description,
				MaxAllowed = r.MaxAllowed,
				MaxUnique = r.MaxUnique,
				MinRequired = r.MinRequired,
				Name = r.Name,
				RuleId = r.RuleId
			}).ToList();
		}

		private static readonly CacheManager _cacheManager = CacheManager.Instance;
	}
}
