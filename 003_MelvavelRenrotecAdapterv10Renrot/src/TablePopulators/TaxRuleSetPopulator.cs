/*
 * Defines the TaxRuleSets table, which holds versioned rule set text with assembly and activity
 * names, status, priority and an active flag. No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class TaxRuleSetPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TaxRuleSets"; }
        }

        /// <summary>
        /// No primary key is declared. Every column is NOT NULL, so each inserted row must supply
        /// all of them.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [TaxRuleSets] (
  [TaxRuleSetId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [MajorVersion] int NOT NULL
, [MinorVersion] int NOT NULL
, [RuleSet] ntext NOT NULL
, [Status] smallint NOT NULL
, [AssemblyPath] ntext NOT NULL
, [ActivityName] ntext NOT NULL
, [ModifiedDate] datetime NOT NULL
, [IsActive] bit NOT NULL
, [Priority] int NOT NULL
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }
    }
}
