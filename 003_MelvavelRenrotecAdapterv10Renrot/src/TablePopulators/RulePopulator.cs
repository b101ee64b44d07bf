/*
 * Declares the destination Rules table of selection limits. It has no dependencies or foreign keys
 * of its own, and MenuItemComponentCategoryRules references it through RuleRuleId.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class RulePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "Rules"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // FreeAfter is the only nullable column, so every other rule value must be
                // supplied on insert.
                return @"
CREATE TABLE [Rules] (
  [RuleId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [MinRequired] int NOT NULL
, [MaxAllowed] int NOT NULL
, [MaxUnique] int NOT NULL
, [FreeUpTo] int NOT NULL
, [FreeAfter] int NULL
, [DefaultComponentsAreFree] bit NOT NULL
, CONSTRAINT [PK_Rules] PRIMARY KEY ([RuleId])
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
