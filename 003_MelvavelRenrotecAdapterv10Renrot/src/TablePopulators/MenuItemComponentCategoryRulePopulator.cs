/*
 * Declares the destination MenuItemComponentCategoryRules table, which ties one rule, one
 * component category and one menu item together under its own id. Its foreign keys need Rules,
 * ComponentCategories and MenuItems to exist first, and the populators for those three tables are
 * listed as its dependencies.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(RulePopulator))]
    [DependsOn(typeof(ComponentCategoryPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    class MenuItemComponentCategoryRulePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemComponentCategoryRules"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The rule column is named RuleRuleId but references Rules.RuleId, the key that
                // RulePopulator's table defines. The primary key has no default, so every inserted
                // row must carry its own id.
                return @"
CREATE TABLE [MenuItemComponentCategoryRules] (
  [MenuItemComponentCategoryRuleId] uniqueidentifier NOT NULL
, [RuleRuleId] uniqueidentifier NOT NULL
, [ComponentCategoryId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MenuItemComponentCategoryRules] PRIMARY KEY ([MenuItemComponentCategoryRuleId])
, CONSTRAINT [FK_ComponentCategoryMenuItemComponentCategoryRule] FOREIGN KEY ([ComponentCategoryId]) REFERENCES [ComponentCategories]([ComponentCategoryId])
, CONSTRAINT [FK_MenuItemMenuItemComponentCategoryRule] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_RuleMenuItemComponentCategoryRule] FOREIGN KEY ([RuleRuleId]) REFERENCES [Rules]([RuleId])

)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                return "";
            }
        }
    }
}
