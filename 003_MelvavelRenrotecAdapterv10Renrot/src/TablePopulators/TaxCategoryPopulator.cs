/*
 * Defines the TaxCategories table, whose rows each point to a tax rate through a foreign key. No
 * source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// The foreign key to TaxRates requires that table to exist when this one is created.
    /// </summary>
    [DependsOn(typeof(TaxRatePopulator))]
    internal class TaxCategoryPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TaxCategories"; }
        }
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [TaxCategories] (
  [TaxCategoryId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [TaxRateId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_TaxCategories] PRIMARY KEY ([TaxCategoryId])
, CONSTRAINT [FK_TaxCategories_TaxRates] FOREIGN KEY ([TaxRateId]) REFERENCES [TaxRates]([TaxRateId])
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection for tax categories.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }
    }
}
